using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One player in a match: where he runs during the current engine state, what he does with the
/// ball, whether he reaches a ball path, and his fatigue and power-card effects. Positions are
/// pitch metres, times seconds from the start of the engine state. Attributes are those of
/// PlayerAttributes scaled to 0..1.
/// </summary>
public class cPlayer {
    /// <summary>
    /// A power-card effect on one quality of the player: 0 pace, 4 shooting accuracy (add: shot
    /// speed), 5 goalkeeping (add: reach in tenths of a metre), 6 shot power, 8 acceleration,
    /// 9 keeping the ball in a tackle, 10 tackling.
    /// </summary>
    public class cCard {
        public float scale = 1f;
        public float add = 0f;

        public void reset() {
            this.scale = 1f;
            this.add = 0f;
        }

        public void setScale(float scale) {
            this.scale = scale;
        }

        public void setAdd(float add) {
            this.add = add;
        }
    }

    const float REACTION = 0.25f;
    const float DRIBBLE_TIME = 1.2f;
    const float STEP = 1f / 30f;
    const float LOFT = 0.35f;
    const float LONG_ANGLE = 0.5f;
    static readonly cRange PASS_SPEED = new cRange (6f, 26f);
    static readonly cRange LONG_SPEED = new cRange (8f, 30f);

    public int playerNum;
    public int teamPos;
    public cTeam team;
    public bool onPitch;
    /// <summary>1 on the bench.</summary>
    public int posType;
    public bool justSubbed;
    public bool frozen;
    public bool independent;
    public indyTypes indyType;
    /// <summary>The last action, as cPlayResult's ACTION codes (3 also a slide tackle).</summary>
    public float currentAction;
    public bool runFromFormation;
    /// <summary>Facing, radians.</summary>
    public float lastRot;
    public v3d startPosition;
    public v3d startVelocity;
    public cRun run;
    public cPlayerInput playerInput;
    public float freshness = 1f;
    public float workDone;
    /// <summary>Seconds to recover from full fatigue.</summary>
    public float rechargeSpeed = 30f;
    public float[] currentAttributes;
    public float[] fAttributes;
    public cCard[] cards;
    public List<cTeamCard> cardList = new List<cTeamCard> ();
    /// <summary>The player's power cards (ability ids) and the seconds until each can be played again.</summary>
    public int[] abilities;
    public float[] abilitiesRecharge;
    cSoccerEngine soccerEngine;

    public cPlayer(cTeam team, SeFixtureInfo.SeFixtureInfoTeamData teamInfo, int playerNum, cSoccerEngine soccerEngine) {
        SeFixtureInfo.SePlayerInfo info = teamInfo.players [playerNum];
        this.team = team;
        this.playerNum = playerNum;
        this.soccerEngine = soccerEngine;
        this.fAttributes = new float[29];
        for (int i = 0; i < 29; i++) {
            this.fAttributes [i] = info.attributes != null && i < info.attributes.Length ? info.attributes [i] : 0.5f;
        }
        this.currentAttributes = (float[])this.fAttributes.Clone ();
        this.abilities = info.abilities ?? new int[0];
        this.abilitiesRecharge = new float[this.abilities.Length];
        this.cards = new cCard[11];
        for (int i = 0; i < 11; i++) {
            this.cards [i] = new cCard ();
        }
    }

    cMatch match {
        get { return this.soccerEngine.match; }
    }

    public void initState() {
        this.teamPos = this.playerNum;
        this.onPitch = false;
        this.posType = 0;
        this.startPosition = v3d.clone (this.soccerEngine.places.tunnel);
        this.startVelocity = new v3d (0f, 0f, 0f);
        this.run = new cRun (this.startPosition, this.startVelocity, 0f, null);
        this.freshness = 1f;
        this.workDone = 0f;
        this.clearIndependent ();
    }

    public cPlayerState saveState(cPlayerState state) {
        if (state == null) {
            state = new cPlayerState ();
        }
        state.playerNum = this.playerNum;
        state.teamPos = this.teamPos;
        state.position = v3d.clone (this.startPosition);
        state.velocity = v3d.clone (this.startVelocity);
        state.freshness = this.freshness;
        state.workDone = this.workDone;
        return state;
    }

    public void loadState(cPlayerState state) {
        this.teamPos = state.teamPos;
        this.startPosition = v3d.clone (state.position);
        this.startVelocity = v3d.clone (state.velocity);
        this.run = new cRun (this.startPosition, this.startVelocity, 0f, null);
        this.freshness = state.freshness;
        this.workDone = state.workDone;
    }

    /// <summary>
    /// Moves the player on to the start of the next engine state, interval seconds on. Only an
    /// independent run (a slide) carries over; every other run is planned afresh each state.
    /// </summary>
    public void prepareNextState(float interval, int teamPos) {
        this.teamPos = teamPos;
        v3d pos = this.getPosition (interval);
        v3d vel = this.getVelocity (interval);
        if (this.independent && this.run.stop > interval) {
            this.run = this.run.remainder (interval);
        } else {
            this.clearIndependent ();
            this.run = new cRun (pos, vel, 0f, null);
        }
        this.startPosition = pos;
        this.startVelocity = vel;
        this.frozen = false;
        this.runFromFormation = false;
    }

    public void calcFreshness() {
        this.freshness = Mathf.Max (0.5f, 1f - this.workDone * (0.5f - 0.25f * this.currentAttributes [25]));
    }

    /// <summary>
    /// Adds the running of the next time seconds to the fatigue.
    /// </summary>
    public void updateWorkdone(float time) {
        float metres = v3d.xyDistanceTo (this.startPosition, this.getPosition (time));
        this.workDone = Mathf.Min (1f, this.workDone + metres / (120f + 120f * this.currentAttributes [28]));
    }

    public void updateCards(float dt) {
        bool expired = false;
        for (int i = this.cardList.Count - 1; i >= 0; i--) {
            this.cardList [i].data [2] -= dt;
            if (this.cardList [i].data [2] <= 0f) {
                this.cardList.RemoveAt (i);
                expired = true;
            }
        }
        if (expired) {
            foreach (cCard card in this.cards) {
                card.reset ();
            }
        }
        for (int i = 0; i < this.abilitiesRecharge.Length; i++) {
            this.abilitiesRecharge [i] = Mathf.Max (0f, this.abilitiesRecharge [i] - dt);
        }
    }

