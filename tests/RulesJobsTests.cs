using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The game-rule jobs as a player runs them: the menu against the stand-in server, driven by taps.
public class RulesJobsTests : AgainstTheServer
{
    JObject NewClub { get { return (JObject)server.Data["newClub"]["clubData"]; } }

    // A club past the tutorial, with the given trophies.
    void PastTheTutorial(int gamePoints)
    {
        NewClub["tutorialComplete"] = 1;
        NewClub["tutorialWins"] = 3;
        NewClub["tutorialStage"] = 3;
        NewClub["gamePoints"] = gamePoints;
    }

    // The menu, loaded as the program starts it; frames of fixedStep seconds (0: real time).
    Account StartMenu(float fixedStep = 0.05f)
    {
        GameHost.Start("GeneratedMenu", fixedStep);
        GameHost.Run("wait 8");
        return server.Accounts.Last();
    }

    // A new club's first pack holds its squad; each tap shows the next player, and the tap
    // after the last closes the pack on the tutorial's layout. After a tutorial win, a hand points
    // at the pack won and the club is asked for its name.
    [Fact]
    public void ANewClubsFirstPackShowsItsPlayersOneByOneAndAWinBringsTheTutorialsHands()
    {
        Account account = StartMenu();
        string screen = GameHost.Run("show OverlayCanvas/PackOpeningScreen");
        Assert.Contains("IntiPackTitle: \"" + Translation.GetText("welcome-open-pack"), screen);

        string name = GameManager.instance.getPlayerName((int)account.Players[0]["playerDataID"]);
        GameHost.Run("tap OverlayCanvas/PackOpeningScreen");
        Assert.Contains("PackCard/CardTemplate-Name: \"" + name, GameHost.Run("show OverlayCanvas/PackOpeningScreen/RewardAnchor"));
        for (int i = 0; i < account.Players.Count; i++)
            GameHost.Run("tap OverlayCanvas/PackOpeningScreen");
        Assert.Null(Engine.FindActive("OverlayCanvas/PackOpeningScreen"));
        string main = GameHost.Run("show GameCanvas/ScreenScroller/MainScreen");
        Assert.Contains("Tutorial-ProgressText: \"0 / 2\"", main);
        Assert.DoesNotContain("AchievementsButton", main);

        NewClub["tutorialWins"] = 1;
        StartMenu();
        Assert.NotNull(Engine.FindActive("MainScreen/TutorialHand-Pack"));
        Assert.Contains("TitleText: \"" + Translation.GetText("settings-what-name"), GameHost.Run("show ChangeNameModal(Clone)/TopPanel"));
    }

    // An unlocked slot pack opens from its slot; its new player is shown and joins the squad.
    [Fact]
    public void AnUnlockedSlotPackShowsItsCardsAndItsNewPlayerJoinsTheSquad()
    {
        PastTheTutorial(0);
        NewClub["slot1PackDate"] = Account.Now - 3600;
        server.Config["configPackData"][0]["chanceNewPlayer"][0] = 100;
        Account account = StartMenu(0);

        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot1/packSlotTemplate");
        RealTime.Settle(_ => GameManager.instance.gameData.packData.addedPlayers.Length == 1);
        int newPlayer = GameManager.instance.gameData.packData.addedPlayers.Single();
        Assert.NotNull(account.Player(newPlayer));
        GameHost.Run("tap OverlayCanvas/PackOpeningScreen");
        Assert.Contains("PackCard/CardTemplate-Name: \"" + GameManager.instance.getPlayerName(newPlayer), GameHost.Run("show OverlayCanvas/PackOpeningScreen/RewardAnchor"));
        while (Engine.FindActive("OverlayCanvas/PackOpeningScreen") != null)
            GameHost.Run("tap OverlayCanvas/PackOpeningScreen");
        Assert.NotNull(Engine.FindActive("SquadScreen/ScrollView/Viewport/Content/SquadList/squad" + newPlayer));
        Assert.Equal(0, (int)account.Club["slot1PackLevel"]);
    }

    // A slot's pack started unlocking opens early from its slot for the credits that its
    // modal asks, a credit for every ten minutes left.
    [Fact]
    public void ASlotPackStartedUnlockingOpensEarlyForItsCredits()
    {
        PastTheTutorial(0);
        NewClub["slot1PackLevel"] = 3;
        NewClub["slot1PackArena"] = 1;
        Account account = StartMenu(0);
        int credits = account.Credits;
        string slot = "tap GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot1/packSlotTemplate";

        GameHost.Run(slot);
        GameHost.Run("tap PackModal(Clone)/CardTemplate-Background/StartPackCountdown/Image");
        // The slot takes a tap again once the server's reply has come, in real time.
        RealTime.Settle(_ => GameHost.Run(slot) != null && Engine.FindActive("PackModal(Clone)") != null);
        Assert.True((int)account.Club["slot1PackDate"] > 0);
        Assert.Contains("OpenowPack/Image/CreditText: \"18\"", GameHost.Run("show PackModal(Clone)"));
        GameHost.Run("tap PackModal(Clone)/CardTemplate-Background/OpenowPack/Image");
        RealTime.Settle(_ => (int)account.Club["slot1PackLevel"] == 0);

        Assert.Equal(credits - 18, account.Credits);
        Assert.Equal(0, (int)account.Club["slot1PackLevel"]);
        Assert.NotNull(Engine.FindActive("OverlayCanvas/PackOpeningScreen"));
    }

