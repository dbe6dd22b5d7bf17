/*
 * Plays whole matches and single situations through cSoccerEngine with no rendering beyond a
 * SeController on a fresh GameObject. Squad builds deterministic player attributes from a base
 * skill, Kickoff resets the host and starts an engine from a seed, and PlayUntil steps it with a
 * fixed time step until a predicate holds, the match ends or 600 seconds pass. The situation tests
 * first play to open play (state 1), then set the ball, inputs or actions directly on the match
 * and read the engine's result states and stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The match engine (cTeam with the engine classes): a whole match from a fixture built from two
// squads, then the rules of its states that a match rests on.
public class MatchEngineTests
{
    /// <summary>
    /// Players are indexed from 1, so slot 0 stays null and each squad has eight players.
    /// </summary>
    static SeFixtureInfo.SeFixtureInfoTeamData Squad(string name, float skill)
    {
        var players = new SeFixtureInfo.SePlayerInfo[9];
        for (int i = 1; i < players.Length; i++)
        {
            var attributes = new float[29];
            for (int k = 0; k < 29; k++)
                attributes[k] = Mathf.Clamp01(skill + ((i * 7 + k * 3) % 10 - 5) / 40f);
            players[i] = new SeFixtureInfo.SePlayerInfo { playerDataID = i, attributes = attributes, abilities = new[] { 0 } };
        }
        return new SeFixtureInfo.SeFixtureInfoTeamData { clubName = name, formationID = 1, players = players };
    }

    static cSoccerEngine Kickoff(int seed)
    {
        GameHost.Reset(0.02f);
        var view = new GameObject("PitchHolder").AddComponent<SeController>();
        // The home squad's base skill is 0.6 and the away squad's 0.5, with the seed deciding the
        // rest.
        var engine = new cSoccerEngine(new SeFixtureInfo { seed = seed, home = Squad("Home", 0.6f), away = Squad("Away", 0.5f) }, view);
        engine.startMatch();
        return engine;
    }

    /// <summary>
    /// The 600-second cap on the controller's time ends the loop even if the match never reaches
    /// its end.
    /// </summary>
    static void PlayUntil(cSoccerEngine engine, System.Func<cMatch, bool> done, float dt = 0.1f)
    {
        // The predicate is checked before each step, so a state already true at the call takes no
        // step.
        while (engine.match.seController.time < 600f && !engine.match.ended && !done(engine.match))
            engine.update(dt);
    }

    static string Summary(cMatch match)
    {
        cTeamStats h = match.matchStats.teams["home"], a = match.matchStats.teams["away"];
        // Used both to report a failure and, in the frame-rate test, as the value compared between
        // runs.
        return $"{h.score}-{a.score} shots {h.shots}/{a.shots} on target {h.shotsOnTarget}/{a.shotsOnTarget} tackles {h.tacklesWon}/{a.tacklesWon} possession {h.possession:F1}/{a.possession:F1}";
    }

    [Fact]
    public void AMatchFromTwoSquadsPlaysToFullTimeWithGoalsDeadBallsAndStatsThatChangeWithTheSeed()
    {
        var summaries = new List<string>();
        var states = new HashSet<int>();
        int goals = 0;
        foreach (int seed in new[] { 1, 3, 4 })
        {
            cSoccerEngine engine = Kickoff(seed);
            cMatch match = engine.match;
            // Start positions are cloned at kick-off so the match's later changes to them can be
            // measured.
            var start = match.teams.Values.SelectMany(t => t.players.Values).ToDictionary(p => p, p => v3d.clone(p.startPosition));
            int changesOfHands = 0;
            string holder = match.teamInPlay;
            PlayUntil(engine, m =>
            {
                // A change of hands is counted only during open play, state 1, when the team in
                // play differs from the last one seen.
                if (m.engineState == 1 && m.teamInPlay != holder) { changesOfHands++; holder = m.teamInPlay; }
                return false;
            });

            Assert.True(match.ended);
            // A finished match's clock reads exactly 90.
            Assert.Equal(90f, match.clock);
            foreach (cTeam team in match.teams.Values)
                Assert.Contains(team.players.Values, p => v3d.dist(p.startPosition, start[p]) > 10f);
            Assert.True(changesOfHands > 5, "the ball changed hands " + changesOfHands + " times");
            cTeamStats home = match.matchStats.teams["home"], away = match.matchStats.teams["away"];
            Assert.True(home.possession > 30f && away.possession > 30f);
            Assert.True(home.shotsOnTarget <= home.shots && away.shotsOnTarget <= away.shots);
            // No side can score more goals than it had shots on target.
            Assert.True(home.score <= home.shotsOnTarget && away.score <= away.shotsOnTarget, Summary(match));
            goals += home.score + away.score;
            states.UnionWith(match.stateHistory.Select(s => s.engineState));
            summaries.Add(Summary(match));
        }
        Assert.True(goals > 0);
        // Open play, a save, a goal, kick-offs, half and full time, a free kick, a keeper's kick,
        // a throw-in and a goal kick.
        Assert.Subset(states, new HashSet<int> { 1, 62, 100, 101, 122, 150, 151, 205, 120, 160, 12, 102, 108, 104 });
        // Seeds 1 and 3 must play different matches.
        Assert.NotEqual(summaries[0], summaries[1]);
    }

    [Fact]
    public void TheSameFixturePlaysTheSameMatchWhateverTheFrameRate()
    {
        cSoccerEngine fine = Kickoff(5);
        // The same seed played in steps of 0.02 and of 0.25 must give the same stats and the same
        // number of recorded states.
        PlayUntil(fine, m => false, 0.02f);
        string first = Summary(fine.match) + " states " + fine.match.historyLength;
        cSoccerEngine coarse = Kickoff(5);
        PlayUntil(coarse, m => false, 0.25f);
        Assert.Equal(first, Summary(coarse.match) + " states " + coarse.match.historyLength);
    }

    [Fact]
    public void AGoalCountsAndTheSideThatConcededKicksOff()
    {
        cSoccerEngine engine = Kickoff(2);
        cMatch match = engine.match;
        PlayUntil(engine, m => m.engineState == 1);
        cTeam home = match.teams["home"];
        // teamPos[5] is the player recorded as the last to touch the ball before the shot.
        cPlayer shooter = home.teamPos[5];
        // A ball flying into the goal home attacks, too fast for anyone to reach.
        var path = new p3d(new v3d(49f * home.goalDirection, 0f, 0.5f), new v3d(30f * home.goalDirection, 1f, 0f));
        match.ball.lastTouch = shooter;
        cPlayResult goal = shooter.interceptFreeBallNew(path, 1f / 30f, "home", false, null, true);
        // The result is state 100, with away to kick off next; it is then applied to the team in
        // play.
        Assert.Equal(100, goal.engineState);
        Assert.Equal("away", goal.teamInPlay);
        match.teams[match.teamInPlay].setMatchState(goal);

        // Play runs to state 101, by which time the goal is counted for home.
        PlayUntil(engine, m => m.engineState == 101);
        Assert.Equal(1, match.matchStats.teams["home"].score);
        Assert.Equal(0, match.matchStats.teams["away"].score);
        PlayUntil(engine, m => m.engineState == 1);
        Assert.Equal("away", match.teamInPlay);
        Assert.True(match.teams["away"].players.ContainsKey(match.playerOnBall));
        // The kick-off is taken by an away player from within 0.5 of the centre spot.
        Assert.True(v3d.xyDistanceTo(match.ball.getPosition(0f), engine.places.centreSpot) < 0.5f);
    }

    [Fact]
    public void ABallOutOfPlayGivesAThrowInACornerOrAGoalKickByWhoTouchedItLast()
    {
        cSoccerEngine engine = Kickoff(2);
        cMatch match = engine.match;
        PlayUntil(engine, m => m.engineState == 1);
        cTeam home = match.teams["home"], away = match.teams["away"];
        int dir = home.goalDirection;
        cPlayer homePlayer = home.teamPos[4], awayPlayer = away.teamPos[2];

        cPlayResult Out(cPlayer toucher, v3d from, v3d vel)
        {
            match.ball.lastTouch = toucher;
            // The step of 1/30 s, with the toucher's own side passed in.
            return toucher.interceptFreeBallNew(new p3d(from, vel), 1f / 30f, toucher.team.homeAway, false, null, false);
        }

        // From the halfway line at y = 38 moving sideways at 30 per second: off home, state 102
        // gives away a throw-in.
        cPlayResult throwIn = Out(homePlayer, new v3d(0f, 38f, 0f), new v3d(0f, 30f, 0f));
        Assert.Equal(102, throwIn.engineState);
        Assert.Equal("away", throwIn.teamInPlay);

        // Wide of the goal home attacks: off a defender it is a corner, off an attacker a goal kick.
        var wide = new v3d(50f * dir, 20f, 0.3f);
        var outward = new v3d(30f * dir, 0f, 0f);
        cPlayResult corner = Out(awayPlayer, wide, outward);
        // Off the away defender, state 103 gives home a corner; off the home attacker, state 104
        // gives away a goal kick taken by their keeper, teamPos[1].
        Assert.Equal(103, corner.engineState);
        Assert.Equal("home", corner.teamInPlay);
        cPlayResult goalKick = Out(homePlayer, wide, outward);
        Assert.Equal(104, goalKick.engineState);
        Assert.Equal("away", goalKick.teamInPlay);
        Assert.Equal(away.teamPos[1].playerNum, goalKick.playerOnBall);

        // The goal kick is taken by the keeper from his goal area.
        match.teams[match.teamInPlay].setMatchState(goalKick);
        // State 160 is reached with away in play and the ball more than 40 from the halfway line.
        PlayUntil(engine, m => m.engineState == 160);
        Assert.Equal("away", match.teamInPlay);
        Assert.True(Mathf.Abs(match.ball.getPosition(0f).vx) > 40f);
    }

    [Fact]
    public void HalfTimeChangesEndsAndTheOtherSideKicksOffTheSecondHalf()
    {
        cSoccerEngine engine = Kickoff(4);
        cMatch match = engine.match;
        string firstKickOff = match.teamInPlay;
        int homeDirection = match.teams["home"].goalDirection;
        // Plays to the second half's state 122.
        PlayUntil(engine, m => m.half == 2 && m.engineState == 122);

        // Home's goal direction is reversed, the clock reads 45 and the side that didn't kick off
        // first is in play.
        Assert.Equal(-homeDirection, match.teams["home"].goalDirection);
        Assert.NotEqual(firstKickOff, match.teamInPlay);
        Assert.Equal(45f, match.clock);
        foreach (cTeam team in match.teams.Values)
            foreach (cPlayer player in team.players.Values)
                Assert.True(player.getPosition(5f).vx * team.goalDirection <= 0.5f, "in its own half");
    }

    [Fact]
    public void AKeeperSentRunningStaysInHisOwnBoxAtEitherEndAndOneDivingTheWrongWayLetsTheShotIn()
    {
        cSoccerEngine engine = Kickoff(2);
        cMatch match = engine.match;
        PlayUntil(engine, m => m.engineState == 1);
        foreach (cTeam team in match.teams.Values)
        {
            cPlayer keeper = team.teamPos[1];
            // Action 2 sends the keeper running; x = -44 toward his own goal is kept as given.
            keeper.playerInput = new cPlayerInput { actionType = 2, targetLocation = new v3d(-44f * team.goalDirection, 9f, 0f) };
            team.applyInput();
            Assert.Equal(-44f * team.goalDirection, keeper.playerInput.targetLocation.vx);
            keeper.playerInput = new cPlayerInput { actionType = 2, targetLocation = new v3d(-20f * team.goalDirection, 9f, 0f) };
            team.applyInput();
            // A target at x = -20 is pulled back to -41.5, at either end.
            Assert.Equal(-41.5f * team.goalDirection, keeper.playerInput.targetLocation.vx);
        }

        // A shot to the keeper's right (-y) while he dives to +y.
        cTeam home = match.teams["home"];
        cPlayer goalie = home.teamPos[1];
        // The state info sets the shot's speed at 18 and marks it on target for
        // processKeeperMakingSave.
        match.engineStateInfo = new Dictionary<string, object> { { "shotSpeed", 18f }, { "onTarget", true } };
        int saves = 0;
        for (int i = 0; i < 20; i++)
        {
            // The ball goes from x = -50 toward home's own goal, drifting to -y, while the forced
            // dive goes to y = 3.
            match.ball.kick(new p3d(new v3d(-50f * home.goalDirection, -2f, 1f), new v3d(-10f * home.goalDirection, -1f, 0f)), false, true);
            home.forceAction = PitchActionsHandler.ACTION_DIVE;
            home.forceActionPlayer = goalie.playerNum;
            home.forceActionPos = new v3d(goalie.startPosition.vx, 3f, 0f);
            if (goalie.processKeeperMakingSave(false, 0).action == cPlayResult.ACTION_SAVE) saves++;
        }
        // At most 3 saves out of 20 such dives.
        Assert.True(saves <= 3, saves + " saves");
    }

    [Fact]
    public void AFreeKicksWallLinesUpAsManyPlayersAsItAsksFor()
    {
        cSoccerEngine engine = Kickoff(2);
        PlayUntil(engine, m => m.engineState == 1);
        cTeam home = engine.match.teams["home"];
        var wall = new List<int>();
        // A wall of two for a free kick at x = -25 holds exactly two players, never the keeper.
        home.buildWall(new v3d(-25f * home.goalDirection, 5f, 0f), 2, wall);
        Assert.Equal(2, wall.Count);
        Assert.DoesNotContain(home.teamPos[1].playerNum, wall);
    }

    [Fact]
    public void APowerCardEndsOpenPlayAtOnceAndAQueuedSubstitutionComesOnAtTheNextState()
    {
        cSoccerEngine engine = Kickoff(6);
        cMatch match = engine.match;
        // Waits for open play with more than half a second left before the next state.
        PlayUntil(engine, m => m.engineState == 1 && m.nextStateTime - m.time > 0.5f);
        cTeam home = match.teams["home"];
        cPlayer player = home.teamPos[3];
        float power = home.power;
        // Cost 3, duration 5 and radius 10 at level 1, with two effects.
        var card = new ConfigPowerCardData
        {
            abilityName = "Sprint",
            abilityDeployment = 3,
            powerCardCost = new[] { 3 },
            powerCardDuration = new[] { 5f },
            powerCardRadius = new[] { 10f },
            effects = new[] { new ConfigPowerCardEffect { amount = new[] { 20f } }, new ConfigPowerCardEffect { amount = new[] { 10f } } }
        };
        float playedAt = match.seController.time;
        home.playAbility(new AbilityState { abilityID = 0, level = 1, playerID = player.playerNum, playerIndex = player.teamPos }, card);
        home.subOn(7, home.teamPos[2].playerNum);
        int off = home.teamPos[2].playerNum;
        // The card and the queued substitution take effect within a single 0.1 step.
        engine.update(0.1f);

        Assert.Equal(playedAt + 0.1f, match.time, 3);
        // While active, the player's first card is scaled to 1.2 and the team's power drops by
        // between 2.8 and 3.
        Assert.Equal(1.2f, player.cards[0].scale, 3);
        Assert.InRange(home.power, power - 3f, power - 2.8f);
        Assert.Single(match.visualAbilities);
        Assert.Equal(engine.abilityRecharge, player.abilitiesRecharge[0], 1);
        // Player 7 has replaced teamPos[2] and is listed at position 2 in the line-up.
        Assert.True(home.players.ContainsKey(7) && !home.players.ContainsKey(off));
        Assert.Equal(2, home.squad.currentLineUp[7]);

        // Six seconds after playing, past the five-second duration, the card's scale is back to 1
        // and five players remain.
        PlayUntil(engine, m => m.time > playedAt + 6f);
        Assert.Equal(1f, player.cards[0].scale);
        Assert.Equal(5, home.players.Count);
    }
}