    /// <summary>
    /// The attributes from the player's own, scaled and raised per attribute index (either table
    /// may be null).
    /// </summary>
    public void updateCardAttributes(Dictionary<int, float> scales, Dictionary<int, float> adds) {
        for (int i = 0; i < 29; i++) {
            float a = this.fAttributes [i];
            if (scales != null && scales.ContainsKey (i)) {
                a *= scales [i];
            }
            if (adds != null && adds.ContainsKey (i)) {
                a += adds [i];
            }
            this.currentAttributes [i] = a;
        }
    }

    public void setIndependent(indyTypes type) {
        this.independent = true;
        this.indyType = type;
    }

    public void clearIndependent() {
        this.independent = false;
        this.indyType = indyTypes.NONE;
    }

    // ---- movement ----

    public v3d getPosition(float t) {
        return this.run.getPosition (t);
    }

    public v3d getVelocity(float t) {
        return this.run.getVelocity (t);
    }

    public float maxSpeed() {
        return (6f + 2.5f * this.currentAttributes [4]) * (0.75f + 0.25f * this.freshness) * this.cards [0].scale;
    }

    public float maxAccel() {
        return (3.5f + 3f * this.currentAttributes [4]) * this.cards [8].scale;
    }

    public bool hasRun() {
        return this.run.stop > 0f;
    }

    public void removeRun() {
        this.run = new cRun (this.startPosition, this.startVelocity, 0f, null);
    }

    public void standStill() {
        this.startVelocity = new v3d (0f, 0f, 0f);
        this.removeRun ();
        this.frozen = true;
    }

    public void clampToPitch(v3d pos, float margin) {
        pos.vx = Mathf.Clamp (pos.vx, margin - 52f, 52f - margin);
        pos.vy = Mathf.Clamp (pos.vy, margin - 39f, 39f - margin);
    }

    /// <summary>
    /// Keeps a point, given in the player's own side's frame, margin metres inside his own
    /// penalty area.
    /// </summary>
    public void clampToPenaltyArea(v3d pos, float margin) {
        cRect area = this.soccerEngine.places.penaltyArea [0];
        pos.vx = Mathf.Clamp (pos.vx, area.topLeft.vx + 0.5f, area.bottomRight.vx - margin);
        pos.vy = Mathf.Clamp (pos.vy, area.topLeft.vy + margin, area.bottomRight.vy - margin);
    }

    /// <summary>
    /// Plans a run from where the player is at the state's start and returns its length in
    /// seconds. mode 0 puts him there at once; 1 and 3 run at speed, accelerating at accel (0: his
    /// own) from his present pace; 2 arrives at time arriveTime. speed 0 glides to a halt at the
    /// present pace. runType 10 is a lunge at full speed from the start.
    /// </summary>
    public float move(v3d target, int mode, float speed, float arriveTime, float accel, float runType) {
        v3d from = this.startPosition;
        v3d dest = v3d.flattenZ (target, true);
        v3d delta = v3d.sub (dest, from, true);
        float dist = v3d.length (delta);
        if (mode == 0) {
            this.startPosition = dest;
            this.startVelocity = new v3d (0f, 0f, 0f);
            this.run = new cRun (dest, this.startVelocity, 0f, null);
            return 0f;
        }
        if (dist < 0.01f) {
            this.run = new cRun (from, new v3d (0f, 0f, 0f), 0f, null);
            return 0f;
        }
        v3d dir = v3d.scale (delta, 1f / dist, true);
        this.lastRot = Mathf.Atan2 (dir.vy, dir.vx);
        float pace = Mathf.Max (0f, dir.vx * this.startVelocity.vx + dir.vy * this.startVelocity.vy);
        if (mode == 2 && arriveTime > 0f) {
            speed = dist / arriveTime;
            runType = 10f;
        } else if (speed <= 0f) {
            speed = Mathf.Max (pace, 0.5f);
            this.run = new cRun (from, v3d.scale (dir, speed, true), 0f, v3d.scale (dir, -speed * speed / (2f * dist), true));
            this.run.stop = 2f * dist / speed;
            return this.run.stop;
        }
        if (accel <= 0f) {
            accel = this.maxAccel ();
        }
        pace = Mathf.Min (pace, speed);
        float t1 = (speed - pace) / accel;
        float d1 = pace * t1 + 0.5f * accel * t1 * t1;
        if (runType == 10f || t1 <= 0f) {
            this.run = new cRun (from, v3d.scale (dir, speed, true), 0f, null);
            this.run.stop = dist / speed;
        } else if (d1 >= dist) {
            this.run = new cRun (from, v3d.scale (dir, pace, true), 0f, v3d.scale (dir, accel, true));
            this.run.stop = (Mathf.Sqrt (pace * pace + 2f * accel * dist) - pace) / accel;
        } else {
            this.run = new cRun (from, v3d.scale (dir, pace, true), 0f, v3d.scale (dir, accel, true));
            cRun.addSection (this.run, t1, v3d.add (from, v3d.scale (dir, d1, true), true), v3d.scale (dir, speed, true), null);
            this.run.stop = t1 + (dist - d1) / speed;
        }
        return this.run.stop;
    }

    // ---- reaching the ball ----

    bool inOwnPenaltyArea(v3d pos) {
        v3d p = v3d.pitchPos (this.team.goalDirection, pos, true);
        cRect area = this.soccerEngine.places.penaltyArea [0];
        return p.vx < area.bottomRight.vx && Mathf.Abs (p.vy) < area.bottomRight.vy;
    }

    /// <summary>
    /// How far from his body the player plays the ball: a keeper in his area dives.
    /// </summary>
    float reach() {
        if (this.teamPos == 1 && this.inOwnPenaltyArea (this.startPosition)) {
            return 1.8f + 0.1f * this.cards [5].add;
        }
        return 0.9f;
    }

    public float getInterceptPointTime(v3d point) {
        return REACTION + Mathf.Max (0f, v3d.xyDistanceTo (this.startPosition, point) - this.reach ()) / this.maxSpeed ();
    }