    // A tournament of the club's arena is entered from its row with the line-up, and its
    // draw shows, the club first, and again after a new start.
    [Fact]
    public void ATournamentIsEnteredFromTheListAndItsDrawShows()
    {
        PastTheTutorial(900);
        Account account = StartMenu();

        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/Panel/TournamentsButton");
        GameHost.Run("tap ChallengeScreen/Tournaments/ScrollView/TournamentsPanel/Tournament1/EnterButton");
        Assert.True(GameManager.instance.tournamentMode);
        GameHost.Run("tap TacticsPitchTemplate/Join");
        GameHost.Run("wait 1");

        Assert.Equal(1, (int)account.Club["tournamentTypeID"]);
        Func<string> drawn = () => GameHost.Run("show ChallengeScreen/Tournaments/TournamentTree/Round1/Match1");
        string tree = drawn();
        Assert.Contains("Home: \"" + (string)account.Club["clubName"], tree);
        Assert.Equal(2, GameObject.Find("ScreenScroller").GetComponent<ScreenController>().currentScreen);

        // A new start as the same customer: the tree comes with the socket's login.
        GameHost.Reset(0.05f);
        PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", account.PlatformUserID);
        GameHost.Load("GeneratedMenu");
        RealTime.Settle(_ => drawn() == tree);
        Assert.Equal(tree, drawn());
    }

    // A cash bundle from the shop's cash slot is bought with credits: the server spends them
    // and the top bar shows both balances. A kit of the kits' second page is bought, then chosen,
    // a transfer-list player's cards are bought for cash, and a data-pack edit slot for credits.
    [Fact]
    public void TheShopSellsCashAKitAPlayersCardsAndADataPackEditSlot()
    {
        PastTheTutorial(0);
        NewClub["credits"] = 1200;
        Account account = StartMenu();
        int credits = account.Credits, cash = account.Cash;

        GameHost.Run("tap Shop-CashSlot1");
        GameHost.Run("tap CashModal(Clone)/CardTemplate-Background/BuyPack/Image");
        GameHost.Run("wait 3");

        Assert.Equal(credits - 60, account.Credits);
        Assert.True(account.Cash > cash);
        string topBar = GameHost.Run("show OverlayCanvas/TopBar2(Clone)");
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(account.Credits) + "\"", topBar);
        Assert.Contains("TopBarCashText: \"" + Util.NumberFormatter(account.Cash) + "\"", topBar);

        GameHost.Run("tap KitsPagination/kitPageIcon(Clone)#2");
        GameHost.Run("tap KitsRow1/KitBuySlot10");
        GameHost.Run("tap BuyKitButton");
        GameHost.Run("wait 1");
        Assert.Equal(credits - 60 - 1000, account.Credits);
        GameHost.Run("tap BuyKitButton");
        GameHost.Run("tap ChooseKitModal(Clone)/BottomPanel/ScrollView/KitsPanel/HitboxRow10");
        GameHost.Run("wait 1");
        Assert.Equal(10, (int)account.Game["selectedClubKits"][0]);

        GameHost.Run("key escape");
        cash = account.Cash;
        PlayerData offered = GameManager.instance.gameData.transferData[0];
        GameHost.Run("tap PlayerCardsSection/Shop-PlayerCard1/PlayerCard");
        GameHost.Run("tap BuyPlayerModal(Clone)/CardTemplate-Background/BuyPlayer/Image");
        GameHost.Run("wait 1");
        Assert.Equal(cash - offered.coinValue, account.Cash);
        Assert.NotNull(account.Player(offered.playerDataID));

