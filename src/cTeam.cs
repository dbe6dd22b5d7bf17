/*
 * Runs one side of a simulated football match. It holds the side's players, turns the formation
 * into target points on the pitch, and moves the engine's state machine through open play,
 * kick-offs, free kicks, penalties and keeper kicks. runState reads match.engineState and writes
 * the follow-up state into the match's next-state fields, either through setMatchState or field by
 * field. Players are reached through three dictionaries. playerCache holds every created player by
 * number, players holds those on the pitch by number, and teamPos holds the same players by
 * formation slot. Movement goes through cPlayer.move, and the time it returns sets when the next
 * state is due.
 */
using System.Collections.Generic;
using UnityEngine;

public class cTeam {
    public const float WALK_SPEED = 4.0f;
    public bool isBot = false;
    /// <summary>
    /// Set to true by removePlayer and stateSubOn when the line-up on the pitch changes, and set
    /// back to false by setFormation.
    /// </summary>
    public bool formationChanged;
    /// <summary>
    /// User-forced action for the ball carrier. applyInput resets it to 0 on every call and then
    /// fills it, with the three fields below, from the carrier's cPlayerInput.
    /// </summary>
    public int forceAction = 0;
    public int forceActionPlayer = 0;
    public int forceActionTargetPlayer = 0;
    public v3d forceActionPos = null;
    private cSoccerEngine soccerEngine;
    /// <summary>
    /// This side's key in match.teams and match.matchStats.teams. The code compares it with
    /// match.teamInPlay, with match.nextTeamInPlay and with the literals "home" and "away".
    /// </summary>
    public string homeAway;
    /// <summary>
    /// Used as a sign when mapping positions through v3d.pitchPos and in x·goalDirection tests. It
    /// starts at 1, and changeEnds negates it through setGoalDirection.
    /// </summary>
    public int goalDirection;
    /// <summary>
    /// Team energy. statePlayAbility subtracts card costs from it and floors it at 0. updatePower
    /// refills it over time and caps it at 10.
    /// </summary>
    public float power = 7f;
    public float powerScale = 0.6666667E+00f;
    /// <summary>
    /// Metre coordinates built by formationToMetres from formation. Index 0 stays empty, so entry i
    /// belongs to teamPos slot i.
    /// </summary>
    public v2d[] formationMetres;
    /// <summary>
    /// Own-half kick-off layout produced by formationToDefault from formationMetres.
    /// </summary>
    public v2d[] kickOffFormation;
    public cSquad.cInstructions inst;
    public SeFixtureInfo.SeFixtureInfoTeamData teamInfo;
    private cMovement mov;
    public int formationID;
    /// <summary>
    /// Formation in percentage coordinates, 0-based, filled either by arenaFormation or by
    /// formationGridToPercentage.
    /// </summary>
    public v2d[] formation;
    public int numStarting;
    public int numSubs;
    public int totalPlayers;
    /// <summary>
    /// Lowest x an outfield target may take in formationToBallPos, in that team's own frame. The
    /// method resets it to -52 after every call, so a raised line lasts for one call only.
    /// </summary>
    public float offsideTrapLine;
    /// <summary>
    /// Match time of the last freshness recalculation; it limits prepareNextState to one update per
    /// match second.
    /// </summary>
    public float lastFreshnessUpdate;
    /// <summary>
    /// Every player created in initState, keyed by player number, whether on the pitch or not.
    /// </summary>
    public Dictionary<int, cPlayer> playerCache;
    /// <summary>
    /// Players on the pitch keyed by player number; prepareNextState and loadState rebuild it from
    /// playerCache.
    /// </summary>
    public Dictionary<int, cPlayer> players;
    /// <summary>
    /// The same on-pitch players keyed by formation slot (1 for the keeper). Slot-based loops such
    /// as updateWorkdone walk keys 1 to 11.
    /// </summary>
    public Dictionary<int, cPlayer> teamPos;
    /// <summary>
    /// clearCharge and the constructor both set this to -1.
    /// </summary>
    public int charge;
    /// <summary>
    /// Score table used by longBallScore through cGameutil.scoreFromArray with the
    /// kicker-to-receiver distance, only when ghostPass is set. All the float tables below are read
    /// only through that helper, and each one's argument is named at the table.
    /// </summary>
    public float[] ghostBallDist = new float[] {
        0.0E+00f,
        -1.0E+00f,
        1.5E+01f,
        -1.0E+00f,
        2.0E+01f,
        0.0E+00f,
        2.5E+01f,
        1.0E+00f,
        3.0E+01f,
        1.0E+00f,
        4.0E+01f,
        2.0E+00f,
        4.5E+01f,
        3.0E+00f
    };
    /// <summary>
    /// Ghost-pass table scored with the forward (x) part of the receiver's offset from the kicker.
    /// </summary>
    public float[] ghostBallForward = new float[] {
        -5.0E+01f,
        -1.0E+00f,
        1.0E+01f,
        0.0E+00f,
        3.0E+01f,
        1.0E+00f,
        5.0E+01f,
        2.0E+00f,
        5.5E+01f,
        3.0E+00f
    };
    /// <summary>
    /// Normal long-ball table scored with the kicker-to-receiver distance, weighted by 10 in
    /// longBallScore.
    /// </summary>
    public float[] longBallDist = new float[] {
        0.0E+00f,
        -1.0E+00f,
        1.5E+01f,
        -1.0E+00f,
        2.0E+01f,
        0.0E+00f,
        2.5E+01f,
        1.0E+00f,
        3.0E+01f,
        1.5E+00f,
        4.0E+01f,
        1.0E+00f,
        4.5E+01f,
        -1.0E+00f
    };
    /// <summary>
    /// Normal long-ball table scored with the receiver's forward offset from the kicker, weighted
    /// by 30.
    /// </summary>
    public float[] longBallForward = new float[] {
        -5.0E+01f,
        -1.0E+00f,
        1.0E+01f,
        0.0E+00f,
        3.0E+01f,
        1.0E+00f,
        5.0E+01f,
        1.0E+00f,
        5.5E+01f,
        -1.0E+00f
    };
    /// <summary>
    /// Scored once per call with the kicker's own x in his attacking frame, weighted by 30 and
    /// added to every candidate's score.
    /// </summary>
    public float[] longBallAbsPos = new float[] {
        -53f,
        1f,
        -25f,
        1f,
        -20f,
        0f,
        53f,
        0f
    };
    /// <summary>
    /// The four longBallSide tables are chosen by inst.attackingstyle: 2 picks BothFlanks, 3
    /// LeftFlank, 4 RightFlank and 5 Middle. Each is scored with the receiver's y and weighted by
    /// 100. Any other style adds nothing.
    /// </summary>
    public float[] longBallSideBothFlanks = new float[] {
        0.0E+00f,
        1.0E+00f,
        1.5E+01f,
        1.0E+00f,
        2.0E+01f,
        0.0E+00f,
        3.5E+01f,
        0.0E+00f,
        4.0E+01f,
        1.0E+00f,
        1.0E+02f,
        1.0E+00f
    };
    public float[] longBallSideMiddle = new float[] {
        0.0E+00f,
        0.0E+00f,
        1.5E+01f,
        0.0E+00f,
        2.0E+01f,
        1.0E+00f,
        3.5E+01f,
        1.0E+00f,
        4.0E+01f,
        0.0E+00f,
        1.0E+02f,
        0.0E+00f
    };
    public float[] longBallSideRightFlank = new float[] {
        0.0E+00f,
        0.0E+00f,
        6.0E+01f,
        1.0E+00f,
        8.0E+01f,
        1.0E+00f,
        1.0E+02f,
        1.0E+00f
    };
    public float[] longBallSideLeftFlank = new float[] {
        0.0E+00f,
        1.0E+00f,
        2.0E+01f,
        1.0E+00f,
        8.0E+01f,
        0.0E+00f,
        1.0E+02f,
        0.0E+00f
    };
    /// <summary>
    /// Scored in spaceBallScore with the forward (x) gap from kicker to target point and weighted
    /// by 8.
    /// </summary>
    public float[] spaceBallDiff = new float[] {
        -6.0E+01f,
        -1.0E+01f,
        6.0E+01f,
        1.0E+01f
    };
    /// <summary>
    /// Scored with the straight-line distance from kicker to target point, weighted by 1.
    /// </summary>
    public float[] spaceBallDist = new float[] {
        0.0E+00f,
        -1.0E+00f,
        1.0E+01f,
        -1.0E+00f,
        1.1E+01f,
        1.0E+00f,
        3.0E+01f,
        1.0E+00f,
        3.1E+01f,
        -1.0E+00f,
        4.5E+01f,
        -1.0E+00f
    };
    /// <summary>
    /// Scored with the receiver's forward velocity in the attacking frame, weighted by 2.
    /// </summary>
    public float[] spaceBallVel = new float[] {
        -20f,
        -10f,
        0f,
        -1f,
        10f,
        1f,
        20f,
        1f
    };
    /// <summary>
    /// The four spaceBallSide tables use the same attackingstyle mapping as the longBallSide ones:
    /// 2 BothFlanks, 3 LeftFlank, 4 RightFlank, 5 Middle. They are scored with the target's y and
    /// weighted by 10.
    /// </summary>
    public float[] spaceBallSideBothFlanks = new float[] {
        0.0E+00f,
        1.0E+00f,
        1.5E+01f,
        1.0E+00f,
        2.0E+01f,
        0.0E+00f,
        3.5E+01f,
        0.0E+00f,
        4.0E+01f,
        1.0E+00f,
        1.0E+02f,
        1.0E+00f
    };
    public float[] spaceBallSideMiddle = new float[] {
        0.0E+00f,
        0.0E+00f,
        1.5E+01f,
        0.0E+00f,
        2.0E+01f,
        1.0E+00f,
        3.5E+01f,
        1.0E+00f,
        4.0E+01f,
        0.0E+00f,
        1.0E+02f,
        0.0E+00f
    };
    public float[] spaceBallSideRightFlank = new float[] {
        0.0E+00f,
        0.0E+00f,
        6.0E+01f,
        1.0E+00f,
        8.0E+01f,
        1.0E+00f,
        1.0E+02f,
        1.0E+00f
    };
    public float[] spaceBallSideLeftFlank = new float[] {
        0.0E+00f,
        1.0E+00f,
        2.0E+01f,
        1.0E+00f,
        8.0E+01f,
        0.0E+00f,
        1.0E+02f,
        0.0E+00f
    };
    /// <summary>
    /// Scored in formationToBallPos with an outfield target's distance from the ball. The result,
    /// less 1, times options.pullScale, plus 1, rescales that distance.
    /// </summary>
    private float[] pullDist = new float[] {
        0.0E+00f,
        1.0E+00f,
        1.0E+01f,
        7.5E-01f,
        1.8E+01f,
        5.0E-01f,
        3.5E+01f,
        7.0E-01f,
        4.0E+01f,
        1.0E+00f,
        1.0E+02f,
        1.0E+00f
    };
    /// <summary>
    /// Derived from goalDirection by cGameutil.convertGoalDir and recomputed in setGoalDirection.
    /// formationToPenalty uses 1 - dirIndex as an index into places.goal.
    /// </summary>
    public int dirIndex;
    /// <summary>
    /// Team-wide cards whose data[2] is counted down by updateCards; an expired card triggers a
    /// refresh of card attributes.
    /// </summary>
    public List<cTeamCard> cardList = new List<cTeamCard>();
    public cSquad squad;
    public int managerLevel = 1;
    /// <summary>
    /// When true, longBallScore switches to the ghost tables, multiplies the winning score by 10
    /// and uses the second error formula.
    /// </summary>
    public bool ghostPass = false;
    /// <summary>
    /// Scale maps passed to cPlayer.updateCardAttributes: gk for the slot-1 player and of for
    /// everyone else. updateCards replaces both with empty maps when a team card expires.
    /// </summary>
    public Dictionary<int, float> gkCardScales;
    public Dictionary<int, float> ofCardScales;

    int debugAction = 2;

    /// <summary>
    /// Stores references and defaults only; no player exists until initState fills playerCache.
    /// numStarting 5 plus numSubs 6 gives totalPlayers 11, which eachPlayer uses as its default
    /// upper key.
    /// </summary>
    public cTeam(string homeAway, SeFixtureInfo.SeFixtureInfoTeamData teamInfo, cSquad squad, cSoccerEngine soccerEngine) {
        this.soccerEngine = soccerEngine;
        this.mov = soccerEngine.movement;
        this.formationMetres = new v2d[11];
        this.teamInfo = teamInfo;
        this.homeAway = homeAway;
        this.formationID = 0;
        this.formation = null;
        this.formationMetres = null;
        this.numStarting = 5;
        this.numSubs = 6;
        this.totalPlayers = this.numStarting + this.numSubs;
        // Same value formationToBallPos restores after each call, so no raised trap line is in
        // force at start.
        this.offsideTrapLine = -52f;
        this.lastFreshnessUpdate = 0f;
        this.charge = -1;
        this.playerCache = new Dictionary<int, cPlayer> ();
        this.players = new Dictionary<int, cPlayer> ();
        this.goalDirection = 1;
        this.teamPos = new Dictionary<int, cPlayer> ();
        // Kept in step with goalDirection here and in setGoalDirection, because other methods
        // index by dirIndex.
        this.dirIndex = cGameutil.convertGoalDir (this.goalDirection, 0, 1);
        this.squad = squad;
    }

    /// <summary>
    /// Looks up the opposing side by the key that soccerEngine.otherTeam gives for homeAway.
    /// </summary>
    public cTeam getOtherTeam() {
        string text = this.soccerEngine.otherTeam (this.homeAway);
        return this.soccerEngine.match.teams [text];
    }

    /// <summary>
    /// Sets up the side: creates players, then instructions, then formation, then kick-off
    /// placement. setFormation must run before formationToDefault, which reads the formationMetres
    /// that setFormation builds. processKickOff comes last because it moves the players just
    /// placed.
    /// </summary>
    public void initState(int goalDirection) {
        this.setGoalDirection (goalDirection);
        int num = this.teamInfo.players.Length;
        // Starts at 1, so teamInfo.players[0] never becomes a player. Null entries are skipped,
        // which leaves gaps in the numbering.
        for (int i = 1; i < num; i++) {
            if (this.teamInfo.players [i] != null) {
                this.playerCache.Add (i, new cPlayer (this, this.teamInfo, i, this.soccerEngine));
                this.playerCache [i].initState ();
                // Only numbers up to numStarting that the squad reports as available go on the
                // pitch. Their slot key equals their player number at this point.
                if (i <= this.numStarting && this.squad.isAvailable (i)) {
                    this.players.Add (i, this.playerCache [i]);
                    this.teamPos.Add (i, this.playerCache [i]);
                }
            }
        }

        this.inst = this.squad.getCurrentInst ();

        this.initArenaFormation (this.squad.currentInst.formationid);
        this.setFormation (this.squad.currentInst.formationid);
        this.formationToDefault ();
        this.processKickOff ();
    }

    /// <summary>
    /// Fills the caller's state object in place and returns it, so oldState must be supplied. Each
    /// on-pitch player is stored at index playerNum-1, and numbers not on the pitch leave null gaps
    /// that loadState skips.
    /// </summary>
    public cTeamState saveState(cTeamState oldState = null) {
        int num = this.squad.totalPlayers;
        cPlayer cPlayer = null;
        cTeamState cTeamState = oldState;
        cPlayerState[] array = new cPlayerState[num];
        cPlayerState[] players = cTeamState.players;
        for (int i = 1; i <= num; i++) {
            if (this.players.ContainsKey (i)) {
                cPlayer = this.players [i];
                array [i - 1] = cPlayer.saveState (null);
            }
        }
        cTeamState.players = array;
        cTeamState.goalDirection = this.goalDirection;
        cTeamState.charge = this.charge;
        return cTeamState;
    }

    /// <summary>
    /// Rebuilds players and teamPos from a snapshot. Every playerNum in it must already exist in
    /// playerCache, because players are reused from there rather than created.
    /// </summary>
    public void loadState(cTeamState state) {
        cPlayerState[] players = state.players;
        int num = 0;
        this.players = new Dictionary<int, cPlayer> ();
        this.teamPos = new Dictionary<int, cPlayer> ();
        foreach (cPlayerState cPlayerState in players) {
            if (cPlayerState != null) {
                int playerNum = cPlayerState.playerNum;
                this.players.Add (playerNum, this.playerCache [playerNum]);
                this.players [playerNum].loadState (cPlayerState);
                // The slot comes from the player's own restored state, so teamPos keys match the
                // snapshot rather than the player number.
                num = this.players [playerNum].teamPos;
                this.teamPos.Add (num, this.playerCache [playerNum]);
            }
        }
        this.goalDirection = state.goalDirection;
        this.charge = state.charge;
        // Re-derives dirIndex as well as goalDirection.
        this.setGoalDirection (this.goalDirection);
    }

    /// <summary>
    /// Rebuilds the on-pitch dictionaries from playerCache.onPitch before each engine state and
    /// renumbers the slots. Freshness is recalculated at most once per match second. For example,
    /// with match.time 10.4 and lastFreshnessUpdate 9.2 it runs and stores 10.4.
    /// </summary>
    public void prepareNextState(float nextStateInterval) {
        cMatch match = this.soccerEngine.match;
        if (this.lastFreshnessUpdate < match.time - 1f) {
            this.lastFreshnessUpdate = match.time;
            foreach (KeyValuePair<int, cPlayer> current in this.players) {
                cPlayer value = current.Value;
                value.calcFreshness ();
            }
        }
        this.players = new Dictionary<int, cPlayer> ();
        this.teamPos = new Dictionary<int, cPlayer> ();
        int num = 0;

        Dictionary<string, object> nextEngineStateInfo = match.nextEngineStateInfo;

        // Slot counter. Slots are handed out 1, 2, 3… in playerCache enumeration order, so a
        // substitution can shift which slot a player holds.
        int num2 = 1;
        foreach (KeyValuePair<int, cPlayer> current2 in this.playerCache) {
            cPlayer value2 = current2.Value;
            if (value2.onPitch) {
                num = value2.playerNum;
                this.players [num] = value2;
                value2.prepareNextState (nextStateInterval, num2);
                this.teamPos [num2++] = value2;
            }
        }
        // For next states 231 and 232 whose info names this side, the named player is added as
        // well. His slot comes from squad.currentLineUp and overwrites whatever player the
        // renumbering put there.
        switch (match.nextEngineState) {
        case 231:
        case 232:
			if ((string)nextEngineStateInfo ["team"] == this.homeAway) {
                num2 = this.squad.currentLineUp [(int)nextEngineStateInfo ["playerNum"]];
                this.players [(int)nextEngineStateInfo ["playerNum"]] = this.playerCache [(int)nextEngineStateInfo ["playerNum"]];
                this.players [(int)nextEngineStateInfo ["playerNum"]].prepareNextState (nextStateInterval, num2);
                this.teamPos [num2] = this.playerCache [(int)nextEngineStateInfo ["playerNum"]];
            }
            break;
        }
    }

    /// <summary>
    /// Positive when this side leads. For example, a score of 2–1 gives 1 for the side with 2.
    /// </summary>
    public int getGoalDifference() {
        cMatch match = this.soccerEngine.match;
        return match.matchStats.teams [this.homeAway].score - match.matchStats.teams [this.soccerEngine.otherTeam (this.homeAway)].score;
    }

    public void setGoalDirection(int goalDirection) {
        this.goalDirection = goalDirection;
        this.dirIndex = cGameutil.convertGoalDir (this.goalDirection, 0, 1);
    }

    /// <summary>
    /// Refreshes the instructions, then routes by engine state. States not listed fall through with
    /// no action from this side.
    /// </summary>
    public void runState() {
        this.inst = this.squad.getCurrentInst ();
        switch (this.soccerEngine.match.engineState) {
        case 12:
        case 160:
        case 161:
            this.processKeeperKick ();
            break;
        case 101:
        case 122:
            this.processKickOff ();
            break;
        case 1:
        case 13:
        case 62:
            this.processPlayerInControl ();
            break;
        case 105:
        case 120:
        case 205:
        case 206:
        case 165:
            this.processFreeKick ();
            break;
        case 106:
        case 112:
        case 121:
        case 163:
        case 164:
            this.processPenalty ();
            break;
        }
    }

