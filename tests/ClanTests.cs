/*
 * Drives the whole game client through the Unity host against the test server's data and socket,
 * one scenario per fact, and checks both what the screens show and what the server's data holds
 * afterwards. Each fact calls Start first, which creates the account, points PlayerPrefs at a
 * fresh file, loads the first scene and waits until the player's socket is connected. Other
 * customers act through As, which dispatches their requests on the server so that pushes reach the
 * client without touching its UI. Screens are read and driven by path through the host's show,
 * tap, type and wait commands. Settle waits for pushes and replies to land before an assert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static RealTime;

// Clubs and friends from the program's start, against the stand-in server: leaderboards and
// replays, activity, the club page, friends and profiles, direct friendlies; then
// the rules they rest on.
[Collection("GameServer")]
public class ClanTests : AgainstTheServer
{
    /// <summary>
    /// Scene path of the clubs screen; NotInClub ends with a slash so child paths are appended
    /// directly.
    /// </summary>
    const string Clubs = "GameCanvas/ScreenScroller/ClubsScreen";
    const string NotInClub = Clubs + "/Club-NotInClubScreen/";
    const string Messages = Clubs + "/Club-InClubScreen/ScrollView/Viewport/Content";

    /// <summary>
    /// GetTempFileName creates the file, so the constructor deletes it and the game starts with no
    /// saved preferences.
    /// </summary>
    readonly string prefsFile = Path.GetTempFileName();
    Account player;

    public ClanTests()
    {
        File.Delete(prefsFile);
        // The game's PlayerPrefs are read from and written to the file this variable names,
        // keeping each test's preferences apart.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
    }

    public override void Dispose()
    {
        // The variable is cleared and the file removed only after the base teardown has run.
        base.Dispose();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        File.Delete(prefsFile);
    }

    // Starts the game as a player whose club has passed the tutorial and reached manager level 2,
    // outside any club, with more game data if given; friends are the seeded customers' ids.
    void Start(JObject gameData = null, params int[] friends)
    {
        // The club data puts the account past the tutorial at manager level 2 with 300 game
        // points, and no clanID puts it outside any club.
        player = server.NewAccount("Guest CLUBS", "Tester", JObject.Parse("{\"clubData\": {\"clubName\": \"Tester FC\", \"level\": 2, \"gamePoints\": 300,"
            + " \"tutorialWins\": 5, \"tutorialStage\": 3, \"tutorialComplete\": 1, \"changeNameCounter\": 1, \"freePackDate\": 1}}"));
        player.Game.Merge(gameData);
        // Each friend id is copied from the seeded customer's club name and points, in the shape
        // the client reads from friendsList.
        foreach (int friend in friends)
        {
            Account other = server.Customer(friend);
            ((JArray)player.Game["friendsList"]).Add(new JObject { ["CustomerID"] = friend, ["ClubName"] = other.Club["clubName"], ["GamePoints"] = other.Club["gamePoints"] });
        }
        GameHost.Reset(0.02f);
        // The guest name is stored under this key after the host reset and before the first scene
        // loads, so the loaded game finds it.
        PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", "Guest CLUBS");
        GameHost.Load(GameHost.FirstScene);
        // After eight seconds of game time, the test still settles until the server lists a socket
        // connection for this customer.
        GameHost.Run("wait 8");
        Settle(_ => Connected(player));
    }

    bool Connected(Account account)
    {
        // The connection list is locked because the server's socket threads add to it while the
        // test reads it.
        lock (server.Socket.Connections)
        {
            return server.Socket.Connections.Any(c => c.CustomerID == account.CustomerID);
        }
    }

    // Another customer's request, as their own client would send it.
    JToken As(string platformID, params string[] fields)
    {
        var form = new Dictionary<string, string>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        Account other = server.Accounts.Single(a => a.PlatformUserID == platformID);
        return server.Dispatch(new Call { Server = server, Account = other, Form = form });
    }

    static bool Shows(string path, string text)
    {
        // A plain substring test on the show output of the path and everything under it.
        return Show(path).Contains(text);
    }

    static bool Active(string path)
    {
        // The host answers "Nothing active" for a path with no active object.
        return !Show(path).StartsWith("Nothing active");
    }

    static string Show(string path = "")
    {
        return GameHost.Run("show " + path);
    }

    static string Tap(string path)
    {
        // Half a second of game time after each tap lets the tap's requests and animations run;
        // both outputs are returned so tests can look for log lines.
        return GameHost.Run("tap " + path) + GameHost.Run("wait 0.5");
    }

    static string Text(string key)
    {
        // Quoted because show prints a text component's value in double quotes.
        return "\"" + Translation.GetText(key) + "\"";
    }

    // The start's activity modal is closed, and the club screen shown.
    static void ToClubScreen()
    {
        Tap("ActivityModal/ClosePanel/CloseButton");
        Tap("OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage");
    }

    // The player joins from another device: the socket tells this one.
    void JoinHarbourLights()
    {
        ToClubScreen();
        // Club 1 is Harbour Lights; the join is made through the server as this customer, not
        // through the UI, so only the socket push can move the client into the club.
        As("Guest CLUBS", "postaction", "joinclan", "clanId", "1");
        // ClanMessage1 is the club's welcome message, present once the client has the club's
        // messages.
        Settle(_ => Shows(Messages, "/ClanMessage1/"));
    }

    [Fact]
    public void LeaderboardTabsAndAReplaySharedWithTheClubAndWatched()
    {
        Start();
        JoinHarbourLights();
        Tap("OverlayCanvas/NavigationBarSlide/NavImageLayer/HomeImage");
        Tap("MainContents/OptionsPanel/LeaderboardsButton");
        // The players' tab opens first, with Riverside Rovers in the first row.
        Assert.Contains("ModalContents5(Clone)/VisualRow1/NameText: \"Riverside Rovers\"", Show("ModalCanvas"));
        // A club's row opens the club.
        Tap("LeaderboardModal/TabsPanel/ClubsButton");
        Assert.Contains("ModalContents5(Clone)/VisualRow1/NameText: \"Harbour Lights\"", Show("ModalCanvas"));
        Tap("ScrollView/ModalHitboxes/HitboxRow1");
        // Harbour Lights has three members once the player has joined.
        Assert.Contains("ClanInfoPanel/MembersPanel/MembersText: \"3 / 50\"", Show("LeaderboardClanModal"));
        Tap("LeaderboardClanModal/TopPanel/ModalTopPanel/BackButton");

        // The replays of arena 3, two arenas on, and one shared with the club with the message typed.
        Tap("LeaderboardModal/TabsPanel/ReplaysButton");
        // Two taps move from the first arena's replays to arena 3.
        Tap("ReplayButtonPanel/TVButtonRight");
        Tap("ReplayButtonPanel/TVButtonRight");
        Assert.Contains("TVModalFixture1/HomeManagerPanel/HomeManagerName: \"Riverside Rovers\"", Show("ModalCanvas"));
        Tap("TVModalHitbox1/FixtureShareButton");
        GameHost.Run("type ShareFixtureModal(Clone)/BottomPanel/ShareFixtureMessage: What a finish");
        Tap("ShareFixtureModal(Clone)/BottomPanel/OKButton");
        // The share goes on the socket.
        Func<JToken> last = () => { lock (server.Sync) { return server.Data["clans"][0]["messages"].Last; } };
        // The share reaches the server asynchronously, so the test waits for fixture 9001 before
        // reading the message.
        Settle(_ => (string)last()["fixtureID"] == "9001");
        JToken share = last();
        Assert.Equal("9001", (string)share["fixtureID"]);
        Assert.Equal("What a finish", (string)share["message"]);

        Tap("OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage");
        // The watch button belongs to the shared message and is named by the id the server gave
        // it.
        string button = Messages + "/ClanMessage" + share["clanMessageID"] + "/WatchButton";
        Settle(_ => Active(button));
        // Tapped by hand with a full second of waiting so the scene-loading log line falls inside
        // the captured output.
        string watch = GameHost.Run("tap " + button) + GameHost.Run("wait 1");
        Assert.Contains("Loading scene Match", watch);
        // share is the server's own token, so its view count changes in place once the replay is
        // opened.
        Settle(_ => (int)share["views"] == 1);
        Assert.Equal(1, (int)share["views"]);
        Assert.Contains("HomeName: \"Riverside Rovers\"", Show("MatchCanvas/MatchHeader"));
    }

    [Fact]
    public void TheDailyRewardFixturesNewsPagesAndInvitesAcceptedOrRejected()
    {
        // Customer 1's fixtures are copied in so the fixtures tab has a recent fixture and an old
        // one.
        Start(new JObject { ["fixtureData"] = server.Customer(1).Game["fixtureData"] });
        As("seed-harbour", "postaction", "friendrequest", "customerId", player.CustomerID.ToString());
        As("seed-northgate", "postaction", "friendrequest", "customerId", player.CustomerID.ToString());
        As("seed-riverside", "postaction", "inviteclanmember", "clanId", "1", "customerId", player.CustomerID.ToString());
        // Waits until the client's game data holds both friend invites and the clan invite, pushed
        // by the server.
        Settle(_ => GameManager.instance.gameData.friendInviteData.Length == 2 && GameManager.instance.gameData.clanInviteData.Length == 1);

        // The activity modal opens at the start, on the daily login.
        int credits = player.Credits;
        Tap("ActivityModal/BottomPanel/DailyLoginContent/ClaimButton");
        // The daily login claim adds 20 credits on the server account.
        Assert.Equal(credits + 20, player.Credits);
        // The top bar is read only after three more seconds of game time.
        GameHost.Run("wait 3");
        Assert.Contains("TopBarCoinsText: \"" + player.Credits + "\"", Show("OverlayCanvas"));

        // A fixture of two hours ago can be watched again, one of five days ago no more.
        Tap("ActivityModal/TabsPanel/FixturesButton");
        string fixtures = Show("ModalCanvas/ModalContents");
        Assert.Contains("/ScoreText: \"3 - 1\"", fixtures);
        Assert.Contains("/ReplayNotAvailable: " + Text("fixture-replay-not-available"), fixtures);
        // Exactly one fixture row offers a watch button; the older fixture shows the not-available
        // text.
        Assert.Single(Show("FixturesPanel").Split('\n'), line => line.EndsWith("/FixtureWatchButton [tap]"));

        // The news tab lists the invites, then the news three at a time.
        Tap("ActivityModal/TabsPanel/NewsButton");
        string news = Show("ModalCanvas/ModalContents");
        Assert.Contains(Translation.GetText("friend-request").Replace("{Person From Name}", "Harbour Town"), news);
        Assert.Contains(Translation.GetText("clan-invite-message").Replace("{Friend Name}", "Riverside Rovers").Replace("{SoccerManager}", "Harbour Lights"), news);
        // The news item is absent from the first page and appears after load more.
        Assert.DoesNotContain("InfoTitleText: \"Clubs are here\"", news);
        Tap("InfoPanel/loadMoreButtonHitboxHitbox(Clone)");
        Assert.Contains("InfoTitleText: \"Clubs are here\"", Show("ModalCanvas/ModalContents"));

        // The first request row is Harbour Town's, customer 1; accepting adds each side to the
        // other's friends list.
        Tap("ActivityModal/BottomPanel/InfoScrollView/InfoPanel/friendRequestRowHitbox(Clone)/Heading/AcceptButton");
        Assert.Contains(player.Game["friendsList"], f => (int)f["CustomerID"] == 1);
        Assert.Contains(server.Customer(1).Game["friendsList"], f => (int)f["CustomerID"] == player.CustomerID);
        // After the accept, the remaining request row is Northgate's, customer 3; rejecting
        // empties the invites and adds no friend.
        Tap("InfoPanel/friendRequestRowHitbox(Clone)/Heading/RejectButton");
        Assert.Empty(player.Game["friendInviteData"]);
        Assert.DoesNotContain(player.Game["friendsList"], f => (int)f["CustomerID"] == 3);

        // Accepting Riverside's invite joins club 1 and the client shows its welcome message at
        // once.
        Tap("ActivityModal/BottomPanel/InfoScrollView/InfoPanel/ClanInviteRowPanelHitbox(Clone)/Heading/AcceptButton");
        Assert.Equal(1, (int)player.Club["clanID"]);
        Assert.Contains("ClanMessage1/MessageText: \"Welcome to Harbour Lights!\"", Show(Messages));
        Assert.Empty(player.Game["clanInviteData"]);
    }

    // The club modal is built only when GameObject.Find("LeaderboardClanModal") gives null
    // (ModalController.TVListAndClanLeaderboard.cs), and the engine stand-in's Find makes a blank
    // object instead.
    [Fact]
    public void SearchJoinTheLeaguePackARequestAMessagePushedAndLeave()
    {
        Start();
        ToClubScreen();
        // Outside a club, the screen lists clubs, with Harbour Lights first.
        Assert.Contains(NotInClub + "ClubsPanel/ClubList/Club1/NameText: \"Harbour Lights\"", Show(Clubs));

        Tap(NotInClub + "Club-Tabs/SearchClubTab");
        // The search runs with an empty query and still returns Harbour Lights.
        Tap(NotInClub + "SearchPanel/Search-Button");
        Assert.Contains("SearchResults/Club1/NameText: \"Harbour Lights\"", Show(NotInClub + "SearchPanel"));
        Tap(NotInClub + "SearchPanel/SearchResults/Club1");
        // Joining from the club's modal sets clanID 1 on the server account.
        Tap("LeaderboardClanModal/BottomPanel/Clan-JoinLeaveClanBar/Clan-JoinButton");
        Assert.Equal(1, (int)player.Club["clanID"]);
        Assert.Contains("ClanMessage1/MessageText: \"Welcome to Harbour Lights!\"", Show(Messages));
        Tap("OverlayCanvas/ClubOverlay/TabsPanel/MembersTab");
        Assert.Contains("Member2/NameText: \"Riverside Rovers\"", Show(Clubs + "/Club-InClubScreen/MembersPanel"));
        // The club screen is entered again on this tab.
        Tap("OverlayCanvas/NavigationBarSlide/NavImageLayer/HomeImage");
        // Leaving to the home screen and coming back must not log an exception with the members
        // tab last shown.
        Assert.DoesNotContain("Exception", Tap("OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage"));
        // The week of goals began a day ago: its pack is collected for two days more.
        Tap("OverlayCanvas/ClubOverlay/TabsPanel/LeaguePackTab");
        // One more second lets the league pack panel fill in.
        GameHost.Run("wait 1");
        string pack = Show("OverlayCanvas/ClubOverlay/LeaguePackPanelCollect");
        Assert.Contains("LeaguePackTotalGoals: \"" + Translation.GetText("string-total-goals") + ": 30\"", pack);
        // Two days less the seconds already passed: 48 hours counts down to 47:59.
        Assert.Contains("Tl-Timer-Digital: \"47:59\"", pack);

        Tap("OverlayCanvas/ClubOverlay/TabsPanel/ChatTab");
        Assert.Contains("Club-DonateButton/Club-DonateText: " + Text("request-players"), Show("OverlayCanvas/ClubOverlay/Club-MessageBar"));
        Tap("OverlayCanvas/ClubOverlay/Club-MessageBar/Club-DonateButton");
        // HitboxRow0 requests the first card of the squad, Archer.
        Tap("PlayerDonationModal(Clone)/BottomPanel/ScrollView/RequestSquadList/HitboxRow0");
        string request = "MessageText: \"" + Translation.GetText("requests-player").Replace("{Player}", "Archer").Replace("{Name}", "Tester FC") + "\"";
        // ClanMessage4 is the player's request, after the club's welcome and earlier seeded
        // messages.
        Settle(_ => Shows(Messages + "/ClanMessage4", request));
        Assert.Contains(request, Show(Messages + "/ClanMessage4"));
        // The clock shows the seven hours counted down from the second the request was made.
        string bar = "OverlayCanvas/ClubOverlay/Club-MessageBar";
        // Seven hours from the request, one second gone, shows 06:59.
        Settle(_ => Shows(bar, "Request-Timer-Digital: \"06:59\""));
        Assert.Contains("Request-Timer-Digital: \"06:59\"", Show(bar));
        // Riverside's message is sent through the server, so it arrives only by the socket push.
        JToken sent = As("seed-riverside", "postaction", "sendclanmessage", "clanMessage", "Good game");
        string message = "ClanMessage" + sent["clanMessageID"] + "/MessageText: \"Good game\"";
        Settle(_ => Shows(Messages, message));
        Assert.Contains(message, Show(Messages));

        Tap("OverlayCanvas/ClubOverlay/ClubHeading/ClubHeading-Default/Club-InfoButton");
        // Leaving sets clanID 0 and the clubs screen returns to the not-in-club page.
        Tap("LeaderboardClanModal/BottomPanel/Clan-JoinLeaveClanBar/Clan-LeaveClanButton");
        Assert.Equal(0, (int)player.Club["clanID"]);
        string page = Show(Clubs);
        Assert.Contains(NotInClub + "ClubsPanel/ClubList/Club1", page);
        Assert.DoesNotContain("Club-InClubScreen", page);
    }

    [Fact]
    public void ACreatedClubIsSetUpAndItsManagerPromotesDemotesAndRemovesAMember()
    {
        Start();
        ToClubScreen();
        Tap(NotInClub + "Club-Tabs/CreateClubTab");
        // The name is written into the input field directly, without typing.
        GameObject.Find(NotInClub + "CreatePanel/Club-NameInput").GetComponent<UnityEngine.UI.InputField>().text = "Night Owls";
        Tap(NotInClub + "CreatePanel/Club-BadgeImage");
        // HitboxRow5 picks badge 5.
        Tap("BadgePanel/HitboxRow5");
        Tap(NotInClub + "CreatePanel/Club-CreateButton");
        JObject clan = (JObject)server.Data["clans"].Last;
        Assert.Equal("Night Owls", (string)clan["clanName"]);
        Assert.Equal(5, (int)clan["badgeID"]);
        // The creator has role 2 in the new club.
        Assert.Equal(2, (int)player.Club["clanRoleID"]);

        Tap("OverlayCanvas/ClubOverlay/ClubHeading/ClubHeading-Default/Club-InfoButton");
        // Switching to the pack tab and back to info before opening settings.
        Tap("LeaderboardClanModal/TabsPanel/PackButton");
        Tap("LeaderboardClanModal/TabsPanel/InfoButton");
        Assert.DoesNotContain("Exception", Tap("LeaderboardClanModal/BottomPanel/Clan-JoinLeaveClanBar/Clan-SettingsBtn"));
        // One tap to the right sets the required trophies to 200; the second country row gives
        // country code 76.
        Tap("ClanSettingsPanel/Club-TrophiesButtonRight");
        Tap("ClanSettingsPanel/Club-LocationBrowseButton");
        Tap("CountryPanel/HitboxRow2");
        Tap("ClanSettingsPanel/Club-SaveBtn");
        Assert.Equal(200, (int)clan["requiredTrophies"]);
        Assert.Equal(76, (int)clan["countryCode"]);

        // A member's profile, from the members tab, promotes, demotes and removes them.
        As("seed-harbour", "postaction", "joinclan", "clanId", clan["clanID"].ToString());
        Settle(_ => GameManager.instance.gameData.clanData.clanMembers.Any(m => m.customerID == 1));
        Tap("OverlayCanvas/ClubOverlay/TabsPanel/MembersTab");
        // Each change of role comes back on the socket before the profile is opened again.
        Func<int> role = () => (int)clan["members"].Single(m => (int)m["customerID"] == 1)["roleID"];
        Action<string> profileButton = button =>
        {
            // Member1 is the row of customer 1 in the members list.
            Tap(Clubs + "/Club-InClubScreen/MembersPanel/MemberList/Member1");
            Tap("GeneralCanvas/ClonedOptionsPopup/Container/View Profile");
            Tap("PlayerProfilePanel/" + button);
            // Returns only once the client's member role matches the server's, so the next profile
            // opens with the new role.
            Settle(_ => GameManager.instance.gameData.clanData.clanMembers.Single(m => m.customerID == 1).roleID == role());
        };
        profileButton("PlayerProfile-PromoteBtn");
        // Promotion gives role 1, shown as assistant manager.
        Assert.Equal(1, role());
        Assert.Contains("Member1/RoleText: " + Text("assistant-manager"), Show(Clubs));
        Tap("ModalTopPanel/CloseButton");
        profileButton("PlayerProfile-DemoteBtn");
        Assert.Equal(0, role());
        // A second demotion of a member already at role 0 asks for confirmation, and OK removes
        // them from the club.
        profileButton("PlayerProfile-DemoteBtn");
        Tap("GenericModal(Clone)/BottomPanel/OKButton");
        Settle(_ => !Shows(Clubs, "Member1"));
        // Only the creator is left in the server's member list.
        Assert.Single(clan["members"]);
        Assert.DoesNotContain("Member1", Show(Clubs));
    }

    [Fact]
    public void FriendsAreaOptionsPopupAProfileAndRemovingAndAddingAFriend()
    {
        // Another club's profile, from the leaderboard, offers to ask them as a friend, once a tap.
        Start(null, 2, 3);
        Tap("MainContents/OptionsPanel/LeaderboardsButton");
        Tap("ScrollView/ModalHitboxes/HitboxRow2");
        // One tap sends exactly one friendrequest, as counted in the tap's logged lines, and the
        // invite lands in customer 1's data.
        Assert.Single(Tap("PlayerProfilePanel/PlayerProfile-FriendRequestBtn").Split('\n'), line => line.EndsWith(" friendrequest"));
        Assert.Contains(server.Customer(1).Game["friendInviteData"], i => (int)i["SenderCustomerID"] == player.CustomerID);
        Tap("ModalTopPanel/CloseButton");

        ToClubScreen();
        Tap(NotInClub + "Club-Tabs/FriendsClubTab");
        // The friends tab lists Riverside Rovers, customer 2, as Friend2.
        Assert.Contains("Friend2/NameText: \"Riverside Rovers\"", Show(NotInClub + "SocialPanel"));

        Tap(NotInClub + "SocialPanel/FriendList/Friend2");
        // A friend's row opens a popup offering both the profile and a friendly.
        string popup = Show("GeneralCanvas/ClonedOptionsPopup");
        Assert.Contains("Container/View Profile [tap]", popup);
        Assert.Contains("Container/Friendly [tap]", popup);

        // The profile of the friend shows their club, stats and line-up, and offers to remove them.
        Tap("GeneralCanvas/ClonedOptionsPopup/Container/View Profile");
        string profile = Show("ModalCanvas/ModalContents/ModalContents0(Clone)");
        Assert.Contains("PlayerProfile-ClubNameText: \"Riverside Rovers\"", profile);
        // The profile shows Riverside's highest trophies and the first card of their line-up.
        Assert.Contains("PlayerProfile-HighestTrophiesText: \"1300\"", profile);
        Assert.Contains("TacticsPitchTemplate/Formation1/box0/PlayerCard(Clone)/CardTemplate-Name: \"Archer\"", profile);
        // Removing the friend takes each off the other's list, and the row leaves the friends tab.
        Tap("PlayerProfilePanel/PlayerProfile-FriendRemoveBtn");
        Assert.DoesNotContain(player.Game["friendsList"], f => (int)f["CustomerID"] == 2);
        Assert.DoesNotContain(server.Customer(2).Game["friendsList"], f => (int)f["CustomerID"] == player.CustomerID);
        Assert.DoesNotContain("Friend2", Show(NotInClub + "SocialPanel"));

    }

    [Fact]
    public void TheFriendPickerOpensADirectFriendlyAPushedRequestIsRejectedAndAnotherJoined()
    {
        Start(null, 2);
        Tap("ActivityModal/ClosePanel/CloseButton");
        // The friendlies button opens the friends list with a heading asking to choose a friend.
        Tap("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton");
        Assert.Contains("SocialHeading: " + Text("friendly-choose-friend"), Show(NotInClub + "SocialPanel"));
        Tap(NotInClub + "SocialPanel/FriendList/Friend2");
        Assert.Contains("FriendlyModal(Clone)/InfoText: " + Text("friendly-match"), Show("OverlayCanvas"));
        Tap("FriendlyModal(Clone)/BottomPanel/CancelButton");

        // A direct friendly request from Riverside, with no bet, for room room-2.
        As("seed-riverside", "postaction", "directFriendly", "requestedCid", player.CustomerID.ToString(), "betAmount", "0", "roomID", "room-2");
        Settle(_ => Active("GeneralCanvas/PopDownInvite"));
        Assert.Contains("PopDownInvite/PlayerName: \"Riverside Rovers\"", Show("GeneralCanvas"));
        Tap("GeneralCanvas/PopDownInvite/FriendlyMatchCancelButton");
        // Cancelling the toast resets the active request's customerID to 0 in the server data.
        Assert.Equal(0, (int)player.Game["activeDirectFriendlyRequest"]["customerID"]);
        Assert.DoesNotContain("PopDownInvite", Show("GeneralCanvas"));

        // Another request is joined from the toast: the friendly's match starts.
        As("seed-riverside", "postaction", "directFriendly", "requestedCid", player.CustomerID.ToString(), "betAmount", "0", "roomID", "room-3");
        Settle(_ => Active("GeneralCanvas/PopDownInvite"));
        // Tapped by hand with a second of waiting so the scene load is logged in the output.
        string join = GameHost.Run("tap GeneralCanvas/PopDownInvite/FriendlyMatchPlayButton") + GameHost.Run("wait 1");
        // Only this request's room is joined, not the one cancelled before.
        Assert.Single(join.Split('\n'), line => line.Contains("Loading scene Match"));
        // The player's client is in the second request's room.
        Assert.Equal("room-3", Photon.PhotonNetwork.CurrentRoom.Name);
        Assert.Contains("HomeName: \"Tester FC\"", Show("MatchCanvas/MatchHeader"));
    }

    // A friendly hosted from the club page goes to the club with the message typed.
    [Fact]
    public void AClubFriendlyIsHostedWithTheMessageTyped()
    {
        Start();
        JoinHarbourLights();
        Tap("ClubHeading/ClubHeading-Default/Club-FriendlyButton");
        GameHost.Run("type FriendlyModal(Clone)/BottomPanel/FriendlyModalMessage: Up for a game?");
        Tap("FriendlyModal(Clone)/BottomPanel/OKButton");
        // The friendly message is read from the club's newest message under the server's lock.
        lock (server.Sync) { Assert.Equal("Up for a game?", (string)server.Data["clans"][0]["messages"].Last["message"]); }
    }

    [Fact]
    public void AMessageShowsOnceByReplyAndPushAndARemovedOneGoes()
    {
        Start();
        JoinHarbourLights();
        // The text is set in the input field directly, and the send is tapped.
        GameObject.Find("Club-MessageBar/Club-MessageInput").GetComponent<UnityEngine.UI.InputField>().text = "Hello club";
        // Settle is given the tap's log and waits for a line saying the send is done.
        Settle(log => log.Contains("done sendClanMessage"), Tap("OverlayCanvas/ClubOverlay/Club-MessageBar/Club-SendButton"));
        string list = Show(Messages);
        // The message comes back both in the send's reply and by the push, yet the list holds it
        // once.
        Assert.Single(list.Split('\n'), line => line.EndsWith("MessageText: \"Hello club\""));

        // The server removes it, as from the club's data, so that fetching the club again (after a
        // heartbeat) doesn't bring it back.
        JToken sent = server.Data["clans"][0]["messages"].Last;
        int id = (int)sent["clanMessageID"];
        lock (server.Sync)
        {
            // Removed under the lock so the club's data no longer holds the message when the
            // client fetches it again.
            sent.Remove();
        }
        // The push names the removed message's id, and the client drops that message row.
        server.Push(player.CustomerID, "removeMessage", "{\"clanMessageID\": " + id + "}");
        Settle(_ => !Shows(Messages, "ClanMessage" + id));
        Assert.DoesNotContain("ClanMessage" + id, Show(Messages));
    }

    // Two pushes that reach the client together are both read, as sent in UTF-8: after the next
    // heartbeat's list of the club's messages the client has them and fetches the club no more.
    [Fact]
    public void TwoPushedMessagesThatReachTheClientTogetherBothShow()
    {
        Start();
        JoinHarbourLights();
        SocketConnection connection;
        // The player's connection is looked up under the list's lock.
        lock (server.Socket.Connections)
        {
            connection = server.Socket.Connections.Single(c => c.CustomerID == player.CustomerID);
        }
        // "Olé" is not ASCII, so its bytes in UTF-8 differ from its character count.
        JToken first = As("seed-riverside", "postaction", "sendclanmessage", "clanMessage", "Olé");
        JToken second = As("seed-riverside", "postaction", "sendclanmessage", "clanMessage", "Two");
        // No frame runs until the server has sent both: the client reads them together.
        for (DateTime end = DateTime.UtcNow.AddSeconds(20); connection.Unsent > 0 && DateTime.UtcNow < end; System.Threading.Thread.Sleep(20))
        {
        }
        // Ten seconds of game time cover a heartbeat.
        GameHost.Run("wait 10");
        Settle(_ => Shows(Messages, "\"Two\"") && Shows(Messages, "\"Olé\""));
        string list = Show(Messages);
        Assert.Contains("ClanMessage" + first["clanMessageID"] + "/MessageText: \"Olé\"", list);
        Assert.Contains("ClanMessage" + second["clanMessageID"] + "/MessageText: \"Two\"", list);
        lock (server.Sync)
        {
            // The account's SentActivities must hold exactly the two message ids, in order.
            Assert.Equal(new[] { (int)first["clanMessageID"], (int)second["clanMessageID"] }, player.SentActivities);
        }
    }

    [Fact]
    public void OnlyAnotherMembersOpenRequestForAnOwnedCardCanBeDonatedTo()
    {
        Start();
        JoinHarbourLights();
        // Northgate's request for card 1, which the new club owns too; each donation gives 5 XP.
        int progress = (int)server.Customer(3).Player(1)["levelProgress"];
        // ClanMessage2 is Northgate's open request for card 1.
        string card = Messages + "/ClanMessage2/DonateCardMessage/";
        // Six donations at 5 XP each fill the request: 30 of 30, and the donate button goes.
        for (int i = 0; i < 6; i++)
        {
            Tap(card + "DonateButton");
        }
        Settle(_ => Shows(card.TrimEnd('/'), "ProgressText: \"30 / 30\""));
        string request = Show(card.TrimEnd('/'));
        Assert.Contains("ProgressText: \"30 / 30\"", request);
        Assert.DoesNotContain("DonateButton", request);
        // The same 30 points reach Northgate's card on the server.
        Assert.Equal(progress + 30, (int)server.Customer(3).Player(1)["levelProgress"]);

        // The player's own request for card 1 is sent through the server as the player.
        As("Guest CLUBS", "postaction", "sendplayerrequest", "playerDataID", "1");
        int own = (int)server.Data["clans"][0]["messages"].Last["clanMessageID"];
        Settle(_ => Shows(Messages + "/ClanMessage" + own, "ProgressText"));
        string ownRequest = Show(Messages + "/ClanMessage" + own);
        // The player's own request shows its progress, 0 of 10, and offers no donate button.
        Assert.Contains("ProgressText: \"0 / 10\"", ownRequest);
        Assert.DoesNotContain("DonateButton", ownRequest);
    }

    [Fact]
    public void AKickedPlayerIsBackOutsideAnyClub()
    {
        Start();
        JoinHarbourLights();
        // Riverside removes the player through the server, and the client learns of it only from
        // the socket.
        As("seed-riverside", "postaction", "kickclanmember", "customerId", player.CustomerID.ToString());
        Settle(_ => !Shows(Clubs, "Club-InClubScreen"));
        string page = Show(Clubs);
        Assert.Contains(NotInClub + "ClubsPanel", page);
        Assert.DoesNotContain("Club-InClubScreen", page);
        // The server account has clanID 0 again.
        Assert.Equal(0, (int)player.Club["clanID"]);
    }
}
