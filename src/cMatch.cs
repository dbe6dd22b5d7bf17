/*
 * Runs one match as a chain of engine states. start lines the sides up and records the first
 * state. Each call to nextState then applies queued power cards and substitutions, credits
 * possession and advances the ball and players to the planned time. It also copies the next fields
 * into the current ones, handles goals, the kick-off clock and the half-time or full-time cut-off
 * in enterState, and records a snapshot. Finally it lets the sides and then runMatchState plan the
 * following state through setNext. interrupt shortens open play so that nextState can come early.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The score and the counts the end-of-match screen shows, per side ("home", "away").
/// Possession is in seconds.
/// </summary>
public class cMatchStats {
    /// <summary>
    /// Both sides exist from the start under the same keys as cMatch.teams, so their counts can be
    /// added to without checks.
    /// </summary>
    public Dictionary<string, cTeamStats> teams = new Dictionary<string, cTeamStats> {
        { "home", new cTeamStats () },
        { "away", new cTeamStats () }
    };
}

public class cTeamStats {
    public int score;
    public int shots;
    public int shotsOnTarget;
    public int tacklesWon;
    /// <summary>
    /// Credited in nextState with the length of each finished state, to the side that was in play
    /// during it.
    /// </summary>
    public float possession;
}

/// <summary>
/// One engine state as it began; interruptState asks the engine to end it early (a power card
/// was played) and plan it again.
/// </summary>
public class cStateRecord {
    public float time;
    public int engineState;
    public bool interruptState;
    public Dictionary<string, cTeamState> teams = new Dictionary<string, cTeamState> ();
}

/// <summary>
/// A match as a chain of engine states. Each state begins at time (match seconds) and lasts
/// until nextStateTime; the side in play decides what comes next (cTeam.runState writes the
/// next* fields) and the match then moves on to it. The states are cTeam's (open play 1,
/// keeper save 62, kick-off 101/122, free kick 205/206/105/165/120, penalty 106/112/163/164/121,
/// keeper kick 160/161/12) and the match's own: goal 100, throw-in 102/107/108, corner
/// 103/109/110, goal kick 104, half time 150 and full time 151.
/// </summary>
public class cMatch {
    /// <summary>
    /// Match seconds per half; the clock maps them onto 45 shown minutes.
    /// </summary>
    public const float HALF_LENGTH = 90f;

    public Dictionary<string, cTeam> teams = new Dictionary<string, cTeam> ();
    public float time;
    public int engineState;
    public Dictionary<string, object> engineStateInfo = new Dictionary<string, object> ();
    public int nextEngineState;
    public Dictionary<string, object> nextEngineStateInfo = new Dictionary<string, object> ();
    public float nextStateTime;
    public string nextTeamInPlay;
    public int nextPlayerOnBall;
    public int action;
    public string teamInPlay;
    /// <summary>The holder's playerNum; a number not in the side in play means a loose ball.</summary>
    public int playerOnBall;
    public cBall ball = new cBall ();
    public SeController seController;
    public PitchEffects pitchEffects;
    public cMatchStats matchStats = new cMatchStats ();
    /// <summary>
    /// True from the start of a half until that half's first 122 is entered; while it is true the
    /// clock stays at the half's opening minute.
    /// </summary>
    public bool halfStart = true;
    public bool halfTimeTactics;
    public bool isArena = true;
    /// <summary>The minute shown, 0 to 90.</summary>
    public float clock;
    public int half = 1;
    public bool ended;
    public bool debug;
    public List<cSubState> subStates = new List<cSubState> ();
    public List<cAbilityState> abilityStates = new List<cAbilityState> ();
    public List<cVisualAbility> visualAbilities = new List<cVisualAbility> ();
    public List<cStateRecord> stateHistory = new List<cStateRecord> ();
    /// <summary>
    /// Match time at which the running half's clock began; it is set at half time and again on
    /// entering the half's first 122.
    /// </summary>
    float halfStartTime;
    /// <summary>
    /// Kept so that the second half kicks off with the other side.
    /// </summary>
    string firstKickOff;
    cSoccerEngine soccerEngine;

    public cMatch(cSoccerEngine soccerEngine) {
        this.soccerEngine = soccerEngine;
    }

    public int historyLength {
        get { return this.stateHistory.Count; }
    }

    public cTeamTactics getTeamTactics(string homeAway, bool current) {
        return new cTeamTactics { inst = this.teams [homeAway].squad.getCurrentInst () };
    }

    public void adjustRunSpeeds(float t) {
        foreach (cTeam team in this.teams.Values) {
            team.adjustRunSpeeds (t);
        }
    }

    /// <summary>
    /// "direct" within shooting range of the goal attacked, "wide" near its goal line out
    /// wide, else "indirect".
    /// </summary>
    public string getFreeKickType(v3d foulPos, cPlayer taker, int goalDirection) {
        // For example, p (30, 5) is about 22.6 from (52, 0) and inside the width, so direct; p
        // (40, 25) is too wide for direct and past 27, so wide; p (10, 0) is 42 away, so indirect.
        v3d p = v3d.pitchPos (goalDirection, foulPos, true);
        if (v3d.xyDistanceTo (p, new v3d (52f, 0f, 0f)) < 32f && Mathf.Abs (p.vy) < 22f) {
            return "direct";
        }
        if (p.vx > 27f && Mathf.Abs (p.vy) >= 22f) {
            return "wide";
        }
        return "indirect";
    }

    /// <summary>
    /// The taker's run-up spot: dist metres behind the ball on the line from the goal attacked.
    /// </summary>
    public v3d getKickerPos(v3d ballPos, int goalDirection, cPlayer taker, float dist) {
        // For a ball at (40, 0), attacking direction 1 and dist 3, the offset (-12, 0) is scaled
        // to (-3, 0), giving (37, 0): the taker stands on the side away from the goal.
        v3d back = v3d.flattenZ (v3d.sub (ballPos, new v3d (52f * goalDirection, 0f, 0f), true), false);
        v3d.setLengthXY (back, dist, false);
        return v3d.add (v3d.flattenZ (ballPos, true), back, false);
    }

    public void print(string text) {
        if (this.debug) {
            Debug.Log (text);
        }
    }

    /// <summary>
    /// Lines both sides up for the first kick-off, taken by kickOff.
    /// </summary>
    public void start(string kickOff) {
        this.firstKickOff = kickOff;
        this.teamInPlay = kickOff;
        this.engineState = 101;
        this.halfStart = true;
        // The two sides get opposite directions, 1 for home and -1 for away.
        this.teams ["home"].initState (1);
        this.teams ["away"].initState (-1);
        this.record ();
    }

    void record() {
        cStateRecord state = new cStateRecord { time = this.time, engineState = this.engineState };
        foreach (KeyValuePair<string, cTeam> team in this.teams) {
            state.teams [team.Key] = team.Value.saveState (new cTeamState ());
        }
        this.stateHistory.Add (state);
    }

    /// <summary>
    /// Ends open play early at time now (a power card was played), so that the state is planned
    /// again from where everyone is then.
    /// </summary>
    public void interrupt(float now) {
        // Only the open play states 1 and 13 can be cut short, and only while now falls before
        // their planned end; otherwise nothing changes.
        if ((this.engineState == 1 || this.engineState == 13) && now < this.nextStateTime) {
            this.nextStateTime = now;
            this.nextEngineState = this.engineState;
            this.nextEngineStateInfo = new Dictionary<string, object> ();
            // The state is planned again from whoever holds the ball now, or as a loose ball (0)
            // for the side in play.
            this.nextTeamInPlay = this.ball.player != null ? this.ball.player.team.homeAway : this.teamInPlay;
            this.nextPlayerOnBall = this.ball.player != null ? this.ball.player.playerNum : 0;
        }
    }

    /// <summary>
    /// Moves on to the next engine state: queued power cards and substitutions take effect, the
    /// ball and players carry over, and the new state is played.
    /// </summary>
    public void nextState() {
        // Taken before time moves on: the length of the state now ending, used for possession and
        // to advance the ball and players.
        float interval = this.nextStateTime - this.time;
        foreach (cAbilityState ability in this.abilityStates) {
            this.teams [ability.homeAway].statePlayAbility (ability.ability, ability.abilityData);
            // Each card that is played sets its player's recharge, and the queue is then emptied
            // so that each card is applied only once.
            this.rechargeAbility (ability);
        }
        this.abilityStates.Clear ();
        foreach (cSubState sub in this.subStates) {
            this.teams [sub.homeAway].stateSubOn (sub.playerOn, sub.playerOff);
            this.teams [sub.homeAway].squad.substitute (sub.playerOn, sub.playerOff);
        }
        this.subStates.Clear ();
        // Goals, kick-offs and the half-time and full-time states add no possession; teamInPlay
        // still names the side of the ending state at this point.
        if (this.engineState != 100 && this.engineState != 101 && this.engineState < 150) {
            this.matchStats.teams [this.teamInPlay].possession += interval;
        }
        this.ball.prepareNextState (interval);
        foreach (cTeam team in this.teams.Values) {
            team.prepareNextState (interval);
        }
        foreach (cTeam team in this.teams.Values) {
            if (team.formationChanged) {
                team.setFormation (team.formationID);
            }
        }
        this.time = this.nextStateTime;
        this.engineState = this.nextEngineState;
        // A null info from the planner becomes an empty dictionary, so enterState's key checks
        // never meet null.
        this.engineStateInfo = this.nextEngineStateInfo ?? new Dictionary<string, object> ();
        this.teamInPlay = this.nextTeamInPlay;
        this.playerOnBall = this.nextPlayerOnBall;
        // For example, in the second half, 45 seconds after its kick-off, the clock reads 45 + 45
        // / 90 × 45 = 67.5; it never passes 45 within a half, however long the half runs.
        this.clock = (this.half - 1) * 45f + (this.halfStart ? 0f : Mathf.Min (45f, (this.time - this.halfStartTime) / HALF_LENGTH * 45f));
        // enterState can replace the state with 150 or 151 before it is recorded, so the history
        // holds the state that is actually played.
        this.enterState ();
        this.record ();
        foreach (cTeam team in this.teams.Values) {
            team.applyInput ();
        }
        foreach (cTeam team in this.teams.Values) {
            team.runState ();
        }
        // runMatchState runs after both sides and acts only on the states it handles.
        this.runMatchState ();
    }

    void rechargeAbility(cAbilityState ability) {
        cTeam team = this.teams [ability.homeAway];
        if (team.playerCache.ContainsKey (ability.ability.playerID)) {
            cPlayer player = team.playerCache [ability.ability.playerID];
            // Nothing is recharged when the player is not cached or does not carry the card.
            int slot = System.Array.IndexOf (player.abilities, ability.ability.abilityID);
            if (slot >= 0) {
                player.abilitiesRecharge [slot] = this.soccerEngine.abilityRecharge;
            }
        }
    }

    void enterState() {
        int state = this.engineState;
        if (state == 100) {
            // Every goal state's info must carry scoringTeam.
            this.matchStats.teams [(string)this.engineStateInfo ["scoringTeam"]].score++;
        } else if (state == 122) {
            // Only the first 122 of a half starts its clock; later ones leave halfStartTime alone.
            if (this.halfStart) {
                this.halfStartTime = this.time;
            }
            this.halfStart = false;
        } else if (state == 101 && this.engineStateInfo.ContainsKey ("subFudge") && (int)this.engineStateInfo ["subFudgeCount"] >= 2) {
            this.halfTimeTactics = true;
        }
        // A deflection sends the ball off loose from where it is and counts as the deflecting
        // player's touch.
        if (this.engineStateInfo.ContainsKey ("deflection")) {
            this.ball.player = null;
            this.ball.kick (new p3d (this.ball.getPosition (0f), (v3d)this.engineStateInfo ["deflection"]), false, true);
            this.ball.lastTouch = (cPlayer)this.engineStateInfo ["deflectedBy"];
        }
        if (state == 102 || state == 103) {
            // Out of play the ball soon stops against the boards.
            this.ball.kick (new p3d (this.ball.getPosition (0f), v3d.scale (this.ball.getVelocity (0f), 0.2f, true)), true, true);
        }
        if (state == 1 || state == 13) {
            cTeam team = this.teams [this.teamInPlay];
            this.ball.player = team.players.ContainsKey (this.playerOnBall) ? team.players [this.playerOnBall] : null;
        }
        // A half that has run HALF_LENGTH seconds ends only on entering one of these states. A
        // goal scored at the end still stands, and the plain kick-off after it becomes half time
        // or full time instead. The kick-off that carries subFudge, which opens the second half,
        // is never cut.
        bool stoppable = state == 1 || state == 13 || state == 102 || state == 103 || state == 104 || state == 160 || (state == 101 && !this.engineStateInfo.ContainsKey ("subFudge"));
        if (stoppable && this.time >= this.halfStartTime + HALF_LENGTH) {
            this.engineState = this.half == 1 ? 150 : 151;
            this.engineStateInfo = new Dictionary<string, object> ();
        }
    }

    void setNext(int state, float t, string teamInPlay, int playerOnBall, Dictionary<string, object> info) {
        this.nextEngineState = state;
        // t is counted from now, and action is cleared with every new plan.
        this.nextStateTime = this.time + t;
        this.nextTeamInPlay = teamInPlay;
        this.nextPlayerOnBall = playerOnBall;
        this.nextEngineStateInfo = info;
        this.action = 0;
    }

    void playResult(cPlayResult result) {
        cTeam team = this.teams [this.teamInPlay];
        team.setMatchState (result);
        // The side's formations are moved to where the ball will be at the result's time t.
        team.formationsToBallPos (result.t, this.ball.getPosition (result.t), result.backpass, 0f, 0f);
    }

    /// <summary>
    /// The states the match plays itself: goals, half and full time, throw-ins, corners and
    /// goal kicks.
    /// </summary>
    void runMatchState() {
        cTeam team = this.teams [this.teamInPlay];
        Dictionary<string, object> info = this.engineStateInfo;
        cFormationOptions options = new cFormationOptions { speed = 4f, destOffside = true };
        cDeadballPlayerNum deadball;
        switch (this.engineState) {
        case 100:
            // The side in play here is the one that conceded. The ball is put in its goal, at most
            // 3 from the goal's centre. That side kicks off 4 seconds later through the player at
            // teamPos[1].
            int scoringDir = -team.goalDirection;
            this.ball.player = null;
            this.ball.move (new v3d (53f * scoringDir, Mathf.Clamp (this.ball.getPosition (0f).vy, -3f, 3f), 0f));
            cTeam scorers = team.getOtherTeam ();
            // The scorer celebrates only when a scene controller is attached and the number
            // belongs to the scoring side.
            if (this.seController != null && scorers.players.ContainsKey ((int)info ["scorer"])) {
                this.seController.MakePlayerCelebrate (scorers.players [(int)info ["scorer"]], false);
            }
            this.setNext (101, 4f, this.teamInPlay, team.teamPos [1].playerNum, new Dictionary<string, object> ());
            break;
        case 150:
            float tunnel = 0f;
            foreach (cTeam side in this.teams.Values) {
                side.changeEnds ();
                tunnel = Mathf.Max (tunnel, side.returnPlayersToTunnel (1f));
            }
            this.ball.player = null;
            this.ball.move (new v3d (0f, 0f, 0f));
            this.half = 2;
            this.halfStart = true;
            this.halfStartTime = this.time;
            // The kick-off goes to the side that did not take the first one, with subFudge info
            // that keeps enterState from ending the half at once and from which it reads
            // subFudgeCount for halfTimeTactics.
            string kickOff = this.soccerEngine.otherTeam (this.firstKickOff);
            this.setNext (101, 5f, kickOff, this.teams [kickOff].teamPos [1].playerNum, new Dictionary<string, object> {
                { "subFudge", true },
                { "subFudgeCount", 0 },
                { "phase", 2 }
            });
            break;
        case 151:
            this.ended = true;
            break;
        case 102:
        case 103:
            v3d pPos = (v3d)info ["pPos"];
            v3d kickPos;
            v3d formationPos;
            int taker;
            if (this.engineState == 102) {
                // Throw-in: x is held to ±51 and y is put on the touchline at ±38.5 on the side
                // the ball left, so pPos (60, -40) gives (51, -38.5).
                kickPos = new v3d (Mathf.Clamp (pPos.vx, -51f, 51f), Mathf.Sign (pPos.vy) * 38.5f, 0f);
                formationPos = kickPos;
                taker = team.getAvailableDeadBallTaker (0, kickPos, 0);
            } else {
                // Corner: the flag nearest the exit point, at (±51.5, ±38.5), with the formations
                // built around (41, 0) in the attacking direction.
                kickPos = new v3d (Mathf.Sign (pPos.vx) * 51.5f, Mathf.Sign (pPos.vy) * 38.5f, 0f);
                formationPos = new v3d (41f * team.goalDirection, 0f, 0f);
                taker = team.getCornerTaker (kickPos);
            }
            // When 0 comes back as the taker, playerOnBall takes the kick instead.
            if (taker == 0) {
                taker = this.playerOnBall;
            }
            deadball = team.deadballPlayerSelect (team.players [taker], kickPos, formationPos, this.engineState == 102 ? "throwin" : "corner");
            float t = team.scaleFormations (formationPos, this.teamInPlay, options, options, deadball.time);
            this.setNext (this.engineState == 102 ? 107 : 109, Mathf.Max (t, 1f), this.teamInPlay, deadball.playerNum, new Dictionary<string, object> {
                { "takerNum", taker },
                { "kickPos", kickPos },
                { "formationPos", formationPos }
            });
            break;
        case 107:
        case 109:
            deadball = team.deadballReturn ((v3d)info ["kickPos"], (v3d)info ["formationPos"], this.engineState == 107 ? "throwin" : "corner");
            team.scaleFormations ((v3d)info ["formationPos"], this.teamInPlay, options, options, deadball.time);
            // A deadballReturn state of 0 repeats this waiting state; anything else moves on to
            // 108 or 110, at least half a second later, with the same info.
            this.setNext (deadball.state == 0 ? this.engineState : this.engineState + 1, Mathf.Max (deadball.time, 0.5f), this.teamInPlay, deadball.playerNum, info);
            break;
        case 108:
        case 110:
            cPlayer kicker = team.players [(int)info ["takerNum"]];
            this.ball.player = kicker;
            // A throw-in holds the ball at z 2 and a corner at 0.
            this.ball.playerZPos0 = this.ball.playerZPos1 = this.engineState == 108 ? 2f : 0f;
            if (this.engineState == 110) {
                // Before a corner is taken, the defending side is pushed back from the kick spot
                // by the wall distance.
                team.getOtherTeam ().fixEncroachment ((v3d)info ["kickPos"], this.soccerEngine.matchSetup.dimensions.wall, 0f, string.Empty, null);
            }
            this.playResult (this.engineState == 108 ? kicker.throwIn () : kicker.cross ());
            break;
        case 104:
            cPlayer keeper = team.teamPos [1];
            Dictionary<string, object> spots = team.getGoalKickBallAndKickerPos ();
            v3d ballPos = new v3d ((float)spots ["xBallPos"], (float)spots ["yBallPos"], 0f);
            this.ball.player = null;
            this.ball.move (ballPos);
            this.ball.playerZPos0 = this.ball.playerZPos1 = 0f;
            // The keeper jogs to the kicker spot and the formations get at least that long; the
            // keeper kick state 160 follows no sooner than 2 seconds later.
            float walk = keeper.move (new v3d ((float)spots [" xPos"], (float)spots ["yPos"], 0f), 1, cMatchSetup.movements ["jog"], 0f, 0f, 1f);
            walk = team.scaleFormations (ballPos, this.teamInPlay, options, options, walk);
            this.setNext (160, Mathf.Max (walk, 2f), this.teamInPlay, keeper.playerNum, new Dictionary<string, object> ());
            break;
        }
    }
}
