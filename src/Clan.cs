using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The club ("clan") page and the friends area, a component on the scene object "Clan". It draws
/// the club screen in its three states (locked below manager level 2, not in a club, in a club),
/// sends the club and friend requests to the server and applies the club and friend messages that
/// SocketClient receives.
/// </summary>
public class Clan : MonoBehaviour
{
    public enum OptionButtons { leftButton, rightButton }

    // ClanMessageData.messageType values; the server writes the same numbers.
    const int MessageText = 0, MessageJoin = 1, MessageLeave = 2, MessagePromote = 3, MessageDemote = 4,
        MessageKick = 5, MessageFriendly = 6, MessageRequest = 7, MessageFixture = 8;

    // A club holds at most 50 members; the club modal uses the same limit.
    const int MaxMembers = 50;

    /// <summary>
    /// Read by ScreenController to decide whether the club screen scrolls.
    /// </summary>
    public static bool inAClan;

    // Shared by the not-in-club and in-club states; each state parents them under its own screen.
    public GameObject searchPanel;
    public GameObject socialPanel;
    public GameObject clanMessagePrefab;
    public GameObject clanRowPrefab;
    public Sprite[] clanHomeKits;

    public int currentClanTab;
    // Set by SocketClient before a refresh that it starts itself, so the list does not jump to the
    // newest message.
    public bool disableBounce;
    // When set, the friends area is opened to pick the friend of a direct friendly.
    public bool viewFriendlyPickerIntent;

    // Country code -> the suffix of its "cn-" text key. 0 and 999 both stand for international.
    public Dictionary<int, string> clanCountries = new Dictionary<int, string>
    {
        { 0, "international" }, { 999, "international" },
        { 32, "argentina" }, { 76, "brazil" }, { 250, "france" }, { 276, "germany" }, { 380, "italy" },
        { 528, "netherlands" }, { 620, "portugal" }, { 643, "russia" }, { 724, "spain" },
        { 792, "turkey" }, { 826, "united-kingdom" }, { 840, "united-states" }
    };
    public string[] clanTypes = { "club-type-open", "club-type-invite-only", "club-type-closed" };
    public List<string> clanTrophies = new List<string> { "0", "200", "400", "800", "1200", "1600", "2000", "3000", "4000", "5000" };

    public int searchClanCountryCode;
    public int createClanCountry = 999;
    public int createClanBadge = 1;
    public int createClanKit;
    public int settingsClanType;
    public int settingsClanTrophies;
    public int settingsClanCountryCode;
    public int settingsClanbadge;
    public int settingsClankit;
    int createClanType;
    int createClanTrophies;
    int searchClanTrophies;

    // Customers the socket reported online, for the dots on member and friend rows.
    readonly HashSet<int> onlineCustomers = new HashSet<int>();
    GameManager gm;

