using System.Collections.Generic;

/// <summary>
/// The match engine: both sides built from the fixture, the pitch, and the match, stepped on
/// by the match view's clock (SeController.time). Its random numbers start from the fixture's
/// seed, so the same fixture plays the same match.
/// </summary>
public class cSoccerEngine {
    public enum specialShotTypes {
        NONE,
        PEN
    }

    public SeFixtureInfo fixture;
    public cMatch match;
    public cPlaces places;
    public cMatchSetup matchSetup = new cMatchSetup ();
    public cMovement movement;
    public cRandom rand;
    /// <summary>
    /// Half the width (vy) and the height (vz) of the goal that the side attacking toward the
    /// key defends.
    /// </summary>
    public Dictionary<int, v3d> goalSize = new Dictionary<int, v3d> {
        { -1, new v3d (0f, 3.66f, 2.44f) },
        { 1, new v3d (0f, 3.66f, 2.44f) }
    };
    /// <summary>Seconds before a player can play the same power card again.</summary>
    public float abilityRecharge = 20f;

    public cSoccerEngine(SeFixtureInfo fixture, SeController seController) {
        this.fixture = fixture;
        this.rand = new cRandom (fixture.seed);
        this.movement = new cMovement (this);
        this.places = new cPlaces (this.goalSize [1].vy);
        this.match = new cMatch (this);
        this.match.seController = seController;
        if (seController != null) {
            seController.sm = this;
        }
        this.match.teams ["home"] = new cTeam ("home", fixture.home, new cSquad (fixture.home), this);
        this.match.teams ["away"] = new cTeam ("away", fixture.away, new cSquad (fixture.away), this);
        this.match.teams ["home"].managerLevel = fixture.home.managerLevel;
        this.match.teams ["away"].managerLevel = fixture.away.managerLevel;
    }

    /// <summary>
    /// Lines up both sides for the kick-off, which a coin toss gives to one of them.
    /// </summary>
    public void startMatch() {
        this.match.start (this.rand.Float () < 0.5f ? "home" : "away");
    }

    public string otherTeam(string homeAway) {
        return homeAway == "home" ? "away" : "home";
    }

    /// <summary>
    /// The goal on the line at x (either goal line).
    /// </summary>
    public v3d goalSizeAt(float x) {
        return this.goalSize [x > 0f ? -1 : 1];
    }

    /// <summary>
    /// Plays dt more seconds: power and cards wear on, a state interrupted by a power card ends
    /// now, and every state whose time is up gives way to the next.
    /// </summary>
    public void update(float dt) {
        cMatch match = this.match;
        if (match.ended) {
            return;
        }
        SeController view = match.seController;
        float now = view.time + dt;
        cStateRecord current = match.stateHistory [match.historyLength - 1];
        if (current.interruptState) {
            current.interruptState = false;
            match.interrupt (now);
        }
        // Each state is played at its own start time, however the frames fall, so that every
        // client plays the same match.
        while (!match.ended && now >= match.nextStateTime) {
            this.wear (match.nextStateTime - view.time);
            view.time = match.nextStateTime;
            match.nextState ();
        }
        this.wear (now - view.time);
        view.time = now;
    }

    void wear(float dt) {
        foreach (cTeam team in this.match.teams.Values) {
            team.updatePower (dt);
            team.updateCards (dt);
        }
    }
}

/// <summary>
/// The engine's random numbers (xorshift), the same on every machine for the same seed.
/// </summary>
public class cRandom {
    uint state;

    public cRandom(int seed) {
        this.state = (uint)seed * 2654435761u + 1u;
    }

    /// <summary>0 to 1, 1 excluded.</summary>
    public float Float() {
        this.state ^= this.state << 13;
        this.state ^= this.state >> 17;
        this.state ^= this.state << 5;
        return (this.state >> 8) / 16777216f;
    }

    public float minMax(float min, float max) {
        return min + (max - min) * this.Float ();
    }
}