    /// <summary>
    /// The first of the listed path points, up to list index first, that the player reaches in
    /// time (point index x timeStep, plus tolerance), as an index into idxList; if none, the
    /// nearest miss in seconds, negative.
    /// </summary>
    public float interceptPointList(List<int> idxList, v3d[] points, int first, float timeStep, float tolerance, float speed) {
        if (speed <= 0f) {
            speed = this.maxSpeed ();
        }
        float reach = this.reach ();
        float best = -1000f;
        for (int i = 0; i <= first && i < idxList.Count; i++) {
            float ballTime = idxList [i] * timeStep;
            float playerTime = REACTION + Mathf.Max (0f, v3d.xyDistanceTo (this.startPosition, points [idxList [i]]) - reach) / speed;
            if (playerTime <= ballTime + tolerance) {
                return i;
            }
            best = Mathf.Max (best, ballTime - playerTime);
        }
        return Mathf.Min (best, -0.001f);
    }

    /// <summary>
    /// Whether the player's slide meets the ball on the ground at one of the listed points; the
    /// ball is then his, won in a tackle.
    /// </summary>
    public cPlayResult sliderInterceptPointList(List<int> idxList, v3d[] points, int first, float timeStep, float tolerance, float speed) {
        for (int i = 0; i <= first && i < idxList.Count; i++) {
            float t = idxList [i] * timeStep;
            if (t > this.run.stop + tolerance) {
                break;
            }
            v3d ball = points [idxList [i]];
            if (ball.vz < 0.6f && v3d.xyDistanceTo (this.getPosition (t), ball) < 1.5f) {
                return new cPlayResult (1, this.team.homeAway, this.playerNum, t, cPlayResult.ACTION_TACKLE);
            }
        }
        return null;
    }

    /// <summary>
    /// The ball carrying on from where it is now with the velocity given.
    /// </summary>
    public p3d calcFreeBall(v3d ballVel) {
        return new p3d (this.match.ball.getPosition (0f), ballVel);
    }

    /// <summary>
    /// Follows a ball path and returns what comes of it: the first player to reach it has the
    /// ball (a keeper in his area takes it in his hands, except from a team-mate, and one facing
    /// a shot makes a save, state 62); a slide may win it first; or the ball leaves the pitch:
    /// a goal (100), a throw-in (102), a corner (103) or a goal kick (104). kickingTeam is the side
    /// that played it ("" for a loose ball); the kicker himself can't reach it unless
    /// kickerCanReach; ignorePlayers (playerNums of the other side) are left out.
    /// </summary>
    public cPlayResult interceptFreeBallNew(p3d path, float timeStep, string kickingTeam, bool kickerCanReach, List<int> ignorePlayers, bool isShot) {
        cMatch match = this.match;
        cBall ball = match.ball;
        cTeam own = match.teams [kickingTeam == string.Empty ? match.teamInPlay : kickingTeam];
        cTeam other = own.getOtherTeam ();
        v3d[] points = path.genPoints (ball, 8f, timeStep, true);
        int outIdx = points.Length;
        for (int i = 0; i < points.Length; i++) {
            if (Mathf.Abs (points [i].vx) > 52f || Mathf.Abs (points [i].vy) > 39f) {
                outIdx = i;
                break;
            }
        }
        List<int> idx = p3d.prunePoints (points, ball.posListLength, true);
        idx.RemoveAll (i => i >= outIdx);
        List<int> ownIgnore = kickerCanReach || own != this.team ? null : new List<int> { this.playerNum };
        cInterception a = own.checkInterception (points, idx, timeStep, idx.Count - 1, 0f, ownIgnore, 0f);
        cInterception b = other.checkInterception (points, idx, timeStep, a.player != null ? a.index - 1 : idx.Count - 1, 0f, ignorePlayers, 0f);
        cInterception win = b.player != null ? b : a;
        int last = win.player != null ? win.index : idx.Count - 1;
        cPlayResult slide = other.sliderCheckInterception (points, idx, timeStep, last, 0f);
        if (slide != null && (win.player == null || slide.t < idx [win.index] * timeStep)) {
            match.matchStats.teams [other.homeAway].tacklesWon++;
            return slide;
        }
        if (win.player != null) {
            return this.ballWon (win.player, points [idx [win.index]], idx [win.index] * timeStep, kickingTeam, isShot);
        }
        if (outIdx < points.Length) {
            return this.ballOut (points, outIdx, timeStep, own);
        }
        // The ball comes to rest out of everyone's reach for now: the first to get there has it.
        v3d rest = points [points.Length - 1];
        cPlayer first = null;
        float best = float.MaxValue;
        foreach (cTeam side in new cTeam[] { own, other }) {
            foreach (cPlayer p in side.teamPos.Values) {
                float t = p.getInterceptPointTime (rest);
                if (t < best) {
                    best = t;
                    first = p;
                }
            }
        }
        return this.ballWon (first, rest, Mathf.Max (best, 8f), kickingTeam, false);
    }

    cPlayResult ballWon(cPlayer player, v3d point, float t, string kickingTeam, bool isShot) {
        cBall ball = this.match.ball;
        t = Mathf.Max (t, 0.1f);
        player.removeRun ();
        player.move (point, 2, player.maxSpeed (), t, 0f, 1f);
        bool fromTeamMate = kickingTeam == player.team.homeAway;
        int state = 1;
        if (player.teamPos == 1 && !fromTeamMate && player.inOwnPenaltyArea (point)) {
            state = isShot ? 62 : 160;
        }
        cPlayResult result = new cPlayResult (state, player.team.homeAway, player.playerNum, t, cPlayResult.ACTION_FREE_BALL);
        result.backpass = fromTeamMate && player.teamPos == 1;
        if (state == 160) {
            ball.playerZPos1 = 1.2f;
        }
        return result;
    }

