using UnityEngine;

/// <summary>
/// The ball: held by a player (at his feet, or in a keeper's hands between the heights
/// playerZPos0 and playerZPos1), or following its path. Times are seconds from the start of the
/// engine state.
/// </summary>
public class cBall {
    public float gravity = 9.81f;
    public float bounce = 0.45f;
    public float bounceGrip = 0.8f;
    public float minBounceSpeed = 1f;
    public float rollDecel = 2.5f;
    /// <summary>How many path points a reach test looks at.</summary>
    public int posListLength = 120;

    public cPlayer player;
    public float playerZPos0;
    public float playerZPos1;
    public p3d path = new p3d (new v3d (0f, 0f, 0f), new v3d (0f, 0f, 0f));
    /// <summary>The player who kicked the ball last, who decides corners and throw-ins.</summary>
    public cPlayer lastTouch;
    /// <summary>Set by a kick, until the next engine state.</summary>
    public bool justKicked;

    public v3d getPosition(float t) {
        if (this.player != null) {
            v3d p = this.player.getPosition (t);
            p.vz = Mathf.Lerp (this.playerZPos0, this.playerZPos1, t / 0.5f);
            return p;
        }
        return this.path.getPosition (this, t);
    }

    public v3d getVelocity(float t) {
        if (this.player != null) {
            return this.player.getVelocity (t);
        }
        return this.path.getVelocity (this, t);
    }

    /// <summary>
    /// Sets the ball on a new path. The holder lets go and, unless keepToucher, becomes the last
    /// to touch it; rolling means the ball only carries on, with no new kick to show.
    /// </summary>
    public void kick(p3d path, bool rolling, bool keepToucher) {
        if (!keepToucher && this.player != null) {
            this.lastTouch = this.player;
        }
        this.player = null;
        this.path = path;
        this.justKicked = !rolling;
    }

    public void move(v3d pos) {
        this.path = new p3d (pos, new v3d (0f, 0f, 0f));
    }

    /// <summary>
    /// Carries the ball over into the next engine state, interval seconds on; the engine then
    /// hands it to whoever has it there.
    /// </summary>
    public void prepareNextState(float interval) {
        v3d p = this.getPosition (interval);
        v3d v = this.getVelocity (interval);
        if (this.player != null) {
            v.vz = 0f;
            this.playerZPos0 = p.vz;
        }
        this.path = new p3d (p, v);
        this.justKicked = false;
    }
}
