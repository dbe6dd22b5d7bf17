using System.Collections.Generic;

/// <summary>
/// What a player's action leads to: the next engine state, who has the ball then, and after how
/// many seconds (t) it begins.
/// </summary>
public class cPlayResult {
    public const int ACTION_NONE = 0;
    public const int ACTION_PASS = 1;
    public const int ACTION_DRIBBLE = 2;
    public const int ACTION_SHOT = 3;
    public const int ACTION_LONG_BALL = 4;
    public const int ACTION_TACKLE = 5;
    public const int ACTION_SAVE = 6;
    public const int ACTION_OUT = 7;
    public const int ACTION_FREE_BALL = 8;

    public int action;
    public int engineState;
    public string teamInPlay;
    public int playerOnBall;
    public float t;
    public bool backpass;
    public Dictionary<string, object> engineStateInfo = new Dictionary<string, object> ();

    public cPlayResult(int engineState, string teamInPlay, int playerOnBall, float t, int action) {
        this.engineState = engineState;
        this.teamInPlay = teamInPlay;
        this.playerOnBall = playerOnBall;
        this.t = t;
        this.action = action;
    }
}

/// <summary>
/// How cTeam.formationToBallPos moves a side. playersToIgnore holds team positions.
/// </summary>
public class cFormationOptions {
    public float speed;
    public float pullScale;
    public float maxTime;
    public float biasMod;
    public float jiggleDist;
    public bool destOffside;
    public List<int> playersToIgnore;
}

/// <summary>
/// A formation drawn on a grid of numcols x numrows cells.
/// </summary>
public class cFormationData {
    public int numcols;
    public int numrows;
    public v2d[] positions;
}

/// <summary>
/// The arena formations by formation id (1 to 6 as Util.getFormationName names them; 0 is
/// the default 2-1-1): each row, from the keeper forward, lists its team positions.
/// </summary>
public class formationdata {
    public int[][][] arenaFormations = new int[][][] {
        new int[][] { new int[] { 1 }, new int[] { 2, 3 }, new int[] { 4 }, new int[] { 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2, 3 }, new int[] { 4 }, new int[] { 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3, 4 }, new int[] { 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2, 3 }, new int[0], new int[] { 4, 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2 }, new int[] { 3 }, new int[] { 4, 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2 }, new int[0], new int[] { 3, 4, 5 } },
        new int[][] { new int[] { 1 }, new int[] { 2, 3, 4 }, new int[0], new int[] { 5 } }
    };
}

public class cDeadballPlayerNum {
    public int playerNum;
    public float time;
    /// <summary>1 once the taker holds the ball.</summary>
    public int state;

    public cDeadballPlayerNum(int playerNum, float time, int state) {
        this.playerNum = playerNum;
        this.time = time;
        this.state = state;
    }
}

public class cClosestPlayer {
    public cPlayer player;
    public float time;

    public cClosestPlayer(cPlayer player, float time) {
        this.player = player;
        this.time = time;
    }
}

public class cNearest {
    public cPlayer player;
    public float dist;

    public cNearest(cPlayer player, float dist) {
        this.player = player;
        this.dist = dist;
    }
}

/// <summary>
/// The player who reaches a ball path first and the index (into the list of path points) where
/// he meets it, or no player and the best miss margin in seconds.
/// </summary>
public class cInterception {
    public cPlayer player;
    public int index;
    public float margin;

    public cInterception(cPlayer player, int index, float margin) {
        this.player = player;
        this.index = index;
        this.margin = margin;
    }
}

public class cInterceptors {
    public float bestRatio;
    public int bestIdx;
    public List<int> teamPosList;

    public cInterceptors(float bestRatio, int bestIdx, List<int> teamPosList) {
        this.bestRatio = bestRatio;
        this.bestIdx = bestIdx;
        this.teamPosList = teamPosList;
    }
}

/// <summary>
/// A side at the start of an engine state; players are kept at playerNum - 1.
/// </summary>
public class cTeamState {
    public cPlayerState[] players;
    public int goalDirection;
    public int charge;
}

public class cPlayerState {
    public int playerNum;
    public int teamPos;
    public v3d position;
    public v3d velocity;
    public float freshness;
    public float workDone;
}

public class cSubState {
    public string homeAway;
    public int playerOn;
    public int playerOff;

    public cSubState(string homeAway, int playerOn, int playerOff) {
        this.homeAway = homeAway;
        this.playerOn = playerOn;
        this.playerOff = playerOff;
    }
}

public class cAbilityState {
    public string homeAway;
    public AbilityState ability;
    public ConfigPowerCardData abilityData;

    public cAbilityState(string homeAway, AbilityState ability, ConfigPowerCardData abilityData) {
        this.homeAway = homeAway;
        this.ability = ability;
        this.abilityData = abilityData;
    }
}

/// <summary>
/// A power card's effect for the match view to show from time on, for duration seconds.
/// </summary>
public class cVisualAbility {
    public float time;
    public float duration;
    public string homeAway;
    public int abilityID;
    public int playerIndex;
    public float[] originCoords = new float[3];
    public int[] players = new int[0];
    public int[] otherPlayers = new int[0];
}

public class cTeamTactics {
    public cSquad.cInstructions inst;
}

/// <summary>
/// One option a player weighs, with what carrying it out needs.
/// </summary>
public class cDecisionScore {
    public float score;
    public Dictionary<string, object> options;

    public cDecisionScore(float score, Dictionary<string, object> options) {
        this.score = score;
        this.options = options;
    }
}

/// <summary>
/// The user's order for a player. actionType 2 runs to targetLocation and 6 slide-tackles; for
/// the ball holder, 1 shoots at targetLocation, 3 passes to targetPlayerID and 4 plays a long
/// ball to targetLocation.
/// </summary>
public class cPlayerInput {
    public int actionType;
    public v3d targetLocation;
    public int targetPlayerID;
}

public enum indyTypes {
    NONE,
    SLIDING
}

/// <summary>
/// A power card in play. data[2] holds the seconds it still lasts.
/// </summary>
public class cTeamCard {
    public int abilityID;
    public float[] data;
    public Dictionary<string, object> info;

    public cTeamCard(int abilityID, float[] data, Dictionary<string, object> info) {
        this.abilityID = abilityID;
        this.data = data;
        this.info = info;
    }

    public cTeamCard clone() {
        return new cTeamCard (this.abilityID, (float[])this.data.Clone (), new Dictionary<string, object> (this.info));
    }
}
