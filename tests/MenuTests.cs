/*
 * Starts the game from its first scene through GameHost and checks the menu against the server's
 * accounts, socket connections and pushes. Start resets the host, optionally writes a guest ID,
 * loads the first scene and returns the replies from eight game seconds. Customer finds the
 * account whose CustomerID the game stored in PlayerPrefs, so it only works once a start has
 * written that key. Settle, imported statically from RealTime, is called with a condition before
 * each assertion on socket-driven state, and that assertion then repeats the condition.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static RealTime;

// The menu from the program's start, against the stand-in server: the start, the live connection
// (the session, heartbeats and pushes), the back button, the main screen and navigation, settings.
public class MenuTests : AgainstTheServer
{
    // Starts the game as a player would, on the splash, and waits for the menu.
    string Start(string guestID = null)
    {
        GameHost.Reset(0.02f);
        // With no guest ID, no entry is written. The first test starts this way and sees the
        // welcome pack.
        if (guestID != null) PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", guestID);
        GameHost.Load(GameHost.FirstScene);
        return GameHost.Run("wait 8");
    }

    Account Customer()
    {
        // CustomerID is compared as a string with the stored value, and Single throws if no
        // account matches.
        return server.Accounts.Single(a => a.CustomerID.ToString() == PlayerPrefs.GetString("ASDFLKJASFD2321-S01zk"));
    }

    [Fact]
    public void StartDrawsTheMainMenuFromTheServersDataAndOpensANewClubsFirstPack()
    {
        Assert.Contains("Loading scene GeneratedMenu", Start());
        string screen = GameHost.Run("show");
        Account club = Customer();
        Assert.DoesNotContain("InitScreen", screen);
        Assert.Contains("UserInfo/Info/Name: \"" + club.Club["clubName"] + "\"", screen);
        Assert.Contains("TopBarLevelText: \"" + club.Club["level"] + "\"", screen);
        // The figures are formatted with Util.NumberFormatter so they match the top bar's text.
        Assert.Contains("TopBarCashText: \"" + Util.NumberFormatter(club.Cash) + "\"", screen);
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(club.Credits) + "\"", screen);
        Assert.Contains("PackOpeningScreen/IntiPackTitle: \"" + Translation.GetText("welcome-open-pack") + "\"", screen);
    }

    [Fact]
    public void TheSocketGoesOnlineTakesCreditsAndAFriendRequestAndGoesOfflineOnPause()
    {
        // A club past the tutorial with nothing new in its updates: their badge starts hidden.
        var club0 = server.Data["newClub"]["clubData"];
        // These values are written to server.Data before Start, so the club created at start
        // carries them.
        club0["tutorialWins"] = 3;
        club0["infoViewedDate"] = Account.Now;
        server.Data["newClub"]["claimedDailyLoginToday"] = 1;
        Start();
        Account club = Customer();
        // The socket sends the session, which puts the club online, then heartbeats.
        Func<bool> beating = () => { lock (server.Socket.Connections) return server.Socket.Connections.Any(c => c.CustomerID == club.CustomerID && c.Heartbeats > 0); };
        Settle(_ => club.Online && beating());
        Assert.True(club.Online && beating());

        Assert.True(server.GiveCredits(club.CustomerID, 250));
        // The expected text is built after GiveCredits, so it holds the new balance.
        string coins = "TopBarCoinsText: \"" + Util.NumberFormatter(club.Credits) + "\"";
        Settle(_ => GameHost.Run("show OverlayCanvas").Contains(coins));
        Assert.Contains(coins, GameHost.Run("show OverlayCanvas"));
        // The request is dated Account.Now + 1, later than the infoViewedDate set above, so it
        // counts as new and the badge shows 1.
        Assert.True(server.Push(club.CustomerID, "friendRequest", "{\"SenderCustomerID\": 2, \"SenderClubName\": \"Riverside Rovers\", \"Date\": " + (Account.Now + 1) + "}"));
        string badge = "UpdatesButton/InfoNotification/Text: \"1\"";
        Settle(_ => GameHost.Run("show OptionsPanel/UpdatesButton").Contains(badge));
        Assert.Contains(badge, GameHost.Run("show OptionsPanel/UpdatesButton"));

        GameHost.Run("pause");
        // Pausing closes the connection's online state on the server.
        Settle(_ => !club.Online);
        Assert.False(club.Online);
    }

    [Fact]
    public void EscapeClosesTheOpenModalAndOtherwiseAsksToExitWhichGoesOffline()
    {
        Start("seed-harbour");
        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/Panel/ArenaInfo/ArenaImageTemplate");
        Assert.Contains("ModalPanel", GameHost.Run("show"));

        // The first escape closes the open modal and doesn't raise the exit box.
        GameHost.Run("key escape");
        string screen = GameHost.Run("show");
        Assert.DoesNotContain("ModalPanel", screen);
        Assert.DoesNotContain("InfoBox", screen);

        // With nothing open, escape asks whether to exit instead.
        GameHost.Run("key escape");
        Assert.Contains("GeneralCanvas/InfoBox/Title: \"" + Translation.GetText("exit-question") + "\"", GameHost.Run("show"));
        Settle(_ => Customer().Online);
        Assert.True(Customer().Online);
        // Button2 confirms the exit, which takes the club offline.
        GameHost.Run("tap GeneralCanvas/InfoBox/Buttons/Button2");
        Settle(_ => !Customer().Online);
        Assert.False(Customer().Online);
    }

    [Fact]
    public void TheNavigationBarMovesBetweenTheScreens()
    {
        Start("seed-harbour");
        Assert.Contains("TrophyPoints: \"" + Util.NumberFormatter((int)Customer().Club["gamePoints"]) + "\"", GameHost.Run("show"));
        ScreenController screens = GameObject.Find("ScreenScroller").GetComponent<ScreenController>();
        string tabs = "tap OverlayCanvas/NavigationBarSlide/NavImageLayer/";

        GameHost.Run(tabs + "ShopImage");
        // The tabs map to these currentScreen values: shop -2, club 1, home 0.
        Assert.Equal(-2, screens.currentScreen);
        GameHost.Run(tabs + "ClubImage");
        Assert.Equal(1, screens.currentScreen);
        GameHost.Run(tabs + "HomeImage");
        Assert.Equal(0, screens.currentScreen);
        // A swipe moves too, once the modal that the start opened is closed.
        GameHost.Run("key escape");
        // A leftward swipe from x 300 to x 50 moves from home to screen 1.
        GameHost.Run("swipe 300 500 50 500 0.3");
        Assert.Equal(1, screens.currentScreen);

        // The arena panel opens the arenas modal, which pages to the next arena with a hit box
        // for each of that arena's cards alone.
        GameHost.Run(tabs + "HomeImage");
        GameHost.Run("tap MainScreen/Panel/ArenaInfo/ArenaImageTemplate");
        GameHost.Run("tap ArenasModal(Clone)/TopPanel/ArenaButtonRight");
        GameHost.Run("wait 1");
        // The next arena is one level above the one the club's gamePoints give.
        int next = Util.GetArenaLevel((int)Customer().Club["gamePoints"]) + 1;
        Assert.Contains("ArenaLevelText: \"" + Util.GetArenaLevelName(next) + "\"", GameHost.Run("show ArenasModal(Clone)/TopPanel"));
        // One hit box row is expected for each card of that arena level, excluding cards whose
        // retired field is "Y".
        int cards = GameManager.instance.gameData.allPlayerData.Count(p => p.arenaLevel == next && p.retired != "Y");
        Assert.Equal(cards, GameHost.Run("show ArenasModal(Clone)/BottomPanel").Split('\n').Count(l => l.Contains("/HitboxRow")));
    }

    [Fact]
    public void TheSettingsSwitchTheMusicRenameTheClubRedeemACodeOnceChooseADataPackAndShowTheFaqAndTheSupportTicket()
    {
        Start("seed-harbour");
        Account club = Customer();
        int credits = club.Credits;
        GameHost.Run("key escape");
        // The support badge shows "1" before the ticket is opened.
        Assert.Contains("UserInfo/SupportNotificationImage: \"1\"", GameHost.Run("show UserInfo/SupportNotificationImage"));
        string settings = "tap GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Panel/SettingsButton (1)";
        GameHost.Run(settings);
        Assert.Null(Engine.FindActive("SettingsPanel/ReporterButton"));
        GameHost.Run("tap SettingsPanel/MusicButton");
        // One tap switches the music off and stores 0 under "Music".
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Contains("MusicEnabledText: \"" + Translation.GetText("settings-off"), GameHost.Run("show SettingsPanel/MusicButton"));
        GameHost.Run("tap SettingsPanel/LanguageButton");
        GameHost.Run("tap LanguagePanel/HitboxRow0");
        Assert.Equal("English", PlayerPrefs.GetString("ASDFLKJASFD2321-O3000zk"));

        GameHost.Run(settings);
        GameHost.Run("tap SettingsPanel/ChangeNameButton");
        GameHost.Run("type ChangeNameInput: Harbour Athletic");
        GameHost.Run("tap ChangeNameModal(Clone)/BottomPanel/ChangeNameButton");
        GameHost.Run("wait 1");
        // The new name reaches the server's record, not only the screen.
        Assert.Equal("Harbour Athletic", (string)club.Club["clubName"]);
        Assert.Contains("UserInfo/Info/Name: \"Harbour Athletic\"", GameHost.Run("show UserInfo/Info"));

        // A code gives its credits once.
        for (int i = 0; i < 2; i++)
        {
            GameHost.Run(settings);
            GameHost.Run("tap SettingsPanel/CdkeyButton");
            GameHost.Run("type EnterKey: WELCOME");
            GameHost.Run("tap CdkeyEnterButton");
            GameHost.Run("wait 1");
            Assert.Equal(credits + 50, club.Credits);
        }
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(club.Credits), GameHost.Run("show OverlayCanvas/TopBar2(Clone)"));

        // The data packs the server lists; the one chosen becomes the club's.
        GameHost.Run(settings);
        GameHost.Run("tap SettingsPanel/DataPackButton");
        GameHost.Run("wait 1");
        Assert.Contains("DataPackRow1/Text: \"Classic\"", GameHost.Run("show DataPackPanel"));
        GameHost.Run("tap DataPackPanel/DataPackRow1");
        GameHost.Run("wait 1");
        // Row 1, "Classic", sets the club's dataPackID to 2.
        Assert.Equal(2, (int)club.Game["dataPackID"]);
        Assert.Equal("Classic", GameManager.instance.gameData.dataPackName);

        GameHost.Run(settings);
        GameHost.Run("tap SettingsPanel/HelpButton");
        GameHost.Run("wait 1");
        Assert.Contains("How do I win trophies?", GameHost.Run("show OverlayCanvas/HelpScreen(Clone)/FAQPanel"));

        // The support ticket: its reply is read, so the badge goes; the customer's message is added.
        GameHost.Run("tap HelpScreen(Clone)/TopPanel/SupportButton");
        GameHost.Run("wait 1");
        // The shown reply is messages[1] of the ticket, prefixed with the translated support
        // label.
        string reply = Translation.GetText("settings-help-support") + ": " + club.Game["ticketData"]["messages"][1]["message"];
        Assert.Contains(reply, GameHost.Run("show HelpScreen(Clone)/SupportPanel"));
        Assert.Null(Engine.FindActive("UserInfo/SupportNotificationImage"));
        // Reading the ticket clears both the badge and the server's count.
        Assert.Equal(0, (int)club.Game["numSupportMsgs"]);
        GameHost.Run("type SupportInput: Thanks, it opened.");
        GameHost.Run("tap SupportPanel/SendButton");
        GameHost.Run("wait 1");
        // The sent message is shown under the club's new name.
        Assert.Contains("Harbour Athletic: Thanks, it opened.", GameHost.Run("show HelpScreen(Clone)/SupportPanel"));
    }
}