    /// <summary>
    /// The ball crossing a line at point outIdx; own is the side that played it.
    /// </summary>
    cPlayResult ballOut(v3d[] points, int outIdx, float timeStep, cTeam own) {
        cMatch match = this.match;
        v3d p = points [outIdx];
        float t = outIdx * timeStep;
        cPlayer toucher = match.ball.lastTouch;
        cTeam touchSide = toucher != null ? toucher.team : own;
        Dictionary<string, object> info = new Dictionary<string, object> { { "pPos", v3d.clone (p) } };
        if (Mathf.Abs (p.vx) > 52f) {
            cTeam attackers = match.teams ["home"].goalDirection * p.vx > 0f ? match.teams ["home"] : match.teams ["away"];
            cTeam defenders = attackers.getOtherTeam ();
            v3d prev = outIdx > 0 ? points [outIdx - 1] : p;
            float f = Mathf.Clamp01 ((52f - Mathf.Abs (prev.vx)) / Mathf.Max (0.001f, Mathf.Abs (p.vx) - Mathf.Abs (prev.vx)));
            float y = prev.vy + (p.vy - prev.vy) * f;
            float z = prev.vz + (p.vz - prev.vz) * f;
            v3d goal = this.soccerEngine.goalSizeAt (p.vx);
            if (Mathf.Abs (y) < goal.vy && z < goal.vz) {
                info ["scoringTeam"] = attackers.homeAway;
                info ["scorer"] = toucher != null && toucher.team == attackers ? toucher.playerNum : 0;
                return this.deadBall (100, defenders, defenders.teamPos [1], t, info);
            }
            if (touchSide == defenders) {
                return this.deadBall (103, attackers, this.nearestOutfielder (attackers, p), t, info);
            }
            return this.deadBall (104, defenders, defenders.teamPos [1], t, info);
        }
        cTeam throwers = touchSide.getOtherTeam ();
        return this.deadBall (102, throwers, this.nearestOutfielder (throwers, p), t, info);
    }

    cPlayer nearestOutfielder(cTeam side, v3d p) {
        return side.players [side.getClosePlayer (p, 0f, new List<int> { side.teamPos [1].playerNum })];
    }

    cPlayResult deadBall(int state, cTeam side, cPlayer player, float t, Dictionary<string, object> info) {
        cPlayResult result = new cPlayResult (state, side.homeAway, player.playerNum, t, cPlayResult.ACTION_OUT);
        result.engineStateInfo = info;
        return result;
    }

    // ---- kicking ----

    /// <summary>
    /// A kick of the ball from where it is to target: along the ground (angle 0), arriving at
    /// about 5 m/s, or lofted at angle (radians) to land there; speed kept within range; the
    /// target moved at random up to error metres.
    /// </summary>
    public p3d calcKick(v3d target, cRange speed, float angle, float error, float arriveSpeed) {
        cBall ball = this.match.ball;
        v3d from = ball.getPosition (0f);
        v3d to = v3d.flattenZ (target, true);
        if (error > 0f) {
            v3d offset = v3d.rotateXY (new v3d (error * this.soccerEngine.rand.Float (), 0f, 0f), this.soccerEngine.rand.minMax (-3.1415927f, 3.1415927f), false);
            v3d.add (to, offset, false);
        }
        v3d dir = v3d.flattenZ (v3d.sub (to, from, true), false);
        float dist = v3d.length (dir);
        v3d.normalize (dir, false);
        if (angle <= 0.01f) {
            if (arriveSpeed <= 0f) {
                arriveSpeed = 5f;
            }
            float v = Mathf.Clamp (Mathf.Sqrt (arriveSpeed * arriveSpeed + 2f * ball.rollDecel * dist), speed.min, speed.max);
            return new p3d (new v3d (from.vx, from.vy, Mathf.Min (from.vz, 0.1f)), v3d.scale (dir, v, true));
        }
        float lofted = Mathf.Clamp (Mathf.Sqrt (dist * ball.gravity / Mathf.Sin (2f * angle)), speed.min, speed.max);
        v3d vel = v3d.scale (dir, lofted * Mathf.Cos (angle), true);
        vel.vz = lofted * Mathf.Sin (angle);
        return new p3d (from, vel);
    }

    cPlayResult kickTo(p3d path, int action, List<int> ignorePlayers, bool isShot) {
        cMatch match = this.match;
        match.ball.player = this;
        match.ball.kick (path, false, false);
        this.currentAction = action;
        cPlayResult result = this.interceptFreeBallNew (path, STEP, this.team.homeAway, false, ignorePlayers, isShot);
        result.action = action;
        return result;
    }

    /// <summary>
    /// A lofted kick toward target (at most maxDistance away), which either side may reach.
    /// </summary>
    public cPlayResult longKick(v3d target, float angle, float error, string reachableBy, List<cPlayer> ignore, bool isShot, float maxDistance, bool quiet) {
        v3d from = this.match.ball.getPosition (0f);
        v3d delta = v3d.flattenZ (v3d.sub (target, from, true), false);
        if (v3d.length (delta) > maxDistance) {
            target = v3d.add (from, v3d.setLengthXY (delta, maxDistance, false), true);
        }
        if (!quiet && this.match.seController != null) {
            this.match.seController.MakePlayerLob (this);
        }
        return this.kickTo (this.calcKick (target, LONG_SPEED, angle, error, 0f), cPlayResult.ACTION_LONG_BALL, null, isShot);
    }

    cPlayResult passTo(v3d target, float error, bool lofted, int action) {
        if (this.match.seController != null) {
            this.match.seController.MakePlayerPass (this);
        }
        return this.kickTo (this.calcKick (target, PASS_SPEED, lofted ? LOFT : 0f, error, 0f), action, null, false);
    }

