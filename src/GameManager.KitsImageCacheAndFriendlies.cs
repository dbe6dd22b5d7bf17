/*
 * Builds the paged kit shop, handles the return from a player upgrade, caches downloaded player
 * images on disk, and shows and answers direct friendly-match invites. GetShopKitData filters the
 * shop kits from gameData.kitData. DrawShopKitPageButtons makes one page button per six kits, and
 * each button's listener calls DrawShopKits to rebuild the two three-slot rows. Player images
 * share the cachedPlayerImages dictionary: LoadCachedImagesFromDisk fills it,
 * LoadPlayerImageFromCache reads and extends it and sets cacheNeedsSaving, and SaveCachedImages
 * writes it under the "SavedPlayers" key. DirectFriendlyHandler receives invites as JSON, and
 * friendlyRequesterCid keeps the requester so that cancelling can post a rejection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using BRITEVEX.Player.PlayerFunctions;
using SimpleJSON;


public partial class GameManager : MonoBehaviour {

    public static int[] specialPacks = new int[] { 0, 1, 21 };

    /// <summary>
    /// Page buttons are created only while the pagination container has no children, so calling
    /// this again adds no duplicates.
    /// </summary>
    private void DrawShopKitPageButtons()
    {
        GameObject KitsPagination = GameObject.Find("KitBuySection/KitsPagination");

        if (KitsPagination.transform.childCount == 0)
        {
            List<KitData> SKitDatas = GetShopKitData();

            if (SKitDatas.Count > 0)
            {
                // Ceiling division at six kits per page: 7 kits give (7 + 5) / 6 = 2 pages, and 6
                // kits give 11 / 6 = 1 page.
                int MaxPage = (SKitDatas.Count + 5) / 6;
                for (int i = 0; i < MaxPage; i++)
                {
                    GameObject NewPageButton = (GameObject)Instantiate(kitPageIcon, KitsPagination.transform);
                    // Copying i gives each delegate its own page index instead of the loop
                    // variable's final value.
                    int onClickPage = i;
                    NewPageButton.GetComponent<Button>().onClick.AddListener(delegate { DrawShopKits(onClickPage); });
                    // Button labels are 1-based while the page indices passed to DrawShopKits are
                    // 0-based.
                    NewPageButton.GetComponentInChildren<Text>().text = (onClickPage + 1).ToString();
                }
            }
        }
    }

    /// <summary>
    /// Keeps the order of gameData.kitData and only kits with IsAvailableInShop equal to 1. The
    /// result is an empty list when kitData is null. DrawShopKits pages by index into this list, so
    /// the order fixes which kits land on which page.
    /// </summary>
    private List<KitData> GetShopKitData()
    {
        List<KitData> SKitDatas = new List<KitData>();

        if (gameData.kitData != null)
        {
            foreach (var KitData in gameData.kitData)
            {
                if (KitData.IsAvailableInShop == 1)
                {
                    SKitDatas.Add(KitData);
                }
            }
        }

        return SKitDatas;
    }

    /// <summary>
    /// Rebuilds one page of up to six slots from the shop list: indices pageNumber * 6 to
    /// pageNumber * 6 + 5, so page 1 shows shop kits 6 through 11.
    /// </summary>
    private void DrawShopKits(int pageNumber = 0)
    {
        int BaseKitId = (pageNumber * 6);

        GameObject KitRow1 = GameObject.Find("KitBuySection/KitsRow1");
        GameObject KitRow2 = GameObject.Find("KitBuySection/KitsRow2");
        GameObject KitsPagination = GameObject.Find("KitBuySection/KitsPagination");

        // mark the current page button
        for (int i = 0; i < KitsPagination.transform.childCount; i++)
        {
            Transform child = KitsPagination.transform.GetChild(i);
            // The button for the page being shown gets the kitPageIconOff sprite, and every other
            // button gets kitPageIcon.
            if (i == pageNumber)
            {
                child.GetComponent<SpriteRenderer>().sprite = kitPageIconOff.GetComponent<SpriteRenderer>().sprite;
            }
            else
            {
                child.GetComponent<SpriteRenderer>().sprite = kitPageIcon.GetComponent<SpriteRenderer>().sprite;
            }
        }

        // Slots from the previously shown page are destroyed in both rows before the new slots are
        // instantiated.
        List<GameObject> toRemove = new List<GameObject>();

        foreach (Transform child in KitRow1.transform)
        {
            toRemove.Add(child.gameObject);
        }
        // Then...
        toRemove.ForEach(child => Destroy(child));

        foreach (Transform child in KitRow2.transform)
        {
            toRemove.Add(child.gameObject);
        }
        // Then...
        toRemove.ForEach(child => Destroy(child));


        List<KitData> SKitDatas = GetShopKitData();
        int CurrentKitNumber = 0;

        if (SKitDatas.Count > 0)
        {
            for (int i = BaseKitId; i < BaseKitId + 6; i++)
            {
                // Indices past the end of the list are skipped, so the last page can show fewer
                // than six kits.
                if (i < SKitDatas.Count)
                {
                    int KitID = SKitDatas[i].KitID;
                    int CoinAmount = SKitDatas[i].CoinAmount;

                    Transform ParentTransform = KitRow1.transform;
                    // CurrentKitNumber counts the slots placed so far on this page, so slots 0 to
                    // 2 go in the first row and slot 3 onward go in the second.
                    if (CurrentKitNumber > 2)
                    {
                        ParentTransform = KitRow2.transform;
                    }

                    GameObject BuySlot = (GameObject)Instantiate(kitBuySlot, ParentTransform);
                    BuySlot.name = "KitBuySlot" + KitID; // this is just needed for finding and destroying previous slots

                    Transform KitImageTransform = BuySlot.transform.Find("KitImage");
                    KitImageController KitImageController = GameObject.Find("MenuGlobals").GetComponent<KitImageController>();
                    // KitImageController on the MenuGlobals object loads the kit image into the
                    // slot's KitImage child.
                    KitImageController.LoadKitImage(KitID, KitImageTransform);

                    CurrentKitNumber++;

                    // if kit is already bought, make button disabled
                    if (gameData.clubKits.Contains(KitID))
                    {
                        // Kits the club already owns get no click listener, and their lock, coin
                        // and price elements are hidden.
                        BuySlot.transform.Find("LockedImage").gameObject.SetActive(false);
                        BuySlot.transform.Find("CoinImage").gameObject.SetActive(false);
                        BuySlot.transform.Find("Text").gameObject.SetActive(false);
                    }
                    else
                    {
                        // KitID and CoinAmount are per-iteration locals, so each listener opens
                        // the buy modal with its own kit and price.
                        BuySlot.GetComponent<Button>().onClick.AddListener(delegate { ModalController.Instance().ShowBuyKitModal(KitID, CoinAmount); });

                        BuySlot.transform.Find("Text").GetComponent<Text>().text = CoinAmount.ToString();
                        BuySlot.transform.Find("Unlocked").gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // With no shop kits at all, both the buy section and the choose-kit button are
            // deactivated.
            GameObject.Find("KitBuySection").SetActive(false);
            GameObject.Find("ChooseKitButton").SetActive(false);
        }
    }

    /// <summary>
    /// Linear search by KitID that returns the first matching kit, or null when none matches.
    /// </summary>
    public KitData GetKitData(int kitID)
    {
        KitData kitData = null;

        foreach (KitData kit in gameData.kitData)
        {
            if (kit.KitID == kitID)
            {
                kitData = kit;
                break;
            }
        }

        return kitData;
    }

    /// <summary>
    /// Stores the upgraded player's ID and re-enables swiping. When gameData.success is 1 and the
    /// ID is non-zero, it shows the XP gained on the player's card and checks the level
    /// achievements. With ID 0 nothing further happens.
    /// </summary>
    public void ReturnFromPlayerUpgrade(int playerID = 0)
    {
        upgradePlayerId = playerID;
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);

        if (gameData.success == 1)
        {
            if (upgradePlayerId != 0)
            {
                // needed to make it better for tacticsplayers
                GameObject pc;
                // Lineup players' card objects are named "tactics" plus the ID, and all other
                // players' cards are named "squad" plus the ID.
                if (Array.IndexOf(gameData.tacticsData.lineup, upgradePlayerId) > -1) {
                    pc = GameObject.Find("tactics" + upgradePlayerId);
                } else {
                    pc = GameObject.Find("squad" + upgradePlayerId);
                }
                // The XP gain comes from the level one below the card's current level, together
                // with its rating. It is shown as a "+N" toast and passed to
                // UpdateLevelPointsFeedback along with the manager points.
                int xpGivenFromLevelUp = PlayerFunctions.GetLevelUpgradeXPGained(pc.transform.GetComponent<PlayerCard>().PlayerData.level - 1, pc.transform.GetComponent<PlayerCard>().PlayerData.rating);
                pc.transform.Find("MPTextToast").GetComponent<Text>().text = "+" + xpGivenFromLevelUp.ToString();
                UpdateLevelPointsFeedback(gameData.clubData.managerPoints, xpGivenFromLevelUp, pc);

                // The card type derived from the rating chooses the thresholds, and only an exact
                // level match awards: type 0 at levels 3, 6 and 10, type 1 at 3, 6 and 8, type 2
                // at 3, 4 and 5. Any other type awards nothing.
                int cardType = PlayerFunctions.GetPlayerCardType(pc.transform.GetComponent<PlayerCard>().PlayerData.rating, "N");
                if (cardType == 0)
                {
                    // check achievements
                    if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 3)
                    {
                        AchievementAchieved(Achievement.type.SquadPlayerGood);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 6)
                    {
                        AchievementAchieved(Achievement.type.ProfessionalPlayerGood);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 10)
                    {
                        AchievementAchieved(Achievement.type.VeteranPlayerGood);
                    }
                }
                else if (cardType == 1)
                {
                    // check achievements
                    if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 3)
                    {
                        AchievementAchieved(Achievement.type.SquadPlayerSuperb);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 6)
                    {
                        AchievementAchieved(Achievement.type.ProfessionalPlayerSuperb);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 8)
                    {
                        AchievementAchieved(Achievement.type.VeteranPlayerSuperb);
                    }
                }
                else if (cardType == 2)
                {
                    // check achievements
                    if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 3)
                    {
                        AchievementAchieved(Achievement.type.SquadPlayerElite);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 4)
                    {
                        AchievementAchieved(Achievement.type.ProfessionalPlayerElite);
                    }
                    else if ((pc.transform.GetComponent<PlayerCard>().PlayerData.level) == 5)
                    {
                        AchievementAchieved(Achievement.type.VeteranPlayerElite);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snapshot of a PackData's rewards: the cash bonus, the credit bonus as coins, per-player XP
    /// counts, player IDs, added players and reward count.
    /// </summary>
    private class PackDataArchive
    {
        public int cash;
        public int coins;
        public int[] xpPerPlayer;
        public int[] playerIDs;
        public int[] newPlayers;
        public int totalCards;

        public PackDataArchive(PackData data)
        {
            cash = data.CashBonus;
            coins = data.CreditBonus;
            xpPerPlayer = data.levelProgressPlayersCount;
            playerIDs = data.levelProgressPlayers;
            newPlayers = data.addedPlayers;
            totalCards = data.rewardCount;
        }

    }


    #region ImageCachingStuff

    /// <summary>
    /// Removes the saved image dictionary from ES2 storage and leaves the in-memory
    /// cachedPlayerImages untouched.
    /// </summary>
    void DeleteCachedImages() {
        ES2.Delete("SavedPlayers");
    }

    void LoadCachedImagesFromDisk()
    {
        // When the stored key is absent, cachedPlayerImages keeps its current contents. When
        // loading throws, the error is logged and the cache starts over as an empty dictionary.
        try
        {
            if (ES2.Exists("SavedPlayers"))
            {
                cachedPlayerImages = ES2.LoadDictionary<string, ImageCache>("SavedPlayers");
            }
        }
        catch (Exception e)
        {
            Util.DebugLog("Failed to load cache: " + e.Message);
            cachedPlayerImages = new Dictionary<string, ImageCache>();
        }
    }

    /// <summary>
    /// Saves players' images to disk.
    /// </summary>
    void SaveCachedImages()
    {
        try
        {
            // lastSavedCount is set before ES2.Save runs, so it changes even when the save throws.
            // That exception is ignored.
            lastSavedCount = cachedPlayerImages.Count;
            Util.DebugLog("saving cache images, imageCache.Count = " + cachedPlayerImages.Count);
            ES2.Save(cachedPlayerImages, "SavedPlayers");
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Coroutine that sets a SpriteRenderer either from the in-memory cache or by downloading the
    /// image. With loadSmall, "_small" goes before the extension, so "a/b.png" becomes
    /// "a/b_small.png". The cache key is this final URL, so small and full images are stored as
    /// separate entries.
    /// </summary>
    public IEnumerator LoadPlayerImageFromCache(string imageUrl, SpriteRenderer imageToChange, bool loadSmall = true)
    {
        string urlToUse = string.Empty;
        if (loadSmall)
        {
            string ext = Path.GetExtension(imageUrl);
            urlToUse = imageUrl.Replace(ext, string.Empty);
            urlToUse += "_small";
            urlToUse += ext;
        }
        else
        {
            urlToUse = imageUrl;
        }
        
        bool imageIsCached = cachedPlayerImages.ContainsKey(urlToUse);
        // An entry older than seven days by local time counts as stale, and it is downloaded again
        // and replaced.
        bool refreshCache = imageIsCached && (DateTime.Now - cachedPlayerImages[urlToUse].dateStored).TotalDays > 7;
        if (imageIsCached && !refreshCache)
        {
            // if image is already cached, not need to re-download (plus it makes scrolling smoother)
            Sprite cachedSprite = cachedPlayerImages[urlToUse].sprite;
            // Each cache hit builds a new Sprite over the cached texture, centred at 100 pixels
            // per unit.
            Sprite tmpSprite = Sprite.Create(cachedSprite.texture, new Rect(0f, 0f, (float)cachedSprite.texture.width, (float)cachedSprite.texture.height), new Vector2(0.5f, 0.5f), 100.0f);
            imageToChange.sprite = tmpSprite;
        }
        else
        {
            // The renderer is hidden during the download and shown again only after a successful
            // one.
            imageToChange.gameObject.SetActive(false);

            WWW www = new WWW(urlToUse);
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                // If loadSmall is set and dataPackID is neither 0 nor 1, a new coroutine tries the
                // full-size URL. For data packs 0 and 1 the error is only logged. Otherwise
                // nothing more happens and the renderer stays hidden.
                if (loadSmall && gameData.dataPackID != 0 && gameData.dataPackID != 1)
                {
                    // load the normal version of the above URL (remove _small portion)
                    StartCoroutine(LoadPlayerImageFromCache(imageUrl, imageToChange, false));
                } else if(gameData.dataPackID == 0 || gameData.dataPackID == 1) {
                    Util.DebugLog("Failed to load _small image for datapack " + gameData.dataPackID);
                }
            }
            else
            {
                Texture2D imageToUse = www.texture;
                byte[] pngData = imageToUse.EncodeToPNG();

                // Built without an explicit pixels-per-unit value, unlike the sprite on the
                // cache-hit path.
                var tmpSprite = Sprite.Create(imageToUse, new Rect(0f, 0f, (float)imageToUse.width, (float)imageToUse.height), new Vector2(0.5f, 0.5f));
                imageToChange.sprite = tmpSprite;
                imageToChange.gameObject.SetActive(true);

                // A stale entry is updated in place and a new URL is added. cacheNeedsSaving is
                // set after every successful download, including refreshes.
                if (refreshCache)
                {
                    ImageCache.UpdateImageCache(urlToUse, DateTime.Now, tmpSprite, cachedPlayerImages);
                }

                if (!cachedPlayerImages.ContainsKey(urlToUse))
                {
                    ImageCache.AddImageToCache(urlToUse, DateTime.Now, tmpSprite, cachedPlayerImages);
                }

                cacheNeedsSaving = true;
            }
        }
    }
    #endregion


    #region Direct Friendly Functions

    /// <summary>
    /// Convenience overload that unpacks a DirectFriendlyData and passes an empty message.
    /// </summary>
    public void ShowFriendlyInviteToast(DirectFriendlyData data)
    {
        ShowFriendlyInviteToast(string.Empty, data.clubName, data.gamePoints, data.betAmount, data.roomID, data.clubID, data.customerID);
    }

    /// <summary>
    /// Shows the full invite toast when no modal is open, and the small pop-down otherwise. Both
    /// get the same club name, points and text, so whichever appears matches. The join and cancel
    /// buttons exist only on the full toast.
    /// </summary>
    public void ShowFriendlyInviteToast(string message, string playerName, int GamePoints, int betAmount, string roomID, int opponentClubId, int opponentCustomerId)
    {
        GameObject ObjectivePopdownSmall = GameObject.Find("GeneralCanvas").transform.Find("PopDownInviteSmall").gameObject;
        GameObject inviteToast = GameObject.Find("GeneralCanvas").transform.Find("PopDownInvite").gameObject;
        // Stored so that RejectDirectFriendlyGame knows which requester to reject.
        friendlyRequesterCid = opponentCustomerId;

        if (ModalController.Instance().ModalCount == 0)
        {
            inviteToast.SetActive(true);
            inviteToast.GetComponent<Animator>().enabled = true;
        }
        else {
            ObjectivePopdownSmall.SetActive(true);
        }

        GameObject playButton = inviteToast.transform.Find("FriendlyMatchPlayButton").gameObject;
        GameObject playButtonDisabled = inviteToast.transform.Find("FriendlyMatchPlayButtonDisabled").gameObject;
        GameObject cancelButton = inviteToast.transform.Find("FriendlyMatchCancelButton").gameObject;
        inviteToast.transform.Find("PlayerName").GetComponent<Text>().text = playerName;
        ObjectivePopdownSmall.transform.Find("PlayerName").GetComponent<Text>().text = playerName;
        inviteToast.transform.Find("PointsPanel").gameObject.transform.Find("GamePoints").GetComponent<Text>().text = GamePoints.ToString();
        ObjectivePopdownSmall.transform.Find("PointsPanel").gameObject.transform.Find("GamePoints").GetComponent<Text>().text = GamePoints.ToString();
        inviteToast.transform.Find("FriendlyMatchText").GetComponent<Text>().text = Translation.GetText("looking-for-friendly");
        ObjectivePopdownSmall.transform.Find("FriendlyMatchText").GetComponent<Text>().text = Translation.GetText("looking-for-friendly");

        playButton.transform.Find("AmountText").GetComponent<Text>().text = betAmount.ToString();
        playButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("fixture-join");
        playButton.transform.Find("BetText").GetComponent<Text>().text = Translation.GetText("fixture-join");
        cancelButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("dp-canc");

        // With a non-zero bet, the play button shows the bet text, coin icon and amount. With a
        // zero bet, it shows only the plain join text.
        if (betAmount != 0)
        {
            playButton.transform.Find("Text").gameObject.SetActive(false);
            playButton.transform.Find("BetText").gameObject.SetActive(true);
            playButton.transform.Find("CoinImage").gameObject.SetActive(true);
            playButton.transform.Find("AmountText").gameObject.SetActive(true);
        }
        else {
            playButton.transform.Find("Text").gameObject.SetActive(true);
            playButton.transform.Find("BetText").gameObject.SetActive(false);
            playButton.transform.Find("CoinImage").gameObject.SetActive(false);
            playButton.transform.Find("AmountText").gameObject.SetActive(false);
        }

        PhotonMultiplayer mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
        // The toast object is reused across invites. Clearing the old listeners keeps a click from
        // also firing earlier invites' join or cancel actions.
        playButton.GetComponent<Button>().onClick.RemoveAllListeners();
        cancelButton.GetComponent<Button>().onClick.RemoveAllListeners();
        playButton.GetComponent<Button>().onClick.AddListener(delegate {
            // Joins with this invite's club ID, room and bet, then hides the toast.
            mp.JoinFriendlyGame(opponentClubId, roomID, betAmount);
            inviteToast.SetActive(false);
        });

        cancelButton.GetComponent<Button>().onClick.AddListener(delegate { 
            RejectDirectFriendlyGame();            
            inviteToast.SetActive(false);
        });
    }

    void RejectDirectFriendlyGame()
    {
            PhotonMultiplayer mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
            // A rejection is posted only when a requester ID above zero is stored.
            // CancelDirectFriendlyGameCallback ignores the response.
            if (friendlyRequesterCid > 0) {
            AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData.Add("postaction", "rejectDirectFriendly");
            requestData.Add("requesterCid", friendlyRequesterCid.ToString());

            ajaxRequest.Post(requestData, CancelDirectFriendlyGameCallback);
        }
    }

    void CancelDirectFriendlyGameCallback(UnityEngine.Networking.UnityWebRequest response)
    {

    }

    /// <summary>
    /// Reads customerID, gamePoints, betAmount, clubName, roomID and clubID from the JSON payload
    /// with SimpleJSON, then shows the invite toast with an empty message.
    /// </summary>
    public void DirectFriendlyHandler(string data)
    {
        ClubData test = JsonUtility.FromJson<ClubData>(data);
        JSONNode json = JSON.Parse(data);

        int customerID = json["customerID"].AsInt;
        int gamePoints = json["gamePoints"].AsInt;
        int betAmount = json["betAmount"].AsInt;
        string clubName = (string)json["clubName"];
        string roomID = (string)json["roomID"];
        int clubID = json["clubID"].AsInt;

        ShowFriendlyInviteToast(string.Empty, clubName, gamePoints, betAmount, roomID, clubID, customerID);
    }

    public void CancelDirectFriendlyHandler(string data)
    {
        JSONNode json = JSON.Parse(data);
        int requesterCid = json["requesterCid"].AsInt;

        // Hides only the full-size invite toast and leaves the small pop-down as it is.
        GameObject inviteToast = GameObject.Find("GeneralCanvas").transform.Find("PopDownInvite").gameObject;
        if (inviteToast != null) {
            inviteToast.SetActive(false);
        }        
    }

    public void RejectDirectFriendlyHandler(string data)
    {
        JSONNode json = JSON.Parse(data);
        int requestedCid = json["requestedCid"].AsInt;

        // Acts only while a FriendlyModal clone exists. It then closes the modal through
        // ModalController and shows the translated rejection toast.
        GameObject FriendlyModal = GameObject.Find("FriendlyModal(Clone)");
        if (FriendlyModal != null)
        {
            ModalController.Instance().closeModal();
            ShowToast(Translation.GetText("friendly-rejected"), false);
        }
    }

    /// <summary>
    /// Posts a directFriendly request with the target customer ID, bet and room name. The message
    /// argument is not sent, and the callback ignores the response.
    /// </summary>
    public void SendDirectFriendlyRequest(string roomName, string message, int betAmount, int requestedId)
    {
        AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData.Add("postaction", "directFriendly");
        requestData.Add("requestedCid", requestedId.ToString());
        requestData.Add("betAmount", betAmount.ToString());
        requestData.Add("roomID", roomName);

        ajaxRequest.Post(requestData, SendDirectFriendlyRequestCallback);
    }

    void SendDirectFriendlyRequestCallback(UnityEngine.Networking.UnityWebRequest response)
    {

    }
    #endregion
}
