/*
 * Fills the leaderboard modal, which also serves as the TV modal for replays, and sends the small
 * profile, fixture and date requests. ShowLeaderboardPanel colours the tabs and swaps the loading,
 * list and fixture views for the chosen tab. It then either draws ranking rows from the cached
 * leaderboardData string or hands over to the TV fixture list, fetching that first when
 * tvFixtureData is null. The replay arrows call it again with the arena one lower or one higher.
 * Each request adds an AjaxRequest component and writes what it fetches into the shared
 * GameManager data before anything is redrawn.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class ModalController : MonoBehaviour
{
    /// <summary>
    /// Tab names in panel order; the tab whose index equals the panel number gets the active
    /// colour, and a tab that is not found is skipped.
    /// </summary>
    private static readonly string[] leaderboardTabs = { "PlayersButton", "ClubsButton", "FriendsButton", "ReplaysButton" };
    /// <summary>
    /// Keys of the leaderboardData JSON, indexed by the panel number for the three ranking tabs.
    /// </summary>
    private static readonly string[] leaderboardLists = { "Players", "Clubs", "Friends" };

    /// <summary>
    /// Shows one tab of the leaderboard modal: the players, clubs or friends ranking from the
    /// "leaderboarddata" reply ({"Players":[...], "Clubs":[...], "Friends":[...]}, rows with
    /// Name, GamePoints and CustomerID, or ClanID for a club, whose row opens the club modal), or
    /// the match replays of an arena, which the TV fixture list draws once it is fetched.
    /// </summary>
    public void ShowLeaderboardPanel(int panel, int arenaLevel)
    {
        // The modal is renamed below to match the tab shown, so it has to be searched for under
        // both names.
        GameObject modal = getOpenModal("LeaderboardModal") ?? getOpenModal("TVModal");
        if (modal == null)
        {
            return;
        }
        Transform tabs = modal.transform.Find("TabsPanel");
        for (int i = 0; i < leaderboardTabs.Length; i++)
        {
            Transform tab = tabs.Find(leaderboardTabs[i]);
            if (tab != null)
            {
                tab.GetComponent<SpriteRenderer>().color = i == panel ? activeTabColour : inactiveTabColour;
            }
        }
        Transform loading = modal.transform.Find("BottomPanel").Find("LoadingPanel");
        modal.transform.Find("ReplayButtonPanel").gameObject.SetActive(panel == LEADERBOARD_REPLAYS_PANEL);
        loading.Find("LoadSpin-Replay").gameObject.SetActive(panel == LEADERBOARD_REPLAYS_PANEL);
        loading.Find("Text-Replay").gameObject.SetActive(panel == LEADERBOARD_REPLAYS_PANEL);
        loading.Find("LoadSpin").gameObject.SetActive(panel != LEADERBOARD_REPLAYS_PANEL);
        loading.Find("Text").gameObject.SetActive(panel != LEADERBOARD_REPLAYS_PANEL);
        modal.transform.Find("BottomPanel/ScrollView").gameObject.SetActive(panel != LEADERBOARD_REPLAYS_PANEL);
        modal.transform.Find("BottomPanel/FixturesScrollView").gameObject.SetActive(panel == LEADERBOARD_REPLAYS_PANEL);

        if (panel == LEADERBOARD_REPLAYS_PANEL)
        {
            // Arena levels wrap within 1 to 9: asking for 10 gives 1 and asking for 0 gives 9, so
            // the previous and next arrows cycle round.
            replayArena = arenaLevel > 9 ? 1 : (arenaLevel < 1 ? 9 : arenaLevel);
            modal.name = "TVModal";
            if (tvFixtureData == null)
            {
                loading.gameObject.SetActive(true);
                GetTVFixtureListData();
            }
            else
            {
                ShowTVFixtureListPanel(replayArena);
            }
            return;
        }
        modal.name = "LeaderboardModal";
        if (leaderboardData == null)
        {
            // Without cached data no rows are drawn and the loading panel is not hidden.
            return;
        }
        loading.gameObject.SetActive(false);
        JSONNode rows = JSON.Parse(leaderboardData)[leaderboardLists[panel]];
        GameObject scrollView = modal.transform.Find("BottomPanel").Find("ScrollView").gameObject;
        GameObject contents = modalContentManager.GetModalContents(5, scrollView.GetComponent<RectTransform>().sizeDelta.y / 2);
        StartCoroutine(SetupModalScrollArea(contents, scrollView, 5));
        Transform hitboxes = scrollView.transform.Find("ModalHitboxes");
        DestroyOldModalRows(hitboxes, hitboxes.Find("RowHitBox").gameObject);
        for (int i = 0; i < rows.Count; i++)
        {
            JSONNode row = rows[i];
            // Rows are numbered from 1, matching the rank text, for both the visual rows and the
            // hitbox rows.
            GameObject visualRow = GenerateVisualRow(contents, i + 1, 0);
            visualRow.SetActive(true);
            visualRow.transform.Find("RankPanel").Find("RankText").GetComponent<Text>().text = (i + 1) + ".";
            visualRow.transform.Find("NameText").GetComponent<Text>().text = row["Name"];
            visualRow.transform.Find("PointsText").GetComponent<Text>().text = Util.NumberFormatter(row["GamePoints"].AsInt);
            GameObject hitboxRow = GenerateHitboxRow(hitboxes, i + 1);
            // Both ids are read into locals declared inside the loop, so each row's listener keeps
            // its own row's values; a club row is opened by its ClanID and any other row by its
            // CustomerID.
            int customerID = row["CustomerID"].AsInt, clanID = row["ClanID"].AsInt;
            if (panel == LEADERBOARD_CLUBS_PANEL)
            {
                hitboxRow.GetComponent<Button>().onClick.AddListener(() => ShowClanLeaderboardModal(clanID));
            }
            else
            {
                hitboxRow.GetComponent<Button>().onClick.AddListener(() => ProfileHandler(customerID));
            }
        }
        contents.transform.GetChild(0).gameObject.SetActive(false);
    }

    void ShowPreivousReplayPanel()
    {
        ShowLeaderboardPanel(LEADERBOARD_REPLAYS_PANEL, replayArena - 1);
    }

    void ShowNextReplayPanel()
    {
        ShowLeaderboardPanel(LEADERBOARD_REPLAYS_PANEL, replayArena + 1);
    }

    /// <summary>
    /// Opens a club's profile: the player's own at once, another club's once "getprofile" has
    /// brought its club data, players, line-up and manager level unlocks.
    /// </summary>
    public void ProfileHandler(int customerID)
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The player's own club is opened straight from local data, with no request.
        if (customerID == gm.gameData.clubData.customerID)
        {
            ShowPlayerProfileModal(false);
            return;
        }
        gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() {
            { "postaction", "getprofile" }, { "customerid", customerID.ToString() } }, (UnityWebRequest response) => {
            GameData profile = JsonUtility.FromJson<GameData>(response.downloadHandler.text);
            // Only the four viewed-profile fields are taken from the reply; the rest of the shared
            // game data is kept as it was.
            gm.gameData.viewedProfileClubData = profile.viewedProfileClubData;
            gm.gameData.viewedProfileplayerData = profile.viewedProfileplayerData;
            gm.gameData.viewedProfileTacticsData = profile.viewedProfileTacticsData;
            gm.gameData.viewedManagerLevelUnlocksData = profile.viewedManagerLevelUnlocksData;
            ShowPlayerProfileModal(true);
        });
    }

    void LoadClanBadge(int badgeID, Transform target)
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().SetClubBadge(target.gameObject, badgeID);
    }

    /// <summary>
    /// Fetches the club's fixtures ("fixtureList") and redraws the activity modal's fixtures tab
    /// when it is the one showing.
    /// </summary>
    void GetFixtureListData()
    {
        gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() { { "postaction", "fixtureList" } }, (UnityWebRequest response) => {
            fixtureData = response.downloadHandler.text;
            // The raw reply text is kept in fixtureData, while the parsed fixtures replace those
            // in the shared game data.
            GameObject.Find("GameManager").GetComponent<GameManager>().gameData.fixtureData = JsonUtility.FromJson<GameData>(fixtureData).fixtureData;
            GameObject activity = getOpenModal("ActivityModal");
            // The tab is redrawn only if the activity modal is open with its fixtures view
            // showing; otherwise only the data is updated.
            if (activity != null && activity.transform.Find("BottomPanel/FixturesScrollView").gameObject.activeSelf)
            {
                ShowFixtureListPanel(3);
            }
        });
    }

    /// <summary>Tells the server when the player last viewed the news (clubData.infoViewedDate).</summary>
    void SetInfoDate()
    {
        // The reply is ignored; the date sent is the one already stored locally in clubData.
        gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() {
            { "postaction", "setInfoDate" }, { "infoViewedDate", GameManager.instance.gameData.clubData.infoViewedDate.ToString() } }, response => { });
    }

    /// <summary>Tells the server the player has seen the latest player changes.</summary>
    void SetViewedNewPlayerDate()
    {
        gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() { { "postaction", "setViewedNewPlayerDate" } }, response => { });
    }
}