    /// <summary>
    /// A shot at the goal this side attacks. args may hold "specialType"
    /// (cSoccerEngine.specialShotTypes; PEN for a penalty), "target" (a v3d aimed at instead)
    /// and "ignorePlayers" (playerNums of a wall the ball goes over).
    /// </summary>
    public cPlayResult shoot(Dictionary<string, object> args) {
        cMatch match = this.match;
        cRandom rand = this.soccerEngine.rand;
        cBall ball = match.ball;
        cTeamStats stats = match.matchStats.teams [this.team.homeAway];
        bool pen = args.ContainsKey ("specialType") && (cSoccerEngine.specialShotTypes)args ["specialType"] == cSoccerEngine.specialShotTypes.PEN;
        float goalX = 52f * this.team.goalDirection;
        v3d goal = this.soccerEngine.goalSizeAt (goalX);
        v3d from = ball.getPosition (0f);
        float dist = v3d.xyDistanceTo (from, new v3d (goalX, 0f, 0f));
        v3d aim;
        if (args.ContainsKey ("target")) {
            aim = v3d.clone ((v3d)args ["target"]);
        } else {
            float side = rand.Float () < 0.6f ? -Mathf.Sign (from.vy) : Mathf.Sign (from.vy);
            aim = new v3d (goalX, side * rand.minMax (0.35f, 0.85f) * goal.vy, rand.minMax (0.1f, 0.7f) * goal.vz);
        }
        float skill = pen ? this.currentAttributes [24] : (dist > 20f ? this.currentAttributes [17] : this.currentAttributes [15]);
        skill = 0.8f * skill + 0.2f * this.currentAttributes [1];
        float error = (pen ? 1.5f : dist * 0.2f) * (1.1f - 0.7f * skill) * (1.25f - 0.25f * this.freshness) / this.cards [4].scale;
        v3d miss = v3d.rotateXY (new v3d (error * rand.Float (), 0f, 0f), rand.minMax (-3.1415927f, 3.1415927f), false);
        aim.vy += miss.vx;
        aim.vz = Mathf.Max (0.05f, aim.vz + miss.vy);
        aim.vx = goalX + this.team.goalDirection;
        float speed = (pen ? 22f : 18f + 8f * this.currentAttributes [5]) * this.cards [6].scale + this.cards [4].add;
        v3d dir = v3d.flattenZ (v3d.sub (aim, from, true), false);
        float flight = v3d.length (dir) / speed;
        v3d vel = v3d.scale (dir, 1f / flight, false);
        vel.vz = (aim.vz - from.vz + 0.5f * ball.gravity * flight * flight) / flight;
        // On target where the ball crosses the goal line, as a goal is judged there.
        float t = flight * (goalX - from.vx) / (aim.vx - from.vx);
        bool onTarget = Mathf.Abs (from.vy + vel.vy * t) < goal.vy && from.vz + (vel.vz - 0.5f * ball.gravity * t) * t < goal.vz;
        stats.shots++;
        if (onTarget) {
            stats.shotsOnTarget++;
        }
        if (match.seController != null) {
            match.seController.MakePlayerShoot (this);
        }
        cPlayResult result = this.kickTo (new p3d (from, vel), cPlayResult.ACTION_SHOT, args.ContainsKey ("ignorePlayers") ? (List<int>)args ["ignorePlayers"] : null, true);
        if (result.engineState == 1 && result.teamInPlay != this.team.homeAway && rand.Float () < 0.5f) {
            // The shot glances off the blocker and runs loose.
            v3d glance = v3d.scale (vel, rand.minMax (-0.3f, 0.5f), true);
            glance.vy += (rand.Float () < 0.5f ? -1f : 1f) * rand.minMax (2f, 8f);
            glance.vz = rand.minMax (0.5f, 4f);
            result.engineStateInfo ["deflection"] = glance;
            result.engineStateInfo ["deflectedBy"] = match.teams [result.teamInPlay].players [result.playerOnBall];
            result.playerOnBall = 0;
        }
        if (result.engineState == 62) {
            result.engineStateInfo = new Dictionary<string, object> {
                { "shotSpeed", speed },
                { "onTarget", onTarget },
                { "penalty", pen },
                { "shooter", this.playerNum }
            };
        }
        return result;
    }

    /// <summary>
    /// The keeper, reaching the shot described by the state's info, saves it (catching it or
    /// parrying it away) or lets it past. A certain save skips the chance; for a penalty the
    /// keeper dives to guessSide (-1, 0 or 1 across the goal; 0 guesses at random). A keeper sent
    /// diving (input 5, toward pitch y of its target) hardly saves a shot to the other side.
    /// </summary>
    public cPlayResult processKeeperMakingSave(bool certain, int guessSide) {
        cMatch match = this.match;
        cRandom rand = this.soccerEngine.rand;
        cBall ball = match.ball;
        Dictionary<string, object> info = match.engineStateInfo;
        cTeam shooters = this.team.getOtherTeam ();
        v3d at = ball.getPosition (0f);
        float speed = info.ContainsKey ("shotSpeed") ? (float)info ["shotSpeed"] : 20f;
        bool onTarget = !info.ContainsKey ("onTarget") || (bool)info ["onTarget"];
        float skill = 0.6f * this.currentAttributes [14] + 0.2f * this.currentAttributes [12] + 0.2f * this.currentAttributes [15];
        float chance = 0.55f + 0.35f * skill - 0.03f * (speed - 18f) - 0.1f * v3d.xyDistanceTo (this.startPosition, at);
        bool penalty = info.ContainsKey ("penalty") && (bool)info ["penalty"];
        bool dived = this.team.forceAction == 5 && this.team.forceActionPlayer == this.playerNum;
        if (dived) {
            v3d dive = this.team.forceActionPos;
            guessSide = dive.vy < -1f ? -1 : (dive.vy > 1f ? 1 : 0);
        } else if (penalty && guessSide == 0) {
            guessSide = (int)rand.minMax (-1f, 2f);
        }
        if (penalty || dived) {
            int shotSide = at.vy < -1f ? -1 : (at.vy > 1f ? 1 : 0);
            chance = guessSide != shotSide ? 0.03f : (penalty ? 0.3f + 0.4f * this.currentAttributes [16] : chance);
        }
        chance = Mathf.Clamp (chance * this.cards [5].scale, 0.05f, 0.95f);
        if (!onTarget || !(certain || rand.Float () < chance)) {
            return this.interceptFreeBallNew (ball.path, STEP, shooters.homeAway, true, new List<int> { this.playerNum }, false);
        }
        if (rand.Float () < 0.3f + 0.5f * this.currentAttributes [12]) {
            ball.player = this;
            ball.playerZPos0 = at.vz;
            ball.playerZPos1 = 1.2f;
            this.standStill ();
            return new cPlayResult (160, this.team.homeAway, this.playerNum, 1f, cPlayResult.ACTION_SAVE);
        }
        v3d away = new v3d (this.team.goalDirection * rand.minMax (-3f, 8f), (rand.Float () < 0.5f ? -1f : 1f) * rand.minMax (4f, 12f), rand.minMax (1f, 5f));
        ball.kick (new p3d (at, away), false, true);
        ball.lastTouch = this;
        cPlayResult result = this.interceptFreeBallNew (ball.path, STEP, this.team.homeAway, false, null, false);
        result.action = cPlayResult.ACTION_SAVE;
        return result;
    }

    // ---- deciding ----

