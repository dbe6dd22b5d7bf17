/*
 * Plays matches through GameHost's text commands (tap, swipe, wait, show) and checks the resulting
 * screen text and engine objects against the server's account records. Each match test begins with
 * StartMenu, which resets the host and writes two PlayerPrefs entries before the menu loads.
 * PlaySeed must come after the tap that loads a match but before the wait that lets it play, so
 * the fixture seed and Unity's random state both come from the test. WaitUntil advances game time
 * in 0.1-second steps until a condition holds, and Shown reports whether a path is active. The
 * last test calls SeUtil.GAME_loadToSE directly instead of playing a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Matches, their controls and player figures, and the friendly room: matches from the menu
// against the computer, through the "Match" scene, as a player of the seeded club "Harbour Town" plays them; then the rules the
// matches rest on.
public class MatchTests : AgainstTheServer
{
    /// <summary>
    /// The account is looked up on every access, so reads taken after an action see the server's
    /// current record. Single throws if no account, or more than one, has this PlatformUserID.
    /// </summary>
    Account Harbour { get { return server.Accounts.Single(a => a.PlatformUserID == "seed-harbour"); } }

    // The menu, logged in as Harbour Town.
    void StartMenu()
    {
        GameHost.Reset(0.02f);
        // Both entries are written before the menu scene loads, so the menu reads them as it
        // starts. The second holds "seed-harbour", the same value that Harbour looks up.
        PlayerPrefs.SetString("ASDFLKJASFD2321-O1000zk", "session");
        PlayerPrefs.SetString("ASDFLKJASFD2321-L03zk", "seed-harbour");
        GameHost.Load("GeneratedMenu");
        // Six game seconds let the menu finish loading before any test taps it.
        GameHost.Run("wait 6");
    }

    /// <summary>
    /// GameObject.Find only finds active objects and returns null otherwise, so this throws outside
    /// the Match scene.
    /// </summary>
    static SeController Match { get { return GameObject.Find("PitchHolder").GetComponent<SeController>(); } }

    // Lets the match run until the condition holds (at most the given game seconds).
    static void WaitUntil(Func<bool> condition, float seconds = 300f)
    {
        // The condition is checked before each step, so a condition that already holds costs no
        // time. With the default of 300 seconds this is about 3000 waits of 0.1.
        for (float t = 0; t < seconds && !condition(); t += 0.1f) GameHost.Run("wait 0.1");
        // A timeout fails the test here rather than returning quietly.
        Assert.True(condition());
    }

    // The match's seed comes from the clock, and a swiped shot's aim from the engine's random
    // numbers: the match about to start plays from the given seed instead, as a replay does.
    static void PlaySeed(int seed)
    {
        GameManager.instance.g_fixInfo.seed = seed;
        // InitState resets Unity's global generator, so the aim of a later swipe repeats from run
        // to run.
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>
    /// The show command's reply starts with "Nothing active" when the path isn't active, and any
    /// other reply counts as shown.
    /// </summary>
    static bool Shown(string path) { return !GameHost.Run("show " + path).StartsWith("Nothing active"); }

    [Fact]
    public void ALadderMatchFromThePlayButtonPlaysToFullTimeAndContinueBringsItsRewardsToTheMenu()
    {
        StartMenu();
        // These are snapshots taken before the match, so the later asserts check the differences.
        int gamePoints = (int)Harbour.Club["gamePoints"], cash = Harbour.Cash, firstWins = (int)Harbour.Club["tutorialWins"];
        string loading = GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/Panel/CareerButton");
        PlaySeed(4);
        // The loading line may come back with the tap or during the wait, so both replies are
        // searched together.
        Assert.Contains("Loading scene Match", loading + GameHost.Run("wait 1"));

        string header = GameHost.Run("show MatchCanvas/MatchHeader");
        Assert.Contains("HomeName: \"Harbour Town\"", header);
        Assert.Contains("HomeScore: \"0\"", header);
        string pitch = GameHost.Run("show PitchHolder");
        Assert.Contains("PitchHolder/Home2/Details/PlayerName: \"", pitch);
        // Index 2 of the fixture's players is the figure named Home2, because slot 0 is left
        // empty.
        Assert.Contains("PitchHolder/Home2/Details/PlayerLevel: \"" + GameManager.instance.g_fixInfo.home.players[2].level + "\"", pitch);
        cMatch match = Match.sm.match;
        Vector3 start = GameObject.Find("PitchHolder/Home2").transform.localPosition;
        GameHost.Run("wait 10");
        // A changed position after ten seconds shows that the match is actually running.
        Assert.NotEqual(start, GameObject.Find("PitchHolder/Home2").transform.localPosition);
        // The header shows the clock truncated by the int cast, for example 12.7 as "12'".
        Assert.Contains("Time: \"" + (int)match.clock + "'\"", GameHost.Run("show MatchCanvas/MatchHeader"));

        WaitUntil(() => Shown("MatchEndScreen(Clone)"));
        string end = GameHost.Run("show MatchEndScreen(Clone)");
        cTeamStats home = match.matchStats.teams["home"], away = match.matchStats.teams["away"];
        Assert.Contains("HomeScore: \"" + home.score + "\"", end);
        Assert.Contains("AwayScore: \"" + away.score + "\"", end);
        string[] stats = end.Split('\n');
        // Possession is shown as home / (home + away) * 100, rounded. For example, 30 and 20 give
        // 60%.
        Assert.Contains(stats, l => l.Contains("/MatchStats1/") && l.EndsWith("/HomeStat: \"" + Mathf.Round(home.possession / (home.possession + away.possession) * 100) + "%\""));
        Assert.Contains(stats, l => l.Contains("/MatchStats2/") && l.EndsWith("/HomeStat: \"" + home.shots + "\""));
        MPData result = GameManager.instance.gameData.mpData;
        // The server's record must gain exactly the points and cash that mpData reports as won.
        Assert.Equal(gamePoints + result.gamePointsWon, (int)Harbour.Club["gamePoints"]);
        Assert.Equal(cash + result.cashWon, Harbour.Cash);

        // Continue, the rewarded video and its extra trophies, continue: matchEndData, and the menu
        // with the club as the server keeps it.
        GameHost.Run("tap MatchEndScreen(Clone)/BottomPanel/ContinueButton");
        // The points are read after the first Continue, so the video's extra trophies are measured
        // on their own.
        int trophies = (int)Harbour.Club["gamePoints"];
        GameHost.Run("tap MatchEndScreen(Clone)/VideoAdPanel/AdsButtonEndMatch");
        GameHost.Run("wait 1");
        Assert.Equal(trophies + (int)GameManager.instance.MatchTrophiesExtra, (int)Harbour.Club["gamePoints"]);
        // The matchEndData call and the scene load may show up in either reply, so the two are
        // joined.
        string back = GameHost.Run("tap MatchEndScreen(Clone)/BottomPanel/ContinueButton") + GameHost.Run("wait 3");
        Assert.Contains("matchEndData", back);
        Assert.Contains("Loading scene GeneratedMenu", back);
        GameHost.Run("wait 5");
        Assert.False(Shown("InitScreen"));
        Assert.Contains("TopBarCashText: \"" + Util.NumberFormatter(Harbour.Cash) + "\"", GameHost.Run("show OverlayCanvas/TopBar2(Clone)"));
        // The client's club data must agree with the server's record after the return.
        Assert.Equal((int)Harbour.Club["gamePoints"], GameManager.instance.gameData.clubData.gamePoints);
        // This seed's match is won, and counts among the club's wins that unlock the menu at two.
        Assert.Equal(firstWins + 1, (int)Harbour.Club["tutorialWins"]);
    }

    [Fact]
    public void InATrainingMatchASwipeFromTheBallShootsAnAbilityButtonPlaysItsCardTheBenchComesOnAndTheKeeperDives()
    {
        StartMenu();
        GameHost.Run("tap TrainingMatchButton");
        GameHost.Run("tap OKButton");
        // Not every match has the other side shoot at the user's keeper: this seed's does.
        PlaySeed(3);
        GameHost.Run("wait 1");
        SeController se = Match;
        // The fixture seed reading 3 shows that PlaySeed ran before kick-off.
        Assert.Equal(3, se.sm.fixture.seed);
        cTeamStats home = se.sm.match.matchStats.teams["home"];

        WaitUntil(() => se.IsInShootPause());
        Assert.True(Shown("MatchCanvas/3DShootUI/ShootButton"));
        int shots = home.shots;
        // The power bar follows the swipe (its power, not always full).
        Assert.DoesNotContain("Exception", GameHost.Run("swipe 540 460 540 1100 0.2"));
        // The shoot pause ends on the swipe itself, before any game time passes.
        Assert.False(se.IsInShootPause());
        GameHost.Run("wait 0.1");
        // The shot is counted within 0.1 game seconds.
        Assert.Equal(shots + 1, home.shots);
        // The keeper facing it dives where his swingometer pointed.
        cMatch match = se.sm.match;
        // The away keeper, teamPos[1], must have a dive queued only when the next engine state is
        // 62. Any other state passes.
        Assert.True(match.nextEngineState != 62 || match.teams["away"].teamPos[1].playerInput.actionType == PitchActionsHandler.ACTION_DIVE);

        RectTransform button = GameObject.Find("MatchCanvas/AbilityButtons/AbilityButton2").GetComponent<RectTransform>();
        // Waits until the button has moved up past y -500 before tapping it.
        WaitUntil(() => button.anchoredPosition.y > -500f);
        cPlayer player = se.GetcPlayerReference();
        // A lambda, so each call re-reads the uses summed over all of the current player's ability
        // slots.
        Func<int> uses = () => Enumerable.Range(0, player.abilities.Length).Sum(slot => se.GetAbilityObject(player.playerNum, slot).GetUses());
        int before = uses();
        GameHost.Run("tap MatchCanvas/AbilityButtons/AbilityButton2");
        GameHost.Run("wait 0.1");
        // Exactly one visual ability is active after a single tap.
        Assert.Single(se.sm.match.visualAbilities);
        Assert.True(Shown("PitchHolder/Home" + player.playerNum + "/Details/AbilityToast"));
        Assert.Contains(player.abilitiesRecharge, r => r > 0f);
        // Playing the card spends exactly one use in total across the slots.
        Assert.Equal(before - 1, uses());
        // Its power card counts the cooldown down.
        Assert.Contains(GameObject.Find("MatchCanvas/PowerCards").transform.Cast<Transform>(), card => card.Find("CooldownGreyTimer1").gameObject.activeSelf || card.Find("CooldownGreyTimer2").gameObject.activeSelf);

        GameHost.Run("tap MatchCanvas/TacticsButton");
        string bench = GameHost.Run("show MatchCanvas/SubsPanel");
        // Takes the first home player not on the pitch, in the order the playerCache values
        // enumerate.
        cPlayer substitute = se.sm.match.teams["home"].playerCache.Values.First(p => !p.onPitch);
        Assert.Contains("SubsPanel/Sub" + substitute.playerNum + ": \"", bench);
        GameHost.Run("tap MatchCanvas/SubsPanel/Sub" + substitute.playerNum);
        // The substitute has at most 10 game seconds to come on.
        WaitUntil(() => substitute.onPitch, 10f);
        Assert.True(Shown("PitchHolder/Home" + substitute.playerNum));

        // A shot on its way to the user's keeper: a swipe from him sends him diving to that side.
        WaitUntil(() => se.IsInSavePause());
        Assert.True(Shown("MatchCanvas/GKText"));
        cPlayer keeper = se.sm.match.teams["home"].teamPos[1];
        v3d at = keeper.getPosition(se.GetLiveTime());
        // The swipe runs from the keeper's screen point to the point 6 pitch units further in y.
        // Through OnScreen, a larger pitch y gives a smaller screen x.
        GameHost.Run("swipe " + OnScreen(at.vx, at.vy) + " " + OnScreen(at.vx, at.vy + 6f) + " 0.1");
        Assert.False(se.IsInSavePause());
        Assert.Equal(PitchActionsHandler.ACTION_DIVE, keeper.playerInput.actionType);
        // The dive target lies on the positive-y side, the direction of the swipe.
        Assert.True(keeper.playerInput.targetLocation.vy > 1f);
    }

    [Fact]
    public void TwoSubstitutionsBeforeKickOffBringOnTwoPlayersAndTheMatchPlaysOn()
    {
        StartMenu();
        GameHost.Run("tap TrainingMatchButton");
        GameHost.Run("tap OKButton");
        GameHost.Run("wait 0.1");
        cMatch match = Match.sm.match;
        // Two bench players are picked before kick-off and subbed one at a time, reopening the
        // tactics menu for each.
        List<cPlayer> bench = match.teams["home"].playerCache.Values.Where(p => !p.onPitch).Take(2).ToList();
        foreach (cPlayer substitute in bench)
        {
            GameHost.Run("tap MatchCanvas/TacticsButton");
            GameHost.Run("tap MatchCanvas/SubsPanel/Sub" + substitute.playerNum);
        }
        GameHost.Run("wait 5");
        Assert.True(bench.All(p => p.onPitch));
        // Five home players are on the pitch after two substitutions, so each one replaces a
        // player rather than adding one.
        Assert.Equal(5, match.teams["home"].playerCache.Values.Count(p => p.onPitch));
        // The clock having moved shows that play went on after the changes.
        Assert.True(match.clock > 0f);
    }

    // The screen point (pixels) over a pitch point, as the pitch camera sees it from above.
    static string OnScreen(float x, float y)
    {
        // The camera's orthographicSize is the pitch's vertical half-extent on screen, and its
        // horizontal half-extent is size times width over height.
        float size = GameObject.Find("PitchCamera").GetComponent<Camera>().orthographicSize;
        // Pitch y maps, reversed, to screen x, and pitch x maps to screen y. With a 1080x1920
        // screen and size 10, pitch (0, 0) gives "540 960", pitch y 5.625 gives screen x 0, and
        // pitch x 10 gives screen y 1920. The result uses the swipe command's "x y" format.
        return (1f - y / (size * Screen.width / Screen.height)) / 2f * Screen.width + " " + (x / size + 1f) / 2f * Screen.height;
    }

    [Fact]
    public void TheTutorialMatchLeadsThroughItsPromptsAndStagesAndCompletesTheTutorial()
    {
        StartMenu();
        int tutorialWins = (int)Harbour.Club["tutorialWins"];
        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Panel/SettingsButton (1)");
        // Redoing the tutorial from settings starts the tutorial match.
        GameHost.Run("tap RedoTutorialButton");
        PlaySeed(3);
        GameHost.Run("wait 1");
        var prompts = new List<string>();
        string prompt = "MatchCanvas/HomeMatchSlots/TutorialPrompt/TutorialPromptText";
        // Each pass lasts about one game second, for at most 200 passes, until the stage end
        // screen appears.
        for (int i = 0; i < 200 && !Shown("TutorialStageEndScreen(Clone)"); i++)
        {
            string text = GameObject.Find(prompt).GetComponent<UnityEngine.UI.Text>().text;
            // A text is recorded only when it changes, so prompts holds the sequence of distinct
            // consecutive prompts.
            if (prompts.LastOrDefault() != text) prompts.Add(text);
            // The card to use is there with the prompt to use it.
            if (text == Translation.GetText("tutorial-abilities-2")) Assert.True(GameObject.Find("AbilityButtons").GetComponent<AbilityButtonController>().fakeAbilityShown);
            // The same swipe as in the training test takes any shot the tutorial pauses for.
            if (Match.IsInShootPause()) GameHost.Run("swipe 540 460 540 1100 0.2");
            if (GameObject.Find("AbilityButtons").GetComponent<AbilityButtonController>().fakeAbilityShown) GameHost.Run("tap MatchCanvas/AbilityButtons/AbilityButton2");
            // A touch of the screen, off the pitch.
            GameHost.Run("swipe 540 1900 540 1900 0");
            GameHost.Run("wait 1");
        }
        // Only the first prompt's position is checked. The set below checks membership and not
        // order.
        Assert.Equal(Translation.GetText("tutorial-new-shooting"), prompts[0]);
        Assert.Subset(new HashSet<string>(prompts), new HashSet<string> { Translation.GetText("tutorial-passing-1"), Translation.GetText("tutorial-shooting-4"), Translation.GetText("tutorial-abilities-3"), Translation.GetText("tutorial-shooting-6") });
        // "1 / 2" marks the end of the first of two stages.
        Assert.Contains("Tutorial-ProgressText: \"1 / 2\"", GameHost.Run("show TutorialStageEndScreen(Clone)"));

        GameHost.Run("tap TutorialStageEndScreen(Clone)/ContinueButton");
        GameHost.Run("wait 0.5");
        Assert.Equal(Translation.GetText("tutorial-goalkeeping-1"), GameObject.Find(prompt).GetComponent<UnityEngine.UI.Text>().text);
        // The goalkeeping stage needs only touches, for at most 100 passes.
        for (int i = 0; i < 100 && !Shown("TutorialStageEndScreen(Clone)"); i++)
        {
            GameHost.Run("swipe 540 1900 540 1900 0");
            GameHost.Run("wait 1");
        }
        Assert.Contains("Tutorial-ProgressText: \"2 / 2\"", GameHost.Run("show TutorialStageEndScreen(Clone)"));
        Assert.Contains("Loading scene GeneratedMenu", GameHost.Run("tap TutorialStageEndScreen(Clone)/ContinueButton") + GameHost.Run("wait 2"));
        // Finishing the tutorial adds exactly one to tutorialWins and sets tutorialComplete to 1.
        Assert.Equal(tutorialWins + 1, GameManager.instance.gameData.clubData.tutorialWins);
        Assert.Equal(1, GameManager.instance.gameData.clubData.tutorialComplete);
    }

    [Fact]
    public void EachPlayerFigureWearsHisSidesKitWithHisSkinAndHair()
    {
        StartMenu();
        GameHost.Run("tap TrainingMatchButton");
        GameHost.Run("tap OKButton");
        GameHost.Run("wait 0.1");
        PlayerModelGenerator generator = GameObject.Find("PlayerGenerator").GetComponent<PlayerModelGenerator>();
        SeFixtureInfo fixture = GameManager.instance.g_fixInfo;
        // The two sides must wear different kits, so each check below tells the sides apart.
        Assert.NotEqual(fixture.home.kitID, fixture.away.kitID);
        foreach (var (side, team) in new[] { ("Home", fixture.home), ("Away", fixture.away) })
            for (int i = 1; i < team.players.Length; i++)
            {
                SeFixtureInfo.SePlayerInfo player = team.players[i];
                // Slot 0 of players is empty, so the loop starts at 1, and the figure is the first
                // child of Home{i} or Away{i}.
                Transform build = GameObject.Find("PitchHolder").transform.Find(side + i).GetChild(0);
                Assert.Equal(team.kitID + "_kit", build.Find("Kit").GetComponent<SkinnedMeshRenderer>().material.name);
                // A weight of 1 to 3 picks the skinny, medium or big kit mesh. For example, weight
                // 2 gives kitMedium.
                Assert.Contains(build.Find("Kit").GetComponent<SkinnedMeshRenderer>().sharedMesh, new[] { generator.kitSkinny, generator.kitMedium, generator.kitBig }[(int)player.weight - 1]);
                // The socks are the Skin renderer's second material, which must equal what
                // SetupSocks gives for the side's kit.
                Assert.Equal(generator.SetupSocks(team.kitID), build.Find("Skin").GetComponent<SkinnedMeshRenderer>().materials[1]);
                // Any material from the eight hair-style arrays, flattened into one list, is
                // accepted.
                Assert.Contains(build.Find("Hair").GetComponent<SkinnedMeshRenderer>().material, new[] { generator.afroHairMat, generator.longHairMat, generator.mohecanHairMat, generator.ponytailHairMat, generator.shortHairMat, generator.veryShortHairMat, generator.shortSidesHairMat, generator.shortBackSidesHairMat }.SelectMany(m => m));
            }
    }

    [Fact]
    public void HostingADirectFriendlyOpensARoomThatTheFriendIsAskedToAndCancellingClosesIt()
    {
        StartMenu();
        Account friend = server.Accounts.Single(a => a.PlatformUserID == "seed-riverside");
        // The friend's profile, from the clubs screen's friends and the options popup, asks them.
        foreach (string tap in new[] { "ActivityModal/ClosePanel/CloseButton", "OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage", "Club-NotInClubScreen/Club-Tabs/FriendsClubTab",
            "SocialPanel/FriendList/Friend" + friend.CustomerID, "GeneralCanvas/ClonedOptionsPopup/Container/View Profile" })
            GameHost.Run("tap " + tap);
        GameHost.Run("wait 1");
        GameHost.Run("tap PlayerProfilePanel/PlayerProfile-GameInviteButton");
        GameHost.Run("tap FriendlyModal(Clone)/BottomPanel/OKButton");
        GameHost.Run("wait 1");
        Assert.True(Photon.PhotonNetwork.InRoom);
        // The invite stored on the friend's account names the room the host opened.
        Assert.Equal(Photon.PhotonNetwork.CurrentRoom.Name, (string)friend.Game["activeDirectFriendlyRequest"]["roomID"]);
        Assert.Equal(FriendlyGameType.Direct, GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().FriendlyGameType);

        GameHost.Run("tap FriendlyModal(Clone)/LoadingPanel/LoadingCancelButton");
        GameHost.Run("wait 1");
        Assert.False(Photon.PhotonNetwork.InRoom);
        // Cancelling leaves the room and resets the friend's request customerID to 0.
        Assert.Equal(0, (int)friend.Game["activeDirectFriendlyRequest"]["customerID"]);
    }

    [Fact]
    public void TheFixtureTakesEachSideFromItsLineUpBoxesWithTheSkillsScaledToOne()
    {
        StartMenu();
        GameData gameData = GameManager.instance.gameData;
        int[] lineup = gameData.tacticsData.lineup;
        MPData mpData = new MPData();
        // The MPData is built by hand so that each side's line-up and kit are known.
        mpData.homeClubData = new MPClubData { clubName = "Home", kitID = 2, playerData = gameData.playerData, tacticsData = gameData.tacticsData };
        // A card the club no longer holds leaves its box empty.
        mpData.awayClubData = new MPClubData { clubName = "Away", kitID = 3, playerData = gameData.playerData, tacticsData = new TacticsData { formationID = 2, lineup = new[] { lineup[1], 999999, lineup[0] } } };
        gameData.mpData = mpData;

        // The asserts show that 77 becomes the fixture seed and 4 becomes the away formation.
        SeFixtureInfo fixture = new SeUtil().GAME_loadToSE(gameData, 0, 4, 77);
        Assert.Equal(77, fixture.seed);
        // The players array is one longer than the line-up. Slot 0 is null and slot i + 1 holds
        // lineup[i].
        Assert.Equal(lineup.Length + 1, fixture.home.players.Length);
        Assert.Null(fixture.home.players[0]);
        for (int i = 0; i < lineup.Length; i++) Assert.Equal(lineup[i], fixture.home.players[i + 1].playerDataID);
        Assert.Equal(gameData.tacticsData.formationID, fixture.home.formationID);
        // The away formation comes from the argument 4, not from its tacticsData's 2.
        Assert.Equal(4, fixture.away.formationID);
        // The card ID 999999 matches nothing in playerData, so its slot is null, which is mapped
        // to 0 here.
        Assert.Equal(new[] { lineup[1], 0, lineup[0] }, fixture.away.players.Skip(1).Select(p => p == null ? 0 : p.playerDataID));
        Assert.Equal(3, fixture.away.kitID);
        Assert.All(fixture.home.players.Skip(1).SelectMany(p => p.attributes), a => Assert.InRange(a, 0f, 1f));
        // At least one attribute is above zero, so the scaling into 0 to 1 doesn't zero
        // everything.
        Assert.Contains(fixture.home.players[1].attributes, a => a > 0f);
    }
}
