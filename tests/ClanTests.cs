using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Clubs and friends from the program's start, against the stand-in server: J15 invites, J16 the
// club page, J17 friends and the options popup, J18 direct friendlies; then the rules they rest on.
[Collection("GameServer")]
public class ClanTests : IDisposable
{
    const string Clubs = "GameCanvas/ScreenScroller/ClubsScreen";
    const string NotInClub = Clubs + "/Club-NotInClubScreen/";
    const string Messages = Clubs + "/Club-InClubScreen/ScrollView/Viewport/Content";

    readonly GameServer server = new GameServer();
    readonly string prefsFile = Path.GetTempFileName();
    Account player;

    public ClanTests()
    {
        server.Start();
        AjaxRequest.serverUrl = "http://127.0.0.1:" + server.HttpPort + "/";
        File.Delete(prefsFile);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
    }

    public void Dispose()
    {
        GameHost.Run("quit");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        File.Delete(prefsFile);
        server.Stop();
    }

    // Starts the game as a player whose club has passed the tutorial and reached manager level 2,
    // outside any club; friends are the seeded customers' ids.
    void Start(params int[] friends)
    {
        player = server.NewAccount("Guest CLUBS", "Tester", JObject.Parse("{\"clubData\": {\"clubName\": \"Tester FC\", \"level\": 2, \"gamePoints\": 300,"
            + " \"tutorialWins\": 5, \"tutorialStage\": 3, \"tutorialComplete\": 1, \"changeNameCounter\": 1, \"freePackDate\": 1}}"));
        foreach (int friend in friends)
        {
            Account other = server.Customer(friend);
            ((JArray)player.Game["friendsList"]).Add(new JObject { ["CustomerID"] = friend, ["ClubName"] = other.Club["clubName"], ["GamePoints"] = other.Club["gamePoints"] });
        }
        GameHost.Reset(0.02f);
        PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", "Guest CLUBS");
        GameHost.Load(GameHost.FirstScene);
        GameHost.Run("wait 8");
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

    // Socket pushes come in real time: frames run while it passes.
    static string Settle(double seconds = 1)
    {
        string log = "";
        for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; System.Threading.Thread.Sleep(50))
        {
            log += GameHost.Run("wait 0.05");
        }
        return log;
    }

    static string Show(string path = "")
    {
        return GameHost.Run("show " + path);
    }

    static void Tap(string path)
    {
        GameHost.Run("tap " + path);
        Settle(0.5);
    }

    static string Text(string key)
    {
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
        As("Guest CLUBS", "postaction", "joinclan", "clanId", "1");
        Settle();
    }

    [Fact]
    public void J15AFriendRequestIsAcceptedAndAClubInviteJoinsTheClub()
    {
        Start();
        As("seed-harbour", "postaction", "friendrequest", "customerId", player.CustomerID.ToString());
        Settle();
        As("seed-riverside", "postaction", "inviteclanmember", "clanId", "1", "customerId", player.CustomerID.ToString());
        Settle();

        // The activity modal opens at the start, on the daily login; the news tab lists invites.
        Tap("ActivityModal/TabsPanel/NewsButton");
        string news = Show("ModalCanvas/ModalContents");
        Assert.Contains(Translation.GetText("friend-request").Replace("{Person From Name}", "Harbour Town"), news);
        Assert.Contains(Translation.GetText("clan-invite-message").Replace("{Friend Name}", "Riverside Rovers").Replace("{SoccerManager}", "Harbour Lights"), news);

        Tap("ActivityModal/BottomPanel/InfoScrollView/InfoPanel/friendRequestRowHitbox(Clone)/Heading/AcceptButton");
        Assert.Contains(player.Game["friendsList"], f => (int)f["CustomerID"] == 1);
        Assert.Contains(server.Customer(1).Game["friendsList"], f => (int)f["CustomerID"] == player.CustomerID);

        Tap("ActivityModal/BottomPanel/InfoScrollView/InfoPanel/ClanInviteRowPanelHitbox(Clone)/Heading/AcceptButton");
        Assert.Equal(1, (int)player.Club["clanID"]);
        Assert.Contains("ClanMessage1/MessageText: \"Welcome to Harbour Lights!\"", Show(Messages));
        Assert.Empty(player.Game["clanInviteData"]);
    }

    // The club modal is built only when GameObject.Find("LeaderboardClanModal") gives null
    // (ModalController.5.cs), and the engine stand-in's Find makes a blank object instead.
    [Fact]
    public void J16SearchJoinAMessagePushedAndLeave()
    {
        Start();
        ToClubScreen();
        Assert.Contains(NotInClub + "ClubsPanel/ClubList/Club1/NameText: \"Harbour Lights\"", Show(Clubs));

        Tap(NotInClub + "Club-Tabs/SearchClubTab");
        Tap(NotInClub + "SearchPanel/Search-Button");
        Assert.Contains("SearchResults/Club1/NameText: \"Harbour Lights\"", Show(NotInClub + "SearchPanel"));
        Tap(NotInClub + "SearchPanel/SearchResults/Club1");
        Tap("LeaderboardClanModal/BottomPanel/Clan-JoinLeaveClanBar/Clan-JoinButton");
        Assert.Equal(1, (int)player.Club["clanID"]);
        Assert.Contains("ClanMessage1/MessageText: \"Welcome to Harbour Lights!\"", Show(Messages));
        Tap("OverlayCanvas/ClubOverlay/TabsPanel/MembersTab");
        Assert.Contains("Member2/NameText: \"Riverside Rovers\"", Show(Clubs + "/Club-InClubScreen/MembersPanel"));

        Tap("OverlayCanvas/ClubOverlay/TabsPanel/ChatTab");
        JToken sent = As("seed-riverside", "postaction", "sendclanmessage", "clanMessage", "Good game");
        Settle();
        Assert.Contains("ClanMessage" + sent["clanMessageID"] + "/MessageText: \"Good game\"", Show(Messages));

        Tap("OverlayCanvas/ClubOverlay/ClubHeading/ClubHeading-Default/Club-InfoButton");
        Tap("LeaderboardClanModal/BottomPanel/Clan-JoinLeaveClanBar/Clan-LeaveClanButton");
        Assert.Equal(0, (int)player.Club["clanID"]);
        string page = Show(Clubs);
        Assert.Contains(NotInClub + "ClubsPanel/ClubList/Club1", page);
        Assert.DoesNotContain("Club-InClubScreen", page);
    }