    /// <summary>
    /// Who would reach a ball kicked to target first (no one if it goes out), the kicker left
    /// out.
    /// </summary>
    cPlayer firstToReach(v3d target, cRange speed, float angle) {
        cBall ball = this.match.ball;
        p3d path = this.calcKick (target, speed, angle, 0f, 0f);
        v3d[] points = path.genPoints (ball, 8f, 2f * STEP, true);
        List<int> idx = p3d.prunePoints (points, ball.posListLength, true);
        int outIdx = System.Array.FindIndex (points, p => Mathf.Abs (p.vx) > 52f || Mathf.Abs (p.vy) > 39f);
        if (outIdx >= 0) {
            idx.RemoveAll (i => i >= outIdx);
        }
        cInterception own = this.team.checkInterception (points, idx, 2f * STEP, idx.Count - 1, 0f, new List<int> { this.playerNum }, 0f);
        cInterception other = this.team.getOtherTeam ().checkInterception (points, idx, 2f * STEP, own.player != null ? own.index - 1 : idx.Count - 1, 0f, null, 0f);
        return other.player ?? own.player;
    }

    bool reachesTeamMate(v3d target, cRange speed, float angle) {
        cPlayer first = this.firstToReach (target, speed, angle);
        return first != null && first.team == this.team;
    }

    /// <summary>
    /// Adds the best short pass to options: a team-mate between sqrt(minDistSq) and
    /// sqrt(maxDistSq) metres away whom the ball reaches before an opponent, along the ground or
    /// else lofted, weighing the ground gained, the danger of the pass being cut out and how
    /// closely the receiver is marked. passPos is in this side's frame.
    /// </summary>
    public void getBestPassScore(List<cDecisionScore> options, float[] bestScore, float minDistSq, float maxDistSq) {
        int dir = this.team.goalDirection;
        cTeam other = this.team.getOtherTeam ();
        List<cPlayer> opponents = new List<cPlayer> (other.teamPos.Values);
        v3d me = v3d.pitchPos (dir, v3d.flattenZ (this.startPosition, true), false);
        cPlayer receiver = null;
        v3d passPos = null;
        float best = float.MinValue;
        bool lofted = false;
        foreach (cPlayer p in this.team.teamPos.Values) {
            if (p == this) {
                continue;
            }
            v3d pos = v3d.flattenZ (v3d.add (p.startPosition, v3d.scale (p.startVelocity, 0.5f, true), true), false);
            float distSq = v3d.distSquared (pos, v3d.flattenZ (this.startPosition, true));
            if (distSq < minDistSq || distSq > maxDistSq) {
                continue;
            }
            bool high = false;
            if (!this.reachesTeamMate (pos, PASS_SPEED, 0f)) {
                high = true;
                if (distSq < 144f || !this.reachesTeamMate (pos, PASS_SPEED, LOFT)) {
                    continue;
                }
            }
            v3d target = v3d.pitchPos (dir, v3d.clone (pos), false);
            float risk = other.getInterceptors (me, target, opponents, 0.6f).bestRatio;
            float marked = 10f;
            foreach (cPlayer o in opponents) {
                marked = Mathf.Min (marked, v3d.xyDistanceTo (o.startPosition, pos));
            }
            float score = 400f + 20f * (target.vx - me.vx) + 20f * marked - 400f * Mathf.Max (0f, risk - 0.8f) - (high ? 150f : 0f);
            if (p.teamPos == 1) {
                score -= 300f;
            }
            if (target.vx > 35.5f && Mathf.Abs (target.vy) < 20f) {
                score += 300f;
            }
            if (score > best) {
                best = score;
                receiver = p;
                passPos = target;
                lofted = high;
            }
        }
        if (receiver != null) {
            options.Add (new cDecisionScore (best, new Dictionary<string, object> {
                { "type", "pass" },
                { "passPos", passPos },
                { "kickReceiver", receiver },
                { "lofted", lofted }
            }));
            bestScore [0] = Mathf.Max (bestScore [0], best);
        }
    }

    /// <summary>
    /// Adds the side's best long ball (cTeam.longBallScore) to options.
    /// </summary>
    public void getLongBallScore(List<cDecisionScore> options, int kickType, float[] bestScore) {
        Dictionary<string, object> longBall = this.team.longBallScore (this, kickType);
        if (longBall == null) {
            return;
        }
        cPlayer receiver = (cPlayer)longBall ["player"];
        float score = (float)longBall ["score"];
        options.Add (new cDecisionScore (score, new Dictionary<string, object> {
            { "type", "long" },
            { "passPos", v3d.pitchPos (this.team.goalDirection, v3d.flattenZ (receiver.getPosition (0.7f), false), false) },
            { "kickReceiver", receiver },
            { "errorRadius", longBall ["errorRadius"] }
        }));
        bestScore [0] = Mathf.Max (bestScore [0], score);
    }

    /// <summary>
    /// The chance of a goal from here, as a score to weigh against passing.
    /// </summary>
    float shotScore() {
        v3d me = v3d.pitchPos (this.team.goalDirection, this.startPosition, true);
        float dist = Mathf.Sqrt ((52f - me.vx) * (52f - me.vx) + me.vy * me.vy);
        float angle = Mathf.Atan2 (Mathf.Abs (me.vy), Mathf.Max (0.1f, 52f - me.vx));
        float chance = 0.5f * Mathf.Max (0f, 1f - dist / 30f) * Mathf.Max (0.25f, 1f - angle / 1.5f);
        return chance * 6000f * (0.7f + 0.3f * this.currentAttributes [15]);
    }

