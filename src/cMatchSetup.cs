using System.Collections.Generic;

/// <summary>
/// The pitch's measures (metres) and the kicking and running speeds (metres per second) that a
/// match is played with.
/// </summary>
public class cMatchSetup {
    public class cDimensions {
        public float centreCircle = 9.15f;
        public float wall = 9.15f;
        /// <summary>Distance of the penalty spot from the goal line.</summary>
        public float penaltyspot = 11f;
        /// <summary>Depth (x) and width (y) of the areas.</summary>
        public v2d goalarea = new v2d (5.5f, 18.32f);
        public v2d penaltyarea = new v2d (16.5f, 40.32f);
    }

    public class cKick {
        public cRange strike = new cRange (4f, 30f);
    }

    public static Dictionary<string, float> movements = new Dictionary<string, float> {
        { "walk", 2f },
        { "jog", 4.5f },
        { "sprint", 7.5f }
    };

    public cDimensions dimensions = new cDimensions ();
    public cKick kick = new cKick ();
}

/// <summary>
/// The fixed places of the 104 x 78 m pitch, centre spot at (0,0). goal[0], frontPost[1] and
/// backPost[1] are at x = 52, the goal that the side with goal direction +1 attacks; the
/// front posts are on the -y side. penaltySpot[0] and penaltyArea[0] are at the -x end.
/// </summary>
public class cPlaces {
    public v3d centreSpot = new v3d (0f, 0f, 0f);
    public v3d tunnel = new v3d (0f, -42f, 0f);
    public v3d corner = new v3d (52f, 39f, 0f);
    public v3d[] goal = new v3d[] { new v3d (52f, 0f, 0f), new v3d (-52f, 0f, 0f) };
    public v3d[] penaltySpot = new v3d[] { new v3d (-41f, 0f, 0f), new v3d (41f, 0f, 0f) };
    public cRect[] penaltyArea = new cRect[] {
        new cRect (new v3d (-52f, -20.16f, 0f), new v3d (-35.5f, 20.16f, 0f)),
        new cRect (new v3d (35.5f, -20.16f, 0f), new v3d (52f, 20.16f, 0f))
    };
    public v3d[] frontPost;
    public v3d[] backPost;

    public cPlaces(float goalHalfWidth) {
        this.frontPost = new v3d[] { new v3d (-52f, -goalHalfWidth, 0f), new v3d (52f, -goalHalfWidth, 0f) };
        this.backPost = new v3d[] { new v3d (-52f, goalHalfWidth, 0f), new v3d (52f, goalHalfWidth, 0f) };
    }
}

public class cRect {
    public v3d topLeft;
    public v3d bottomRight;

    public cRect(v3d topLeft, v3d bottomRight) {
        this.topLeft = topLeft;
        this.bottomRight = bottomRight;
    }
}

public class cRange {
    public float min;
    public float max;

    public cRange(float min, float max) {
        this.min = min;
        this.max = max;
    }
}

/// <summary>
/// Running speeds, with some variety drawn from the match's seeded random numbers.
/// </summary>
public class cMovement {
    public float walkSpeed = 2f;
    public float sprintSpeed = 8f;
    public float[] jogRange = new float[] { 3.5f, 5.5f };
    public float[] sprintRange = new float[] { 6.5f, 8.5f };
    cSoccerEngine soccerEngine;

    public cMovement(cSoccerEngine soccerEngine) {
        this.soccerEngine = soccerEngine;
    }

    public float randSpeed(string type) {
        if (type == "walk") {
            return this.walkSpeed;
        }
        float[] range = type == "sprint" ? this.sprintRange : this.jogRange;
        return this.soccerEngine.rand.minMax (range [0], range [1]);
    }
}