    [Fact]
    public void J17FriendsAreaOptionsPopupProfileAndRemovingAFriend()
    {
        Start(2);
        ToClubScreen();
        Tap(NotInClub + "Club-Tabs/FriendsClubTab");
        Assert.Contains("Friend2/NameText: \"Riverside Rovers\"", Show(NotInClub + "SocialPanel"));

        Tap(NotInClub + "SocialPanel/FriendList/Friend2");
        string popup = Show("GeneralCanvas/ClonedOptionsPopup");
        Assert.Contains("Container/View Profile [tap]", popup);
        Assert.Contains("Container/Friendly [tap]", popup);

        // The profile of the friend offers to remove them.
        Tap("GeneralCanvas/ClonedOptionsPopup/Container/View Profile");
        Tap("PlayerProfilePanel/PlayerProfile-FriendRemoveBtn");
        Assert.DoesNotContain(player.Game["friendsList"], f => (int)f["CustomerID"] == 2);
        Assert.DoesNotContain(server.Customer(2).Game["friendsList"], f => (int)f["CustomerID"] == player.CustomerID);
        Assert.DoesNotContain("Friend2", Show(NotInClub + "SocialPanel"));
    }

    [Fact]
    public void J18TheFriendPickerOpensADirectFriendlyAndAPushedRequestIsRejected()
    {
        Start(2);
        Tap("ActivityModal/ClosePanel/CloseButton");
        Tap("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton");
        Assert.Contains("SocialHeading: " + Text("friendly-choose-friend"), Show(NotInClub + "SocialPanel"));
        Tap(NotInClub + "SocialPanel/FriendList/Friend2");
        Assert.Contains("FriendlyModal(Clone)/InfoText: " + Text("friendly-match"), Show("OverlayCanvas"));
        Tap("FriendlyModal(Clone)/BottomPanel/CancelButton");

        As("seed-riverside", "postaction", "directFriendly", "requestedCid", player.CustomerID.ToString(), "betAmount", "0", "roomID", "room-2");
        Settle();
        Assert.Contains("PopDownInvite/PlayerName: \"Riverside Rovers\"", Show("GeneralCanvas"));
        Tap("GeneralCanvas/PopDownInvite/FriendlyMatchCancelButton");
        Assert.Equal(0, (int)player.Game["activeDirectFriendlyRequest"]["customerID"]);
        Assert.DoesNotContain("PopDownInvite", Show("GeneralCanvas"));
    }

    [Fact]
    public void AMessageShowsOnceByReplyAndPushAndARemovedOneGoes()
    {
        Start();
        JoinHarbourLights();
        GameObject.Find("Club-MessageBar/Club-MessageInput").GetComponent<UnityEngine.UI.InputField>().text = "Hello club";
        Tap("OverlayCanvas/ClubOverlay/Club-MessageBar/Club-SendButton");
        string list = Show(Messages);
        Assert.Single(list.Split('\n'), line => line.EndsWith("MessageText: \"Hello club\""));

        int id = (int)server.Data["clans"][0]["messages"].Last["clanMessageID"];
        server.Push(player.CustomerID, "removeMessage", "{\"clanMessageID\": " + id + "}");
        Settle();
        Assert.DoesNotContain("ClanMessage" + id, Show(Messages));
    }

    [Fact]
    public void OnlyAnotherMembersOpenRequestForAnOwnedCardCanBeDonatedTo()
    {
        Start();
        JoinHarbourLights();
        // Northgate's request for card 1, which the new club owns too; each donation gives 5 XP.
        int progress = (int)server.Customer(3).Player(1)["levelProgress"];
        string card = Messages + "/ClanMessage2/DonateCardMessage/";
        for (int i = 0; i < 6; i++)
        {
            Tap(card + "DonateButton");
        }
        string request = Show(card.TrimEnd('/'));
        Assert.Contains("ProgressText: \"30 / 30\"", request);
        Assert.DoesNotContain("DonateButton", request);
        Assert.Equal(progress + 30, (int)server.Customer(3).Player(1)["levelProgress"]);

        As("Guest CLUBS", "postaction", "sendplayerrequest", "playerDataID", "1");
        Settle();
        int own = (int)server.Data["clans"][0]["messages"].Last["clanMessageID"];
        string ownRequest = Show(Messages + "/ClanMessage" + own);
        Assert.Contains("ProgressText: \"0 / 10\"", ownRequest);
        Assert.DoesNotContain("DonateButton", ownRequest);
    }

    [Fact]
    public void AKickedPlayerIsBackOutsideAnyClub()
    {
        Start();
        JoinHarbourLights();
        As("seed-riverside", "postaction", "kickclanmember", "customerId", player.CustomerID.ToString());
        Settle();
        string page = Show(Clubs);
        Assert.Contains(NotInClub + "ClubsPanel", page);
        Assert.DoesNotContain("Club-InClubScreen", page);
        Assert.Equal(0, (int)player.Club["clanID"]);
    }
}