    /// <summary>
    /// The best place to carry the ball in DRIBBLE_TIME: forward, away from opponents.
    /// </summary>
    cDecisionScore dribbleOption() {
        int dir = this.team.goalDirection;
        cTeam other = this.team.getOtherTeam ();
        float speed = this.maxSpeed () * (0.7f + 0.15f * this.currentAttributes [16]);
        v3d best = null;
        float bestScore = float.MinValue;
        foreach (float angle in new float[] { 0f, 0.5f, -0.5f, 1f, -1f }) {
            v3d to = v3d.rotateXY (new v3d (speed * DRIBBLE_TIME * dir, 0f, 0f), angle, false);
            v3d.add (to, this.startPosition, false);
            to.vz = 0f;
            this.clampToPitch (to, 3f);
            float space = 10f;
            foreach (cPlayer o in other.teamPos.Values) {
                space = Mathf.Min (space, v3d.xyDistanceTo (o.startPosition, to));
            }
            float score = 3f * Mathf.Cos (angle) + space - (to.vx * dir > 46f ? 10f : 0f);
            if (score > bestScore) {
                bestScore = score;
                best = to;
            }
        }
        float pressure = 10f;
        foreach (cPlayer o in other.teamPos.Values) {
            pressure = Mathf.Min (pressure, v3d.xyDistanceTo (o.startPosition, this.startPosition));
        }
        float total = 350f + 30f * bestScore + 250f * this.currentAttributes [16] - 80f * Mathf.Max (0f, 3f - pressure);
        return new cDecisionScore (total, new Dictionary<string, object> { { "type", "dribble" }, { "target", best } });
    }

    /// <summary>
    /// The ball holder's choice: the user's order for him if there is one, else the best scored
    /// of passing, a long ball, a ball into space, shooting and dribbling (the keeper neither
    /// shoots nor dribbles).
    /// </summary>
    public cPlayResult orchestrate() {
        cMatch match = this.match;
        cBall ball = match.ball;
        cTeam team = this.team;
        ball.player = this;
        ball.playerZPos0 = 0f;
        ball.playerZPos1 = 0f;
        if (team.forceAction != 0 && team.forceActionPlayer == this.playerNum) {
            cPlayResult forced = this.forcedAction (team.forceAction, team.forceActionPos, team.forceActionTargetPlayer);
            if (forced != null) {
                return forced;
            }
        }
        List<cDecisionScore> options = new List<cDecisionScore> ();
        float[] best = new float[] { float.MinValue };
        this.getBestPassScore (options, best, 25f, 2500f);
        this.getLongBallScore (options, 0, best);
        float ahead = v3d.pitchPos (team.goalDirection, this.startPosition, true).vx + 10f;
        options.RemoveAll (o => (string)o.options ["type"] == "long" && (((v3d)o.options ["passPos"]).vx < ahead || !this.reachesTeamMate (v3d.pitchPos (team.goalDirection, (v3d)o.options ["passPos"], true), LONG_SPEED, LONG_ANGLE)));
        foreach (Dictionary<string, object> space in team.spaceBallScore (this, 3500f)) {
            if (!this.reachesTeamMate ((v3d)space ["target"], PASS_SPEED, 0f)) {
                continue;
            }
            options.Add (new cDecisionScore ((float)space ["score"] * 0.3f, new Dictionary<string, object> {
                { "type", "space" },
                { "kickReceiver", space ["player"] },
                { "target", space ["target"] },
                { "error", space ["error"] }
            }));
        }
        v3d mine = v3d.pitchPos (team.goalDirection, this.startPosition, true);
        if (mine.vx < -20f) {
            float pressure = 10f;
            foreach (cPlayer o in team.getOtherTeam ().teamPos.Values) {
                pressure = Mathf.Min (pressure, v3d.xyDistanceTo (o.startPosition, this.startPosition));
            }
            options.Add (new cDecisionScore (1500f - 300f * pressure, new Dictionary<string, object> { { "type", "clear" } }));
        }
        if (this.teamPos != 1) {
            options.Add (new cDecisionScore (this.shotScore (), new Dictionary<string, object> { { "type", "shoot" } }));
            options.Add (this.dribbleOption ());
        }
        cDecisionScore choice = null;
        float top = float.MinValue;
        foreach (cDecisionScore option in options) {
            float score = option.score * this.soccerEngine.rand.minMax (0.85f, 1.15f);
            if (score > top) {
                top = score;
                choice = option;
            }
        }
        return this.perform (choice);
    }

    cPlayResult perform(cDecisionScore choice) {
        int dir = this.team.goalDirection;
        if (choice == null) {
            return this.dribble (v3d.add (this.startPosition, new v3d (5f * dir, 0f, 0f), true));
        }
        Dictionary<string, object> o = choice.options;
        switch ((string)o ["type"]) {
        case "shoot":
            return this.shoot (new Dictionary<string, object> ());
        case "dribble":
            return this.dribble ((v3d)o ["target"]);
        case "clear":
            v3d wide = new v3d (this.startPosition.vx + dir * 35f, Mathf.Sign (this.startPosition.vy) * this.soccerEngine.rand.minMax (30f, 45f), 0f);
            return this.longKick (wide, LONG_ANGLE, 10f, "both", null, false, 70f, false);
        case "long":
            return this.longKick (v3d.pitchPos (dir, (v3d)o ["passPos"], true), LONG_ANGLE, 0.1f * (float)o ["errorRadius"], "both", null, false, 70f, false);
        case "space":
            cPlayer runner = (cPlayer)o ["kickReceiver"];
            v3d target = (v3d)o ["target"];
            runner.clampToPitch (target, 1f);
            runner.move (target, 1, runner.maxSpeed (), 0f, 0f, 1f);
            return this.passTo (target, (float)o ["error"], false, cPlayResult.ACTION_PASS);
        default:
            v3d passPos = v3d.pitchPos (dir, (v3d)o ["passPos"], true);
            float error = v3d.xyDistanceTo (passPos, this.startPosition) * (0.06f - 0.045f * this.currentAttributes [21]);
            return this.passTo (passPos, error, (bool)o ["lofted"], cPlayResult.ACTION_PASS);
        }
    }

    cPlayResult forcedAction(int action, v3d pos, int targetPlayer) {
        switch (action) {
        case 1:
            return this.shoot (new Dictionary<string, object> { { "target", pos } });
        case 2:
            return this.dribble (pos);
        case 3:
            if (this.team.players.ContainsKey (targetPlayer)) {
                return this.passTo (this.team.players [targetPlayer].getPosition (0.5f), 0f, false, cPlayResult.ACTION_PASS);
            }
            return null;
        case 4:
            return this.longKick (pos, 0.5f, 0f, "both", null, false, 70f, false);
        }
        return null;
    }