    /// <summary>
    /// The countries offered in the country lists, without the international codes.
    /// </summary>
    public IEnumerable<int> countryCodes
    {
        get { return clanCountries.Keys.Where(code => code != 0 && code != 999); }
    }

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Transform clubsScreen = GameObject.Find("ClubsScreen").transform;
        searchPanel = clubsScreen.Find("SearchPanel").gameObject;
        socialPanel = clubsScreen.Find("SocialPanel").gameObject;
        searchPanel.SetActive(false);
        socialPanel.SetActive(false);
    }

    #region Club page

    /// <summary>
    /// Asks the server for the player's club, its members and messages, then redraws the club page.
    /// </summary>
    public void GetUsersClanData()
    {
        Post("getclandata", new Dictionary<string, string>(), GetUsersClanDataCallback);
    }

    void GetUsersClanDataCallback(UnityWebRequest response)
    {
        if (Refused(response)) return;
        ApplyClanData(response.downloadHandler.text);
        gm.DrawClanPage();
        if (!disableBounce && inAClan && Screens().currentScreen == 1)
        {
            // Brings the newest message, at the bottom of the list, into view.
            Transform rig = Camera.main.transform.parent;
            rig.localPosition = new Vector3(rig.localPosition.x, -Screens().clubMaxY * Screens().worldToPixelRatio, rig.localPosition.z);
        }
        disableBounce = false;
    }

    /// <summary>
    /// The locked screen's tabs: 5 shows what unlocks the club, 4 the friends area.
    /// </summary>
    public void LockedClanTabs(int tab)
    {
        currentClanTab = tab;
        Transform screen = ClubsScreen().Find("Club-CantJoinScreen");
        SetTabSprites(screen.Find("Club-Tabs"), new[] { "ClubsLockedTab", "FriendsClubTab" }, tab == 5 ? 0 : 1);
        screen.Find("ClubsLockedScreen").gameObject.SetActive(tab == 5);
        searchPanel.SetActive(false);
        DrawSocialPage(screen.gameObject);
    }

    public void SetupNotInClanScreens()
    {
        // A player who has just left a club starts again on the clubs list.
        int tab = !inAClan && (currentClanTab == 1 || currentClanTab == 2 || currentClanTab == 4) ? currentClanTab : 0;
        inAClan = false;
        Transform tabs = ClubsScreen().Find("Club-NotInClubScreen/Club-Tabs");
        SetText(tabs.Find("ClubsTab"), "string-clubs");
        SetText(tabs.Find("CreateClubTab"), "club-create");
        SetText(tabs.Find("SearchClubTab"), "club-search");
        SetText(tabs.Find("FriendsClubTab"), "string-friends");
        SetupSearchPanel();
        SetupCreatePanel();
        SwitchNotInClanTabs(tab);
    }

    /// <summary>
    /// The tabs outside a club: 0 clubs to join, 1 create a club, 2 search, 4 friends.
    /// </summary>
    public void SwitchNotInClanTabs(int tab)
    {
        currentClanTab = tab;
        Transform screen = ClubsScreen().Find("Club-NotInClubScreen");
        SetTabSprites(screen.Find("Club-Tabs"), new[] { "ClubsTab", "CreateClubTab", "SearchClubTab", "", "FriendsClubTab" }, tab);
        screen.Find("ClubsPanel").gameObject.SetActive(tab == 0);
        screen.Find("CreatePanel").gameObject.SetActive(tab == 1);
        ShowPanel(searchPanel, screen, tab == 2);
        DrawSocialPage(screen.gameObject);
        if (tab == 0)
        {
            // With no name, country or trophy filter the server lists the clubs open to join.
            SearchClans(string.Empty, 0, 0, screen.Find("ClubsPanel/ClubList"));
        }
    }

    public void SetupInClanScreens()
    {
        // A player who has just joined starts on the messages.
        int tab = inAClan && currentClanTab <= 4 ? currentClanTab : 0;
        inAClan = true;
        ClanData clanData = gm.gameData.clanData;
        Transform overlay = ClubOverlay();

        string[] tabNames = { "ChatTab", "MembersTab", "SearchTab", "LeaguePackTab", "FriendsTab" };
        string[] tabTexts = { "club-chat", "members", "club-search", "string-pack", "string-friends" };
        for (int i = 0; i < tabNames.Length; i++)
        {
            int tabIndex = i;
            Transform tabButton = overlay.Find("TabsPanel/" + tabNames[i]);
            SetText(tabButton, tabTexts[i]);
            SetButton(tabButton, () => { ChangeClanTab(tabIndex); });
        }

        Transform heading = overlay.Find("ClubHeading/ClubHeading-Default");
        heading.Find("Club-NameText").GetComponent<Text>().text = clanData.clanName;
        SetButton(heading.Find("Club-InfoButton"), () => { ModalController.Instance().ShowClanLeaderboardModal(gm.gameData.clanData.clanID); });
        gm.clanPageFriendlyButton = heading.Find("Club-FriendlyButton").gameObject;
        SetText(gm.clanPageFriendlyButton.transform, "friendly-match");
        SetButton(gm.clanPageFriendlyButton.transform, () => { ModalController.Instance().ShowFriendlyModal(false, 0); });

        Transform messageBar = overlay.Find("Club-MessageBar");
        SetButton(messageBar.Find("Club-SendButton"), SendClanMessage);
        SetButton(messageBar.Find("Club-DonateButton"), () => { ModalController.Instance().showRequestPlayersModal(); });

        SetupSearchPanel();
        DrawMessages();
        DrawMembers();
        ChangeClanTab(tab);
    }

    /// <summary>
    /// The tabs inside a club: 0 messages, 1 members, 2 search, 3 league pack, 4 friends.
    /// </summary>
    public void ChangeClanTab(int tab)
    {
        currentClanTab = tab;
        Transform screen = ClubsScreen().Find("Club-InClubScreen");
        Transform overlay = ClubOverlay();
        SetTabSprites(overlay.Find("TabsPanel"), new[] { "ChatTab", "MembersTab", "SearchTab", "LeaguePackTab", "FriendsTab" }, tab);
        // Only the search and friends panels take the list's place (ScreenController.CheckForScrollableClanScreen).
        screen.Find("ScrollView").gameObject.SetActive(tab != 2 && tab != 4);
        overlay.Find("Club-MessageBar").gameObject.SetActive(tab == 0);
        screen.Find("MembersPanel").gameObject.SetActive(tab == 1);
        ShowPanel(searchPanel, screen, tab == 2);
        DrawSocialPage(screen.gameObject);
        if (tab == 3)
        {
            // GameManager's league pack countdown shows its panels while this tab is current.
            DrawClanLeaguePack(overlay.gameObject, -1);
        }
        else
        {
            gm.leaguePackPanelCollect.SetActive(false);
            gm.leaguePackPanelOpen.SetActive(false);
            gm.leaguePackPanelCountdown.SetActive(false);
        }
    }

    /// <summary>
    /// Lays the message cards out top to bottom, oldest first, and gives ScreenController the
    /// height it may scroll. Entering the club screen also clears the club's message badge.
    /// </summary>
    public void CalculateClubScreenHeight(bool enteringClubScreen)
    {
        Transform scrollView = ClubsScreen().Find("Club-InClubScreen/ScrollView");
        RectTransform content = scrollView.Find("Viewport/Content").GetComponent<RectTransform>();
        float height = 0;
        foreach (Transform card in content)
        {
            if (!card.gameObject.activeSelf) continue;
            RectTransform cardRect = card.GetComponent<RectTransform>();
            cardRect.anchoredPosition = new Vector2(cardRect.anchoredPosition.x, -height);
            height += cardRect.sizeDelta.y;
        }
        content.sizeDelta = new Vector2(content.sizeDelta.x, height);
        Screens().clubMaxY = Mathf.Max(0, height - scrollView.GetComponent<RectTransform>().sizeDelta.y);

        if (enteringClubScreen && inAClan)
        {
            gm.UpdateClanMessageNotificationBlob(gm.clanMsgBlobRequestState, 0);
        }
    }

    /// <summary>
    /// Draws the league pack progress of goals against the pack tiers. goals -1 takes the club's
    /// own total.
    /// </summary>
    public void DrawClanLeaguePack(GameObject panel, int goals)
    {
        if (goals == -1)
        {
            goals = gm.gameData.clanData.goalCountTotal;
        }
        int[] tiers = gm.configData.configLeaguePackData.totalLevel;
        int tiersReached = tiers.Count(tier => goals >= tier);
        // Past the last tier the bar stays full against the last one.
        int target = tiers[Math.Min(tiersReached, tiers.Length - 1)];
        Transform collect = panel.transform.Find("LeaguePackPanelCollect");
        collect.Find("LeaguePackTotalGoals").GetComponent<Text>().text = Translation.GetText("string-total-goals") + ": " + goals;
        collect.Find("LeaguePackProgressText").GetComponent<Text>().text = goals + " / " + target;
        collect.Find("LeaguePackProgressBar").GetComponent<Image>().fillAmount = Mathf.Min(1f, (float)goals / target);
        collect.Find("LeaguePackTierText").GetComponent<Text>().text = tiersReached + " / " + tiers.Length;
    }

    #endregion

    #region Search, create, join and leave

    void SetupSearchPanel()
    {
        Transform panel = searchPanel.transform;
        InputField nameInput = panel.Find("Search-NameInput").GetComponent<InputField>();
        Text trophiesText = panel.Find("Search-TrophiesSelected").GetComponentInChildren<Text>();
        trophiesText.text = clanTrophies[searchClanTrophies];
        panel.Find("Search-LocationBar").GetComponentInChildren<Text>().text = searchClanCountryCode == 0 ? Translation.GetText("any") : CountryName(searchClanCountryCode);
        SetButton(panel.Find("Search-LocationBar"), () => { ModalController.Instance().ShowClanCountriesModal(true, false, false); });
        SetButton(panel.Find("Search-TrophiesButtonLeft"), () => { trophiesText.text = CycleClanTrophies(OptionButtons.leftButton, false, true); });
        SetButton(panel.Find("Search-TrophiesButtonRight"), () => { trophiesText.text = CycleClanTrophies(OptionButtons.rightButton, false, true); });
        SetText(panel.Find("Search-Button"), "club-search");
        SetButton(panel.Find("Search-Button"), () =>
        {
            SearchClans(nameInput.text, searchClanCountryCode, int.Parse(clanTrophies[searchClanTrophies]), panel.Find("SearchResults"));
        });
    }

    void SearchClans(string clanName, int countryCode, int minTrophies, Transform list)
    {
        var data = new Dictionary<string, string>
        {
            { "clanName", clanName },
            { "countryCode", countryCode.ToString() },
            { "requiredTrophies", minTrophies.ToString() }
        };
        Post("searchclans", data, response => DrawClubList(response, list));
    }

    /// <summary>
    /// One row per club found; a tap opens the club modal, which offers to join.
    /// </summary>
    void DrawClubList(UnityWebRequest response, Transform list)
    {
        if (Refused(response)) return;
        ClearRows(list);
        JSONNode clans = JSON.Parse(response.downloadHandler.text)["Clans"];
        for (int i = 0; i < clans.Count; i++)
        {
            int clanID = clans[i]["ClanID"].AsInt;
            Transform row = NewRow(list, "Club" + clanID);
            row.Find("NameText").GetComponent<Text>().text = clans[i]["ClanName"];
            row.Find("MembersText").GetComponent<Text>().text = clans[i]["NumMembers"].AsInt + " / " + MaxMembers;
            row.Find("PointsText").GetComponent<Text>().text = Util.NumberFormatter(clans[i]["ClanPoints"].AsInt);
            GameObject.Find("MenuGlobals").GetComponent<ClanImageController>().LoadClanBadge(clans[i]["ClanBadgeID"].AsInt, row.Find("BadgeImage"));
            SetButton(row, () => { ModalController.Instance().ShowClanLeaderboardModal(clanID); });
        }
        GameObject noResults = list.parent.Find("NoResultsText").gameObject;
        noResults.SetActive(clans.Count == 0);
        noResults.GetComponent<Text>().text = Translation.GetText("no-clubs-found");
    }

    void SetupCreatePanel()
    {
        Transform panel = ClubsScreen().Find("Club-NotInClubScreen/CreatePanel");
        InputField nameInput = panel.Find("Club-NameInput").GetComponent<InputField>();
        InputField descriptionInput = panel.Find("Club-DescriptionInput").GetComponent<InputField>();
        Text typeText = panel.Find("Club-TypeSelected").GetComponentInChildren<Text>();
        Text trophiesText = panel.Find("Club-TrophiesSelected").GetComponentInChildren<Text>();
        typeText.text = Translation.GetText(clanTypes[createClanType]);
        trophiesText.text = clanTrophies[createClanTrophies];
        panel.Find("Club-LocationSelected").GetComponentInChildren<Text>().text = CountryName(createClanCountry);
        GameObject.Find("MenuGlobals").GetComponent<ClanImageController>().LoadClanBadge(createClanBadge, panel.Find("Club-BadgeImage"));
        panel.Find("Club-HomeShirtImage").GetComponent<Image>().sprite = clanHomeKits[createClanKit];

        SetButton(panel.Find("Club-BadgeImage"), () => { ModalController.Instance().ShowClanBadgeModal(true); });
        SetButton(panel.Find("Club-HomeShirtImage"), () => { ModalController.Instance().ShowClanHomeKitModal(true); });
        SetButton(panel.Find("Club-LocationBrowseButton"), () => { ModalController.Instance().ShowClanCountriesModal(false, true, true); });
        SetButton(panel.Find("Club-TypeButtonLeft"), () => { typeText.text = CycleClanType(OptionButtons.leftButton, true); });
        SetButton(panel.Find("Club-TypeButtonRight"), () => { typeText.text = CycleClanType(OptionButtons.rightButton, true); });
        SetButton(panel.Find("Club-TrophiesButtonLeft"), () => { trophiesText.text = CycleClanTrophies(OptionButtons.leftButton, true, false); });
        SetButton(panel.Find("Club-TrophiesButtonRight"), () => { trophiesText.text = CycleClanTrophies(OptionButtons.rightButton, true, false); });
        SetText(panel.Find("Club-CreateButton"), "club-create");
        SetButton(panel.Find("Club-CreateButton"), () =>
        {
            var data = new Dictionary<string, string>
            {
                { "clanName", nameInput.text },
                { "description", descriptionInput.text },
                { "clanType", createClanType.ToString() },
                { "requiredTrophies", clanTrophies[createClanTrophies] },
                { "countryCode", createClanCountry.ToString() },
                { "badgeID", createClanBadge.ToString() },
                { "homeKitID", createClanKit.ToString() }
            };
            gm.DrawLoadingActionScreen();
            Post("createclan", data, EnteredClanCallback);
        });
    }

    /// <summary>
    /// Steps the club type of the create form or of the settings, wrapping round, and returns its
    /// label.
    /// </summary>
    public string CycleClanType(OptionButtons button, bool create)
    {
        int type = Cycle(create ? createClanType : settingsClanType, clanTypes.Length, button);
        if (create) createClanType = type; else settingsClanType = type;
        return Translation.GetText(clanTypes[type]);
    }

    /// <summary>
    /// Steps the required trophies of the search, the create form or the settings through
    /// clanTrophies, wrapping round, and returns the amount shown.
    /// </summary>
    public string CycleClanTrophies(OptionButtons button, bool create, bool search)
    {
        int index;
        if (search)
        {
            index = searchClanTrophies = Cycle(searchClanTrophies, clanTrophies.Count, button);
        }
        else if (create)
        {
            index = createClanTrophies = Cycle(createClanTrophies, clanTrophies.Count, button);
        }
        else
        {
            index = settingsClanTrophies = Cycle(settingsClanTrophies, clanTrophies.Count, button);
        }
        return clanTrophies[index];
    }

    /// <summary>
    /// Only an open club can be joined directly, and only with its required trophies.
    /// </summary>
    public bool CheckClanConditionsMet(int requiredTrophies, int clanType)
    {
        return clanType == 0 && gm.gameData.clubData.gamePoints >= requiredTrophies;
    }

    public void JoinClan(int clanID)
    {
        gm.DrawLoadingActionScreen();
        Post("joinclan", new Dictionary<string, string> { { "clanId", clanID.ToString() } }, EnteredClanCallback);
    }

    public void AcceptClanInvite(int clanID)
    {
        var invites = new List<ClanInviteData>(gm.gameData.clanInviteData);
        invites.RemoveAll(invite => invite.ClanID == clanID);
        gm.gameData.clanInviteData = invites.ToArray();
        gm.DrawLoadingActionScreen();
        Post("acceptclaninvite", new Dictionary<string, string> { { "clanId", clanID.ToString() } }, EnteredClanCallback);
    }

    public void RejectClanInvite(int clanID)
    {
        Post("rejectclaninvite", new Dictionary<string, string> { { "clanId", clanID.ToString() } }, ShowRefusal);
    }

    /// <summary>
    /// The reply to creating, joining or accepting an invite is the club the player is now in.
    /// </summary>
    void EnteredClanCallback(UnityWebRequest response)
    {
        gm.RemoveLoadingActionScreen();
        if (Refused(response)) return;
        ModalController.Instance().closeAllModals();
        ApplyClanData(response.downloadHandler.text);
        gm.DrawClanPage();
    }

    public void LeaveClan()
    {
        gm.DrawLoadingActionScreen();
        Post("leaveclan", new Dictionary<string, string>(), response =>
        {
            gm.RemoveLoadingActionScreen();
            if (!Refused(response)) LeftClan();
        });
    }

    void LeftClan()
    {
        gm.gameData.clanData = new ClanData();
        gm.gameData.clubData.clanID = 0;
        gm.gameData.clubData.clanRoleID = 0;
        ModalController.Instance().closeAllModals();
        gm.DrawClanPage();
    }

    /// <summary>
    /// Saves the settings that the settings modal cycled, with the description typed there.
    /// </summary>
    public void ChangeClanSettings(string description)
    {
        var data = new Dictionary<string, string>
        {
            { "description", description },
            { "clanType", settingsClanType.ToString() },
            { "requiredTrophies", clanTrophies[settingsClanTrophies] },
            { "countryCode", settingsClanCountryCode.ToString() },
            { "badgeID", settingsClanbadge.ToString() },
            { "homeKitID", settingsClankit.ToString() }
        };
        Post("changeclansettings", data, response =>
        {
            if (Refused(response)) return;
            ApplyClanData(response.downloadHandler.text);
            gm.DrawClanPage();
        });
    }

    /// <summary>
    /// Takes the club out of a reply: its data, messages and members, and the player's role.
    /// </summary>
    void ApplyClanData(string json)
    {
        ClanData clanData = JsonUtility.FromJson<GameData>(json).clanData;
        gm.gameData.clanData = clanData ?? new ClanData();
        gm.gameData.clubData.clanID = gm.gameData.clanData.clanID;
        gm.gameData.clubData.clanRoleID = JSON.Parse(json)["clanRoleID"].AsInt;
    }

    #endregion

    #region Members

    void DrawMembers()
    {
        Transform list = ClubsScreen().Find("Club-InClubScreen/MembersPanel/MemberList");
        ClearRows(list);
        // The server sends the members ordered by trophies.
        foreach (ClanMemberData member in gm.gameData.clanData.clanMembers)
        {
            int customerID = member.customerID;
            Transform row = NewRow(list, "Member" + customerID);
            row.Find("NameText").GetComponent<Text>().text = member.clubName;
            row.Find("PointsText").GetComponent<Text>().text = Util.NumberFormatter(member.gamePoints);
            row.Find("RoleText").GetComponent<Text>().text = Translation.GetText(member.roleID == 2 ? "manager" : member.roleID == 1 ? "assistant-manager" : "coach");
            row.Find("OnlineImage").gameObject.SetActive(onlineCustomers.Contains(customerID));
            SetButton(row, () => { OptionsPopup.ShowConnectedUserPopup(row.gameObject, customerID); });
        }
        list.parent.Find("MembersCountText").GetComponent<Text>().text = Translation.GetText("members") + ": " + gm.gameData.clanData.clanMembers.Length + " / " + MaxMembers;
    }

    public void KickClanMember(int customerID, string clubName)
    {
        Post("kickclanmember", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, ShowRefusal);
    }

    public void PromoteClanMember(int customerID, int clanRoleID, string clubName)
    {
        Post("promoteclanmember", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, ShowRefusal);
    }

    public void DemoteClanMember(int customerID, int clanRoleID, string clubName)
    {
        Post("demoteclanmember", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, ShowRefusal);
    }

    public void InviteClanMember(int clanID, int customerID)
    {
        var data = new Dictionary<string, string> { { "clanId", clanID.ToString() }, { "customerId", customerID.ToString() } };
        Post("inviteclanmember", data, response =>
        {
            if (!Refused(response)) gm.ShowToast(Translation.GetText("club-invite-sent"), true);
        });
    }

    #endregion

    #region Messages

    void SendClanMessage()
    {
        InputField input = ClubOverlay().Find("Club-MessageBar/Club-MessageInput").GetComponent<InputField>();
        if (input.text.Trim() == string.Empty) return;
        Post("sendclanmessage", new Dictionary<string, string> { { "clanMessage", input.text } }, response =>
        {
            if (Refused(response)) return;
            input.text = string.Empty;
            AddMessage(JsonUtility.FromJson<ClanMessageData>(response.downloadHandler.text));
        });
    }

    /// <summary>
    /// Sends a request for XP for one of the player's cards; the club's members can donate to it.
    /// </summary>
    public void sendPlayerRequestMessage(string playerDataID)
    {
        Post("sendplayerrequest", new Dictionary<string, string> { { "playerDataID", playerDataID } }, response =>
        {
            if (Refused(response)) return;
            ModalController.Instance().closeAllModals();
            gm.updatePlayerRequestTimer(JsonUtility.FromJson<PackSlotDataDownload>(response.downloadHandler.text));
        });
    }

    void SendPlayerDonation(int clanMessageID)
    {
        Post("sendplayerdonation", new Dictionary<string, string> { { "clanMessageID", clanMessageID.ToString() } }, ShowRefusal);
    }

    /// <summary>
    /// Hosts a friendly for the club's members: the heading shows that the player waits for an
    /// opponent, and the room the match side opened goes to the club as a card to join.
    /// </summary>
    public void HostFriendlyGame(int arenaLevel, string message, int betAmount)
    {
        gm.clanPageHeadingDefault.SetActive(false);
        gm.clanPageHostingFriendly.SetActive(true);
        GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().HostFriendlyGame(arenaLevel, message, betAmount, FriendlyGameType.Clan, 0);
        var data = new Dictionary<string, string>
        {
            { "clanMessage", message },
            { "betAmount", betAmount.ToString() },
            { "roomID", Photon.PhotonNetwork.CurrentRoom.Name }
        };
        Post("createfriendlymessage", data, ShowRefusal);
    }

    /// <summary>
    /// Redraws the donation cards of one player (of all with 0), for instance after the player got
    /// a card they can now donate. A positive xpMax also sets the request's XP.
    /// </summary>
    public void updateDonationMessageXP(int playerDataID, int xpSent = 0, int xpMax = 0)
    {
        foreach (ClanMessageData message in gm.gameData.clanData.clanMessages)
        {
            if (message.messageType != MessageRequest || (playerDataID != 0 && message.playerDataID != playerDataID)) continue;
            if (xpMax > 0)
            {
                message.xpSent = xpSent;
                message.xpMax = xpMax;
            }
            Transform card = MessageCard(message.clanMessageID);
            if (card != null) DrawDonateCard(card, message);
        }
    }

    void DrawMessages()
    {
        ClearRows(MessageList());
        foreach (ClanMessageData message in gm.gameData.clanData.clanMessages)
        {
            DrawMessage(message);
        }
        CalculateClubScreenHeight(false);
    }

    void DrawMessage(ClanMessageData message)
    {
        Transform card = MessageCard(message.clanMessageID);
        if (card == null)
        {
            card = Instantiate(clanMessagePrefab, MessageList(), false).transform;
            card.name = "ClanMessage" + message.clanMessageID;
        }
        card.Find("NameText").GetComponent<Text>().text = message.clubName;
        card.Find("DateText").GetComponent<Text>().text = Util.GetDate(message.messageDate);
        string text = message.message ?? string.Empty;
        switch (message.messageType)
        {
            case MessageJoin: text = Translation.GetText("club-member-joined"); break;
            case MessageLeave: text = Translation.GetText("club-member-left"); break;
            case MessagePromote: text = Translation.GetText("club-member-promoted"); break;
            case MessageDemote: text = Translation.GetText("club-member-demoted"); break;
            case MessageKick: text = Translation.GetText("club-member-kicked"); break;
            case MessageRequest: text = Translation.GetText("requests-player").Replace("{Player}", gm.getPlayerName(message.playerDataID, string.Empty)); break;
        }
        card.Find("MessageText").GetComponent<Text>().text = text.Replace("{Name}", message.clubName).Replace("{Target}", message.targetClubName);

        GameObject friendlyButton = card.Find("FriendlyButton").gameObject;
        friendlyButton.SetActive(message.messageType == MessageFriendly && message.customerID != MyCustomerID());
        if (friendlyButton.activeSelf)
        {
            SetText(friendlyButton.transform, "fixture-join");
            SetButton(friendlyButton.transform, () =>
            {
                GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().JoinFriendlyGame(message.clubID, message.roomID, message.betAmount);
            });
        }

        GameObject watchButton = card.Find("WatchButton").gameObject;
        watchButton.SetActive(message.messageType == MessageFixture);
        card.Find("ViewsText").gameObject.SetActive(message.messageType == MessageFixture);
        if (watchButton.activeSelf)
        {
            card.Find("ViewsText").GetComponent<Text>().text = message.views.ToString();
            SetText(watchButton.transform, "fixture-watch");
            SetButton(watchButton.transform, () =>
            {
                Post("replayviewed", new Dictionary<string, string> { { "clanMessageID", message.clanMessageID.ToString() } }, ShowRefusal);
                GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().PlayReplay(long.Parse(message.fixtureID), message.roomID);
            });
        }

        DrawDonateCard(card, message);
    }

    /// <summary>
    /// Every card carries the donation part; it shows on requests only.
    /// </summary>
    void DrawDonateCard(Transform card, ClanMessageData message)
    {
        Transform donateCard = card.Find("DonateCardMessage");
        donateCard.gameObject.SetActive(message.messageType == MessageRequest);
        DonateCardData data = donateCard.GetComponent<DonateCardData>();
        if (data == null)
        {
            data = donateCard.gameObject.AddComponent<DonateCardData>();
        }
        data.clanMessageID = message.clanMessageID;
        data.playerDataID = message.playerDataID;
        data.canDonate = message.messageType == MessageRequest && message.customerID != MyCustomerID() && message.xpSent < message.xpMax
            && Array.IndexOf(gm.gameData.playerDataIDs, message.playerDataID) >= 0;
        donateCard.Find("ProgressText").GetComponent<Text>().text = message.xpSent + " / " + message.xpMax;
        Transform donateButton = donateCard.Find("DonateButton");
        donateButton.gameObject.SetActive(data.canDonate);
        SetText(donateButton, "donation-donate");
        SetButton(donateButton, () => { SendPlayerDonation(message.clanMessageID); });
    }

    /// <summary>
    /// Adds a message to the club's list, or replaces the one with its id. A message that arrives
    /// while the club screen is not shown raises the club's badge.
    /// </summary>
    void AddMessage(ClanMessageData message)
    {
        List<ClanMessageData> messages = gm.gameData.clanData.clanMessages;
        int index = messages.FindIndex(m => m.clanMessageID == message.clanMessageID);
        if (index >= 0)
        {
            messages[index] = message;
        }
        else
        {
            messages.Add(message);
            if (Screens().currentScreen != 1 && message.customerID != MyCustomerID())
            {
                gm.gameData.clubData.messagesSinceLastLogin += 1;
                gm.UpdateClanMessageNotificationBlob(gm.clanMsgBlobRequestState, gm.gameData.clubData.messagesSinceLastLogin);
            }
        }
        if (!inAClan) return;
        DrawMessage(message);
        CalculateClubScreenHeight(false);
    }

    void RemoveMessages(Predicate<ClanMessageData> match)
    {
        foreach (ClanMessageData message in gm.gameData.clanData.clanMessages.FindAll(match))
        {
            Transform card = MessageCard(message.clanMessageID);
            if (card != null) DestroyRow(card);
        }
        gm.gameData.clanData.clanMessages.RemoveAll(match);
        CalculateClubScreenHeight(false);
    }

    #endregion

    #region Socket pushes

    /// <summary>
    /// A new message of the club; a promotion or demotion also changes the member's role.
    /// </summary>
    public void PushedClanMessageHandler(string dataPush, bool roleChanged = false)
    {
        ClanMessageData message = JsonUtility.FromJson<ClanMessageData>(dataPush);
        if (roleChanged)
        {
            foreach (ClanMemberData member in gm.gameData.clanData.clanMembers.Where(m => m.customerID == message.targetCustomerID))
            {
                member.roleID = message.roleID;
            }
            if (message.targetCustomerID == MyCustomerID())
            {
                gm.gameData.clubData.clanRoleID = message.roleID;
            }
            if (inAClan) DrawMembers();
        }
        AddMessage(message);
    }

    /// <summary>
    /// Someone joined the club, the player included (stateCustomer); the club is fetched again for
    /// its members.
    /// </summary>
    public void JoinClanDataHandler(string dataPush, bool stateCustomer, bool fromInvite = false)
    {
        disableBounce = !stateCustomer;
        GetUsersClanData();
    }

    public void LeaveClanDataHandler(string dataPush, bool stateCustomer)
    {
        ClanMessageData message = JsonUtility.FromJson<ClanMessageData>(dataPush);
        if (stateCustomer)
        {
            if (inAClan) LeftClan();
            return;
        }
        RemoveMember(message.customerID);
        AddMessage(message);
    }

    public void PushedClanKickMessageUpdatedHandler(string dataPush)
    {
        ClanMessageData message = JsonUtility.FromJson<ClanMessageData>(dataPush);
        if (message.targetCustomerID == MyCustomerID())
        {
            LeftClan();
            gm.ShowToast(Translation.GetText("club-you-were-kicked"));
            return;
        }
        RemoveMember(message.targetCustomerID);
        AddMessage(message);
    }

    /// <summary>
    /// A host stopped waiting for an opponent: their friendly cards go.
    /// </summary>
    public void PushedClanFriendlyMessageDeletedHandler(string dataPush)
    {
        int customerID = JSON.Parse(dataPush)["customerID"].AsInt;
        RemoveMessages(m => m.messageType == MessageFriendly && m.customerID == customerID);
        if (customerID == MyCustomerID())
        {
            gm.clanPageHostingFriendly.SetActive(false);
            gm.clanPageHeadingDefault.SetActive(true);
        }
    }

    /// <summary>
    /// A friendly started or ended: the earlier card of the same room goes before the new one is
    /// added.
    /// </summary>
    public void DeleteFriendlyMessageHandler(string dataPush)
    {
        ClanMessageData message = JsonUtility.FromJson<ClanMessageData>(dataPush);
        RemoveMessages(m => m.roomID == message.roomID && m.clanMessageID != message.clanMessageID);
    }

    public void DestroyMessageObject(string dataPush)
    {
        int clanMessageID = JSON.Parse(dataPush)["clanMessageID"].AsInt;
        RemoveMessages(m => m.clanMessageID == clanMessageID);
    }

    public void ShareFixtureMessageHandler(string dataPush, bool stateCustomer)
    {
        AddMessage(JsonUtility.FromJson<ClanMessageData>(dataPush));
    }

    public void SendPlayerRequestDataHandler(string dataPush, bool stateCustomer)
    {
        AddMessage(JsonUtility.FromJson<ClanMessageData>(dataPush));
    }

    /// <summary>
    /// A donation reached a request: its card shows the new XP; the donor gets a toast.
    /// </summary>
    public void sendPlayerDonationCallBack(string dataPush, bool stateCustomer)
    {
        ClanMessageData message = JsonUtility.FromJson<ClanMessageData>(dataPush);
        AddMessage(message);
        if (stateCustomer)
        {
            gm.ShowTopToast(Translation.GetText("donation-sent"), "donation");
        }
    }

    public void FixtureViewedCallback(string dataPush)
    {
        JSONNode data = JSON.Parse(dataPush);
        ClanMessageData message = gm.gameData.clanData.clanMessages.Find(m => m.clanMessageID == data["clanMessageID"].AsInt);
        if (message == null) return;
        message.views = data["views"].AsInt;
        if (inAClan) DrawMessage(message);
    }

    /// <summary>
    /// With stateCustomer, the answer to the player's own online state or friend list: the friends
    /// and members online now. Otherwise one of them came online or went offline.
    /// </summary>
    public void OnlineCustomersInClanHandler(string dataPush, bool stateCustomer)
    {
        JSONNode data = JSON.Parse(dataPush);
        if (stateCustomer)
        {
            onlineCustomers.Clear();
            for (int i = 0; i < data["OnlineCustomers"].Count; i++)
            {
                onlineCustomers.Add(data["OnlineCustomers"][i].AsInt);
            }
        }
        else if (data["Status"].AsInt == 1)
        {
            onlineCustomers.Add(data["CustomerID"].AsInt);
        }
        else
        {
            onlineCustomers.Remove(data["CustomerID"].AsInt);
        }
        if (inAClan) DrawMembers();
        if (socialPanel.activeSelf) DrawSocialPage(socialPanel.transform.parent.gameObject);
    }

    public void ClanInviteDataHandler(string dataPush)
    {
        ClanInviteData invite = JsonUtility.FromJson<ClanInviteData>(dataPush);
        var invites = new List<ClanInviteData>(gm.gameData.clanInviteData);
        invites.RemoveAll(i => i.ClanID == invite.ClanID);
        invites.Add(invite);
        gm.gameData.clanInviteData = invites.ToArray();
        gm.UpdateInfoBlob();
    }

    public void FriendInviteDataHandler(string dataPush)
    {
        FriendInviteData invite = JsonUtility.FromJson<FriendInviteData>(dataPush);
        var invites = new List<FriendInviteData>(gm.gameData.friendInviteData);
        invites.RemoveAll(i => i.SenderCustomerID == invite.SenderCustomerID);
        invites.Add(invite);
        gm.gameData.friendInviteData = invites.ToArray();
        gm.UpdateInfoBlob();
    }

    /// <summary>
    /// A friend request was accepted, by the player or by the other side: both have a new friend.
    /// </summary>
    public void FriendAcceptDataHandler(string dataPush)
    {
        AddFriend(JsonUtility.FromJson<FriendData>(dataPush));
    }

    /// <summary>
    /// Credits for friends who came to the game through the player's invite.
    /// </summary>
    public void RewardFacebookInvitersDataHandler(string dataPush)
    {
        int reward = JSON.Parse(dataPush)["credits"].AsInt;
        if (reward <= 0) return;
        gm.UpdateCredits(gm.gameData.clubData.credits + reward);
        gm.ShowToast(Translation.GetText("facebook-invite-reward").Replace("{Credits}", reward.ToString()));
    }

    void RemoveMember(int customerID)
    {
        gm.gameData.clanData.clanMembers = gm.gameData.clanData.clanMembers.Where(m => m.customerID != customerID).ToArray();
        if (inAClan) DrawMembers();
    }

    #endregion

    #region Friends

    /// <summary>
    /// Opens the friends area on the club screen, in the friend picker when a direct friendly is
    /// wanted.
    /// </summary>
    public void FacebookStartup()
    {
        gm.SwitchToClanSocialTab();
    }

    public void ShowFriendliesPicker()
    {
        viewFriendlyPickerIntent = true;
        FacebookStartup();
    }

    /// <summary>
    /// The friends tabs show a badge while connecting Facebook would still give a free pack.
    /// </summary>
    public void UpdateMsgNotificationImageForFacebook()
    {
        bool show = gm.IsFacebookConnectFreePackAvailable();
        ClubsScreen().Find("Club-NotInClubScreen/Club-Tabs/FriendsClubTab/MsgNotificationImage").gameObject.SetActive(show);
        ClubsScreen().Find("Club-CantJoinScreen/Club-Tabs/FriendsClubTab/MsgNotificationImage").gameObject.SetActive(show);
        ClubOverlay().Find("TabsPanel/FriendsTab/MsgNotificationImage").gameObject.SetActive(show);
    }

    /// <summary>
    /// Draws the friends area under parent; it shows while the friends tab (4) is current. A tap on
    /// a friend opens the options popup, or the direct friendly in the picker.
    /// </summary>
    public void DrawSocialPage(GameObject parent)
    {
        ShowPanel(socialPanel, parent.transform, currentClanTab == 4);
        Transform list = socialPanel.transform.Find("FriendList");
        ClearRows(list);
        socialPanel.transform.Find("SocialHeading").GetComponent<Text>().text = Translation.GetText(viewFriendlyPickerIntent ? "friendly-choose-friend" : "string-friends");
        GameObject noFriends = socialPanel.transform.Find("NoFriendsText").gameObject;
        noFriends.SetActive(gm.gameData.friendsList.Length == 0);
        noFriends.GetComponent<Text>().text = Translation.GetText("no-friends");
        foreach (FriendData friend in gm.gameData.friendsList)
        {
            int customerID = friend.CustomerID;
            Transform row = NewRow(list, "Friend" + customerID);
            row.Find("NameText").GetComponent<Text>().text = friend.ClubName;
            row.Find("PointsText").GetComponent<Text>().text = Util.NumberFormatter(friend.GamePoints);
            row.Find("OnlineImage").gameObject.SetActive(onlineCustomers.Contains(customerID));
            SetButton(row, () =>
            {
                if (viewFriendlyPickerIntent)
                {
                    viewFriendlyPickerIntent = false;
                    DrawSocialPage(socialPanel.transform.parent.gameObject);
                    ModalController.Instance().ShowFriendlyModal(true, customerID);
                }
                else
                {
                    OptionsPopup.ShowConnectedUserPopup(row.gameObject, customerID);
                }
            });
        }
    }

    public void addFriend(int customerID, Transform button, Transform buttonHitbox)
    {
        Post("friendrequest", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, response =>
        {
            if (Refused(response)) return;
            button.gameObject.SetActive(false);
            buttonHitbox.gameObject.SetActive(false);
            gm.ShowToast(Translation.GetText("friend-request-sent"), true);
        });
    }

    public void removeFriend(int customerID, Transform button, Transform buttonHitbox)
    {
        Post("removefriend", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, response =>
        {
            if (Refused(response)) return;
            button.gameObject.SetActive(false);
            buttonHitbox.gameObject.SetActive(false);
            gm.gameData.friendsList = gm.gameData.friendsList.Where(f => f.CustomerID != customerID).ToArray();
            DrawSocialPage(socialPanel.transform.parent.gameObject);
        });
    }

    public void acceptFriendRequest(int customerID)
    {
        Post("acceptfriendrequest", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, response =>
        {
            if (!Refused(response)) AddFriend(JsonUtility.FromJson<FriendData>(response.downloadHandler.text));
        });
    }

    public void rejectFriendRequest(int customerID)
    {
        Post("rejectfriendrequest", new Dictionary<string, string> { { "customerId", customerID.ToString() } }, ShowRefusal);
    }

    void AddFriend(FriendData friend)
    {
        if (gm.gameData.friendsList.Any(f => f.CustomerID == friend.CustomerID)) return;
        gm.gameData.friendsList = gm.gameData.friendsList.Concat(new[] { friend }).ToArray();
        // The socket tells the server whose online state the player now follows.
        GameObject.Find("SocketClient").GetComponent<SocketClient>().SendFriendList();
        DrawSocialPage(socialPanel.transform.parent.gameObject);
    }

    #endregion

    #region Helpers

    void Post(string postAction, Dictionary<string, string> data, AjaxRequestWWWCallback callback)
    {
        data.Add("postaction", postAction);
        gameObject.AddComponent<AjaxRequest>().Post(data, callback);
    }

    /// <summary>
    /// A reply with "Error" holds the text key of why the server refused; it is shown as a toast.
    /// </summary>
    bool Refused(UnityWebRequest response)
    {
        JSONNode reply = JSON.Parse(response.downloadHandler.text);
        if (reply == null || reply["Error"] == null) return false;
        gm.ShowToast(Translation.GetText(reply["Error"]), ModalController.Instance().ModalCount > 0);
        return true;
    }

    /// <summary>
    /// For requests whose effect comes back through the socket: only a refusal is shown.
    /// </summary>
    void ShowRefusal(UnityWebRequest response)
    {
        Refused(response);
    }

    int MyCustomerID()
    {
        return Int32.Parse(PlayerPrefs.GetString("ASDFLKJASFD2321-S01zk", "0"));
    }

    string CountryName(int countryCode)
    {
        return Translation.GetText("cn-" + clanCountries[countryCode]);
    }

    static int Cycle(int value, int count, OptionButtons button)
    {
        return (value + (button == OptionButtons.rightButton ? 1 : count - 1)) % count;
    }

    Transform ClubsScreen()
    {
        return GameObject.Find("ClubsScreen").transform;
    }

    Transform ClubOverlay()
    {
        return GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay");
    }

    Transform MessageList()
    {
        return ClubsScreen().Find("Club-InClubScreen/ScrollView/Viewport/Content");
    }

    /// <summary>
    /// The card of a message, or null while it has none.
    /// </summary>
    Transform MessageCard(int clanMessageID)
    {
        return MessageList().Cast<Transform>().FirstOrDefault(card => card.name == "ClanMessage" + clanMessageID);
    }

    ScreenController Screens()
    {
        return GameObject.Find("ScreenScroller").GetComponent<ScreenController>();
    }

    static void ShowPanel(GameObject panel, Transform parent, bool show)
    {
        panel.transform.SetParent(parent, false);
        panel.SetActive(show);
    }

    void SetTabSprites(Transform tabs, string[] tabNames, int activeTab)
    {
        for (int i = 0; i < tabNames.Length; i++)
        {
            if (tabNames[i] == string.Empty) continue;
            tabs.Find(tabNames[i]).GetComponent<SpriteRenderer>().sprite = i == activeTab ? gm.activeTabBox : gm.inactiveTabBox;
        }
    }

    static void SetText(Transform target, string key)
    {
        target.GetComponentInChildren<Text>().text = Translation.GetText(key);
    }

    /// <summary>
    /// Pages are drawn again on every refresh, so the old listener goes first.
    /// </summary>
    static void SetButton(Transform target, UnityEngine.Events.UnityAction action)
    {
        Button button = target.GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    Transform NewRow(Transform list, string name)
    {
        GameObject row = Instantiate(clanRowPrefab, list, false);
        row.name = name;
        row.SetActive(true);
        return row.transform;
    }

    static void ClearRows(Transform list)
    {
        foreach (Transform row in list.Cast<Transform>().ToList())
        {
            DestroyRow(row);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the row leaves its list at once: a redraw
    /// in the same frame must not find it or lay it out.
    /// </summary>
    static void DestroyRow(Transform row)
    {
        row.SetParent(null, false);
        Destroy(row.gameObject);
    }

    #endregion
}
