/*
 * Builds three club screens from cached data and game state: a club detail modal with a member
 * ranking or a goal-count "league pack" ranking, the club settings editor, and the achievements
 * and challenges window. ShowClanLeaderboard draws only what clanLeaderboardData already holds for
 * a club ID. It parses that stored JSON on every call, and without an entry it shows a loading
 * panel. Leaving, joining and saving settings each remove the matching cache entry, so the next
 * render of that club finds nothing cached. The settings modal copies the player's current club
 * data into the Clan component's settings fields before wiring the buttons that change them, and
 * the achievements window hands its tab contents to ShowAchievementListPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;
using SimpleJSON;


public partial class ModalController : MonoBehaviour {
    /// <summary>
    /// Fills the club modal for clanID with one of two tabs. panelID 0 is the info tab, with
    /// details, join or leave controls and members in the order the data lists them; panelID 1 is
    /// the league pack tab, with members re-sorted by goal count. Any other panelID only updates
    /// the tab sprites and title texts. Scroll rows are made from a template row and a template
    /// hitbox, and both templates are hidden once the real rows exist.
    /// </summary>
    void ShowClanLeaderboard(int clanID, int panelID)
    {
        Util.DebugLog("###ShowClanLeaderboard()");
        // Assigns the shared gm field rather than a local, so later code in this class also sees
        // the GameManager found here.
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Clan clan = GameObject.Find("Clan").GetComponent<Clan>();
        Transform modalTransform = GameObject.Find("LeaderboardClanModal").transform;
        Transform clanContentsTransform = modalTransform.transform.Find("BottomPanel");
        clanContentsTransform.gameObject.SetActive(true);
        GameObject loadingPanel = modalTransform.transform.Find("LoadingPanel").gameObject;
        GameObject infoPanel = clanContentsTransform.transform.Find("ClanInfoPanel").gameObject;
        GameObject joinLeavePanel = clanContentsTransform.transform.Find("Clan-JoinLeaveClanBar").gameObject;
        GameObject scrollPanel = clanContentsTransform.transform.Find("PlayersScrollView").gameObject;
        GameObject leaguePackPanel = clanContentsTransform.transform.Find("LeaguePackPanel").gameObject;
        List<JSONNode> combinedData = new List<JSONNode>();
        Transform tabsPanel = modalTransform.transform.Find("TabsPanel");
        GameObject btnInfo = tabsPanel.Find("InfoButton").gameObject;
        GameObject btnPack = tabsPanel.Find("PackButton").gameObject;
        // The tab highlight follows panelID: 0 lights the info tab, 1 lights the pack tab, and any
        // other value leaves both inactive.
        btnInfo.GetComponent<SpriteRenderer>().sprite = panelID == 0 ? gm.activeTabBox : gm.inactiveTabBox;
        btnPack.GetComponent<SpriteRenderer>().sprite = panelID == 1 ? gm.activeTabBox : gm.inactiveTabBox;

        // Only cached data is drawn; with no entry for this club, the else branch shows the
        // loading panel and nothing else changes.
        if (clanLeaderboardData.ContainsKey(clanID))
        {
            loadingPanel.SetActive(false);
            infoPanel.transform.Find("Clan-ScoreTitle").GetComponent<Text>().text = Translation.GetText("club-trophies");
            infoPanel.transform.Find("Clan-DonatesTitle").GetComponent<Text>().text = Translation.GetText("donations-week");
            infoPanel.transform.Find("Clan-TypeTitle").GetComponent<Text>().text = Translation.GetText("type");
            infoPanel.transform.Find("Clan-RequiredTrophiesTitle").GetComponent<Text>().text = Translation.GetText("required-trophies");
            infoPanel.transform.Find("Clan-LocationTitle").GetComponent<Text>().text = Translation.GetText("location");
            infoPanel.transform.Find("Clan-TagTitle").GetComponent<Text>().text = Translation.GetText("club-tag");
            infoPanel.transform.Find("Members").GetComponent<Text>().text = Translation.GetText("members");
            // The cache holds a JSON string, so these nodes are freshly parsed on each call; edits
            // to them, such as the GoalCount rewrite in the pack tab, never reach the cache.
            JSONNode responseData = JSON.Parse(clanLeaderboardData[clanID]);
            JSONNode leaderboardData = responseData["LeaderboardData"];
            JSONNode infoData = responseData["InfoData"];
            int requiredTrophies = infoData["ClanRequiredTrophies"].AsInt;
            int clanType = infoData["ClanType"].AsInt;
            int clanBadge = infoData["ClanBadgeID"].AsInt;
            int clanHomeKit = infoData["ClanHomeKitID"].AsInt;
            int numClanMembers = infoData["NumMembers"].AsInt;
            int clanCountryCode = infoData["ClanCountryCode"].AsInt;
            int clanTotalWeeklyDonate = infoData["TotalDonationsWeekly"].AsInt;
            // Country code 0 maps to the international label; any other code indexes
            // clan.clanCountries, and that name is translated with the "cn-" prefix.
            string clanCountryName = clanCountryCode == 0 ? Translation.GetText("cn-international") : Translation.GetText("cn-" + clan.clanCountries[clanCountryCode]);
            string clanTag = infoData["ClanTag"];
            string goalCountTimeVal = infoData["GoalCountTime"];
            DateTime parsedLastGoalsCountDate;
            // The result is kept in parsed because the pack tab blanks late joiners only when this
            // date parsed.
            bool parsed = DateTime.TryParse(goalCountTimeVal, out parsedLastGoalsCountDate);
            Util.DebugLog("###ModalController.ShowClanLeaderboard infoData: " + infoData["ClanName"]);

            if (panelID == 0)
            {
                leaguePackPanel.SetActive(false);
                infoPanel.SetActive(true);
                joinLeavePanel.SetActive(true);
                scrollPanel.SetActive(true);
                infoPanel.transform.Find("Clan-NameText").GetComponent<Text>().text = infoData["ClanName"];
                infoPanel.transform.Find("Clan-DescriptionText").GetComponent<Text>().text = infoData["ClanDescription"];
                infoPanel.transform.Find("Clan-ScoreTitle").transform.Find("Clan-ScoreText").GetComponent<Text>().text = infoData["ClanPoints"];
                infoPanel.transform.Find("Clan-DonatesTitle").transform.Find("Clan-DonatesText").GetComponent<Text>().text = clanTotalWeeklyDonate.ToString();
                infoPanel.transform.Find("Clan-TypeTitle").transform.Find("Clan-TypeText").GetComponent<Text>().text = Translation.GetText(clan.clanTypes[clanType]);
                infoPanel.transform.Find("Clan-LocationTitle").transform.Find("Clan-LocationText").GetComponent<Text>().text =  clanCountryName;
                infoPanel.transform.Find("Clan-RequiredTrophiesTitle").transform.Find("Clan-RequiredTrophiesText").GetComponent<Text>().text = infoData["ClanRequiredTrophies"];
                infoPanel.transform.Find("Clan-TagTitle").transform.Find("Clan-TagText").GetComponent<Text>().text = clanTag;
                // The member count is shown against 50, the same limit the join and invite checks
                // below use.
                infoPanel.transform.Find("MembersPanel").Find("MembersText").GetComponent<Text>().text = infoData["NumMembers"] + " / " + 50;
                LoadClanBadge(clanBadge, infoPanel.transform.Find("ClubLogo"));
                infoPanel.transform.Find("ClubShirt").GetComponent<SpriteRenderer>().sprite = clan.clanHomeKits[clanHomeKit];

                //Set Up Button
                if (clanID == gm.gameData.clanData.clanID)//Leave Button
                {
                    // Only the player's own club gets the leave button, and its listeners are
                    // cleared first so repeated renders do not stack several leave handlers.
                    joinLeavePanel.transform.Find("Clan-LeaveClanButton").gameObject.SetActive(true);
                    joinLeavePanel.transform.Find("Clan-LeaveClanButton").GetComponentInChildren<Text>().text = Translation.GetText("leave");
                    joinLeavePanel.transform.Find("Clan-LeaveClanButton").GetComponent<Button>().onClick.RemoveAllListeners();
                    joinLeavePanel.transform.Find("Clan-LeaveClanButton").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        clan.LeaveClan();
                        // With the cached entry gone, the next ShowClanLeaderboard for this club
                        // shows the loading panel instead of the member list from before leaving.
                        clanLeaderboardData.Remove(clanID);
                    });

                    //Load Settings Button if leader or assistant manager
                    if (gm.gameData.clubData.clanRoleID == 2 || gm.gameData.clubData.clanRoleID == 1)
                    {
                        // Role IDs 2 and 1 are the same IDs the member rows below label as manager
                        // and assistant manager.
                        joinLeavePanel.transform.Find("Clan-SettingsBtn").gameObject.SetActive(true);
                        joinLeavePanel.transform.Find("Clan-SettingsBtn").GetComponent<Button>().onClick.RemoveAllListeners();
                        joinLeavePanel.transform.Find("Clan-SettingsBtn").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            ShowClanSettingsModal();
                        });
                        joinLeavePanel.transform.Find("Clan-SettingsBtn").GetComponentInChildren<Text>().text = Translation.GetText("string-settings");
                    }
                }
                else if (gm.gameData.clanData.clanID == 0) //Join button
                {
                    // Join is offered only while the player's clanID is 0, that is, while they
                    // belong to no club; this branch sets up neither button when they are in a
                    // different club.
                    joinLeavePanel.transform.Find("Clan-JoinButton").gameObject.SetActive(true);
                    joinLeavePanel.transform.Find("Clan-JoinButton").GetComponentInChildren<Text>().text = Translation.GetText("join club");
                    joinLeavePanel.transform.Find("Clan-JoinButton").GetComponent<Button>().onClick.RemoveAllListeners();
                    // Below level 2, the join button is hidden and gets no listener.
                    if (gm.gameData.clubData.level >= 2)
                    {
                        // Example: with 49 members and the conditions met, a click joins; at 50
                        // members the same click goes to the error handler below instead.
                        if (clan.CheckClanConditionsMet(requiredTrophies, clanType) && numClanMembers < 50) //Normal case
                        {
                            joinLeavePanel.transform.Find("Clan-JoinButton").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                clan.JoinClan(clanID);
                                clanLeaderboardData.Remove(clanID);
                            });
                        }
                        else //Error scenarios
                        {
                            // The handler tests trophies first, then a full club, then clanType 2,
                            // and shows one toast; if none of the three holds, the click shows
                            // nothing.
                            joinLeavePanel.transform.Find("Clan-JoinButton").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                // gamePoints is read when the button is clicked, not when the
                                // modal was drawn, so points gained in between count here.
                                if (requiredTrophies > gm.gameData.clubData.gamePoints)
                                {
                                    gm.ShowToast(Translation.GetText("string-not-enough-trophies"), true);
                                }
                                else if (numClanMembers >= 50)
                                {
                                    gm.ShowToast(Translation.GetText("string-league-full"), true);
                                }
                                else if (clanType == 2)
                                {
                                    gm.ShowToast(Translation.GetText("string-league-locked"), true);
                                }
                            });
                        }
                    }
                    else
                    {
                        joinLeavePanel.transform.Find("Clan-JoinButton").gameObject.SetActive(false);
                    }
                }
                //Scrollview Population
                float topAndBottomMaskSize = scrollPanel.GetComponent<RectTransform>().sizeDelta.y / 2f;
                GameObject modalContents = modalContentManager.GetModalContents(1, topAndBottomMaskSize); //Load cloned ui prefabs and containers
                StartCoroutine(SetupModalScrollArea(modalContents, scrollPanel, 1));
                Transform hitboxContainer = scrollPanel.transform.Find("ModalHitboxes");
                GameObject hitbox = hitboxContainer.Find("RowHitBox").gameObject;
                DestroyOldModalRows(hitboxContainer, hitbox); //This is important to reset the scrollpane on fresh loads
                GameObject rowPanel = modalContents.transform.Find("RowPanel").gameObject;
                GameObject invitePanel = modalContents.transform.Find("InviteRowPanel").gameObject;
                GameObject positionPanel = rowPanel.transform.Find("RankPanel").gameObject;
                Text rank = positionPanel.transform.Find("RankText").GetComponent<Text>();
                Text name = rowPanel.transform.Find("NameText").GetComponent<Text>();
                Text level = rowPanel.transform.Find("LevelText").GetComponent<Text>();
                Text points = rowPanel.transform.Find("PointsText").GetComponent<Text>();
                Text clanRole = rowPanel.transform.Find("ClanRoleText").GetComponent<Text>();
                Text weeklyDonated = rowPanel.transform.Find("WeeklyDonated").GetComponent<Text>();
                Color originalRowPanelColor = rowPanel.GetComponent<SpriteRenderer>().color;
                
                //Invite Row
                if (numClanMembers < 50 && clanID == gm.gameData.clanData.clanID)
                {
                    // The invite row takes slot 0. It is built only for the player's own club
                    // while that club has fewer than 50 members, and its hitbox shares the club
                    // link.
                    GameObject row1 = GenerateVisualRow(modalContents, 0, 1);
                    GameObject rowButton1 = GenerateHitboxRow(hitboxContainer, 0);
                    ShareController shareController = GameObject.Find("MenuGlobals").GetComponent<ShareController>();
                    rowButton1.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        shareController.ShareClanLink();
                    });
                    row1.GetComponentInChildren<Text>().text = Translation.GetText("invite-friends");
                }

                //Main Data Row
                int positionOffset = 1;
                // Member rows start at slot 1 whether or not the invite row filled slot 0, so
                // positionOffset always equals i + 1 in this loop.
                for (int i = 0; i < leaderboardData.Count; i++)
                {
                    // datum is declared inside the loop body, so each row's click listener
                    // captures its own member node rather than the last one.
                    JSONNode datum = leaderboardData[i];
                    int rankPos = i + 1;
                    int roleId = datum["RoleID"].AsInt;
                    // These texts are written into the single template row, and GenerateVisualRow
                    // is called for the entry afterwards; the template is hidden after the loop.
                    rank.text = rankPos.ToString() + ".";
                    // Falls back to PlatformUsername when the member node has no Name.
                    name.text = datum["Name"] == null ? datum["PlatformUsername"] : datum["Name"];
                    level.text = datum["Level"];
                    points.text = datum["GamePoints"];
                    weeklyDonated.text = datum["DonatedWeekly"];
                    // Role 2 is labelled manager and role 1 assistant manager; every other role ID
                    // is labelled coach.
                    if (roleId == 2)
                    {
                        clanRole.text = Translation.GetText("manager");
                    }
                    else if (roleId == 1)
                    {
                        clanRole.text = Translation.GetText("assistant-manager");
                    }
                    else
                    {
                        clanRole.text = Translation.GetText("coach");
                    }

                    GameObject visualRow = GenerateVisualRow(modalContents, positionOffset, 0);
                    GameObject rowButton = GenerateHitboxRow(hitboxContainer, positionOffset);
                    // Links the separate hitbox to the visual row's Animator so that pressing the
                    // hitbox animates the row the player sees.
                    rowButton.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(visualRow.GetComponent<Animator>());
                    rowButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ProfileHandler(datum["CustomerID"].AsInt);
                    });
                    // Ranks 1 to 3 each get their own club cell sprite and rank panel tint; every
                    // other rank keeps the generated sprite and gets a transparent rank panel.
                    switch (rankPos)
                    {
                        case 1:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellClubFirst;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("FFFF8DFF");
                            break;
                        case 2:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellClubSecond;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("8883FFFF");
                            break;
                        case 3:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellClubThird;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("72FF90FF");
                            break;
                        default:
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Color.clear;
                            break;
                    }
                    positionOffset += 1;
                }
                // Only the templates are hidden here; the generated rows and hitboxes stay
                // visible.
                scrollPanel.SetActive(true);
                rowPanel.SetActive(false);
                hitbox.SetActive(false);
                invitePanel.SetActive(false);
            }
            else if (panelID == 1)
            {
                // The pack tab hides the info, join/leave and member list panels so that only the
                // league pack panel shows.
                leaguePackPanel.SetActive(true);
                infoPanel.SetActive(false);
                joinLeavePanel.SetActive(false);
                scrollPanel.SetActive(false);
                GameObject leaguePackScrollPanel = leaguePackPanel.transform.Find("PlayersLeaguePackScrollView").gameObject;
                leaguePackPanel.transform.Find("LeaguePackPanelCollect").Find("LeaguePackTotalGoals").GetComponent<Text>().text = Translation.GetText("string-total-goals") + ": " + infoData["GoalCountTotal"];
                // The club's total goal count drives both the label above and the pack drawing
                // done by Clan.
                clan.DrawClanLeaguePack(leaguePackPanel, infoData["GoalCountTotal"].AsInt);
                //Scrollview Population
                float topAndBottomMaskSize = leaguePackScrollPanel.GetComponent<RectTransform>().sizeDelta.y / 2f;
                // Uses content set 2 and the pack tab's own scroll view, hitbox container and row
                // template, separate from the info tab's.
                GameObject modalContents = modalContentManager.GetModalContents(2, topAndBottomMaskSize); //Load cloned ui prefabs and containers
                StartCoroutine(SetupModalScrollArea(modalContents, leaguePackScrollPanel, 2));
                Transform hitboxContainer = leaguePackScrollPanel.transform.Find("ModalHitboxes");
                GameObject hitbox = hitboxContainer.Find("RowHitBox").gameObject;
                DestroyOldModalRows(hitboxContainer, hitbox); //This is important to reset the scrollpane on fresh loads
                GameObject rowPanel = modalContents.transform.Find("RowPanel").gameObject;
                GameObject positionPanel = rowPanel.transform.Find("RankPanel").gameObject;
                Text rank = positionPanel.transform.Find("RankText").GetComponent<Text>();
                Text name = rowPanel.transform.Find("NameText").GetComponent<Text>();
                Text goalCount = rowPanel.transform.Find("Panel").Find("PointsText").GetComponent<Text>();
                Text clanRole = rowPanel.transform.Find("ClanRoleText").GetComponent<Text>();
                Color originalRowPanelColor = rowPanel.GetComponent<SpriteRenderer>().color;

                //Main Data Row
                for (int i = 0; i < leaderboardData.Count; i++)
                {
                    // Copies the member nodes into a list so they can be sorted as an array
                    // without reordering leaderboardData.
                    combinedData.Add(leaderboardData[i]);
                }
                JSONNode[] sortedCombinedList = combinedData.ToArray();

                // A member who joined after the goal count time gets GoalCount -1, shown as a dash
                // below. This happens only when both dates parse; otherwise the count from the
                // data is kept.
                foreach (JSONNode itemFclass in sortedCombinedList)
                {
                    DateTime parsedMemberJoinDate;
                    bool parsedMemberDate = DateTime.TryParse(itemFclass["ClanJoinDate"], out parsedMemberJoinDate);
                    if (parsedMemberDate && parsed && parsedMemberJoinDate > parsedLastGoalsCountDate)
                    {
                        itemFclass["GoalCount"] = "-1";
                    }
                }
                // Sorts by GoalCount from high to low, so -1 entries fall below every real count,
                // zero included. Example: counts 7 and 0 and one late joiner give the order 7, 0,
                // -1.
                Array.Sort(sortedCombinedList, delegate (JSONNode x, JSONNode y) { return y["GoalCount"].AsInt.CompareTo(x["GoalCount"].AsInt); });
                for (int i = 0; i < sortedCombinedList.Length; i++)
                {
                    JSONNode datum = sortedCombinedList[i];
                    int rankPos = i + 1;
                    int roleId = datum["RoleID"].AsInt;
                    rank.text = rankPos.ToString() + ".";
                    name.text = datum["Name"] == null ? datum["PlatformUsername"] : datum["Name"];
                    // A -1 marks a late joiner, and it is shown as a dash instead of a number.
                    if (datum["GoalCount"].AsInt == -1)
                    {
                        goalCount.text = "-";
                    }
                    else
                    {
                        goalCount.text = datum["GoalCount"];
                    }
                    if (roleId == 2)
                    {
                        clanRole.text = Translation.GetText("manager");
                    }
                    else if (roleId == 1)
                    {
                        clanRole.text = Translation.GetText("assistant-manager");
                    }
                    else
                    {
                        clanRole.text = Translation.GetText("coach");
                    }

                    // Slots start at 0 here because this tab has no invite row.
                    GameObject visualRow = GenerateVisualRow(modalContents, i, 0);
                    GameObject rowButton = GenerateHitboxRow(hitboxContainer, i);
                    rowButton.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(visualRow.GetComponent<Animator>());
                    rowButton.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ProfileHandler(datum["CustomerID"].AsInt);
                    });
                    // The top three use the search cell sprites instead of the club ones; other
                    // ranks get the blank club cell and a transparent rank panel.
                    switch (rankPos)
                    {
                        case 1:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellSearchFirst;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("FFFF8DFF");
                            break;
                        case 2:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellSearchSecond;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("8883FFFF");
                            break;
                        case 3:
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellSearchThird;
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Util.HexToColour("72FF90FF");
                            break;
                        default:
                            visualRow.transform.Find("RankPanel").GetComponent<SpriteRenderer>().color = Color.clear;
                            visualRow.GetComponent<SpriteRenderer>().sprite = gm.TableCellClubBlank;
                            break;
                    }
                }
                // Hides the templates once every real row has been generated.
                rowPanel.SetActive(false);
                hitbox.SetActive(false);
            }
        }
        else
        {
            loadingPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Opens the settings editor for the player's own club. Clan's settings fields are first filled
    /// from gm.gameData.clanData, so the cycle buttons and the badge, kit and country pickers start
    /// from the saved values. Save then drops this club's cache entry, passes the description text
    /// to ChangeClanSettings and closes all modals.
    /// </summary>
    public void ShowClanSettingsModal()
    {
        GameObject modalWindow = displayModal(GetModalPrefab(clanSettingsModal), Translation.GetText("string-settings"), ModalSounds.menu, true, false);
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Clan clan = GameObject.Find("Clan").GetComponent<Clan>();
        clan.settingsClanType = gm.gameData.clanData.clanType;
        int settingsClanTrophiesIndex = -1;
        // Looks for the clan.clanTrophies entry whose integer value equals the saved required
        // trophies; the loop does not stop at a match, so the last equal entry wins. int.Parse
        // throws FormatException on an entry that is not an integer string.
        for (int i = 0; i < clan.clanTrophies.Count; i++)
        {
            if (int.Parse(clan.clanTrophies[i]) == gm.gameData.clanData.requiredTrophies) {
                settingsClanTrophiesIndex = i;
            }
               
        }
        // Without a match, settingsClanTrophies keeps its previous value and only a debug line is
        // logged. Example: required 250 against entries "0", "100", "200" leaves the index at -1.
        if (settingsClanTrophiesIndex != -1) {
            clan.settingsClanTrophies = settingsClanTrophiesIndex;
        } else {
            Util.DebugLog("Can't find the index for a required trophy amount");
        }
               
        clan.settingsClanCountryCode = gm.gameData.clanData.countryCode;
        clan.settingsClanbadge = gm.gameData.clanData.badgeID;
        clan.settingsClankit = gm.gameData.clanData.homeKitID;

        Transform contentsPanel = modalWindow.transform.Find("BottomPanel").transform.Find("ClanSettingsPanel");
        GameObject typeButtonLeft = contentsPanel.Find("Club-TypeButtonLeft").gameObject;
        GameObject typeButtonRight = contentsPanel.Find("Club-TypeButtonRight").gameObject;
        GameObject trophiesButtonLeft = contentsPanel.Find("Club-TrophiesButtonLeft").gameObject;
        GameObject trophiesButtonRight = contentsPanel.Find("Club-TrophiesButtonRight").gameObject;
        GameObject badgeBtn = contentsPanel.Find("Club-BadgeImage").gameObject;
        GameObject homeShirtBtn = contentsPanel.Find("Club-HomeShirtImage").gameObject;
        GameObject locationButton = contentsPanel.Find("Club-LocationBrowseButton").gameObject;
        GameObject saveBtn = contentsPanel.Find("Club-SaveBtn").gameObject;

        //Text Population
        contentsPanel.transform.Find("Club-NameHeading").GetComponent<Text>().text = Translation.GetText("club-name");
        contentsPanel.transform.Find("Club-BadgeHeading").GetComponent<Text>().text = Translation.GetText("badge");
        contentsPanel.transform.Find("Club-DescriptionHeading").GetComponent<Text>().text = Translation.GetText("description");
        contentsPanel.transform.Find("Club-DescriptionInput").GetComponentInChildren<Text>().text = Translation.GetText("enter-text");
        contentsPanel.transform.Find("Club-TypeHeading").GetComponent<Text>().text = Translation.GetText("type");
        contentsPanel.transform.Find("Club-TrophiesHeading").GetComponent<Text>().text = Translation.GetText("required-trophies");
        contentsPanel.transform.Find("Club-LocationHeading").GetComponent<Text>().text = Translation.GetText("location");
        contentsPanel.transform.Find("Club-LocationBrowseButton").GetComponentInChildren<Text>().text = Translation.GetText("browse");
        saveBtn.GetComponentInChildren<Text>().text = Translation.GetText("save-dp");
        Text typeText = contentsPanel.transform.Find("Club-TypeSelected").GetComponentInChildren<Text>();
        Text trophiesText = contentsPanel.transform.Find("Club-TrophiesSelected").GetComponentInChildren<Text>();
        Text locationText = contentsPanel.transform.Find("Club-LocationSelected").GetComponentInChildren<Text>();
        InputField clanDescriptionInput = contentsPanel.transform.Find("Club-DescriptionInput").GetComponent<InputField>();

        clanDescriptionInput.text = gm.gameData.clanData.description;
        contentsPanel.transform.Find("Club-Name").GetComponent<Text>().text = gm.gameData.clanData.clanName;
        LoadClanBadge(clan.settingsClanbadge, badgeBtn.transform);
        // The kit, type and country displays index Clan's lists directly with the saved IDs.
        homeShirtBtn.GetComponent<Image>().sprite = clan.clanHomeKits[clan.settingsClankit];
        typeText.text = Translation.GetText(clan.clanTypes[clan.settingsClanType]);
        // Unlike the leaderboard, country code 0 gets no special international case here; it is
        // looked up in clan.clanCountries like any other code.
        locationText.text = Translation.GetText("cn-" + clan.clanCountries[clan.settingsClanCountryCode]);
        // The trophies label shows the saved number itself, not the entry at the index found
        // above.
        trophiesText.text = gm.gameData.clanData.requiredTrophies.ToString();

        typeButtonLeft.GetComponent<Button>().onClick.AddListener(() => {
            // Each click replaces the shown type with the label that CycleClanType returns; the
            // trophies buttons below work the same way with CycleClanTrophies.
            typeText.text = clan.CycleClanType(Clan.OptionButtons.leftButton, false);
        });
        typeButtonRight.GetComponent<Button>().onClick.AddListener(() => {
            typeText.text = clan.CycleClanType(Clan.OptionButtons.rightButton, false);
        });
        trophiesButtonLeft.GetComponent<Button>().onClick.AddListener(() => {
            trophiesText.text = clan.CycleClanTrophies(Clan.OptionButtons.leftButton, false, false);
        });
        trophiesButtonRight.GetComponent<Button>().onClick.AddListener(() => {
            trophiesText.text = clan.CycleClanTrophies(Clan.OptionButtons.rightButton, false, false);
        });
        badgeBtn.GetComponent<Button>().onClick.AddListener(() => {
            // The badge, home kit and location controls each open their own picker modal through
            // Instance() rather than editing values in place.
            Instance().ShowClanBadgeModal(false);
        });
        homeShirtBtn.GetComponent<Button>().onClick.AddListener(() => {
            Instance().ShowClanHomeKitModal(false);
        });
        locationButton.GetComponent<Button>().onClick.AddListener(() => {
            Instance().ShowClanCountriesModal(false, false, true);
        });
        saveBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            // The cache entry is removed before the settings change is sent, so the next
            // leaderboard render for this club cannot use the old club data.
            clanLeaderboardData.Remove(gm.gameData.clanData.clanID);
            clan.ChangeClanSettings(clanDescriptionInput.text);
            // Closes every modal, including this settings window, after the change has been handed
            // to Clan.
            closeAllModals();
        });
    }
    /// <summary>
    /// Opens the achievements modal with the challenge area hidden, labels both tabs and wires the
    /// previous and next challenge arrows. With Priority true, the challenge list opens at
    /// ChosenChallengeLevel; otherwise the achievement list opens. The challenge tab button always
    /// asks for the arena level worked out when the modal opened.
    /// </summary>
    public void DrawChallangeModalAchievement(bool Priority = false, int ChosenChallengeLevel = 1)
    {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        Transform modalTransform = displayModal(GetModalPrefab(achievementsModal), string.Empty, ModalSounds.menu, false, false).transform;
        modalTransform.name = "AchievementsModal";
        Transform tabPanel = modalTransform.transform.Find("TabsPanel");
        Transform panelChallenge = modalTransform.Find("ChallengeArea").transform;
        // The challenge area starts hidden here before either list is shown.
        panelChallenge.gameObject.SetActive(false);
        // Worked out once from gamePoints and captured by the challenge tab listener, so points
        // gained while the modal is open do not change the level that tab requests.
        int currentArenaLevel = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);

        Button btnChallenge = tabPanel.Find("ChallengeButton").GetComponent<Button>();
        btnChallenge.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("challenges");
        btnChallenge.onClick.AddListener(() =>
        {
            ShowAchievementListPanel(1, currentArenaLevel);
        });
        Button btnAchievement = tabPanel.Find("AchievementButton").GetComponent<Button>();
        btnAchievement.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("achievement-title");
        btnAchievement.onClick.AddListener(() =>
        {
            ShowAchievementListPanel(0,0);
        });

        //Achievements or challenges
        panelChallenge.Find("ChallengeButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
        // Old listeners are cleared from both arrows before new ones are added, so each arrow ends
        // up with a single handler.
        panelChallenge.Find("ChallengeButtonLeft").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowPreviousChallengePanel();
        });
        panelChallenge.Find("ChallengeButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
        panelChallenge.Find("ChallengeButtonRight").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowNextChallengePanel();
        });
        // Priority only chooses which list opens first; both tab buttons stay wired either way.
        if (Priority)
        {
            ShowAchievementListPanel(1, ChosenChallengeLevel);
        }
        else
        {
            ShowAchievementListPanel(0, 0);
        }
    }
}