    /// <summary>
    /// Carries the ball toward target for up to DRIBBLE_TIME. The quickest opponent closes him
    /// down; if he gets there he wins the ball, fouls (a free kick, or a penalty in his own area)
    /// or is beaten.
    /// </summary>
    public cPlayResult dribble(v3d target) {
        cMatch match = this.match;
        cRandom rand = this.soccerEngine.rand;
        cTeam other = this.team.getOtherTeam ();
        v3d to = v3d.clone (target);
        this.clampToPitch (to, 1f);
        float time = this.move (to, 1, this.maxSpeed () * (0.7f + 0.15f * this.currentAttributes [16]), 0f, 0f, 1f);
        time = Mathf.Clamp (time, 0.3f, DRIBBLE_TIME);
        match.ball.player = this;
        this.currentAction = cPlayResult.ACTION_DRIBBLE;
        if (match.seController != null) {
            match.seController.MakePlayerDribble (this);
        }
        other.block (this, false);
        int n = (int)(time / STEP);
        v3d[] points = new v3d[n + 1];
        List<int> idx = new List<int> ();
        for (int i = 0; i <= n; i++) {
            points [i] = this.getPosition (i * STEP);
            idx.Add (i);
        }
        cPlayResult slide = other.sliderCheckInterception (points, idx, STEP, n, 0f);
        cInterception challenge = other.checkInterception (points, idx, STEP, n, 0f, null, 0f);
        if (slide != null && (challenge.player == null || slide.t <= challenge.index * STEP)) {
            match.matchStats.teams [other.homeAway].tacklesWon++;
            return slide;
        }
        if (challenge.player != null) {
            cPlayer tackler = challenge.player;
            float t = Mathf.Max (0.2f, challenge.index * STEP);
            v3d at = points [challenge.index];
            float win = 0.4f + 0.35f * (tackler.currentAttributes [11] * tackler.cards [10].scale - 0.5f * (this.currentAttributes [16] + this.currentAttributes [19]) * this.cards [9].scale);
            float foul = 0.05f + 0.1f * tackler.currentAttributes [0];
            float roll = rand.Float ();
            if (roll < foul) {
                return this.fouled (at, t);
            }
            if (roll < foul + win) {
                match.matchStats.teams [other.homeAway].tacklesWon++;
                tackler.removeRun ();
                tackler.move (at, 2, tackler.maxSpeed (), t, 0f, 1f);
                this.move (at, 2, this.maxSpeed (), t, 0f, 1f);
                return new cPlayResult (1, other.homeAway, tackler.playerNum, t, cPlayResult.ACTION_TACKLE);
            }
        }
        return new cPlayResult (1, this.team.homeAway, this.playerNum, time, cPlayResult.ACTION_DRIBBLE);
    }

    cPlayResult fouled(v3d at, float t) {
        this.move (at, 2, this.maxSpeed (), t, 0f, 1f);
        if (this.match.seController != null) {
            this.match.seController.MakePlayerRoll (this);
        }
        v3d mine = v3d.pitchPos (this.team.goalDirection, at, true);
        cRect box = this.soccerEngine.places.penaltyArea [1];
        if (mine.vx > box.topLeft.vx && Mathf.Abs (mine.vy) < box.bottomRight.vy) {
            return new cPlayResult (106, this.team.homeAway, this.playerNum, t, cPlayResult.ACTION_NONE);
        }
        cPlayResult result = new cPlayResult (205, this.team.homeAway, this.playerNum, t, cPlayResult.ACTION_NONE);
        result.engineStateInfo ["foulPos"] = v3d.flattenZ (at, true);
        return result;
    }

    /// <summary>
    /// The free-kick taker's kick: a shot ("freeKickDirect", over the wall players listed in
    /// args "ignorePlayers"), a cross into the area ("freeKickWide") or a pass.
    /// </summary>
    public cPlayResult freeKick(string fkType, Dictionary<string, object> args) {
        if (fkType == "freeKickDirect") {
            Dictionary<string, object> shot = new Dictionary<string, object> ();
            if (args != null && args.ContainsKey ("ignorePlayers")) {
                shot ["ignorePlayers"] = args ["ignorePlayers"];
            }
            return this.shoot (shot);
        }
        if (fkType == "freeKickWide") {
            return this.cross ();
        }
        List<cDecisionScore> options = new List<cDecisionScore> ();
        float[] best = new float[] { float.MinValue };
        this.getBestPassScore (options, best, 16f, 2500f);
        this.getLongBallScore (options, 1, best);
        cDecisionScore choice = null;
        foreach (cDecisionScore option in options) {
            if (choice == null || option.score > choice.score) {
                choice = option;
            }
        }
        return this.perform (choice);
    }

    /// <summary>
    /// A cross from a corner or a wide free kick to the team-mate best placed in the area, high
    /// or low by the corner's side.
    /// </summary>
    public cPlayResult cross() {
        int dir = this.team.goalDirection;
        v3d spot = v3d.pitchPos (dir, v3d.clone (this.soccerEngine.places.penaltySpot [1]), false);
        cPlayer receiver = null;
        foreach (cPlayer p in this.team.teamPos.Values) {
            if (p != this && p.teamPos != 1 && (receiver == null || v3d.xyDistanceTo (p.startPosition, spot) < v3d.xyDistanceTo (receiver.startPosition, spot))) {
                receiver = p;
            }
        }
        v3d target = receiver != null ? v3d.flattenZ (receiver.startPosition, true) : spot;
        bool high = this.team.getCornerYHighLow (v3d.pitchPos (dir, this.match.ball.getPosition (0f), true), 39f) == "high";
        return this.longKick (target, high ? 0.6f : 0.35f, 2f - this.currentAttributes [18], "both", null, false, 70f, false);
    }

    /// <summary>
    /// A throw-in, held above the head: to the best team-mate within 25 m, else 15 m down the
    /// line.
    /// </summary>
    public cPlayResult throwIn() {
        List<cDecisionScore> options = new List<cDecisionScore> ();
        this.getBestPassScore (options, new float[] { float.MinValue }, 9f, 625f);
        v3d target;
        if (options.Count > 0) {
            target = v3d.pitchPos (this.team.goalDirection, (v3d)options [0].options ["passPos"], true);
        } else {
            target = v3d.add (this.startPosition, new v3d (15f * this.team.goalDirection, -Mathf.Sign (this.startPosition.vy) * 3f, 0f), true);
        }
        return this.kickTo (this.calcKick (target, new cRange (6f, 16f), 0.3f, 1f, 0f), cPlayResult.ACTION_PASS, null, false);
    }
}