        // The data-pack list's paid edit opens the pack editor once its slot is bought.
        credits = account.Credits;
        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Panel/SettingsButton (1)");
        GameHost.Run("tap SettingsPanel/DataPackButton");
        GameHost.Run("wait 1");
        GameHost.Run("tap DataPackPaidEditPanel/BuyButton");
        GameHost.Run("wait 3");
        Assert.Equal(credits - (int)server.Data["rules"]["dataPackSlotCredits"], account.Credits);
        Assert.Equal(1, (int)account.Game["numPackEditSlots"]);
        Assert.NotNull(Engine.FindActive("ModalPanel(Clone)/DatapackEditModal(Clone)"));
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(account.Credits) + "\"", GameHost.Run("show OverlayCanvas/TopBar2(Clone)"));
    }

    // An achievement made (the cash passing 10 000) is sent and shows in the achievements list
    // with its claim button; claiming it adds its credits and manager points, on the server and in
    // the top bar. On the challenges tab, paged from the next arena back to the club's, a challenge
    // met is claimed.
    [Fact]
    public void AnAchievementMadeIsClaimedAndSoIsAChallengeOfTheClubsArena()
    {
        PastTheTutorial(500);
        NewClub["cash"] = 9500;
        server.Data["newClub"]["challengeData"][6]["progress"] = 2;
        Account account = StartMenu();
        GameHost.Run("tap Shop-CashSlot1");
        GameHost.Run("tap CashModal(Clone)/CardTemplate-Background/BuyPack/Image");
        GameHost.Run("wait 3");
        int made = (int)Achievement.type.Saver;
        Assert.Contains(account.Game["achievementsData"], a => (int)a["achievementType"] == made && (int)a["achieved"] == 1);
        int credits = account.Credits;
        Achievement achievement = new Achievements().List[Achievement.type.Saver];

        GameHost.Run("tap MainContents/OptionsPanel/AchievementsButton");
        Assert.Null(Engine.FindActive("AchievementsRows(Clone)/VisualRow" + made + "/RewardsPanel/tick"));
        GameHost.Run("tap AchievementsModal/BottomPanel/AcievementScrollView/ModalHitboxes/HitboxRow" + made + "/GreenButton");
        GameHost.Run("wait 1");

        Assert.Equal(credits + achievement.CreditsReward, account.Credits);
        Assert.Equal(achievement.ManagerPointsReward, (int)account.Club["managerPoints"]);
        // The chain's next step takes the claimed one's place and shows the reward just claimed.
        Assert.Contains("CreditsTextToast: \"+" + achievement.CreditsReward + "\"", GameHost.Run("show AchievementsRows(Clone)/VisualRow" + (made + 1)));
        GameHost.Run("wait 2");
        Assert.Contains("TopBarCoinsText: \"" + account.Credits + "\"", GameHost.Run("show OverlayCanvas/TopBar2(Clone)"));

        GameHost.Run("tap AchievementsModal/TabsPanel/ChallengeButton");
        GameHost.Run("tap AchievementsModal/ChallengeArea/ChallengeButtonRight");
        Assert.Contains("ChallengeArenaLevel: \"" + Util.GetArenaLevelName(3), GameHost.Run("show AchievementsModal/ChallengeArea"));
        Assert.NotNull(Engine.FindActive("ChallengeHitBox1/LockedButtonHitBox"));
        GameHost.Run("tap AchievementsModal/ChallengeArea/ChallengeButtonLeft");
        GameHost.Run("tap ChallengeHitBox1/GreenButtonHitBox");
        GameHost.Run("wait 1");
        Assert.Equal(1, (int)account.Game["challengeData"][6]["completed"]);
        Assert.Equal(credits + achievement.CreditsReward + 3 * 2, account.Credits);
        Assert.Contains("CompleteText: \"" + Translation.GetText("completed"), GameHost.Run("show ModalContents18(Clone)/Challenge1"));
        Assert.DoesNotContain("challengeclaimed", GameHost.Run("tap ChallengeHitBox1/GreenButtonHitBox") + GameHost.Run("wait 1"));
    }

    // The rule the pack slots rest on: a slot pack unlocking costs at least one credit to open
    // now, and opens once its time is up; a pack of any level shows in its slot.
    [Fact]
    public void ASlotPacksOpenNowPriceIsAtLeastOneCreditAndItOpensWhenTheTimeIsUp()
    {
        PastTheTutorial(0);
        int[] started = { Account.Now - 10800 + 30, Account.Now - 10800 - 60 };
        for (int slot = 1; slot <= 2; slot++)
        {
            NewClub["slot" + slot + "PackLevel"] = 3;
            NewClub["slot" + slot + "PackArena"] = 1;
            NewClub["slot" + slot + "PackDate"] = started[slot - 1];
        }
        // The last pack level has its image too, so the slots after it are drawn.
        NewClub["slot3PackLevel"] = 12;
        NewClub["slot3PackArena"] = 1;
        StartMenu();

        string slots = GameHost.Run("show GameCanvas/ScreenScroller/MainScreen/CardSlots");
        Assert.Contains("PackSlot1/packSlotTemplate/CreditText: \"1\"", slots);
        Assert.Contains("PackSlot2/packSlotTemplate/Text: \"" + Translation.GetText("pack-open").ToUpper(), slots);
        Assert.Contains("PackSlot4/Text", slots);
    }
}