    /// <summary>
    /// Returns slot numbers of players whose xy distance to vPos is strictly below radius. The
    /// ignore list is matched against slot numbers too.
    /// </summary>
    public List<int> getPlayersInCircle(v3d vPos, float radius, List<int> ignore = null) {
        List<int> list = new List<int> ();
        v3d vPos2 = null;
        cPlayer cPlayer = null;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer = current.Value;
            if (ignore != null && ignore.IndexOf (cPlayer.teamPos) != -1) {
                continue;
            }
            vPos2 = cPlayer.getPosition (0f);
            float num = v3d.xyDistanceTo (vPos2, vPos);
            if (num < radius) {
                list.Add (cPlayer.teamPos);
            }
        }
        return list;
    }

    /// <summary>
    /// Same test as getPlayersInCircle, but returns the player objects instead of slot numbers.
    /// </summary>
    public List<cPlayer> GetPlayersInCircle(v3d vPos, float radius, List<int> ignore = null) {
        List<cPlayer> list = new List<cPlayer> ();
        v3d vPos2 = null;
        cPlayer cPlayer = null;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer = current.Value;
            if (ignore != null && ignore.IndexOf (cPlayer.teamPos) != -1) {
                continue;
            }
            vPos2 = cPlayer.getPosition (0f);
            float num = v3d.xyDistanceTo (vPos2, vPos);
            if (num < radius) {
                list.Add (cPlayer);
            }
        }
        return list;
    }

    /// <summary>
    /// Flips the attacking direction and dirIndex together.
    /// </summary>
    public void changeEnds() {
        this.setGoalDirection (-this.goalDirection);
    }

    /// <summary>
    /// Recomputes the own-half kick-off layout from the current metre formation.
    /// </summary>
    public void formationToDefault() {
        this.kickOffFormation = this.formationToOwnHalf (this.formationMetres);
    }

    /// <summary>
    /// Turns a grid formation into percentages: (col + 0.5)·100/numcols is mirrored as 100 minus
    /// it, and (row + 0.5)·100/numrows is shifted down by 28. The mirrored column value becomes the
    /// second component and the row value the first, so the axes swap.
    /// </summary>
    public void formationGridToPercentage(cFormationData formationData) {
        float num = 100 / formationData.numcols;
        float num2 = 100 / formationData.numrows;
        v2d[] positions = formationData.positions;
        float num3 = 0f;
        float num4 = 0f;
        this.formation = new v2d[formationData.positions.Length];
        List<v2d> list = new List<v2d> ();
        float num5 = -1f;
        float num6 = -1f;
        float num7 = -1f;
        float num8 = -1f;
        float num9 = 0f;
        for (int i = 0; i < positions.Length; i++) {
            // Example: with numcols 5 the cell width is 20, and column 1 gives 100 − round(1.5·20)
            // = 70.
            num4 = 100f - (float)Mathf.Round ((positions [i].x + 0.5f) * num);
            num3 = (float)Mathf.Round ((positions [i].y + 0.5f) * num2);
            // Example: with numrows 5, row 2 gives round(2.5·20) = 50, then 50 − 28 = 22. Results
            // below 0 are clamped to 0.
            num3 -= 28f;
            if (num3 < 0f) {
                num3 = 0f;
            }
            // Tracks the minimum and maximum of both values. -1 marks "not yet set", which cannot
            // clash because the row value is clamped to at least 0.
            if (num3 < num5 || num5 == -1f) {
                num5 = num3;
            }
            if (num3 > num6 || num6 == -1f) {
                num6 = num3;
            }
            if (num4 < num7 || num7 == -1f) {
                num7 = num4;
            }
            if (num4 > num8 || num8 == -1f) {
                num8 = num4;
            }
            list.Add (new v2d (num3, num4));
        }
        // Stretches the row values by 100/(max − min) without subtracting the minimum. For
        // example, values spanning 0 to 50 are doubled, so 22 becomes 44.
        num9 = 100f / (num6 - num5);
        for (int j = 0; j < list.Count; j++) {
            this.formation [j] = new v2d ((float)Mathf.Round (list [j].x * num9), list [j].y);
        }
    }

    /// <summary>
    /// Finds who on this side can first reach a sampled ball path. Players within 15 m of the
    /// path's midpoint are tried before the rest. Each success replaces `first` with the returned
    /// index, so later players must beat the best index so far. A miss returns (null, -1, best
    /// negative value).
    /// </summary>
    public cInterception checkInterception (v3d[] ballPoints, List<int> idxList, float timeStep, int first, float tolerance = 0f, List<int> ignorePlayers = null, float speed = 0f)
	{
		// A negative first means there is no usable path, so it returns a "no player" result with
		// margin 0.
		if (first < 0)
		{
			return new cInterception (null, -1, 0f);
		}
		List<int> list = ignorePlayers;
		cPlayer cPlayer = null;
		float num = -100000f;
		// Midpoint between the first sampled point and the point at index `first`; it decides
		// which players count as near.
		v3d v3d = v3d.add (ballPoints [idxList [0]], ballPoints [idxList [first]], true);
		v3d = v3d.scale (v3d, 0.5f, false);
		List<cPlayer> list2 = new List<cPlayer> ();
		List<cPlayer> list3 = new List<cPlayer> ();
		for (int i = 1; i < 12; i++)
		{
			if (!this.teamPos.ContainsKey (i))
			{
				continue;
			}
			cPlayer cPlayer2 = this.teamPos [i];
			if (list != null && list.IndexOf (cPlayer2.playerNum) != -1)
			{
				continue;
			}
			// Compares squared length with 15·15 = 225 so no square root is needed.
			float num2 = v3d.lengthSquared (v3d.sub (cPlayer2.getPosition (0f), v3d, true));
			if (num2 < 15f * 15f)
			{
				list2.Add (cPlayer2);
			}
			else
			{
				list3.Add (cPlayer2);
			}
		}
		int num3 = list2.Count - 1;
		float num4 = speed;
		// Near candidates are walked from the end of the list. Because `first` narrows after each
		// success, a later player in that order who gets there earlier replaces the earlier one.
		for (int j = num3; j >= 0; j--)
		{
			cPlayer cPlayer3 = list2 [j];
			// With speed 0 each player uses his own maximum speed; a nonzero speed applies to
			// everyone.
			if (speed == 0f)
			{
				num4 = cPlayer3.maxSpeed ();
			}
			float num5 = cPlayer3.interceptPointList (idxList, ballPoints, first, timeStep, tolerance, num4);
			if (num5 < 0f)
			{
				// Negative returns are misses. The largest of them, the one closest to zero, is
				// kept as the near-miss value reported when nobody intercepts.
				if (num5 > num)
				{
					num = num5;
				}
			}
			else
			{
				// Success: the returned point index becomes the new limit passed to the following
				// interceptPointList calls.
				first = (int)num5;
				cPlayer = cPlayer3;
			}
		}
		num3 = list3.Count - 1;
		for (int k = num3; k >= 0; k--)
		{
			cPlayer cPlayer4 = list3 [k];
			if (speed == 0f)
			{
				num4 = cPlayer4.maxSpeed ();
			}
			float num6 = cPlayer4.interceptPointList (idxList, ballPoints, first, timeStep, tolerance, num4);
			if (num6 < 0f)
			{
				if (num6 > num)
				{
					num = num6;
				}
			}
			else
			{
				first = (int)num6;
				cPlayer = cPlayer4;
			}
		}
		if (cPlayer != null)
		{
			return new cInterception (cPlayer, first, 0f);
		}
		return new cInterception (null, -1, num);
	}

	/// <summary>
	/// Among players flagged independent with indyType SLIDING (applyInput sets this for tackles),
	/// picks the slide result with the smallest t below 100. Returns null when first is negative or
	/// no slider gets there.
	/// </summary>
	public cPlayResult sliderCheckInterception(v3d[] ballPoints, List<int> idxList, float timeStep, int first, float tolerance = 0f)
	{
		if (first < 0)
		{
			return null;
		}
		cPlayResult cPlayResult = null;
		float num = 100f;
		foreach (KeyValuePair<int, cPlayer> current in this.players)
		{
			cPlayer value = current.Value;
			if (value.independent && value.indyType == indyTypes.SLIDING)
			{
				cPlayResult cPlayResult2 = value.sliderInterceptPointList (idxList, ballPoints, first, timeStep, tolerance, 0f);
				if (cPlayResult2 != null)
				{
					// Each time a better slider is found, the opponent nearest to that slider,
					// excluding player number 1, is sent a roll animation at the controller's live
					// time.
					if(cPlayResult2.t < num)
					{
						cPlayResult = cPlayResult2;
						num = cPlayResult2.t;
						
						cTeam otherTeam = getOtherTeam ();
						cPlayer player = otherTeam.players [otherTeam.getClosestPlayers (value.getPosition (soccerEngine.match.seController.GetLiveTime ()), new List<int> {
								1
							})[0]];
						soccerEngine.match.seController.MakePlayerRoll (player);

					}
				}
			}
		}
		return cPlayResult;
	}

    /// <summary>
    /// Fastest player in slots 2 to 11 to reach vPoint, by getInterceptPointTime, so the keeper in
    /// slot 1 is never chosen. The ignore list holds player numbers. When nobody qualifies, the
    /// player is null and the time 10000.
    /// </summary>
    public cClosestPlayer firstToPoint(v3d vPoint, List<int> ignore = null) {
        cPlayer cPlayer = null;
        float num = 10000f;

        for (int i = 2; i < 12; i++) {
            if (!teamPos.ContainsKey (i))
                continue;
            
            cPlayer cPlayer2 = teamPos [i];
            if (ignore != null && ignore.IndexOf (cPlayer2.playerNum) != -1) {
                continue;
            }
            float interceptPointTime = cPlayer2.getInterceptPointTime (vPoint);
            if (interceptPointTime < num) {
                num = interceptPointTime;
                cPlayer = cPlayer2;
            }
        }
        return new cClosestPlayer (cPlayer, num);
    }

    /// <summary>
    /// Same fastest-arrival search as firstToPoint, restricted to the given players; an empty list
    /// yields a null player and 10000.
    /// </summary>
    public cClosestPlayer firstToPointList(v3d vPoint, List<cPlayer> include) {
        cPlayer cPlayer = null;
        float num = 10000f;
        int num2 = include.Count;
        for (int i = 0; i < num2; i++) {
            cPlayer cPlayer2 = include [i];
            float interceptPointTime = cPlayer2.getInterceptPointTime (vPoint);
            if (interceptPointTime < num) {
                num = interceptPointTime;
                cPlayer = cPlayer2;
            }
        }
        return new cClosestPlayer (cPlayer, num);
    }

    /// <summary>
    /// Sends the fastest non-independent outfield player at the attacker's position 1.7 s ahead and
    /// returns him. Unless allOver is set, the pressing instruction can refuse: style 1 refuses
    /// when the attacker is more than 25 m from places.goal[0], and style 2 when the attacker's x
    /// in his own side's frame is below -10.
    /// </summary>
    public cPlayer block(cPlayer attacker, bool allOver = false) {
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int pressingid = inst.pressingid;
        v3d v3d = v3d.pitchPos (attacker.team.goalDirection, attacker.getPosition (0f), false);
        if (!allOver) {
            if (pressingid == 1) {
                v3d v3d2 = v3d.pitchPos (this.goalDirection, this.soccerEngine.places.goal [0], true);
                float num = v3d.dist (v3d2, v3d);
                if (num > 25f) {
                    return null;
                }
            } else if (pressingid == 2 && v3d.vx < -10f) {
                return null;
            }
        }
        // The position 1.7 s ahead lets the blocker head for where the attacker will be rather
        // than where he is.
        v3d position = attacker.getPosition (1.7f);
        // Independent players (such as sliding tacklers) are left out by player number.
        List<int> list = this.getIndependent (false);
        cClosestPlayer cClosestPlayer = this.firstToPoint (position, list);
        cPlayer player = cClosestPlayer.player;
        player.move (position, 1, player.maxSpeed (), 0f, 0f, 1f);
        return player;
    }

    /// <summary>
    /// Checks only and does not move anyone. The point is mapped into this side's frame. Pressing
    /// style 1 rejects points more than 25 m from places.goal[0] mapped with the opposite
    /// direction, and style 2 rejects x above 10. Otherwise it returns the fastest non-independent
    /// outfield player.
    /// </summary>
    public cClosestPlayer checkBlock(v3d vPoint) {
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int pressingid = inst.pressingid;
        v3d v3d = v3d.pitchPos (this.goalDirection, vPoint, true);
        if (pressingid == 1) {
            v3d v3d2 = v3d.pitchPos (-this.goalDirection, this.soccerEngine.places.goal [0], true);
            float num = v3d.dist (v3d2, v3d);
            if (num > 25f) {
                return null;
            }
        } else if (pressingid == 2 && v3d.vx > 10f) {
            return null;
        }
        List<int> list = this.getIndependent (false);
        cClosestPlayer cClosestPlayer = this.firstToPoint (vPoint, list);
        return cClosestPlayer;
    }

    /// <summary>
    /// Places a defender 2.5 m from vPoint on the line toward the goal at x = -goalDirection·52.
    /// The fastest of the given defenders goes there at half his maximum speed; a null player means
    /// the list gave no one.
    /// </summary>
    public cPlayer standoffDefend(v3d vPoint, List<cPlayer> defenders) {
        v3d v3d = new v3d (52f * -this.goalDirection, 0f, 0f);
        v3d v3d2 = v3d.sub (v3d, vPoint, true);
        v3d.setLengthXY (v3d2, 2.5f, false);
        v3d.add (v3d2, vPoint, false);
        cClosestPlayer cClosestPlayer = this.firstToPointList (v3d2, defenders);
        cPlayer player = cClosestPlayer.player;
        if (player != null) {
            player.move (v3d2, 1, player.maxSpeed () * 0.5f, 0f, player.maxAccel (), 1f);
        }
        return player;
    }

    /// <summary>
    /// Base urgency is 0.5; tempo 1 lowers it to 0.25 and tempo 3 raises it to 0.75. processPenalty
    /// multiplies a random delay by it.
    /// </summary>
    public float getUrgency() {
        cMatch match = this.soccerEngine.match;
        float num = 0.5f;
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int tempoid = inst.tempoid;
        if (tempoid == 1) {
            num -= 0.25f;
        } else if (tempoid == 3) {
            num += 0.25f;
        }
        float num2 = Mathf.Max (1f, match.time / 80f * 60f);
        int goalDifference = 0;
        if (this.homeAway == "away") {
            goalDifference *= -1;
        }
        if (goalDifference < 0) {
            num += num2 * 0.25f;
        } else if (goalDifference > 0) {
            num -= num2 * 0.15f;
        }
        return num;
    }

    /// <summary>
    /// Players whose x·goalDirection is strictly below xpos, using the direction passed in rather
    /// than this side's.
    /// </summary>
    public List<cPlayer> GetPlayersBehindLine(float xpos, int goalDirection) {
        List<cPlayer> list = new List<cPlayer> ();
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer cPlayer = current.Value;
            v3d v3d = cPlayer.getPosition (0f);
            if (v3d.vx * (float)goalDirection < xpos) {
                list.Add (cPlayer);
            }
        }
        return list;
    }

    /// <summary>
    /// Picks the best long-ball receiver for the kicker and returns "player", "score" and
    /// "errorRadius", or null. Each candidate is scored with weighted tables for distance, forward
    /// gain, kicker position and flank preference. The total is multiplied by a passing-style
    /// factor, and the highest wins.
    /// </summary>
    public Dictionary<string, object> longBallScore(cPlayer kicker, int kickType) {
        float num = 10f;
        float num2 = 30f;
        float num3 = 30f;
        float num4 = 5f;
        float num5 = 10f;
        float num6 = 100f;
        float num7 = 385f;
        float num8 = 100f;
        // Error-radius coefficients: the normal kick spans 6.9 down to 5.9, and ghost passes or
        // kickType 2 span 4.9 down to 2.9, as the attribute goes from 0 to 1.
        float num9 = 5.9E+00f;
        float num10 = 6.9E+00f;
        float num11 = 2.9E+00f;
        float num12 = 4.9E+00f;
        int num13 = this.totalPlayers;
        float num14 = -100000f;
        cPlayer cPlayer = null;
        float x = 0f;
        float num15 = 52f;
        int goalDirection = this.goalDirection;
        v3d v3d = v3d.pitchPos (goalDirection, kicker.getPosition (0f), false);
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int tempoid = inst.tempoid;
        int mentality = inst.mentality;
        int passingstyleid = inst.passingstyleid;
        int attackingstyle = inst.attackingstyle;
        int playmaker = inst.playmaker;
        int targetman = inst.targetman;
        // Returns null near the target goal. For example, a kicker at (40, 10) gives (12, 6.6),
        // whose length of about 13.7 is below 17.
        v3d vPos = new v3d (num15 - v3d.vx, v3d.vy * 0.66f, 0f);
        if (v3d.length (vPos) < 17f) {
            return null;
        }
        float num16 = cGameutil.scoreFromArray (v3d.vx, this.longBallAbsPos) * num3;
        for (int i = 1; i < 12; i++) {
            if (!this.teamPos.ContainsKey (i)) {
                continue;
            }
            cPlayer cPlayer2 = this.teamPos [i];
            if (cPlayer2 == kicker) {
                continue;
            }
            v3d v3d2 = v3d.pitchPos (goalDirection, cPlayer2.getPosition (0.7f), false);
            // Skips receivers within 14 m of the kicker's own goal line (x below -38) and central
            // (|y| below 17).
            if (Mathf.Abs (v3d2.vy) < 17f && num15 + v3d2.vx < 14f) {
                continue;
            }
            v3d vPos2 = v3d.sub (v3d2, v3d, true);
            float num17 = v3d.length (vPos2);
            float num18 = 0f;
            float num19 = 0f;
            if (this.ghostPass) {
                num18 = cGameutil.scoreFromArray (num17, this.ghostBallDist);
                num19 = cGameutil.scoreFromArray (vPos2.vx, this.ghostBallForward);
            } else {
                num18 = cGameutil.scoreFromArray (num17, this.longBallDist);
                num19 = cGameutil.scoreFromArray (vPos2.vx, this.longBallForward);
            }
            // Distance weight 10, forward weight 30, plus the shared kicker-position term.
            float num20 = num18 * num + num19 * num2 + num16;
            // The flank preference applies only while the kicker's x is between -37 and 32.
            if (v3d.vx > -num15 + 15f && v3d.vx < num15 - 20f) {
                float x2 = v3d2.vy;
                float num21 = 0f;
                switch (attackingstyle) {
                case 2:
                    num21 = cGameutil.scoreFromArray (x2, this.longBallSideBothFlanks);
                    break;
                case 3:
                    num21 = cGameutil.scoreFromArray (x2, this.longBallSideLeftFlank);
                    break;
                case 4:
                    num21 = cGameutil.scoreFromArray (x2, this.longBallSideRightFlank);
                    break;
                case 5:
                    num21 = cGameutil.scoreFromArray (x2, this.longBallSideMiddle);
                    break;
                }
                num20 += num21 * num8;
            }
            // Passing style scales every candidate the same way: 1 gives ×5, 2 gives ×10, 3 gives
            // ×100, and any other gives ×385.
            switch (passingstyleid) {
            case 1:
                num20 *= num4;
                break;
            case 2:
                num20 *= num5;
                break;
            case 3:
                num20 *= num6;
                break;
            default:
                num20 *= num7;
                break;
            }
            // A strict greater-than keeps the first of equally scored candidates in slot order.
            if (num20 > num14) {
                num14 = num20;
                cPlayer = cPlayer2;
                x = num17;
            }
        }
        if (cPlayer != null) {
            if (this.ghostPass)	//If its a ghost pass then scale the final score up by 10 so it always gets picked.
            {
                num14 *= 10f;
            }
            float x3 = 0f;
            // Error grows with distance and shrinks with the chosen player's attribute. Example
            // for a normal kick, attribute 0.5 and distance 30: (6.9 − 1.0·0.5)·30·0.1 = 19.2.
            if (kickType != 2 && !this.ghostPass) {
                x3 = (num10 - (num10 - num9) * cPlayer.currentAttributes [20]) * x * 0.1f;
            } else {
                    x3 = (num12 - (num12 - num11) * cPlayer.currentAttributes [23]) * x * 0.1f;
            }
            return new Dictionary<string, object> {
                {
                    "player",
                    cPlayer
                },
                {
                    "score",
                    num14
                },
                {
                    "errorRadius",
                    x3
                }
            };
        }
        return null;
    }

    /// <summary>
    /// Scores each outfield teammate as a through-ball target and returns, for everyone above
    /// threshold, "score", "player", the world "target" point and the "error". The list is empty
    /// when nobody qualifies.
    /// </summary>
    public List<Dictionary<string, object>> spaceBallScore(cPlayer kicker, float threshold) {
        float num = 8f;
        float num2 = 1f;
        float num3 = 2f;
        float num4 = 10f;
        float num5 = 0.2f;
        float num6 = 0.5f;
        List<Dictionary<string, object>> list = new List<Dictionary<string, object>> ();
        float num7 = 52f;
        int goalDirection = this.goalDirection;
        v3d v3d = v3d.pitchPos (goalDirection, kicker.getPosition (0f), false);
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int attackingstyle = inst.attackingstyle;
        // Error factor from the kicker's attribute: 0.5 at attribute 0, falling to 0.2 at 1. For
        // example, attribute 0.5 gives 0.35, and at 20 m the error is 0.35·20·0.1 = 0.7.
        float num8 = num6 - (num6 - num5) * kicker.currentAttributes [20];
        // Starts at slot 2, so the keeper is never a space-ball target.
        for (int i = 2; i < 12; i++) {
            if (!this.teamPos.ContainsKey (i)) {
                continue;
            }
            cPlayer cPlayer = this.teamPos [i];
            if (cPlayer == kicker) {
                continue;
            }
            v3d v3d2 = v3d.pitchPos (goalDirection, cPlayer.getPosition (0.7f), false);
            // The target is pushed 12 m ahead of the receiver's position 0.7 s from now, less
            // within 30 m of the goal line. For example, a receiver at x = 37 gets 12·(52 − 37)/30
            // = 6, so the target x is 43.
            float num9 = 12f;
            if (v3d2.vx + 30f > num7) {
                num9 *= (num7 - v3d2.vx) / 30f;
            }
            v3d2.vx += num9;
            v3d v3d3 = v3d.sub (v3d2, v3d, true);
            float x = cGameutil.scoreFromArray (v3d3.vx, this.spaceBallDiff);
            float vPos = v3d.length (v3d3);
            float num10 = cGameutil.scoreFromArray (vPos, this.spaceBallDist);
            v3d v3d4 = v3d.pitchPos (goalDirection, cPlayer.getVelocity (0f), true);
            float x2 = cGameutil.scoreFromArray (v3d4.vx, this.spaceBallVel);
            // Forward gap weight 8, distance weight 1, receiver's forward speed weight 2; the
            // flank term (weight 10) applies only while the kicker is in the -37..32 band.
            float num11 = x * num + num10 * num2 + x2 * num3;
            if (v3d.vx > -num7 + 15f && v3d.vx < num7 - 20f) {
                float x3 = v3d2.vy;
                float num12 = 0f;
                switch (attackingstyle) {
                case 2:
                    num12 = cGameutil.scoreFromArray (x3, this.spaceBallSideBothFlanks);
                    break;
                case 3:
                    num12 = cGameutil.scoreFromArray (x3, this.spaceBallSideLeftFlank);
                    break;
                case 4:
                    num12 = cGameutil.scoreFromArray (x3, this.spaceBallSideRightFlank);
                    break;
                case 5:
                    num12 = cGameutil.scoreFromArray (x3, this.spaceBallSideMiddle);
                    break;
                }
                num11 += num12 * num4;
            }
            num11 *= 100.5f;
            if (num11 > threshold) {
                // The target is mapped back from the attacking frame to world coordinates before
                // it is returned.
                Dictionary<string, object> item = new Dictionary<string, object> {
                    {
                        "score",
                        num11
                    },
                    {
                        "player",
                        cPlayer
                    },
                    {
                        "target",
                        v3d.pitchPos (goalDirection, v3d2, true)
                    },
                    {
                        "error",
                        num8 * vPos * 0.1f
                    }
                };
                list.Add (item);
            }
        }
        return list;
    }

    /// <summary>
    /// When this side is in play, produces the next play result and then moves both formations
    /// toward where the ball will be. If the ball carrier is not among this side's players, the
    /// keeper object computes a free-ball trajectory, the ball is kicked along it, and the
    /// interception result becomes action 8.
    /// </summary>
    public void processPlayerInControl() {
        cMatch match = this.soccerEngine.match;
        cPlayResult cPlayResult = null;
        cPlayer player = null;
        if (match.teamInPlay == this.homeAway) {
            if (!this.players.ContainsKey (match.playerOnBall)) {
                p3d p3d = this.teamPos [1].calcFreeBall (match.ball.getVelocity (0f));
                this.soccerEngine.match.ball.kick (p3d, false, false);
                cPlayResult = this.teamPos [1].interceptFreeBallNew (p3d, 0.0666666f, string.Empty, true, null, false);
                cPlayResult.action = 8;
                player = match.teams [cPlayResult.teamInPlay].players [cPlayResult.playerOnBall];
            } else {
                player = this.players [match.playerOnBall];
                // Engine state 62 makes the player on the ball run the keeper-save logic; other
                // states run orchestrate.
                if (match.engineState == 62) {
                    cPlayResult = player.processKeeperMakingSave (false, 0);
                } else {
                    cPlayResult = player.orchestrate ();
                }
            }
            this.setMatchState (cPlayResult);
            float num = 0f;
            // A carrier more than 20 m wide and in the attacking half (x above 0) gives the
            // attacking formation a 0.3 bias.
            v3d vPos = v3d.pitchPos (player.team.goalDirection, player.getPosition (0f), true);
            if (Mathf.Abs (vPos.vy) > 20f && vPos.vx > 0f) {
                num = 0.3f;
            }
            // Formations follow the ball only in states 1 and 13, using the ball's position at the
            // result time.
            if (match.engineState == 1 || match.engineState == 13) {
                float time = cPlayResult.t;
                this.formationsToBallPos (time, match.ball.getPosition (time), cPlayResult.backpass, num, 0f);
            }
        }
    }

	/// <summary>
	/// Lists keys from start to end inclusive, optionally reversed, using teamPos keys when
	/// useTeamPos is set. With a nonzero num at most num keys come back.
	/// </summary>
	public List<int> eachPlayer(List<int> ignore = null, bool useTeamPos = false, int start = 1, int end = -1, bool reverse = false, int num = 0)
	{
		// A negative end means "up to totalPlayers", so the default range is 1 to 11.
		if (end < 0)
		{
			end = this.totalPlayers;
		}
		int num2 = 1;
		int num3 = 0;
		int num4 = 1;
		int num5 = 1;
		cPlayer cPlayer = null;
		bool flag = false;
		Dictionary<int, cPlayer> dictionary = this.players;
		List<int> list = new List<int> ();
		if (useTeamPos)
		{
			dictionary = this.teamPos;
		}
		num5 = start;
		while (num5 <= end)
		{
			// Reverse maps the counter onto the same range backwards. For example, start 1 and end
			// 11 give 11 when num5 is 1 and 1 when num5 is 11.
			if (reverse)
			{
				num4 = start + (end - num5);
			}
			else
			{
				num4 = num5;
			}
			if (dictionary.ContainsKey (num4))
			{
				cPlayer = dictionary [num4];
				if (ignore == null || ignore.IndexOf (num4) == -1)
				{
					// Only keys that exist and are not ignored count toward the limit; the loop
					// stops once num of them are collected.
					if (num != 0)
					{
						num3++;
						if (num3 > num)
						{
							break;
						}
					}
					list.Add (num4);
					if (flag)
					{
						break;
					}
				}
			}
			num5 += num2;
		}
		return list;
	}

    /// <summary>
    /// Copies a play result into the match's next-state fields. The next state is due at the
    /// current match time plus result.t.
    /// </summary>
    public void setMatchState(cPlayResult result) {
        cMatch match = this.soccerEngine.match;
        match.nextEngineState = result.engineState;
        match.nextEngineStateInfo = result.engineStateInfo;
        match.nextStateTime = match.time + result.t;
        match.nextTeamInPlay = result.teamInPlay;
        match.action = result.action;
        match.nextPlayerOnBall = result.playerOnBall;
    }

    /// <summary>
    /// Moves every on-pitch player to the kick-off layout and returns the two player numbers
    /// closest to the centre spot. retTime[0] receives the longest move time. speed 0 places
    /// players at once, 1 to 3 use the walk, jog and sprint gaits, and a negative value uses move
    /// type 3.
    /// </summary>
    public int[] returnPlayersToKickOffPositions(int speed, string teamInPlay, float[] retTime = null) {
        this.formationToDefault ();
        v2d[] array = this.formationToOwnHalf (this.formationMetres);
        int num = 0;
        float x = 0f;
        float y = 0f;
        int num2 = 0;
        float num3 = 0f;
        float num4 = 0f;
        float num5 = 0f;
        int num6 = 0;
        int num7 = 0;
        v3d vLine = new v3d (0f, 0f, 0f);
        v3d v3d = null;
        float radius = this.soccerEngine.matchSetup.dimensions.centreCircle;
        v3d v3d2 = null;
        v2d[] array2 = new v2d[12];
        float num8 = 0f;
        // Kick-off facing: 0 when attacking +x and π radians when attacking -x, stored as each
        // player's lastRot.
        if (this.goalDirection == -1) {
            num8 = 3.1415927f;
        }
        List<int> list = this.eachPlayer (null, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            num2 = cPlayer.teamPos;
            cPlayer.lastRot = num8;
            x = array [num2].x;
            y = array [num2].y;
            // Slots are laid out for the +x direction, so a side attacking -x gets them mirrored
            // through flipCoords.
            if (this.goalDirection < 0) {
                v3d v3d3 = this.flipCoords (new v3d (x, y, 0f), true);
                x = v3d3.vx;
                y = v3d3.vy;
            }
            // The side not kicking off is kept out of the centre circle: any slot inside the
            // radius is pushed out to the circle along its direction from the centre.
            if (teamInPlay != this.homeAway) {
                v3d = v3d.sub (new v3d (x, y, 0f), vLine, true);
                num3 = v3d.length (v3d);
                // A slot exactly at the centre has no direction, so it is nudged one metre toward
                // its own half before being pushed to the circle.
                if (num3 == 0f) {
                    v3d.vx -= (float)this.goalDirection;
                }
                if (num3 < radius) {
                    v3d.normalize (v3d, false);
                    v3d.scale (v3d, radius, false);
                    v3d2 = v3d.add (vLine, v3d, true);
                    x = v3d2.vx;
                    y = v3d2.vy;
                }
            }
            array2 [num2] = new v2d (x, y);
        }
        // The two closest players are chosen from kick-off slot positions, not live ones, so the
        // choice does not depend on where players stand now.
        int[] array3 = this.getClosestPlayers (this.soccerEngine.places.centreSpot, null, null, array);
        int num9 = 0;
        if (teamInPlay == this.homeAway) {
            num6 = array3 [0];
            num7 = array3 [1];
            int teamPos = this.players [num6].teamPos;
            int teamPos2 = this.players [num7].teamPos;
            num9 = num6;
            if (array2 [teamPos].y > array2 [teamPos2].y) {
                num9 = num7;
            }
        }
        list = this.eachPlayer (null, false, 1, -1, false, 0);
        count = list.Count;
        for (int j = 0; j < count; j++) {
            cPlayer cPlayer2 = this.players [list [j]];
            num = cPlayer2.playerNum;
            num2 = cPlayer2.teamPos;
            // Kicking side: the closest player stands on the centre spot and the second closest
            // beside the circle. Other players are pushed out of the circle like the defending
            // side.
            if (teamInPlay == this.homeAway) {
                if (num == num6) {
                    array2 [num2].x = vLine.vx;
                    array2 [num2].y = vLine.vy;
                } else if (num == num7) {
                    float num10 = radius;
                    if (array2 [num2].y < 0f) {
                        num10 *= -1f;
                    }
                    // The second player stands 4 m behind the centre line and one radius to
                    // whichever side his slot is on; for example, a slot with negative y ends at y
                    // = -radius.
                    array2 [num2].x = vLine.vx - (float)(4 * this.goalDirection);
                    array2 [num2].y = vLine.vy + num10;
                } else {
                    v3d = v3d.sub (new v3d (array2 [num2].x, array2 [num2].y, 0f), vLine, true);
                    if (v3d.length (v3d) < radius) {
                        v3d.normalize (v3d, false);
                        v3d.scale (v3d, radius, false);
                        v3d2 = v3d.add (vLine, v3d, true);
                        array2 [num2].x = v3d2.vx;
                        array2 [num2].y = v3d2.vy;
                    }
                }
            }
            x = array2 [num2].x;
            y = array2 [num2].y;
            // Players numbered 1 to 3 have their y halved, which pulls them toward the middle.
            if (cPlayer2.playerNum < 4) {
                y *= 0.5f;
            }
            // Players already on a run keep it; only idle players are sent to their kick-off spot.
            if (!cPlayer2.hasRun ()) {
                v3d vTarget = new v3d (x, y, 0f);
                float dist = v3d.dist (cPlayer2.getPosition (0f), vTarget);
                // With speed 0, or when already within 3 m, the move uses mode 0 and the visual
                // controller spawns the player in place.
                if (speed == 0 || dist < 3f) {
                    num5 = cPlayer2.move (vTarget, 0, 9f, 0f, 0f, 1f);
                    if (this.soccerEngine.match.seController != null) {
                        this.soccerEngine.match.seController.MakePlayerSpawn (cPlayer2);
                    }
                } else if (speed > 0) {
                    Dictionary<int, string> nameFromSpeedIndex = new Dictionary<int, string>
                    {
                        {
                            1,
                            "walk"
                        },
                        {
                            2,
                            "jog"
                        },
                        {
                            3,
                            "sprint"
                        }
                    };
                    // Speed 1, 2 or 3 is looked up as walk, jog or sprint and turned into a speed
                    // by randSpeed. Any other positive value would miss the lookup.
                    num5 = cPlayer2.move (vTarget, 1, this.mov.randSpeed (nameFromSpeedIndex [speed]), 0f, 0f, 1f);
                } else {
                    num5 = cPlayer2.move (vTarget, 3, 50f, 0f, 100f, 1f);
                }
                cPlayer2.runFromFormation = true;
                if (num5 > num4) {
                    num4 = num5;
                }
            }
        }
        if (retTime != null) {
            retTime [0] = num4;
        }
        return array3;
    }

    /// <summary>
    /// Returns the two player numbers nearest vPos. It starts as {1, 2} with infinite distances, so
    /// those defaults remain when fewer than two players are checked. Positions come from
    /// posOverrides (by player number), then teamPosOverrides (by slot), then live positions.
    /// </summary>
    public int[] getClosestPlayers(v3d vPos, List<int> playersToIgnore = null, Dictionary<int, v2d> posOverrides = null, v2d[] teamPosOverrides = null) {
        int[] array = new int[] {
            1,
            2
        };
        float[] array2 = new float[] {
            float.PositiveInfinity,
            float.PositiveInfinity
        };
        v3d v3d = null;
        v2d v2d = null;
        List<int> list = this.eachPlayer (playersToIgnore, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            int num = list [i];
            if (posOverrides != null && posOverrides.ContainsKey (num)) {
                v2d = posOverrides [num];
                v3d = new v3d (v2d.x, v2d.y, 0f);
            } else if (teamPosOverrides != null) {
                v2d = teamPosOverrides [cPlayer.teamPos];
                v3d = new v3d (v2d.x, v2d.y, 0f);
            } else {
                cMatch match = this.soccerEngine.match;
                // Live positions are taken at the gap between the visual controller's clock and
                // match time, so the answer matches what is on screen.
                float t = match.seController.time - match.time;
                v3d = cPlayer.getPosition (t);
            }
            v3d v3d2 = v3d.sub (vPos, v3d, true);
            float num2 = v3d.length (v3d2);
            // Keeps a sorted pair. For example, distances 5, 3, 4 end with nearest 3 and second 4,
            // after 5 is pushed down when 3 arrives.
            if (num2 < array2 [0]) {
                array2 [1] = array2 [0];
                array [1] = array [0];
                array2 [0] = num2;
                array [0] = num;
            } else if (num2 < array2 [1]) {
                array2 [1] = num2;
                array [1] = num;
            }
        }
        return array;
    }

    /// <summary>
    /// Reads players by number, so playerNum must be on the pitch.
    /// </summary>
    public float GetPlayerDistance(v3d vPos, int playerNum) {
        v3d vPos2 = null;
        cPlayer cPlayer = this.players [playerNum];
        vPos2 = cPlayer.getPosition (0f);
        v3d vPos3 = v3d.sub (vPos, vPos2, true);
        return v3d.length (vPos3);
    }

    /// <summary>
    /// Straight distance between two points.
    /// </summary>
    public float GetPointDistance(v3d vPos, v3d pos) {
        v3d vPos2 = v3d.sub (vPos, pos, true);
        return v3d.length (vPos2);
    }

    public v3d GetPlayerPos(int playerNum) {
        cPlayer cPlayer = this.players [playerNum];
        return cPlayer.getPosition (0f);
    }

    /// <summary>
    /// Kick-off taker is the player whose own-half kick-off slot is nearest the origin. It returns
    /// null only if no player sits within 1000 m.
    /// </summary>
    public cPlayer getKickoffTaker() {
        v2d[] array = this.formationToOwnHalf (this.formationMetres);
        v3d v3d = new v3d (0f, 0f, 0f);
        float num = 1000f;
        cPlayer cPlayer = null;
        List<int> list = this.eachPlayer (null, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer2 = this.players [list [i]];
            int teamPos = cPlayer2.teamPos;
            v3d vPos = new v3d (array [teamPos].x, array [teamPos].y, 0f);
            float num2 = v3d.dist (vPos, v3d);
            if (num2 < num) {
                num = num2;
                cPlayer = cPlayer2;
            }
        }
        return cPlayer;
    }

    /// <summary>
    /// Measures how well each player can cut out a ball on the straight line vStart→vEnd. The ratio
    /// is the ball's time to the player's nearest point on the line, at maximum strike speed, over
    /// the player's sprint time to that point. Slots above minRatio are listed and the best ratio's
    /// list index is kept.
    /// </summary>
    public cInterceptors getInterceptors(v3d vStart, v3d vEnd, List<cPlayer> posArray, float minRatio) {
        cMatchSetup matchSetup = this.soccerEngine.matchSetup;
        float num = matchSetup.kick.strike.max;
        float num2 = this.soccerEngine.movement.sprintSpeed;
        float num3 = 0f;
        v3d v3d = null;
        float lengthSquared = 0f;
        float num4 = 0f;
        float num5 = 0f;
        float num6 = 0f;
        v3d v3d2 = null;
        List<int> list = new List<int> ();
        float num7 = 0f;
        int num8 = 0;
        int count = posArray.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = posArray [i];
            // Player positions are mapped with the opposite direction and flattened to the ground
            // before measuring against the line.
            v3d v3d3 = v3d.flattenZ (v3d.pitchPos (-this.goalDirection, cPlayer.getPosition (0f), true), false);
            v3d2 = v3d.minPathToLine (v3d3, vStart, vEnd);
            v3d = v3d.sub (v3d2, vStart, true);
            num3 = v3d.dist (v3d2, v3d3);
            lengthSquared = v3d.length (v3d);
            num4 = lengthSquared / num;
            num5 = num3 / num2;
            // Example with a maximum strike of 30 and sprint speed 7: a point 15 m along the line
            // gives 0.5 s for the ball, and a player 5 m from it needs about 0.71 s, for a ratio
            // near 0.7.
            num6 = num4 / num5;
            if (num6 > minRatio) {
                list.Add (cPlayer.teamPos);
                if (num6 > num7) {
                    num7 = num6;
                    num8 = i;
                }
            }
        }
        return new cInterceptors (num7, num8, list);
    }

    /// <summary>
    /// Sends every on-pitch player jogging to the tunnel and returns the longest arrival time, or 0
    /// with nobody on the pitch.
    /// </summary>
    public float returnPlayersToTunnel(float speed) {
        float num = 0f;
        float x = 0f;
        float y = 0f;
        float num2 = 0f;
        v3d vTarget = v3d.clone (this.soccerEngine.places.tunnel);
        List<int> list = this.eachPlayer (null, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            num = vTarget.vx;
            x = vTarget.vy;
            num2 = cPlayer.move (new v3d (num, x, 0f), 1, this.mov.randSpeed ("jog"), 0f, 0f, 1f);
            if (num2 > y) {
                y = num2;
            }
        }
        return y;
    }

    /// <summary>
    /// Returns [kicker position, ball position] for a penalty. The ball sits on penaltySpot[1] with
    /// x scaled by the direction. The kicker stands behind it at a random distance and at an angle
    /// of 5° to 10°.
    /// </summary>
    public v3d[] getPenaltyBallAndKickerPos(cPlayer kickTaker, int direction = 0) {
        int num = this.goalDirection;
        if (direction != 0) {
            num = direction;
        }
        cPlaces places = this.soccerEngine.places;
        v3d v3d = v3d.clone (places.penaltySpot [1]);
        v3d.vx *= (float)num;
        v3d v3d2 = null;
        float vx = places.penaltyArea [0].bottomRight.vx;
        float vx2 = places.penaltySpot [0].vx;
        float num2 = vx - vx2;
        // The distance is random between half and all of the gap from the penalty spot to the box
        // edge; for example, a 12 m gap gives 6 to 12 m.
        float num3 = this.soccerEngine.rand.minMax (num2 / 2f, num2);
        float num4 = this.soccerEngine.rand.minMax (0.08726647f, 0.17453294f);
        v3d v3d3 = new v3d (num3, 0f, 0f);
        v3d.rotateXY (v3d3, num4, false);
        // Attacking +x puts the kicker on the lower-x side of the ball; the other direction puts
        // him on the higher-x side.
        if (num > 0) {
            v3d2 = new v3d (v3d.vx - v3d3.vx, v3d.vy + v3d3.vy, 0f);
        } else {
            v3d2 = v3d.add (v3d, v3d3, true);
        }
        v3d[] result = new v3d[] {
            v3d2,
            v3d
        };
        return result;
    }

    /// <summary>
    /// Goal-kick positions as boxed floats. The kicker x is 3 − 52 = -49 (the key " xPos" begins
    /// with a space), the ball x is goalarea.x − 52, and both y values are goalarea.y/2 − 1. They
    /// are mirrored by goalDirection and by the side of engineStateInfo["pPos"].
    /// </summary>
    public Dictionary<string, object> getGoalKickBallAndKickerPos() {
        float num = 104f;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        float vy = ((v3d)this.soccerEngine.match.engineStateInfo ["pPos"]).vy;
        Dictionary<string, object> dictionary = new Dictionary<string, object> {
            {
                " xPos",
                3f - num / 2f
            },
            {
                "yPos",
                dimensions.goalarea.y / 2f - 1f
            },
            {
                "xBallPos",
                dimensions.goalarea.x - num / 2f
            },
            {
                "yBallPos",
                dimensions.goalarea.y / 2f - 1f
            }
        };
        if (this.goalDirection < 0) {
            dictionary [" xPos"] = -(float)dictionary [" xPos"];
            dictionary ["xBallPos"] = -(float)dictionary ["xBallPos"];
        }
        if (vy < 0f) {
            dictionary ["yPos"] = -(float)dictionary ["yPos"];
            dictionary ["yBallPos"] = -(float)dictionary ["yBallPos"];
        }
        return dictionary;
    }

    /// <summary>
    /// The kick taker kicks toward kickPos and then has to reach the ball himself. It returns the
    /// largest of the given time, the time he can meet the ball, and his jog time to that meeting
    /// point.
    /// </summary>
    public float kickerIntercept(cPlayer kickTaker, v3d kickPos, float time) {
        cMatch match = this.soccerEngine.match;
        p3d p3d = kickTaker.calcKick (kickPos, new cRange (5f, 25f), 0.5235988f, 0f, 0f);
        this.soccerEngine.match.ball.kick (p3d, false, false);
        v3d v3d = null;
        // The flight is sampled every 1/30 s for 2 s and pruned before the interception check at
        // jog speed.
        v3d[] array = p3d.genPoints (match.ball, 2f, 0.0333333f, true);
        List<int> list = p3d.prunePoints (array, match.ball.posListLength, true);
        float num = kickTaker.interceptPointList (list, array, list.Count - 1, 0.0333333f, 0f, cMatchSetup.movements ["jog"]);
        if (num >= 0f) {
            // A hit at pruned index i maps back to the sample index and then to seconds; for
            // example, sample 45 gives 1.5 s.
            int index = list [(int)num];
            time = Mathf.Max (time, (float)index * 0.0333333f);
            v3d = match.ball.getPosition (time);
        } else {
            // With no interception the taker heads for where the ball will be after 6 s, and the
            // time is at least 6 s.
            v3d = match.ball.getPosition (6f);
            time = Mathf.Max (time, 6f);
        }
        time = Mathf.Max (time, kickTaker.move (v3d, 1, cMatchSetup.movements ["jog"], 0f, 0f, 1f));
        return time;
    }

    /// <summary>
    /// Chooses who collects a dead ball. The ball's current motion is sampled for 4 s. The first
    /// interceptor at jog speed runs to meet it at that time; otherwise the player nearest
    /// (Manhattan distance) to the ball's position at 8 s goes. Returns that player, the time and
    /// state 0.
    /// </summary>
    public cDeadballPlayerNum deadballPlayerSelect(cPlayer kickTaker, v3d kickPos, v3d formationPos, string type = "") {
        cMatch match = this.soccerEngine.match;
        cBall ball = match.ball;
        float num = cMatchSetup.movements ["jog"];
        v3d vPos = ball.getPosition (0f);
        v3d vel = ball.getVelocity (0f);
        p3d p3d = new p3d (vPos, vel);
        match.ball.kick (p3d, true, true);
        int num2 = 0;
        float num3 = 8f;
        v3d v3d = null;
        v3d[] ballPoints = p3d.genPoints (ball, 4f, 0.0333333f, true);
        List<int> list = p3d.prunePoints (ballPoints, ball.posListLength, true);
        cInterception cInterception = this.checkInterception (ballPoints, list, 0.0333333f, list.Count - 1, 0f, new List<int> (), num);
        if (cInterception.player != null) {
            num2 = cInterception.player.playerNum;
            int index = list [cInterception.index];
            num3 = (float)index * 0.0333333f;
            v3d = match.ball.getPosition (num3);
            cPlayer cPlayer = this.players [num2];
            cPlayer.move (v3d, 2, num, num3, 0f, 1f);
        } else {
            v3d = match.ball.getPosition (num3);
            num2 = this.getClosePlayer (v3d, 0f, null);
            cPlayer cPlayer2 = this.players [num2];
            cPlayer2.move (v3d, 1, num, 0f, 9f, 1f);
        }
        // If someone else collects the ball, the chosen kick taker jogs to the kick position
        // meanwhile.
        if (kickTaker.playerNum != num2) {
            kickTaker.move (kickPos, 1, num, 0f, 9f, 1f);
        }
        // Formations are rescaled except for kickoff, shootout and throwin; direct and wide types
        // use full pull toward the ball.
        if (type != "kickoff" && type != "shootout" && type != "throwin") {
            cFormationOptions options = new cFormationOptions {
                speed = 4f,
                destOffside = true
            };
            if (type == "throwin" || type == "direct" || type == "wide") {
                options.pullScale = 1f;
            }
            this.scaleFormations (formationPos, this.homeAway, options, options, num3);
        }
        return new cDeadballPlayerNum (num2, num3, 0);
    }

    /// <summary>
    /// Second dead-ball step. When the taker already holds the ball he jogs to kickPos carrying it,
    /// at z 0 and 1.2, and the state is 1. Otherwise kickerIntercept sends him after the ball and
    /// the state stays 0. Returns null when either player lookup gives null.
    /// </summary>
    public cDeadballPlayerNum deadballReturn(v3d kickPos, v3d formationPos, string type = "") {
        cMatch match = this.soccerEngine.match;
        Dictionary<string, object> engineStateInfo = match.engineStateInfo;
        int playerNum = (int)engineStateInfo ["takerNum"];
        cPlayer cPlayer = this.players [playerNum];
        float num = 0.01f;
        int num2 = 0;
        cPlayer cPlayer2 = this.players [match.playerOnBall];
        if (cPlayer == null || cPlayer2 == null) {
            return null;
        }
        if (playerNum == match.playerOnBall) {
            cPlayer2.move (kickPos, 1, cMatchSetup.movements ["jog"], 0f, 9f, 1f);
            num = Mathf.Max (num, cPlayer2.run.stop);
            match.ball.player = cPlayer2;
            match.ball.playerZPos0 = 0f;
            match.ball.playerZPos1 = 1.2f;
            num2 = 1;
        } else {
            num = this.kickerIntercept (cPlayer, kickPos, num);
        }
        // Formations are rescaled here only for types other than kickoff, shootout, direct, wide
        // and throwin.
        if (type != "kickoff" && type != "shootout" && type != "direct" && type != "wide" && type != "throwin") {
            cFormationOptions options = new cFormationOptions {
                speed = 4f,
                destOffside = true
            };
            if (type == "throwin") {
                options.pullScale = 1f;
            }
            this.scaleFormations (formationPos, this.homeAway, options, options, num);
        }
        return new cDeadballPlayerNum ((int)engineStateInfo ["takerNum"], num, num2);
    }

    /// <summary>
    /// Repositions both sides for a free kick and returns the latest arrival time. Direct and wide
    /// kicks use full pull and a formation point at x = 45·goalDirection. This side respects
    /// offside; the other side is then pushed back from the ball by the wall distance, and all runs
    /// are stretched to the shared time.
    /// </summary>
    public float freekickFormations(string fkType, v3d kickPos, v3d formationPos, float t) {
        cMatch match = this.soccerEngine.match;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        cTeam otherTeam = this.getOtherTeam ();
        cFormationOptions cFormationOptions = new cFormationOptions {
            speed = 4f,
            destOffside = true
        };
        if (fkType == "direct" || fkType == "wide") {
            cFormationOptions.pullScale = 1f;
            formationPos = new v3d ((float)(45 * this.goalDirection), 0f, 0f);
        }
        t = Mathf.Max (this.formationToBallPos (formationPos, this.homeAway, cFormationOptions), t);
        cFormationOptions = new cFormationOptions {
            speed = 4f
        };
        t = Mathf.Max (otherTeam.formationToBallPos (formationPos, this.homeAway, cFormationOptions), t);
        t = Mathf.Max (otherTeam.fixEncroachment (kickPos, dimensions.wall, t, string.Empty, null), t);
        match.adjustRunSpeeds (t);
        return t;
    }

    /// <summary>
    /// Free-kick state machine for the side in play. 205 chooses the taker, 206 waits until he has
    /// the ball, 105 places the ball and builds a wall for direct kicks, 165 brings the taker to
    /// the ball and freezes others, and 120 takes the kick through cPlayer.freeKick. Each step
    /// writes the next state, and its due time, into the match fields.
    /// </summary>
    public void processFreeKick() {
        cMatch match = this.soccerEngine.match;
        cPlaces places = this.soccerEngine.places;
        cPlayResult cPlayResult = null;
        cTeam otherTeam = this.getOtherTeam ();
        float num = 0.1f;
        int num2 = 0;
        int playerOnBall = match.playerOnBall;
        Dictionary<string, object> engineStateInfo = match.engineStateInfo;
        v3d v3d = null;
        if (engineStateInfo.ContainsKey ("foulPos")) {
            v3d = (v3d)engineStateInfo ["foulPos"];
        }
        if (match.teamInPlay == this.homeAway) {
            float x;
            if (v3d == null) {
                v3d = this.players [playerOnBall].getPosition (0f);
            }
            float x2 = 52f;
            int engineState = 0;
            Dictionary<string, object> dictionary = new Dictionary<string, object> {
                {
                    "type",
                    "freeKick"
                },
                {
                    "foulPos",
                    engineStateInfo ["foulPos"]
                }
            };
            v3d v3d2 = v3d.clone (v3d);
            // The formation point is halfway between the foul and the attacked goal line; for
            // example, goalDirection 1 and foul x = 10 give x = (10 + 52)·0.5 = 31.
            v3d2.vx = (v3d.vx * (float)this.goalDirection + x2) * 0.5f * (float)this.goalDirection;
            // The kick itself: the match's free-kick type becomes the freeKick type name, and any
            // stored wall players are passed as players to ignore.
            if (match.engineState == 120) {
                num2 = match.playerOnBall;
                cPlayer player = this.players [num2];
                string freeKickType = match.getFreeKickType (v3d, player, this.goalDirection);
                string fkType = "freeKickIndirect";
                if (freeKickType == "direct") {
                    fkType = "freeKickDirect";
                } else if (freeKickType == "wide") {
                    fkType = "freeKickWide";
                }
                Dictionary<string, object> args = null;
                if (engineStateInfo.ContainsKey ("wallPlayers")) {
                    dictionary = new Dictionary<string, object> {
                        {
                            "ignorePlayers",
                            engineStateInfo ["wallPlayers"]
                        }
                    };
                    args = dictionary;
                }

                cPlayResult = player.freeKick (fkType, args);
                this.freekickFormations (freeKickType, v3d, v3d2, num);
                this.setMatchState (cPlayResult);
            } else {
                cDeadballPlayerNum cDeadballPlayerNum;
                string fkType;
                Dictionary<string, object> nextEngineStateInfo;
                // The slot-4 player is the first candidate, or the nearest non-keeper if slot 4 is
                // empty. Direct kicks go to him, wide kicks go to the corner taker, and other
                // kicks within 30 m of the own goal go to the keeper. Anyone still unset falls
                // back to the nearest non-keeper.
                if (match.engineState == 205) {
                    int num5 = 4;
                    int num6 = 0;
                    if (num5 == 0 || !teamPos.ContainsKey(num5)) {
                        num6 = getClosestPlayers( v3d, new List<int>{1})[0];
                    } else {
                        num6 = this.teamPos [num5].playerNum;
                    }
                    fkType = match.getFreeKickType (v3d, this.players [num6], this.goalDirection);
                    if (fkType == "direct") {
                        num2 = num6;
                        v3d2 = new v3d ((float)(45 * this.goalDirection), 0f, 0f);
                    } else if (fkType == "wide") {
                        num2 = this.getCornerTaker (v3d);
                    } else {
                        float num7 = v3d.dist (v3d, new v3d (x2 * (float)(-(float)this.goalDirection), 0f, 0f));
                        if (num7 < 30f) {
                            num2 = this.teamPos [1].playerNum;
                        }
                    }
                    if (num2 == 0) {
                        int[] array = this.getClosestPlayers (v3d, new List<int> {
                                1
                            }, null, null);
                        num2 = array [0];
                    }
                    cPlayer taker = this.players [num2];
                    dictionary.Add ("takerNum", num2);
                    dictionary.Add ("fkType", fkType);
                    nextEngineStateInfo = dictionary;
                    cDeadballPlayerNum = this.deadballPlayerSelect (taker, v3d, v3d2, fkType);
                    engineState = 206;
                    num = cDeadballPlayerNum.time;
                    playerOnBall = cDeadballPlayerNum.playerNum;
                } else if (match.engineState == 206) {
                    fkType = (string)engineStateInfo ["fkType"];
                    cDeadballPlayerNum = this.deadballReturn (v3d, v3d2, fkType);
                    if (cDeadballPlayerNum != null) {
                        if (cDeadballPlayerNum.state == 0) {
                            engineState = 206;
                        } else {
                            engineState = 105;
                        }
                        num = cDeadballPlayerNum.time;
                        playerOnBall = cDeadballPlayerNum.playerNum;
                    } else {
                        engineState = 205;
                        num = 0.1f;
                        playerOnBall = 1;
                    }
                    nextEngineStateInfo = engineStateInfo;
                    this.freekickFormations (fkType, v3d, v3d2, num);
                } else {
                    fkType = (string)engineStateInfo ["fkType"];
                    num2 = (int)engineStateInfo ["takerNum"];
                    cPlayer cPlayer = this.players [num2];
                    nextEngineStateInfo = engineStateInfo;
                    // The ball is placed still at the foul spot and the taker sprints to a kicking
                    // position 2 m behind it.
                    if (match.engineState == 105) {
                        match.ball.player = null;
                        match.ball.kick (new p3d (new v3d (v3d.vx, v3d.vy, 0f), new v3d (0f, 0f, 0f)), false, false);
                        v3d v3d3 = match.getKickerPos (v3d, this.goalDirection, cPlayer, 2f);
                        num = Mathf.Max (num, cPlayer.move (v3d3, 1, this.mov.sprintRange [0], 0f, 0f, 1f));
                        if (fkType == "direct") {
                            // A direct kick gets a 2-man wall, or 5 when the ball's x is within 10
                            // m inside to 20 m outside the penalty-box edge in this side's frame.
                            int numPlayersInWall = 2;
                            v3d vPos = v3d.pitchPos (this.goalDirection, v3d, true);
                            float num8 = places.penaltyArea [0].bottomRight.vx * -1f;
                            if (vPos.vx > num8 - 10f && vPos.vx < num8 + 20f) {
                                numPlayersInWall = 5;
                            }
                            List<int> list = new List<int> ();
                            float t = otherTeam.buildWall (v3d, numPlayersInWall, list);
                            num = Mathf.Max (t, num);
                            // The wall members are passed on to the kick only when a random draw
                            // exceeds 0.2, about 80% of the time.
                            if (this.soccerEngine.rand.Float () > 0.2f) {
                                nextEngineStateInfo ["wallPlayers"] = list;
                            }
                        }
                        num = this.freekickFormations (fkType, v3d, v3d2, num);
                        engineState = 165;
                    } else if (match.engineState == 165) {
                        num = cPlayer.move (v3d, 1, this.mov.randSpeed ("jog"), 0f, 0f, 1f);
                        List<int> list2 = this.eachPlayer (null, false, 1, -1, false, 0);
                        int count = list2.Count;
                        for (int i = 0; i < count; i++) {
                            cPlayer cPlayer2 = this.players [list2 [i]];
                            cPlayer2.standStill ();
                        }
                        this.freekickFormations (fkType, v3d, v3d2, num);
                        engineState = 120;
                        cFormationOptions cFormationOptions = new cFormationOptions {
                            speed = 4f,
                            destOffside = true
                        };
                        x = this.scaleFormations (v3d2, this.homeAway, cFormationOptions, cFormationOptions, num);
                    }
                    num2 = (int)engineStateInfo ["takerNum"];
                    playerOnBall = num2;
                }
                match.nextEngineState = engineState;
                match.nextStateTime = match.time + num;
                match.nextTeamInPlay = match.teamInPlay;
                match.action = 0;
                match.nextPlayerOnBall = playerOnBall;
                match.nextEngineStateInfo = nextEngineStateInfo;
            }
        }
    }

    /// <summary>
    /// Readies both sides for a penalty and returns the latest arrival time, at least 0.01 s. The
    /// opposing keeper (slot 1) jogs to the goal picked by 1 - dirIndex. Both formations move to
    /// the ball, and each side is cleared from the box and the ball radius, with this side ignoring
    /// the taker and the on-ball player.
    /// </summary>
    public float formationToPenalty(cPlayer kickTaker, int playerOnBall) {
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        int num = 1 - this.dirIndex;
        v3d vTarget = this.soccerEngine.places.goal [num];
        cTeam otherTeam = this.getOtherTeam ();
        cPlayer cPlayer = otherTeam.teamPos [1];
        float num2 = 0.01f;
        List<int> ignorePlayers = new List<int> {
            kickTaker.playerNum,
            playerOnBall
        };
        v3d[] penaltyBallAndKickerPos = this.getPenaltyBallAndKickerPos (kickTaker, 0);
        v3d v3d = penaltyBallAndKickerPos [1];
        num2 = Mathf.Max (cPlayer.move (vTarget, 1, cMatchSetup.movements ["jog"], 0f, 0f, 1f), num2);
        num2 = Mathf.Max (this.formationToBallPos (v3d, this.homeAway, null), num2);
        num2 = Mathf.Max (this.fixEncroachment (v3d, dimensions.wall, num2, "pen", ignorePlayers), num2);
        num2 = Mathf.Max (otherTeam.formationToBallPos (v3d, this.homeAway, null), num2);
        num2 = Mathf.Max (otherTeam.fixEncroachment (v3d, dimensions.wall, num2, "pen", null), num2);
        return num2;
    }

    /// <summary>
    /// Nearest on-pitch player by Manhattan distance |dx| + |dy| at time t; it returns 0 when no
    /// player is checked.
    /// </summary>
    public int getClosePlayer(v3d vPos, float t, List<int> ignore = null) {
        int result = 0;
        float num = float.PositiveInfinity;
        v3d v3d = null;
        float num2 = 0f;
        List<int> list = this.eachPlayer (ignore, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            v3d = cPlayer.getPosition (t);
            num2 = Mathf.Abs (vPos.vx - v3d.vx) + Mathf.Abs (vPos.vy - v3d.vy);
            if (num2 < num) {
                num = num2;
                result = cPlayer.playerNum;
            }
        }
        return result;
    }

    /// <summary>
    /// Same Manhattan search, but returns the player and distance, which are null and infinity when
    /// nobody is checked.
    /// </summary>
    public cNearest getClosePlayer2(v3d vPos, float t, List<int> ignore = null) {
        cPlayer player = null;
        float num = float.PositiveInfinity;
        v3d v3d = null;
        float num2 = 0f;
        List<int> list = this.eachPlayer (ignore, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            v3d = cPlayer.getPosition (t);
            num2 = Mathf.Abs (vPos.vx - v3d.vx) + Mathf.Abs (vPos.vy - v3d.vy);
            if (num2 < num) {
                num = num2;
                player = cPlayer;
            }
        }
        return new cNearest (player, num);
    }

    /// <summary>
    /// Penalty state machine for the side in play. 106 chooses who fetches the ball, 112 waits
    /// until the taker has it, 163 places the ball and backs the taker off, 164 starts the run-up
    /// and keeper reset, and 121 shoots. Run speeds are stretched when the penalty set-up would
    /// finish before the state's time.
    /// </summary>
    public void processPenalty() {
        cMatch match = this.soccerEngine.match;
        float num = 0f;
        Dictionary<string, object> engineStateInfo = match.engineStateInfo;
        Dictionary<string, object> dictionary = engineStateInfo;
        int num2 = 0;
        v3d v3d = null;
        cPlayer cPlayer = null;
        cPlayResult cPlayResult = null;
        v3d v3d2 = null;
        int engineState = 0;
        cPlayer player = null;
        if (dictionary.ContainsKey ("takerNum")) {
            num2 = (int)dictionary ["takerNum"];
        }
        if (match.teamInPlay == this.homeAway) {
            int playerNum = num2;
            // A takerNum stored in the state info wins; otherwise the player with the highest
            // penalty attribute is used.
            if (num2 > 0) {
                player = this.players [num2];
            } else {
                num2 = this.getAvailablePenaltyTaker ();
                player = this.players [num2];
            }
            v3d[] penaltyBallAndKickerPos = this.getPenaltyBallAndKickerPos (player, 0);
            v3d = penaltyBallAndKickerPos [1];
            if (match.engineState == 121) {
                Dictionary<string, object> dictionary2 = new Dictionary<string, object> {
                    {
                        "specialType",
                        cSoccerEngine.specialShotTypes.PEN
                    }
                };
                cPlayResult = player.shoot (dictionary2);
                this.setMatchState (cPlayResult);
                cFormationOptions cFormationOptions = new cFormationOptions ();
                cFormationOptions.playersToIgnore = new List<int> {
                    match.nextPlayerOnBall
                };
                match.teams [match.nextTeamInPlay].formationToBallPos (match.ball.getPosition (cPlayResult.t), this.homeAway, cFormationOptions);
                match.teams [this.soccerEngine.otherTeam (match.nextTeamInPlay)].formationToBallPos (match.ball.getPosition (cPlayResult.t), this.homeAway, null);
            } else {
                if (match.engineState == 106) {
                    cDeadballPlayerNum cDeadballPlayerNum = this.deadballPlayerSelect (player, v3d, v3d, string.Empty);
                    num = cDeadballPlayerNum.time;
                    playerNum = cDeadballPlayerNum.playerNum;
                    dictionary = new Dictionary<string, object> {
                        {
                            "type",
                            "pen"
                        },
                        {
                            "kickPos",
                            v3d
                        },
                        {
                            "takerNum",
                            num2
                        }
                    };
                    engineState = 112;
                } else if (match.engineState == 112) {
                    cDeadballPlayerNum cDeadballPlayerNum = this.deadballReturn (v3d, v3d, string.Empty);
                    if (cDeadballPlayerNum.state == 0) {
                        engineState = 112;
                    } else {
                        engineState = 163;
                    }
                    num = cDeadballPlayerNum.time;
                    playerNum = cDeadballPlayerNum.playerNum;
                    dictionary = engineStateInfo;
                } else if (match.engineState == 163) {
                    match.ball.player = null;
                    match.ball.move (v3d);
                    v3d2 = match.getKickerPos (v3d, this.goalDirection, player, 5f);
                    player.move (v3d2, 1, this.mov.walkSpeed, 0f, 0f, 1f);
                    num = 2f + 3f * this.soccerEngine.rand.Float () * this.getUrgency ();
                    engineState = 164;
                } else if (match.engineState == 164) {
                    v3d = (v3d)dictionary ["kickPos"];
                    player.startVelocity = new v3d (0f, 0f, 0f);
                    num = player.move (v3d, 1, this.mov.randSpeed ("sprint"), 0f, 0f, 1f);
                    engineState = 121;
                    cPlayer = this.getOtherTeam ().teamPos [1];
                    cPlayer.startVelocity = new v3d (0f, 0f, 0f);
                    cPlayer.move (cPlayer.startPosition, 1, this.mov.randSpeed ("sprint"), 0f, 0f, 1f);
                    this.formationToBallPos (v3d, this.homeAway, null);
                    this.getOtherTeam ().formationToBallPos (v3d, this.homeAway, null);
                }
                float num3 = this.formationToPenalty (player, playerNum);
                if (num3 < num) {
                    this.soccerEngine.match.adjustRunSpeeds (num);
                }
                match.nextEngineState = engineState;
                match.nextStateTime = match.time + num;
                match.nextTeamInPlay = match.teamInPlay;
                match.action = 0;
                match.nextPlayerOnBall = playerNum;
                match.nextEngineStateInfo = dictionary;
            }
        }
    }

    /// <summary>
    /// Moves players who are too close to a dead ball onto the circle of radius minDist around it.
    /// With type "pen" it also moves players out of either penalty box. Returns the longest jog
    /// time. The keeper is always left alone, and his number is appended to the caller's ignore
    /// list.
    /// </summary>
    public float fixEncroachment(v3d vBallPos, float minDist, float testTime, string type = "", List<int> ignore = null) {
        cPlaces places = this.soccerEngine.places;
        v3d v3d = null;
        v3d v3d2 = null;
        v3d v3d3 = null;
        float num = 0f;
        float num2 = 0f;
        bool flag = false;
        bool flag2 = false;
        if (ignore == null) {
            ignore = new List<int> ();
        }
        ignore.Add (this.teamPos [1].playerNum);
        if (type == "pen") {
            flag = true;
        }
        List<int> list = this.eachPlayer (ignore, false, 1, -1, false, 0);
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            cPlayer cPlayer = this.players [list [i]];
            flag2 = false;
            v3d = cPlayer.getPosition (testTime);
            if (flag) {
                cRect cRect = places.penaltyArea [0];
                float vx = cRect.bottomRight.vx;
                // Box test against penaltyArea[0]: a player below its x edge and within its y
                // extent moves to 0.5 m past that edge. The mirrored test covers the box at the
                // other end.
                if (v3d.vx < vx) {
                    if (Mathf.Abs (v3d.vy) < cRect.bottomRight.vy) {
                        v3d.vx = vx + 0.5f;
                        flag2 = true;
                    }
                } else if (v3d.vx > -vx && Mathf.Abs (v3d.vy) < cRect.bottomRight.vy) {
                    v3d.vx = -vx - 0.5f;
                    flag2 = true;
                }
            }
            // Example with ball at the origin and minDist 9: a player at (3, 4), 5 m away, is
            // moved out to (5.4, 7.2).
            if (cPlayer.team.tooCloseToDeadBall (minDist, vBallPos, v3d)) {
                v3d2 = v3d.sub (v3d, vBallPos, true);
                v3d3 = v3d.clone (v3d2);
                v3d.normalize (v3d3, false);
                v3d.scale (v3d3, minDist, false);
                v3d = v3d.add (vBallPos, v3d3, true);
                // When the new point lies beyond the corner, that offset component is mirrored so
                // the player ends up on the other side of the ball instead.
                if (Mathf.Abs (v3d.vx) > places.corner.vx) {
                    v3d3.vx *= -1f;
                }
                if (Mathf.Abs (v3d.vy) > places.corner.vy) {
                    v3d3.vy *= -1f;
                }
                v3d = v3d.add (vBallPos, v3d3, true);
                flag2 = true;
            }
            // Only players who were moved lose their current run and jog to the new spot.
            if (flag2) {
                cPlayer.removeRun ();
                num = cPlayer.move (v3d, 1, this.mov.randSpeed ("jog"), 0f, 0f, 1f);
                if (num > num2) {
                    num2 = num;
                }
            }
        }
        return num2;
    }

    /// <summary>
    /// Builds a wall for the opponents' free kick. It starts the wall distance from the ball toward
    /// a point near a post, runs it sideways in 0.75 m steps, and returns the longest move time.
    /// The numbers of the players used are added to wallPlayers.
    /// </summary>
    public float buildWall(v3d vKickPos, int numPlayersInWall, List<int> wallPlayers) {
        float num = 104f;
        float num2 = num / 2f + 0.5f;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        cPlaces places = this.soccerEngine.places;
        cTeam otherTeam = this.getOtherTeam ();
        int goalDirection = otherTeam.goalDirection;
        // The near post is chosen with the kicking side's direction and a 1 m offset.
        v3d v3d = this.getFreeKickNearPost (vKickPos, 1f, goalDirection);
        v3d v3d2 = v3d.sub (v3d, vKickPos, true);
        float length = dimensions.wall;
        v3d v3d3 = v3d.clone (v3d2);
        v3d.normalize (v3d3, false);
        v3d.scale (v3d3, length, false);
        float num3 = 1.5707964f;
        // Whether the line runs +90° or -90° from the ball-to-post direction depends on the
        // kicking side's direction and on which half (in y) the ball is in.
        if ((goalDirection < 0 && vKickPos.vy > places.centreSpot.vy / 2f) || (goalDirection > 0 && vKickPos.vy <= places.centreSpot.vy / 2f)) {
            num3 = -num3;
        }
        v3d v3d4 = v3d.rotateXY (v3d3, num3, true);
        v3d.normalize (v3d4, false);
        v3d v3d5 = v3d.add (vKickPos, v3d3, true);
        float num4 = 0.75f;
        int num5 = 0;
        v3d v3d6 = null;
        v3d v3d7 = null;
        float num6 = 0f;
        float num7 = 0f;
        cPlayer cPlayer = null;
        float num8 = -10000f;
        // The player with the largest x·goalDirection of the kicking side stays out of the wall
        // and stands still.
        foreach (KeyValuePair<int, cPlayer> current in this.players) {
            cPlayer cPlayer2 = current.Value;
            float x = cPlayer2.getPosition (0f).vx * (float)goalDirection;
            if (x > num8) {
                cPlayer = cPlayer2;
                num8 = x;
            }
        }
        cPlayer.standStill ();
        // Candidates come from the players walked from the highest key down, skipping keys 1 and
        // the stayed player's slot, and at most numPlayersInWall are taken.
        List<int> list = this.eachPlayer (new List<int> {
                1,
                cPlayer.teamPos
            }, false, 1, -1, true, numPlayersInWall);
        int num9 = list.Count;
        for (int i = 0; i < num9; i++) {
            cPlayer cPlayer2 = this.players [list [i]];
            // The i-th member stands i·0.75 m along the line, so five players cover 0 to 3 m.
            v3d6 = v3d.scale (v3d4, (float)num5 * num4, true);
            v3d7 = v3d.add (v3d5, v3d6, true);
            // Spots beyond |x| 52.5 are off the pitch; their players are not moved and not added
            // to the wall.
            if (Mathf.Abs (v3d7.vx) < num2) {
                num7 = cPlayer2.move (v3d7, 1, this.mov.randSpeed ("jog"), 0f, 0f, 1f);
                wallPlayers.Add (cPlayer2.playerNum);
                if (num7 > num6) {
                    num6 = num7;
                }
            }
            num5++;
        }
        return num6;
    }

    /// <summary>
    /// Player with the highest currentAttributes[24]. Because of &gt;=, a tie goes to the later
    /// player in enumeration order.
    /// </summary>
    public int getBestPenaltyTaker(int idx) {
        cPlayer cPlayer = null;
        float num = 0f;
        foreach (KeyValuePair<int, cPlayer> current in this.players) {
            cPlayer cPlayer2 = current.Value;
            if (cPlayer2.currentAttributes [24] >= num) {
                cPlayer = cPlayer2;
                num = cPlayer2.currentAttributes [24];
            }
        }
        return cPlayer.playerNum;
    }

    public int getAvailablePenaltyTaker() {
        int result = 0;
        result = this.getBestPenaltyTaker (0);
        return result;
    }

    /// <summary>
    /// A negative direction is read as index 0. A ball above the centre's y uses backPost with
    /// +offset; otherwise frontPost with -offset.
    /// </summary>
    public v3d getFreeKickNearPost(v3d vBallPos, float offset, int shotDirection) {
        cPlaces places = this.soccerEngine.places;
        v3d result = null;
        int num = shotDirection;
        if (num < 0) {
            num = 0;
        }
        result = v3d.clone (places.frontPost [num]);
        if (vBallPos.vy > places.centreSpot.vy) {
            result = v3d.clone (places.backPost [num]);
        } else {
            offset = -offset;
        }
        result.vy += offset;
        return result;
    }

    /// <summary>
    /// Returns the requested player if he is on the pitch. Otherwise it returns the player, other
    /// than player 1 and ignoreNum, whose formation slot lies nearest kickPos, or 0 if none
    /// qualifies. For a side attacking -x, kickPos is mirrored first so it matches the unmirrored
    /// slots.
    /// </summary>
    public int getAvailableDeadBallTaker(int requestedPlayerNum, v3d kickPos, int ignoreNum) {
        float num = 104f;
        float num2 = 78f;
        float num3 = float.PositiveInfinity;
        int result = 0;
        int teamPos = 0;
        if (requestedPlayerNum > 0 && this.players.ContainsKey (requestedPlayerNum)) {
            result = requestedPlayerNum;
        } else {
            if (this.goalDirection < 0) {
                kickPos = this.flipCoords (kickPos, true);
            }
            List<int> list = this.eachPlayer (null, false, 2, -1, false, 0);
            int count = list.Count;
            for (int i = 0; i < count; i++) {
                cPlayer cPlayer = this.players [list [i]];
                teamPos = cPlayer.teamPos;
                v2d v2d = this.formation [teamPos - 1];
                // Slot conversion: the first percentage component is scaled by 78 and the second
                // by 104, both around 50. For example, (50, 75) becomes (0, 26).
                v3d v3d = new v3d ((v2d.x - 50f) / 100f * num2, (v2d.y - 50f) / 100f * num, 0f);
                v3d vPos = v3d.sub (v3d, kickPos, true);
                float num4 = v3d.length (vPos);
                if (num4 < num3 && cPlayer.playerNum != ignoreNum) {
                    result = cPlayer.playerNum;
                    num3 = num4;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Requests the slot-4 player if that slot exists, else leaves the choice to
    /// getAvailableDeadBallTaker.
    /// </summary>
    public int getCornerTaker(v3d cornerPos) {
        int num = 0;
        int requestedPlayerNum = 4;
        int ignoreNum = 0;
        if (this.teamPos.ContainsKey (requestedPlayerNum)) {
            num = this.teamPos [requestedPlayerNum].playerNum;
        }
        int availableDeadBallTaker = this.getAvailableDeadBallTaker (num, cornerPos, ignoreNum);
        return availableDeadBallTaker;
    }

    /// <summary>
    /// "high" when the cross y is above half of farCornerY, else "low".
    /// </summary>
    public string getCornerYHighLow(v3d crossPos, float farCornerY) {
        string result = "low";
        if (crossPos.vy > farCornerY / 2f) {
            result = "high";
        }
        return result;
    }

    /// <summary>
    /// Allows 0.1 m of slack and compares squared distances. For example, minDist 9 flags players
    /// closer than 8.9 m.
    /// </summary>
    public bool tooCloseToDeadBall(float minDist, v3d ballPos, v3d playerPos) {
        float num = 0.1f;
        minDist -= num;
        return v3d.distSquared (playerPos, ballPos) < minDist * minDist;
    }

    /// <summary>
    /// Keeper restart state machine for the side in play. In 160 the keeper chooses a target and
    /// walks for a fixed 2 s, in 161 he steps toward the target at sprint, and in 12 he kicks long
    /// to the receiver. Formations then follow for the state's time.
    /// </summary>
    public void processKeeperKick() {
        cMatch match = this.soccerEngine.match;
        float maxDistance = 39f;
        float num = 0.01f;
        cPlayer cPlayer = this.teamPos [1];
        int goalDirection = cPlayer.team.goalDirection;
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (match.teamInPlay, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int attackingstyle = inst.attackingstyle;
        v3d v3d = null;
        Dictionary<string, object> engineStateInfo = match.engineStateInfo;
        if (match.teamInPlay == this.homeAway) {
            // A pass option and a long-ball option are gathered; with both present the higher
            // score wins, and with none the target is random in y across ±31.2 m on the centre
            // line.
            if (match.engineState == 160) {
                List<cDecisionScore> list = new List<cDecisionScore> ();
                float[] retScoreArray = new float[1];
                cPlayer.getBestPassScore (list, retScoreArray, 0f, 2500f);
                cPlayer.getLongBallScore (list, 1, retScoreArray);

                match.ball.player = cPlayer;
                match.ball.playerZPos0 = match.ball.playerZPos1;
                cPlayer player = null;
                v3d = new v3d (0f, 0f, 0f);
                if (list.Count > 0) {
                    int index = 0;
                    if (list.Count == 2 && list [1].score > list [0].score) {
                        index = 1;
                    }
                    v3d = (v3d)list [index].options ["passPos"];
                    player = (cPlayer)list [index].options ["kickReceiver"];
                } else {
                    v3d.vy = (this.soccerEngine.rand.Float () - 0.5f) * maxDistance * 1.6f;
                }
                Dictionary<string, object> dictionary = new Dictionary<string, object> {
                    {
                        "type",
                        "keeperKick"
                    },
                    {
                        "targetPos",
                        v3d
                    },
                    {
                        "receiver",
                        player
                    }
                };
                v3d v3d2 = v3d.pitchPos (goalDirection, cPlayer.getPosition (0f), false);
                v3d v3d3 = v3d.sub (v3d, v3d2, true);
                // The keeper's spot is 5 m from his position toward the target, kept inside his
                // box with a 9 m margin.
                v3d3 = v3d.scale (v3d.normalize (v3d3, false), 5f, false);
                v3d.add (v3d2, v3d3, false);
                cPlayer.clampToPenaltyArea (v3d2, 9f);
                cPlayer.removeRun ();
                num = 2f;
                cPlayer.move (v3d.pitchPos (goalDirection, v3d2, false), 2, this.soccerEngine.movement.walkSpeed, num, 0f, 1f);
                match.nextEngineState = 161;
                match.nextStateTime = match.time + num;
                match.nextTeamInPlay = match.teamInPlay;
                match.action = 0;
                match.nextPlayerOnBall = cPlayer.playerNum;
                match.nextEngineStateInfo = dictionary;
            } else if (match.engineState == 161) {
                match.ball.playerZPos1 = 0.5f;
                v3d = (v3d)engineStateInfo ["targetPos"];
                v3d v3d4 = v3d.pitchPos (goalDirection, cPlayer.getPosition (0f), false);
				v3d v3d5 = v3d.sub (v3d, v3d4, true);
                v3d5 = v3d.scale (v3d.normalize (v3d5, false), 5f, false);
                v3d.add (v3d4, v3d5, false);
                cPlayer.clampToPenaltyArea (v3d4, 0.5f);
                cPlayer.removeRun ();
                num = cPlayer.move (v3d.pitchPos (goalDirection, v3d4, false), 1, this.soccerEngine.movement.sprintSpeed, 0f, 0f, 1f);
                match.nextEngineState = 12;
                match.nextStateTime = match.time + num;
                match.nextTeamInPlay = match.teamInPlay;
                match.action = 0;
                match.nextPlayerOnBall = cPlayer.playerNum;
                match.nextEngineStateInfo = engineStateInfo;
            } else {
                cPlayResult cPlayResult = null;
                // With no stored receiver, the non-keeper nearest the stored target receives. The
                // long kick aims at his current position.
                if (match.engineState == 12) {
                    cPlayer cPlayer2 = (cPlayer)engineStateInfo ["receiver"];
                    if (cPlayer2 == null) {
                        v3d = (v3d)engineStateInfo ["targetPos"];
                        int closePlayer = this.getClosePlayer (v3d, 0f, new List<int>{
                            1
                        });
                        cPlayer2 = this.players [closePlayer];
                    }
                    v3d = cPlayer2.getPosition (0f);
                    cPlayResult = cPlayer.longKick (v3d, 0.15707964f, 0f, "both", new List<cPlayer> {
                        cPlayer
                    }, false, 1000f, false);
                    num = cPlayResult.t;
                    match.nextEngineState = cPlayResult.engineState;
                    match.nextEngineStateInfo = cPlayResult.engineStateInfo;
                    match.nextStateTime = match.time + num;
                    match.nextTeamInPlay = cPlayResult.teamInPlay;
                    match.action = cPlayResult.action;
                    match.nextPlayerOnBall = cPlayResult.playerOnBall;
                }
            }
            // formationsToBallPos takes its sides from match.nextTeamInPlay, so calling it on
            // "home" repositions both sides.
            match.teams ["home"].formationsToBallPos (num, new v3d (0f, 0f, 0f), false, 0f, 0f);
        }
    }

    /// <summary>
    /// Kick-off sequence. In 101 both sides return to kick-off spots and the kicking side's taker
    /// sprints to the centre, for at least 3 s; in 122 every player's run is reset to standing, and
    /// play starts in state 1 after 0.1 s.
    /// </summary>
    public void processKickOff() {
        cMatch match = this.soccerEngine.match;
        cBall ball = match.ball;
        v3d v3d = new v3d (0f, 0f, 0f);
        int num = 0;
        int num2 = 0;
        float num3 = 3f;
        if (match.engineState == 101) {
            int num4 = -1;
            // At a half start players are placed instantly (speed 0); otherwise they use the
            // negative-speed move.
            if (match.halfStart) {
                num4 = 0;
            }
            int[] array = this.returnPlayersToKickOffPositions (num4, match.teamInPlay, null);
            num = array [0];
            num2 = array [1];
            if (match.teamInPlay == this.homeAway) {
                cPlayer cPlayer = this.players [num];
                num3 = Mathf.Max (cPlayer.move (v3d, 1, this.mov.randSpeed ("sprint"), 0f, 0f, 1f), 3f);
                ball.player = null;
                ball.move (v3d);

                Dictionary<string, object> dictionary = new Dictionary<string, object> {
                    {
                        "type",
                        "kickOff"
                    }
                };
                // When the info carries "subFudge", the state stays 101 for another second with
                // type "kickOffPrepare" and the phase copied. The count is incremented unless
                // halfTimeTactics is set, and that flag is cleared.
                if (match.engineStateInfo.ContainsKey ("subFudge")) {
                    int num5 = (int)match.engineStateInfo ["subFudgeCount"];
                    dictionary ["type"] = "kickOffPrepare";
                    if (!match.halfTimeTactics) {
                        dictionary ["subFudge"] = true;
                        dictionary ["subFudgeCount"] = num5 + 1;
                    }
                    match.nextEngineState = 101;
                    dictionary ["phase"] = match.engineStateInfo ["phase"];
                    num3 = 1f;
                    match.halfTimeTactics = false;
                } else {
                    match.nextEngineState = 122;
                    dictionary ["taker"] = num;
                    dictionary ["receiver"] = num2;
                }

                match.nextStateTime = match.time + num3;
                match.nextTeamInPlay = match.teamInPlay;
                match.action = 0;
                match.nextPlayerOnBall = num;
                match.nextEngineStateInfo = dictionary;
            }
        } else if (match.engineState == 122 && match.teamInPlay == this.homeAway) {
            cTeam otherTeam = this.getOtherTeam ();
            foreach (KeyValuePair<int, cPlayer> current in this.players) {
                cPlayer value = current.Value;
                value.startVelocity = new v3d (0f, 0f, 0f);
                value.run = new cRun (value.startPosition, new v3d (0f, 0f, 0f), 0f, null);
            }
            foreach (KeyValuePair<int, cPlayer> current2 in otherTeam.players) {
                cPlayer value2 = current2.Value;
                value2.startVelocity = new v3d (0f, 0f, 0f);
                value2.run = new cRun (value2.startPosition, new v3d (0f, 0f, 0f), 0f, null);
            }
            match.nextEngineState = 1;
            match.nextStateTime = match.time + 0.1f;
            match.nextTeamInPlay = this.homeAway;
            match.nextPlayerOnBall = match.playerOnBall;
        }
    }

    /// <summary>
    /// Negates x and y and keeps z, so a point is mirrored through the pitch centre.
    /// </summary>
    public v3d flipCoords(v3d coord, bool returnVector) {
        if (returnVector) {
            return new v3d (-coord.vx, -coord.vy, coord.vz);
        }
        return new v3d (-coord.vx, -coord.vy, coord.vz);
    }

    /// <summary>
    /// Builds an arena formation from the on-pitch players' slots. Slots 1–5 map to rows 0, 1, 1,
    /// 3, 3, with room for 1, 2, 2 and 2 players. Rows sit at x 0, 0, 50 and 100, and players in a
    /// row are spread in y around 50.
    /// </summary>
    public v2d[] arenaFormation(int formationID) {
        int[] array = new int[] {
            1,
            2,
            2,
            2
        };
        float[] array2 = new float[] {
            0f,
            0f,
            50f,
            100f
        };
        float[] array3 = new float[] {
            0f,
            60f,
            33f,
            33f,
            33f,
            33f
        };
        int[] array4 = new int[] {
            0,
            1,
            1,
            3,
            3
        };
        int[] array5 = new int[5];
        foreach (KeyValuePair<int, cPlayer> current in this.playerCache) {
            cPlayer value = current.Value;
            if (value.onPitch) {
                int num = array4 [value.teamPos - 1];
                // A full row overflows: row 3 goes to row 2 if it has room, else row 1; row 2 goes
                // to whichever of rows 1 and 3 holds fewer; row 1 goes to row 2 if it has room,
                // else row 3. Row 0 has no fallback.
                if (array5 [num] >= array [num]) {
                    switch (num) {
                    case 3:
                        if (array5 [2] < array [2]) {
                            num = 2;
                        } else {
                            num = 1;
                        }
                        break;
                    case 2:
                        if (array5 [1] < array5 [3]) {
                            num = 1;
                        } else {
                            num = 3;
                        }
                        break;
                    case 1:
                        if (array5 [2] < array [2]) {
                            num = 2;
                        } else {
                            num = 3;
                        }
                        break;
                    case 0:
                        break;
                    }
                }
                array5 [num]++;
            }
        }
        // Positions are filled in row order, not slot order, and entries beyond the player count
        // stay null.
        v2d[] array6 = new v2d[this.totalPlayers];
        int num2 = 0;
        for (int i = 0; i < 4; i++) {
            if (array5 [i] > 0) {
                // Spacing depends on the row's count. One player sits at y 50; two use a spacing
                // of 60, so they sit at y 20 and 80.
                float num3 = array3 [array5 [i] - 1];
                float x = array2 [i];
                float num4 = num3 * (float)(array5 [i] - 1);
                for (int j = 0; j < array5 [i]; j++) {
                    array6 [num2++] = new v2d (x, (float)j * num3 - num4 / 2f + 50f);
                }
            }
        }
        return array6;
    }

    /// <summary>
    /// Puts players whose slot is within squad.numStart on the pitch and gives the rest posType 1.
    /// </summary>
    public void initArenaFormation(int formationID) {
        formationdata formationdata = new formationdata ();
        int[][] array = formationdata.arenaFormations [formationID];
        foreach (KeyValuePair<int, cPlayer> current in this.playerCache) {
            cPlayer value = current.Value;
            if (value.teamPos <= this.squad.numStart) {
                value.onPitch = true;
            } else {
                value.posType = 1;
            }
        }
    }

    /// <summary>
    /// Sets the formation, converts it to metres, clears the charge, and marks the formation as no
    /// longer changed.
    /// </summary>
    public void setFormation(int formationID) {
        this.formationID = formationID;
        cFormationData cFormationData = null;
        if (this.soccerEngine.match.isArena) {
            this.formation = this.arenaFormation (this.formationID);
        } else {
            formationdata formationdata = new formationdata ();
            this.formationGridToPercentage (cFormationData);
        }
        this.formationMetres = this.formationToMetres (this.formation);
        this.clearCharge ();
        this.formationChanged = false;
    }

    /// <summary>
    /// Gives the formation slots as pitch targets around a ball position by setting the x and y
    /// range for formationCompress. Attacking: x from half the ball's depth (at most 53) to 25 m
    /// past the ball. Defending: from 0.4·depth + 2 to 5 m past the ball. Either way the front edge
    /// is at least 52.
    /// </summary>
    public v2d[] formationToPos(v3d vPos, string teamInPlay = "", float biasMod = 0f) {
        cMatch match = this.soccerEngine.match;
        float num = 104f;
        float num2 = 78f;
        float num3 = num / 2f;
        float num4 = num2 / 2f;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        float vx = dimensions.penaltyarea.x;
        float num5 = vx + 4f;
        float num6 = 0f;
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (match.teamInPlay, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int mentality = inst.mentality;
        float num7 = 0.6f;
        float num8 = 25f;
        float num9 = 5f;
        // Bias starts at 0.6 and moves 0.2 for each mentality step from 3, plus biasMod; for
        // example, mentality 5 gives 1.0.
        num7 += (float)(mentality - 3) * 0.2f;
        num7 += biasMod;
        if (teamInPlay == string.Empty) {
            teamInPlay = match.teamInPlay;
        }
        bool flag = teamInPlay == this.homeAway;
        v3d v3d = v3d.flattenZ (vPos, true);
        // Shifts to a 0..104 by 0..78 frame with the origin in a corner.
        v3d.vx += num3;
        v3d.vy += num4;
        if (flag) {
            num6 = v3d.vx + num8;
            if (num6 > num) {
                num6 = num;
            }
            num5 = v3d.vx * 0.5f;
            if (num5 > 53f) {
                num5 = 53f;
            }
        } else {
            num6 = v3d.vx + num9;
            if (num6 < num4) {
                num7 = 0.1f;
                num6 = num4;
            }
            num5 = v3d.vx * 0.4f + 2f;
        }
        if (num6 < num3) {
            num6 = num3;
        }
        float num10 = 2f;
        // The y window moves with the ball by at most ±2 m, so the range is 2 to 76 for a central
        // ball.
        float num11 = v3d.vy - num4;
        if (num11 < -num10) {
            num11 = -num10;
        } else if (num11 > num10) {
            num11 = num10;
        }
        float fromX = num11 + num10;
        float toY = num11 + num2 - num10;
        v2d[] result = this.formationCompress (this.formationMetres, num5, num6, fromX, toY, flag, teamInPlay, num7);
        return result;
    }

    /// <summary>
    /// Best marker for a point: outfield, not frozen, and either idle or on a formation run. Slots
    /// above 3 get 2 s added, so defenders are preferred.
    /// </summary>
    public cNearest firstToMark(v3d vPoint) {
        cPlayer cPlayer = null;
        float num = 10000f;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer cPlayer2 = current.Value;
            if (cPlayer2.teamPos != 1 && !cPlayer2.frozen && (!cPlayer2.hasRun () || cPlayer2.runFromFormation)) {
                float num2 = cPlayer2.getInterceptPointTime (vPoint);
                if (cPlayer2.teamPos > 3) {
                    num2 += 2f;
                }
                if (num2 < num) {
                    num = num2;
                    cPlayer = cPlayer2;
                }
            }
        }
        return new cNearest (cPlayer, num);
    }

    /// <summary>
    /// For each opponent in this side's half, nearest to this side's goal first, the best marker
    /// runs to a point 5 m goal-side of where that opponent will be. The opposing keeper and the
    /// opposing ball carrier are skipped.
    /// </summary>
    public void markPlayers(float time) {
        float b = 0.8f;
        v3d v3d = new v3d ((float)(52 * -(float)this.goalDirection), 0f, 0f);
        cPlayer cPlayer = null;
        float x = 0f;
        float num = 0.5f;
        cMatch match = this.soccerEngine.match;
        cTeam cTeam = match.teams [this.soccerEngine.otherTeam (this.homeAway)];
        List<cTeam.cDistSort> list = new List<cTeam.cDistSort> ();
        foreach (KeyValuePair<int, cPlayer> current in cTeam.players) {
            cPlayer = current.Value;
            if (cPlayer.teamPos > 1 && (cPlayer.playerNum != match.playerOnBall || cTeam.homeAway != match.teamInPlay)) {
                float dist = v3d.dist (v3d, cPlayer.getPosition (num));
                list.Add (new cTeam.cDistSort (cPlayer, dist));
            }
        }
        // Sorting by distance to the goal at x = -52·goalDirection lets the most dangerous
        // opponents claim markers first.
        list.Sort ((first, second) => first.dist.CompareTo (second.dist));

        for (int i = 0; i < list.Count; i++) {
            cPlayer = list [i].player;
            if (cPlayer != null) {
                v3d v3d2 = cPlayer.getPosition (num);
                if (v3d2.vx * (float)this.goalDirection < x) {
                    cNearest cNearest = this.firstToMark (v3d2);
                    cPlayer player = cNearest.player;
                    if (player != null) {
                        v3d2 = cPlayer.getPosition (cNearest.dist);
                        v3d v3d3 = v3d.sub (v3d, v3d2, true);
                        v3d3 = v3d.normalize (v3d3, false);
                        v3d.scale (v3d3, 5f, false);
                        v3d2 = v3d.add (v3d2, v3d3, false);
                        float num2 = player.maxSpeed ();
                        // Speed is maximum × (0.8 + 0.2 × attribute 10); for example, max 8 with
                        // attribute 0.5 gives 7.2.
                        num2 *= b + player.currentAttributes [10] * (1f - b);
                        player.removeRun ();
                        float num3 = player.move (v3d2, 1, num2, 0f, 0f, 1f);
                        // A marker arriving before 0.5 s has his run stretched to 0.5 s.
                        if (num3 < num) {
                            cRun.scale (player.run, num / num3);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Idle players slow to a halt along their current velocity and stay within 2 m inside the
    /// pitch. Returns the longest stopping time, at least 0.1.
    /// </summary>
    public float standstill(List<int> playersToIgnore = null, float randDist = 0f) {
        float num = 0.1f;
        float num2 = 0.1f;
        int num3 = this.totalPlayers;
        cPlayer cPlayer = null;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer = current.Value;
            if (playersToIgnore == null || playersToIgnore.IndexOf (cPlayer.playerNum) == -1) {
                if (!cPlayer.hasRun ()) {
                    v3d vel = cPlayer.getVelocity (0f);
                    float length2 = global::v3d.length (vel);
                    // The stopping distance is v²/6 plus randDist; for example, 6 m/s gives 6 m.
                    // The velocity is then rescaled to that length.
                    float num4 = length2 * length2 / 6f + randDist;
                    v3d v3d = v3d.add (cPlayer.getPosition (0f), v3d.scale (vel, num4 / length2, false), false);
                    cPlayer.clampToPitch (v3d, -2f);
                    num = cPlayer.move (v3d, 1, 0f, 0f, 0f, 1f);
                    cPlayer.runFromFormation = true;
                    if (num > num2) {
                        num2 = num;
                    }
                }
            }
        }
        return num2;
    }

    /// <summary>
    /// Order matters. Defenders who mark first already have runs, so their own formation call skips
    /// them. The attackers' marking comes after their formation move and overrides it for the
    /// markers chosen.
    /// </summary>
    public void formationsToBallPos(float time, v3d ballPos, bool backpass = false, float attackBiasMod = 0f, float defenceBiasMod = 0f) {
        cMatch match = this.soccerEngine.match;
        cTeam cTeam = match.teams [match.nextTeamInPlay];
        cTeam cTeam2 = match.teams [this.soccerEngine.otherTeam (cTeam.homeAway)];
        cFormationOptions options = new cFormationOptions {
            maxTime = time,
            biasMod = attackBiasMod,
            destOffside = true
        };
        cTeam.formationToBallPos (ballPos, this.homeAway, options);
        cTeam2.markPlayers (time);
        options.biasMod = defenceBiasMod;
        cTeam2.formationToBallPos (ballPos, this.homeAway, options);
        cTeam.markPlayers (time);
        cTeam.updateWorkdone (time);
        cTeam2.updateWorkdone (time);
    }

    /// <summary>
    /// Passes the elapsed time to each player in slots 1–11 for work-done tracking.
    /// </summary>
    public void updateWorkdone(float time) {
        cPlayer cPlayer = null;
        for (int i = 1; i < 12; i++) {
            if (this.teamPos.ContainsKey (i)) {
                cPlayer = this.teamPos [i];
                cPlayer.updateWorkdone (time);
            }
        }
    }

    /// <summary>
    /// Sends each idle, non-independent player on this side to a target derived from the ball and
    /// returns the longest arrival time, at least 0.1. Options can set a uniform speed, stretch
    /// runs to maxTime, add jitter, change pull and bias, and list slots to skip.
    /// </summary>
    public float formationToBallPos(v3d vBallLocation, string teamInPlay, cFormationOptions options = null) {
        if (options == null) {
            options = new cFormationOptions ();
        }
        cMatch match = this.soccerEngine.match;
        int goalDirection = this.goalDirection;
        float num = 104f;
        float num2 = 78f;
        float num3 = num / 2f;
        float num4 = num2 / 2f;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        float vx = dimensions.penaltyarea.x;
        float num5 = 0.1f;
        float num6 = 0.1f;
        int num7 = 0;
        bool flag = false;
        v3d v3d = new v3d (0f, 0f, 0f);
        float num8 = num3;
        v3d v3d2 = v3d.flattenZ (vBallLocation, true);
        v3d v3d3 = v3d.pitchPos (goalDirection, v3d2, true);
        float maxTime = options.maxTime;
        // Ball fractions along the pitch (0..1) and across it (-0.5..0.5) in this side's frame,
        // used for the keeper.
        float num9 = (v3d3.vx + num3) / num;
        float num10 = v3d3.vy / num2;
        v2d[] array = this.formationToPos (v3d3, teamInPlay, options.biasMod);
        int totalPlayers = this.totalPlayers;
        cPlayer cPlayer = null;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer = current.Value;
            int teamPos = cPlayer.teamPos;
            float speed = options.speed;
            if (cPlayer.independent) {
                continue;
            }
            if (options.playersToIgnore != null && options.playersToIgnore.IndexOf (teamPos) != -1) {
                continue;
            }
            if (cPlayer.hasRun ()) {
                continue;
            }
			num7 = cPlayer.teamPos;

            // Keeper. Within 25 m of his goal line he covers the ball's angle. Farther out he
            // stands at a depth proportional to the ball's depth, capped at the penalty spot, and
            // shifted sideways within the goal width.
            if (num7 == 1) {
                bool flag2 = false;
                float num11 = v3d3.vx + num3;
                float num12 = Mathf.Abs (v3d3.vy);
                float num13 = this.soccerEngine.goalSize [goalDirection].vy + 0.5f;
                if (num11 < 25f) {
                    float num14 = Mathf.Atan2 (num12, num11) * 0.85f;
                    // A wide, tight angle (|y| past the post and 0.85·atan2(|y|, depth) above 55°)
                    // puts the keeper on the post line where it meets the line from the goal
                    // centre to the ball; for example, depth 5 and |y| 20 with a post at 4 give x
                    // = 5·4/20 − 52 = -51.
                    if (num12 > num13 && num14 > 0.95993114f) {
                        v3d.vy = num13;
                        if (v3d3.vy < 0f) {
                            v3d.vy *= -1f;
                        }
                        v3d.vx = num11 * num13 / num12 - num3;
                    } else {
                        // Otherwise he stands 6 m from a point 2 m behind the line, in the
                        // direction from 4 m behind the line toward the ball.
                        v3d = new v3d (num11 + 4f, v3d3.vy, 0f);
                        v3d.normalize (v3d, false);
                        v3d.scale (v3d, 6f, false);
                        v3d.vx -= num3 + 2f;
                    }
                    flag2 = true;
                    v3d vPos = cPlayer.getPosition (0f);
                    vPos.vx -= -goalDirection * num3;
                    // Within 7 m (squared 49) of his goal he is sent at speed 8.
                    if (v3d.lengthSquared (vPos) < 49f) {
                        speed = 8f;
                    }
                }
                if (!flag2) {
                    v3d.vx = num9 * vx;
                    if (v3d.vx > dimensions.penaltyspot) {
                        v3d.vx = dimensions.penaltyspot;
                    }
                    v3d.vx -= num3;
                    v3d.vy = num10 * this.soccerEngine.goalSize [goalDirection].vy;
                }
            } else if (num7 > 1) {
                v3d.vx = array [num7].x;
                v3d.vy = array [num7].y;
                // Jitter of ±3 m in x and ±2 m in y applies when jiggleDist is 0 or the target is
                // within jiggleDist of the ball.
                if (options.jiggleDist == 0f || v3d.dist (v3d3, v3d) < options.jiggleDist) {
                    v3d.vx += this.soccerEngine.rand.minMax (-3f, 3f);
                    v3d.vy += this.soccerEngine.rand.minMax (-2f, 2f);
                }
                flag = this.getChargePos (cPlayer, v3d);
                if (!flag) {
                    // With the ball in this side's half, widths narrow by (x + 57)/52; for
                    // example, a target at x = -26 keeps about 60% of its y.
                    if (v3d3.vx < 0f) {
                        v3d.vy *= (v3d.vx + num3 + 5f) / num3;
                    }
                    v3d v3d4 = v3d.sub (v3d, v3d3, false);
                    float num15 = v3d.length (v3d4);
                    // The target's offset from the ball is rescaled by the pull factor. For
                    // example, a table score of 0.5 with pullScale 1 halves it, and pullScale 0
                    // leaves it unchanged.
                    float scale = (cGameutil.scoreFromArray (num15, this.pullDist) - 1f) * options.pullScale + 1f;
                    v3d.setLengthXY (v3d4, num15 * scale, false);
                    v3d = v3d.add (v3d4, v3d3, false);


                    if (v3d.vx < this.offsideTrapLine) {
                        v3d.vx = this.offsideTrapLine;
                    }
                }
            }
            // Every target is kept between the goal lines and at least 2 m inside the touchlines
            // before mapping back to world coordinates.
            if (v3d.vx > num8) {
                v3d.vx = num8;
            }
            if (v3d.vx < -num3) {
                v3d.vx = -num3;
            }
            if (v3d.vy < 2f - num4) {
                v3d.vy = 2f - num4;
            } else if (v3d.vy > num4 - 2f) {
                v3d.vy = num4 - 2f;
            }
            v3d = v3d.pitchPos (goalDirection, v3d, false);
            float num22 = 0f;
            // Speed 0 uses the player's maximum, reduced when the ball is more than 25 m away (x
            // counted at half). For example, max 8 at 31 m gives 8 − 0.4·6 = 5.6, and at 40 m it
            // gives the floor of 2.
            if (speed == 0f) {
                float num23 = 2f;
                num22 = cPlayer.maxSpeed ();
                v3d v3d5 = v3d.sub (v3d2, v3d, true);
                v3d5.vx *= 0.5f;
                float length = v3d.length (v3d5);
                if (length > 25f) {
                    num22 = Mathf.Max (num23, num22 - (length - 25f) / 15f * (num22 - num23));
                }
            } else {
                float x2 = v3d.dist (cPlayer.getPosition (0f), v3d);
                // A set speed is replaced by 4 + (distance − 15)/50·4, clamped to 4..8; for
                // example, 40 m gives 6.
                num22 = 4f + (x2 - 15f) / 50f * 4f;
                num22 = Mathf.Max (4f, Mathf.Min (8f, num22));
            }
            num5 = cPlayer.move (v3d, 1, num22, 0f, 0f, 1f);
            // Runs that would finish before maxTime are stretched to end at it, so the formation
            // arrives together.
            if (maxTime > 0f && num5 > 0f && num5 < maxTime && cPlayer.run.stop > 0.0001f) {
                cRun.scale (cPlayer.run, maxTime / cPlayer.run.stop);
            }
            cPlayer.runFromFormation = true;
            if (num5 > num6) {
                num6 = num5;
            }
        }
        // The trap line applies to this call only.
        this.offsideTrapLine = -num3;
        return num6;
    }

    public bool getChargePos(cPlayer player, v3d newPos) {
        return false;
    }

    public void checkCharge() {
    }

    /// <summary>
    /// -1 is the value the constructor also gives charge.
    /// </summary>
    public void clearCharge() {
        this.charge = -1;
    }

    /// <summary>
    /// Moves this side, then the other side, toward pos, and stretches every formation run to the
    /// longer time. Returns that time, or maxTime if it is larger.
    /// </summary>
    public float scaleFormations(v3d pos, string teamInPlay, cFormationOptions options1, cFormationOptions options2, float maxTime) {
        float num = this.formationToBallPos (pos, teamInPlay, options1);
        maxTime = Mathf.Max (maxTime, num);
        num = this.getOtherTeam ().formationToBallPos (pos, teamInPlay, options2);
        maxTime = Mathf.Max (maxTime, num);
        this.soccerEngine.match.adjustRunSpeeds (maxTime);
        return maxTime;
    }

    /// <summary>
    /// Formation runs ending before timeTaken are slowed to end at it; for example, stop 2 with
    /// timeTaken 3 scales by 1.5. A stop of 0 is treated as 0.1.
    /// </summary>
    public void adjustRunSpeeds(float timeTaken) {
        int totalPlayers = this.totalPlayers;
        cPlayer cPlayer = null;
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer = current.Value;
            if (cPlayer.runFromFormation && cPlayer.run.stop < timeTaken) {
                float stop = cPlayer.run.stop;
                if (stop == 0f) {
                    stop = 0.1f;
                }
                cRun.scale (cPlayer.run, timeTaken / stop);
            }
        }
    }

    /// <summary>
    /// Packs the formation into this side's half: x from 4 m past the penalty area (4 m short of it
    /// in arena) to the centre line, y 2 to 76, bias 0.5, as the non-attacking side.
    /// </summary>
    public v2d[] formationToOwnHalf(v2d[] formation) {
        cMatch match = this.soccerEngine.match;
        float num = 104f;
        float num2 = 78f;
        cMatchSetup.cDimensions dimensions = this.soccerEngine.matchSetup.dimensions;
        float num3 = dimensions.penaltyarea.x + 4f;
        float toX = num / 2f;
        int fromY = 2;
        float toY = num2 - 2f;
        if (match.isArena) {
            num3 -= 8f;
        }
        return this.formationCompress (formation, num3, toX, fromY, toY, false, string.Empty, 0.5f);
    }

    /// <summary>
    /// Only percent→metres is handled, using 104×78; any other pair returns null. For example, (50,
    /// 25) becomes (52, 19.5).
    /// </summary>
    public v2d convertCoord(v2d coord, string from, string to) {
        if (from == "percent" && to == "metres") {
            return new v2d (coord.x / 100f * 104f, coord.y / 100f * 78f);
        }
        return null;
    }

    /// <summary>
    /// Returns 12 entries where index i+1 holds percentage slot i, so entry 0 stays null and
    /// 1-based slot numbers can index it directly.
    /// </summary>
    public v2d[] formationToMetres(v2d[] formation) {
        v2d[] array = new v2d[12];
        int num = formation.Length;
        for (int i = 0; i < num; i++) {
            if (formation [i] != null) {
                array [i + 1] = this.convertCoord (formation [i], "percent", "metres");
            }
        }
        return array;
    }

    /// <summary>
    /// Maps metre slots into the x range fromX..toX and the y range fromY..toY, centred on the
    /// pitch. Slot 1 is only recentred. Other slots follow a quadratic curve whose middle control
    /// point is fromX + bias·(toX − fromX), so bias decides whether midfield slots lean toward the
    /// front or the back.
    /// </summary>
    public v2d[] formationCompress(v2d[] formation, float fromX, float toX, float fromY, float toY, bool thisTeamAttacking = false, string teamInPlay = "", float bias = 0.5f) {
        cTeamTactics teamTactics = this.soccerEngine.match.getTeamTactics (this.homeAway, true);
        cSquad.cInstructions inst = teamTactics.inst;
        int mentality = inst.mentality;
        float num = 104f;
        float num2 = 78f;
        float num3 = num / 2f;
        float num4 = num2 / 2f;
        float num5 = toX - fromX;
        float num6 = toY - fromY;
        float num7 = num6 / num2;
        float num8 = bias;
        num8 = fromX + num8 * num5;
        v2d[] array = new v2d[formation.Length];
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer cPlayer = current.Value;
            int teamPos = cPlayer.teamPos;
            if (formation [teamPos] == null) {
                continue;
            }
            if (teamPos == 1) {
                array [teamPos] = new v2d (formation [teamPos].x - num3, formation [teamPos].y - num4);
            } else {
                float num9 = 1f;
                float num10 = 0f;
                switch (mentality) {
                case 1:
                    num10 = -0.075f;
                    break;
                case 2:
                    num10 = -0.05f;
                    break;
                default:
                    num10 = 0f;
                    break;
                case 4:
                    num10 = 0.025f;
                    break;
                case 5:
                    num10 = 0.05f;
                    break;
                }
                if (thisTeamAttacking) {
                    if (formation [teamPos].x < 20f) {
                        num9 += 0.025f;
                    } else if (formation [teamPos].x < 40f) {
                        num9 += 0.1f;
                    } else if (formation [teamPos].x < 80f) {
                        num9 += 0.15f;
                    }
                    if ((formation [teamPos].y > 50f || formation [teamPos].y < 28f) && formation [teamPos].x < 40f) {
                        num9 += 0.05f;
                    } else if ((formation [teamPos].y > 50f || formation [teamPos].y < 28f) && formation [teamPos].x < 80f) {
                        num9 += 0.15f;
                    }
                }
                num9 += num10;
                float num11 = formation [teamPos].x / num;
                float num12 = 1f - num11;
                // Example with fromX 31, toX 87 and bias 0.6 (control point 64.6): slot x 52 gives
                // t 0.5 and 0.25·31 + 0.5·64.6 + 0.25·87 − 52 = 9.8. Slot y 39 with range 2..76
                // gives 0.
                array [teamPos] = new v2d (num12 * num12 * fromX + 2f * num12 * num11 * num8 + num11 * num11 * toX - num3, formation [teamPos].y * num7 + fromY - num4);
            }
        }
        return array;
    }

	/// <summary>
	/// Takes the player off only while more than 3 are on the pitch. The count comes from
	/// playerCache, but the player is looked up in players by number.
	/// </summary>
	public bool removePlayer(int playerIdx)
	{
		bool result = false;
		int num = 0;
		foreach (KeyValuePair<int, cPlayer> current in this.playerCache)
		{
			cPlayer value = current.Value;
			if (value.onPitch)
			{
				num++;
			}
		}
		if (num > 3)
		{
            this.players [playerIdx].onPitch = false;
			this.formationChanged = true;
			result = true;
		}
		return result;
	}

    /// <summary>
    /// Only queues the substitution on the match; stateSubOn later applies it.
    /// </summary>
    public void subOn(int playerOn, int playerOff) {
        cMatch match = this.soccerEngine.match;
        match.subStates.Add (new cSubState (this.homeAway, playerOn, playerOff));
    }

    /// <summary>
    /// Applies a substitution. The incoming player takes the outgoing player's position, standing
    /// still, with cards cleared and attributes reset from fAttributes. His freshness is derived
    /// from work done. playerOff 0 brings the player on at the origin without removing anyone.
    /// </summary>
    public void stateSubOn(int playerOn, int playerOff) {
        cPlayer cPlayer = null;
        v3d v3d = new v3d (0f, 0f, 0f);
        if (playerOff > 0) {
            v3d = this.playerCache [playerOff].getPosition (0f);
            this.playerCache [playerOff].onPitch = false;
        }
        if (this.playerCache.ContainsKey (playerOn)) {
            cPlayer = this.playerCache [playerOn];
            if (!cPlayer.onPitch) {
                cPlayer.freshness = 1f - cPlayer.workDone;
                cPlayer.onPitch = true;
                cPlayer.startPosition = v3d;
                cPlayer.run = new cRun (cPlayer.startPosition, new v3d (0f, 0f, 0f), 0f, null);
                cPlayer.justSubbed = true;
                cPlayer.startVelocity = new v3d (0f, 0f, 0f);
                cPlayer.playerInput = null;
                cPlayer.cardList = new List<cTeamCard> ();
                for (int i = 0; i < 11; i++) {
                    cPlayer.cards [i].reset ();
                }
                for (int i = 0; i < 29; i++) {
                    cPlayer.currentAttributes[i] = cPlayer.fAttributes[i];
                }
                this.formationChanged = true;
                cPlayer.updateCardAttributes (this.ofCardScales, null);
            }
        }
    }

    /// <summary>
    /// Marks the latest history state as interrupted and queues the ability for statePlayAbility.
    /// </summary>
    public void playAbility(AbilityState ability, ConfigPowerCardData abilityData) {
        cMatch match = this.soccerEngine.match;
        match.stateHistory [match.historyLength - 1].interruptState = true;
        match.abilityStates.Add (new cAbilityState (this.homeAway, ability, abilityData));
    }

    /// <summary>
    /// Applies a played ability. It spends power, records a visual entry, and marks the originating
    /// player's work done as full. Each effect percentage becomes a factor (1 + p/100), and the
    /// ability id decides which card slots on which player receive those factors. Without an origin
    /// player, slot 5 is used.
    /// </summary>
    public void statePlayAbility(AbilityState ability, ConfigPowerCardData abilityData) {
        cMatch match = this.soccerEngine.match;
        cTeam cTeam = match.teams [this.soccerEngine.otherTeam (this.homeAway)];
        float radius = abilityData.powerCardRadius [0];
        v3d vel = new v3d (0f, 0f, 0f);
        cTeam.PlayersAffected playersAffectedByAbility = this.GetPlayersAffectedByAbility (ability, abilityData, radius, match, cTeam);
        List<cPlayer> players = playersAffectedByAbility.players;
        List<cPlayer> otherPlayers = playersAffectedByAbility.otherPlayers;
        List<cPlayer> originPlayer = playersAffectedByAbility.originPlayer;
        cPlayer cPlayer = null;
        // When several origin players are listed, the last one is used.
        if (originPlayer != null) {
            foreach (cPlayer current in originPlayer) {
                cPlayer = current;
            }
        }
        if (cPlayer == null) {
            cPlayer = this.teamPos [5];
        }
        v3d vel2 = cPlayer.getPosition (match.seController.time - match.time);
        this.power -= abilityData.powerCardCost [ability.level - 1];
        if (this.power < 0f) {
            this.power = 0f;
        }
        PitchEffects component = GameObject.Find ("EffectsController").GetComponent<PitchEffects> ();
        float num = abilityData.powerCardDuration [ability.level - 1];
        // Card data is {0, 1, duration}; updateCards counts data[2] down to expiry.
        cTeamCard cTeamCard = new cTeamCard (ability.abilityID, new float[] {
            0f,
            1f,
            num
        }, new Dictionary<string, object> ());
        int num2 = 0;
        // Player indices above 5 are redirected to slot 3.
        if (ability.playerIndex > 5) {
            num2 = 3;
        } else {
            num2 = ability.playerIndex;
        }
        cVisualAbility cVisualAbility = new cVisualAbility ();
        cVisualAbility.time = match.stateHistory [match.historyLength - 1].time;
        cVisualAbility.homeAway = this.homeAway;
        cVisualAbility.duration = num;
        cVisualAbility.abilityID = ability.abilityID;
        cVisualAbility.playerIndex = num2;
        cVisualAbility.originCoords [0] = ability.playedAtX;
        cVisualAbility.originCoords [1] = ability.playedAtY;
        cVisualAbility.originCoords [2] = ability.playedAtZ;
        if (players.Count > 0) {
            cVisualAbility.players = new int[players.Count];
            for (int i = 0; i < players.Count; i++) {
                cVisualAbility.players [i] = players [i].teamPos;
            }
        }
        if (otherPlayers.Count > 0) {
            cVisualAbility.otherPlayers = new int[otherPlayers.Count];
            for (int j = 0; j < otherPlayers.Count; j++) {
                cVisualAbility.otherPlayers [j] = otherPlayers [j].teamPos;
            }
        }
        match.visualAbilities.Add (cVisualAbility);
        float num3 = abilityData.powerCardCost [ability.level - 1] / 100f;
        cPlayer.workDone = 1f;
        float[] array = new float[abilityData.effects.Length];
        for (int k = 0; k < abilityData.effects.Length; k++) {
            array [k] = this.convertPercentToFactor (abilityData.effects [k].amount [ability.level - 1]);
        }
        // Most ids add the card to the player in slot num2 and set scales, or fixed adds, on
        // particular card slots, reading effects 0, 1 or 2, which must exist.
        switch (ability.abilityID) {
        case 1:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (1f);
            break;
        case 14:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (1f);
            break;
        case 19:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (1f);
            break;
        case 4:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [6].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (5f);
            break;
        case 25:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [6].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (5f);
            break;
        case 30:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [6].setScale (array [1]);
            this.teamPos [num2].cards [4].setAdd (5f);
            break;
        case 20:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [6].setScale (array [2]);
            this.teamPos [num2].cards [4].setAdd (3f);
            break;
        case 31:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [6].setScale (array [2]);
            this.teamPos [num2].cards [4].setAdd (3f);
            break;
        case 32:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [4].setScale (array [1]);
            this.teamPos [num2].cards [6].setScale (array [2]);
            this.teamPos [num2].cards [4].setAdd (3f);
            break;
        case 22:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (9f);
            break;
        case 10:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (10f);
            break;
        case 23:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (7f);
            break;
        case 17:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (8f);
            break;
        case 27:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (8f);
            break;
        case 28:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (8f);
            break;
        case 45:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (10f);
            break;
        case 46:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (10f);
            break;
        case 47:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [5].setScale (array [1]);
            this.teamPos [num2].cards [5].setAdd (10f);
            break;
        case 24:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [8].setScale (array [1]);
            break;
        case 6:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [8].setScale (array [1]);
            break;
        case 5:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [8].setScale (array [1]);
            break;
        case 26:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            break;
        case 18:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            break;
        case 29:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            break;
        case 13:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;
        case 7:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;
        case 0:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;

        // These ids affect the opposing ball carrier, and only while this side is defending. Card
        // 9 is scaled by 1 − factor0 and work done rises by 1 − factor1, capped at 1. For example,
        // effect amounts -20 and -30 give 0.2 and +0.3.
        case 15:
            if (this.homeAway != match.teamInPlay) {
                cPlayer player = cTeam.players [match.playerOnBall];
                player.cards [9].setScale (1f - array [0]);
                player.cardList.Add (cTeamCard.clone ());
                player.workDone += 1f - array [1];
                if (player.workDone > 1f) {
                    player.workDone = 1f;
                }
            }
            break;
        case 8:
            if (this.homeAway != match.teamInPlay) {
                cPlayer player = cTeam.players [match.playerOnBall];
                player.cards [9].setScale (1f - array [0]);
                player.cardList.Add (cTeamCard.clone ());
                player.workDone += 1f - array [1];
                if (player.workDone > 1f) {
                    player.workDone = 1f;
                }
            }
            break;
        case 12:
            if (this.homeAway != match.teamInPlay) {
                cPlayer player = cTeam.players [match.playerOnBall];
                player.cards [9].setScale (1f - array [0]);
                player.cardList.Add (cTeamCard.clone ());
                player.workDone += 1f - array [1];
                if (player.workDone > 1f) {
                    player.workDone = 1f;
                }
            }
            break;

        case 3:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;
        case 9:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;
        case 11:
            this.teamPos [num2].cardList.Add (cTeamCard);
            this.teamPos [num2].cards [0].setScale (array [0]);
            this.teamPos [num2].cards [10].setScale (array [1]);
            break;
        }
    }

    /// <summary>
    /// Example: 25 becomes 1.25 and -20 becomes 0.8.
    /// </summary>
    private float convertPercentToFactor(float percentage) {
        return 1f + (percentage / 100f);
    }

    /// <summary>
    /// Plays the on-screen side of an ability for the player in slot serial.playerIndex. Ids below
    /// 100 show a toast with the configured ability name on the home or away details panel. The
    /// switch then maps ids to a timed pitch effect or a controller animation.
    /// </summary>
    public void showAbilityVisuals(cVisualAbility serial) {
        cMatch match = this.soccerEngine.match;
        float time = serial.duration;

        if(serial.abilityID < 100)
        {
            int whichDetails = 0;
            if(this.homeAway == "away")
                whichDetails = 1;
            
            GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            ConfigPowerCardData[] abilityData = gm.configData.configPowerCards;
            match.seController.GetDetailsController(serial.playerIndex, whichDetails).showAbilityToast(abilityData[serial.abilityID].abilityName);
        }
        
        cPlayer cPlayer = this.teamPos [serial.playerIndex];
        // An empty otherPlayers list is filled with slot 2 on the serial object itself, so later
        // reads see a target.
        if (serial.otherPlayers.Length == 0) {
            serial.otherPlayers = new int[1];
            serial.otherPlayers [0] = 2;
        }
        cPlayer cPlayer2;
        if (this.getOtherTeam ().teamPos.ContainsKey (serial.otherPlayers [0])) {
            cPlayer2 = this.getOtherTeam ().teamPos [serial.otherPlayers [0]];
        } else {
            cPlayer2 = this.getOtherTeam ().players [1];
        }
        cTeam cTeam = match.teams [this.soccerEngine.otherTeam (this.homeAway)];
        switch (serial.abilityID) {
        case 18:
            match.pitchEffects.AddPlayerEffect (cPlayer, 11, time);
            break;
        case 26:
            match.pitchEffects.AddPlayerEffect (cPlayer, 11, time);
            break;
        case 29:
            match.pitchEffects.AddPlayerEffect (cPlayer, 11, time);
            break;
        case 24:
            match.pitchEffects.AddPlayerEffect (cPlayer, 14, time);
            break;
        case 6:
            match.pitchEffects.AddPlayerEffect (cPlayer, 14, time);
            break;
        case 5:
            match.pitchEffects.AddPlayerEffect (cPlayer, 14, time);
            break;
        case 15:
            match.pitchEffects.AddPlayerEffect (cPlayer, 16, time);
            break;
        case 8:
            match.pitchEffects.AddPlayerEffect (cPlayer, 16, time);
            break;
        case 12:
            match.pitchEffects.AddPlayerEffect (cPlayer, 16, time);
            break;
        case 3:
            match.pitchEffects.AddPlayerEffect (cPlayer, 25, time);
            break;
        case 9:
            match.pitchEffects.AddPlayerEffect (cPlayer, 25, time);
            break;
        case 11:
            match.pitchEffects.AddPlayerEffect (cPlayer, 25, time);
            break;
        case 13:
            match.pitchEffects.AddPlayerEffect (cPlayer, 19, time);
            break;
        case 7:
            match.pitchEffects.AddPlayerEffect (cPlayer, 19, time);
            break;
        case 0:
            match.pitchEffects.AddPlayerEffect (cPlayer, 19, time);
            break;
        case 42:
            match.pitchEffects.AddPlayerEffect (cPlayer, 29, time);
            break;
        case 43:
            match.pitchEffects.AddPlayerEffect (cPlayer, 29, time);
            break;
        case 44:
            match.pitchEffects.AddPlayerEffect (cPlayer, 29, time);
            break;
        case 16:
            match.pitchEffects.AddPlayerEffect (cPlayer, 26, time);
            break;
        case 2:
            match.pitchEffects.AddPlayerEffect (cPlayer, 26, time);
            break;
        case 21:
            match.pitchEffects.AddPlayerEffect (cPlayer, 26, time);
            break;
        case 101:
            match.seController.MakePlayerSlideTackle (cPlayer);
            break;
        // The keeper animation flag depends on whether the first other player is slot 1.
        case 103:
            if (serial.otherPlayers [0] == 1) {
                match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, false);
            } else {
                match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, true);
            }
            break;
        case 104:
            if (serial.otherPlayers [0] == 1) {
                match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, false);
            } else {
                match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, true);
            }
            break;
        case 112:
            match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, false);
            break;
        case 113:
            match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, false);
            break;
        case 114:
            match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, true, false);
            break;
        case 115:
            match.seController.queuedKeeperAnim = new SeController.KeeperAnimation (cPlayer, true, false);
            break;
        case 106:
            match.seController.MakePlayerShoot (cPlayer);
            break;
        case 107:
            match.seController.MakePlayerPass (cPlayer);
            break;
        case 108:
            match.seController.MakePlayerLob (cPlayer);
            break;
        case 105:
            match.seController.MakePlayerCelebrate (cPlayer, false);
            break;
        case 116:
            match.seController.MakePlayerCelebrate (cPlayer, true);
            break;
        case 109:
            match.seController.MakePlayerDribble (cPlayer);
            break;
        case 111:
            match.seController.HideShotPauseVisuals ();
            break;
        case 36:
            match.pitchEffects.AddPlayerEffect (cPlayer, 27, time);
            break;
        case 37:
            match.pitchEffects.AddPlayerEffect (cPlayer, 27, time);
            break;
        case 38:
            match.pitchEffects.AddPlayerEffect (cPlayer, 27, time);
            break;
        case 33:
            match.pitchEffects.AddPlayerEffect (cPlayer, 28, time);
            break;
        case 34:
            match.pitchEffects.AddPlayerEffect (cPlayer, 28, time);
            break;
        case 35:
            match.pitchEffects.AddPlayerEffect (cPlayer, 28, time);
            break;
        }
    }

    /// <summary>
    /// Collects who an ability touches, by deployment type. Type 1 takes the origin player plus the
    /// single nearest opponent when any opponent lies within the card radius. Type 2 takes everyone
    /// from both sides inside the radius around the world play point, with no origin. Type 3 takes
    /// the origin plus the whole opposing side.
    /// </summary>
    private cTeam.PlayersAffected GetPlayersAffectedByAbility(AbilityState ability, ConfigPowerCardData abilityData, float radius, cMatch match, cTeam otherTeam) {
        cTeam.PlayersAffected playersAffected = new cTeam.PlayersAffected ();
        List<cPlayer> list = null;
        List<cPlayer> list2 = null;
        List<cPlayer> list3 = null;
        switch (abilityData.abilityDeployment) {
        case 1:
            list = new List<cPlayer> ();
            list2 = new List<cPlayer> ();
            list3 = new List<cPlayer> ();
            foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
                if (current.Value.playerNum == ability.playerID) {
                    list.Add (current.Value);
                    list3.Add (current.Value);
                }
            }
            // The origin player (looked up by playerID) must be found, since list3[0] is read.
            List<int> playersInCircle2 = otherTeam.getPlayersInCircle (list3 [0].getPosition (match.seController.GetLiveTime ()), abilityData.powerCardRadius [0], null);
            if (playersInCircle2.Count > 0) {
                int[] closestPlayers = otherTeam.getClosestPlayers (list3 [0].getPosition (match.seController.GetLiveTime ()), new List<int> (), null, null);
                list2.Add (otherTeam.players [closestPlayers [0]]);
            }
            break;
        case 2:
            list = new List<cPlayer> ();
            list2 = new List<cPlayer> ();
            list3 = new List<cPlayer> ();
            // The play point arrives in world space and is converted to pitch coordinates before
            // the circle tests.
            v3d vPos = match.seController.worldToPitch (new Vector3 (ability.playedAtX, ability.playedAtY, ability.playedAtZ));
            list3 = null;
            list = this.GetPlayersInCircle (vPos, radius, null);
            list2 = otherTeam.GetPlayersInCircle (vPos, radius, null);
            break;
        case 3:
            list = new List<cPlayer> ();
            list2 = new List<cPlayer> ();
            list3 = new List<cPlayer> ();
            foreach (KeyValuePair<int, cPlayer> current2 in this.teamPos) {
                if (current2.Value.playerNum == ability.playerID) {
                    list.Add (current2.Value);
                    list3.Add (current2.Value);
                }
            }
            foreach (KeyValuePair<int, cPlayer> current3 in otherTeam.teamPos) {
                list2.Add (current3.Value);
            }
            break;
        }
        playersAffected.players = list;
        playersAffected.otherPlayers = list2;
        playersAffected.originPlayer = list3;
        return playersAffected;
    }

    /// <summary>
    /// Counts down team cards by dt and removes those at or below 0, then lets each player update
    /// his own cards. If any team card expired, both scale maps are replaced by empty maps and
    /// attributes are reapplied.
    /// </summary>
    public void updateCards(float dt) {
        cMatch match = this.soccerEngine.match;
        int i = 0;
        List<cTeamCard> list = new List<cTeamCard> ();
        // The index is not advanced after a removal, because RemoveAt shifts the next card into
        // the same position.
        while (i < this.cardList.Count) {
            cTeamCard cTeamCard = this.cardList [i];
            cTeamCard.data [2] -= dt;
            if (cTeamCard.data [2] <= 0f) {
                list.Add (this.cardList [i]);
                this.cardList.RemoveAt (i);
            } else {
                i++;
            }
        }
        foreach (KeyValuePair<int, cPlayer> current in this.players) {
            cPlayer value = current.Value;
            value.updateCards (dt);
        }
        if (list.Count != 0) {
            this.gkCardScales = new Dictionary<int, float> ();
            this.ofCardScales = new Dictionary<int, float> ();
            this.updateCardAttributes (list);
        }

    }

    /// <summary>
    /// The player in slot 1 gets the keeper scales; everyone else gets the outfield scales.
    /// </summary>
    public void updateCardAttributes(List<cTeamCard> removed = null) {
        foreach (KeyValuePair<int, cPlayer> current in this.players) {
            cPlayer value = current.Value;
            if (value.teamPos == 1) {
                value.updateCardAttributes (this.gkCardScales, null);
            } else {
                value.updateCardAttributes (this.ofCardScales, null);
            }
        }
    }

    /// <summary>
    /// Recovers every cached player's work done by dt/rechargeSpeed, floored at 0. Team power gains
    /// dt per second while match.clock is under 60 and two thirds of that afterward, capped at 10;
    /// for example, dt 0.3 adds 0.3 early and 0.2 later.
    /// </summary>
    public void updatePower(float dt) {
        cMatch match = this.soccerEngine.match;

        foreach (KeyValuePair<int, cPlayer> current in this.playerCache) {
            cPlayer player = current.Value;
            player.workDone -= dt / player.rechargeSpeed;
            if (player.workDone < 0f)
                player.workDone = 0f;
        }

        float scale = 0.6666667f;

        if (match.clock < 60)
            scale = 1;

        this.power = this.power + (float)(dt * scale);

        if (this.power > 10f)
            this.power = 10f;
    }

    /// <summary>
    /// Numbers of independent players, as slot numbers or player numbers depending on the flag.
    /// </summary>
    public List<int> getIndependent(bool useTeamPos = false) {
        List<int> list = new List<int> ();
        foreach (KeyValuePair<int, cPlayer> current in this.teamPos) {
            cPlayer value = current.Value;
            if (value.independent) {
                if (useTeamPos) {
                    list.Add (value.teamPos);
                } else {
                    list.Add (value.playerNum);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Turns pending user input into actions. In states from 100 up, and in state 2, input is
    /// dropped and independence cleared. Otherwise the ball carrier's input becomes the forced
    /// action. A defender's action 6 becomes a sliding tackle, and any other player's action 2
    /// becomes a fast run.
    /// </summary>
    public void applyInput() {
        cMatch match = this.soccerEngine.match;
        v3d vPos = match.ball.getPosition (0f);
        this.forceAction = 0;
        this.debugAction--;
        int closePlayer = this.getClosePlayer (vPos, 0f, null);
        cPlayer cPlayer = this.players [closePlayer];
        foreach (KeyValuePair<int, cPlayer> current in this.players) {
            cPlayer value = current.Value;
            if (match.engineState >= 100 || match.engineState == 2) {
                value.playerInput = null;
                value.clearIndependent ();
            } else {
                if (value.playerInput != null) {
                    match.print ("BUTTON: " + this.homeAway + " " + value.playerNum + " " + value.playerInput.actionType);
                    cPlayerInput playerInput = value.playerInput;
                    v3d targetLocation = playerInput.targetLocation;
                    float num = v3d.dist (vPos, value.startPosition);
                    float num2 = v3d.dist (targetLocation, value.startPosition);
                    // A run (action 2) is dropped when its target is within 8 m of the player, or
                    // when the ball is within 12 m while this side is defending.
                    if (playerInput.actionType == 2 && (num2 < 8f || (num < 12f && match.teamInPlay != this.homeAway))) {
                        value.playerInput = null;
                    } else {
                        if (playerInput.actionType == 2 && value.teamPos == 1) {
                            cRect cRect = this.soccerEngine.places.penaltyArea [1];
                            // The keeper's run target is clamped to his own penalty area, 6 m short
                            // of its front edge.
                            if (playerInput.targetLocation.vx * this.goalDirection > -cRect.topLeft.vx - 6f) {
                                playerInput.targetLocation.vx = (float)(-(float)this.goalDirection) * (cRect.topLeft.vx + 6f);
                            }
                            // The keeper's y target is also clamped to the penalty area's y
                            // extent.
                            if (playerInput.targetLocation.vy < cRect.topLeft.vy) {
                                playerInput.targetLocation.vy = cRect.topLeft.vy;
                            } else if (playerInput.targetLocation.vy > cRect.bottomRight.vy) {
                                playerInput.targetLocation.vy = cRect.bottomRight.vy;
                            }
                        }
                        // The ball carrier's input is copied into the forceAction fields. It is
                        // cleared unless it is a run whose target is at least 5 m away, which is
                        // kept for the next call.
                        if (value.playerNum == match.playerOnBall && match.teamInPlay == this.homeAway) {
                            this.forceAction = playerInput.actionType;
                            this.forceActionPlayer = value.playerNum;
                            this.forceActionPos = v3d.clone (targetLocation);
                            this.forceActionTargetPlayer = playerInput.targetPlayerID;

                            if (this.forceAction != 2 || num2 < 5f) {
                                value.playerInput = null;
                            }
                        } else if (playerInput.actionType == 6) {
                            // The tackle needs this side defending, an opposing carrier who is not
                            // player 1, and a tackler who is not independent and not the keeper.
                            if (match.teamInPlay != this.homeAway && match.playerOnBall > 1 && !value.independent && value.teamPos > 1) {
                                v3d v3d = match.teams [match.teamInPlay].players [match.playerOnBall].getPosition (0.2f);
                                match.print ("TACKLE: " + match.teamInPlay + " " + match.playerOnBall + " " + v3d.vx + ", " + v3d.vy);
                                v3d vPos2 = value.getPosition (0f);
                                v3d = v3d.sub (v3d, vPos2, false);
                                float num3 = v3d.length (v3d);
                                // The slide aims at the carrier's position 0.2 s ahead, at most 9
                                // m away.
                                if (num3 > 9f) {
                                    num3 = 9f;
                                }
                                v3d = v3d.scale (v3d.normalize (v3d, false), num3, false);
                                v3d = v3d.add (v3d, vPos2, false);
                                value.move (v3d, 1, 20f, 0f, 0f, 10f);
                                if (value.run.sections [value.run.numSections - 1].t > value.run.stop) {
                                    num3 *= 1f;
                                }
                                // The run is given a stop point, a standing section is added
                                // there, and 0.5 s is added after it. The player becomes an
                                // independent SLIDING player, which sliderCheckInterception looks
                                // for.
                                cRun.AddStop (value.run, 30f);
                                v3d vPos3 = value.getPosition (value.run.stop);
                                cRun.addSection (value.run, value.run.stop, vPos3, new v3d (0f, 0f, 0f), null);
                                value.run.stop += 0.5f;
                                value.setIndependent (indyTypes.SLIDING);
                                value.currentAction = 3f;
                            }
                            value.playerInput = null;
                        } else if (playerInput.actionType == 2)
						{
							// A non-carrier's run goes at 1.25× maximum speed, and the input is
							// kept, so the run is sent again on the next call.
							float x = value.maxSpeed ();
							x *= 1.25f;
							value.move (targetLocation, 1, x, 0f, 0f, 2f);
						} else {
							value.playerInput = null;
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pairs a player with a distance so markPlayers can sort opponents by distance to goal.
    /// </summary>
    public class cDistSort {
        public cPlayer player;
        public float dist;
        public cDistSort(cPlayer player, float dist) {
            this.player = player;
            this.dist = dist;
        }
    }

    /// <summary>
    /// Result of GetPlayersAffectedByAbility: this side's players, the opposing side's players, and
    /// the origin player.
    /// </summary>
    private class PlayersAffected {
        public List<cPlayer> players;
        public List<cPlayer> otherPlayers;
        public List<cPlayer> originPlayer;
    }
}
