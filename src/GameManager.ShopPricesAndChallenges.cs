/*
 * Renders shop prices, the notification badge, the main-screen Facebook pack button, the challenge
 * and tournament screen, and the per-tick countdowns for the slot, goal, transfer and league
 * packs. Values are read from gameData and written into UI objects that are found by hierarchy
 * path, so most methods need those objects to exist when they run. Server calls go through an
 * AjaxRequest component added to this object, and the callbacks write the reply back into gameData
 * and the UI. The countdown methods take date_now in seconds, compare it with stored timer fields
 * and format the time left as "hh:mm" plus ".ss". Goal pack animation state is shared:
 * setGoalPackProgress starts a transition and UpdateGoalPackProgress advances it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Maps the six shop product ids to indices 0 to 5 of shopCreditAmounts, so the array needs at
    /// least six entries. Any other id falls through to index 0, so an unknown id quietly returns
    /// the first product's amount.
    /// </summary>
    public int GetShopProductCreditsAmount(string id) {
        switch (id) {
            case "credits_fistful": return this.gameData.shopCreditAmounts[0];
            case "credits_wallet": return this.gameData.shopCreditAmounts[1];
            case "credits_stack": return this.gameData.shopCreditAmounts[2];
            case "credits_briefcase": return this.gameData.shopCreditAmounts[3];
            case "credits_vault": return this.gameData.shopCreditAmounts[4];
            case "credits_mountain": return this.gameData.shopCreditAmounts[5];
        }

        //default to first shop product
        return this.gameData.shopCreditAmounts[0];
    }

    /// <summary>
    /// Uses the same six ids in the same order as GetShopProductCreditsAmount, so index i matches
    /// both shopPricesData[i] and the title key "credits" + (i + 1).
    /// </summary>
    private void DrawShopPricesNonMobile() {
        DrawShopPriceNonMobile("credits_fistful",0);
        DrawShopPriceNonMobile("credits_wallet", 1);
        DrawShopPriceNonMobile("credits_stack", 2);
        DrawShopPriceNonMobile("credits_briefcase", 3);
        DrawShopPriceNonMobile("credits_vault", 4);
        DrawShopPriceNonMobile("credits_mountain", 5);
    }


    private void DrawShopPriceNonMobile(string creditsName, int priceIndex) {
        // GameObject.Find returns null when the shop section is missing or inactive, and reading
        // .transform then throws, so the shop hierarchy must be active.
        Transform parentTransform = GameObject.Find("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CoinsBuySection").transform;
        Transform creditsChildGroup = parentTransform.Find(creditsName);

        // The title key is one-based: priceIndex 2 reads the text for "credits3".
        creditsChildGroup.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits" + (priceIndex + 1));

        // When prices are missing or the array is too short, only the title is updated and the
        // price text keeps its old value.
        if (gameData.shopPricesData != null && gameData.shopPricesData.Length > priceIndex) {
            String currencySymbol = String.Empty;

            // Only the three listed codes get a symbol. "KRD" and any unlisted code keep the empty
            // string, so their price is shown without a symbol.
            switch (gameData.currencyCode) {
                case "USD":
                    currencySymbol = "$";
                    break;
                case "GBP":
                    currencySymbol = "£";
                    break;
                case "EUR":
                    currencySymbol = "€";
                    break;
                case "KRD":
                    currencySymbol = "";
                    break;
            }

            // Symbol and stored price are joined directly: with "USD" and an entry of "4.99" the
            // text is "$4.99".
            creditsChildGroup.Find("PriceText").GetComponent<Text>().text = currencySymbol + gameData.shopPricesData[priceIndex];
        }
    }

    /// <summary>
    /// Same six rows as the non-mobile version, but the price is formatted in the Facebook user's
    /// currency rather than gameData.currencyCode.
    /// </summary>
    private void DrawShopPricesFacebook() {
        DrawShopPriceFacebook("credits_fistful", 0);
        DrawShopPriceFacebook("credits_wallet", 1);
        DrawShopPriceFacebook("credits_stack", 2);
        DrawShopPriceFacebook("credits_briefcase", 3);
        DrawShopPriceFacebook("credits_vault", 4);
        DrawShopPriceFacebook("credits_mountain", 5);
    }


    private void DrawShopPriceFacebook(string creditsName, int priceIndex) {
        Transform parentTransform = GameObject.Find("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CoinsBuySection").transform;
        Transform creditsChildGroup = parentTransform.Find(creditsName);

        creditsChildGroup.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits" + (priceIndex + 1));

        if (gameData.shopPricesData != null && gameData.shopPricesData.Length > priceIndex) {
            // Convert.ToSingle throws if the stored entry is not numeric. That exception would
            // stop this row and the rows after it.
            float originalPrice = System.Convert.ToSingle(gameData.shopPricesData[priceIndex]);

            // Prices are left unconverted only for these three codes. For any other code the price
            // is multiplied by fbUsdExchangeInverse and rounded to two decimals, e.g. 2 * 1.2345 =
            // 2.469, shown as 2.47.
            if (fbUserCurrency != "USD" && fbUserCurrency != "GBP" && fbUserCurrency != "EUR") {
                originalPrice = (float)Math.Round((double)(originalPrice * fbUsdExchangeInverse), 2);
            }

            // The number comes first, then a space and the code, e.g. "4.99 USD". A float's
            // default ToString drops trailing zeros, so 5.00 prints as "5".
            creditsChildGroup.Find("PriceText").GetComponent<Text>().text = originalPrice + " " + fbUserCurrency;
        }
    }

    //DRAW THE NUMBER OF UPDATES
    public void UpdateInfoBlob() {
        // The count is reset on every call and rebuilt from four sources, so repeated calls never
        // accumulate.
        infoNotificationCount = 0;

        // draw latest updates badge - show number of unviewed
        if (gameData.infoData.Length != 0) {
            // The scan runs only when entry 0 is newer than infoViewedDate. This relies on the
            // list being newest first; otherwise a newer later entry goes uncounted whenever entry
            // 0 is old.
            if (gameData.clubData.infoViewedDate < gameData.infoData[0].InfoDate) {
                for (int i = 0; i < gameData.infoData.Length; i++) {
                    if (gameData.clubData.infoViewedDate < gameData.infoData[i].InfoDate)
                        infoNotificationCount += 1;
                }
            }
        }

        //count the number of clan invites
        if (gameData.clanInviteData.Length > 0) {
            // Clan invites and friend requests are compared against the same infoViewedDate as the
            // info entries, so viewing updates also clears these from the count.
            for (int i = 0; i < gameData.clanInviteData.Length; i++) {
                if (gameData.clubData.infoViewedDate < gameData.clanInviteData[i].Date)
                    infoNotificationCount += 1;
            }
        }

        //count the number of friend requests
        if (gameData.friendInviteData.Length > 0) {
            for (int i = 0; i < gameData.friendInviteData.Length; i++) {
                if (gameData.clubData.infoViewedDate < gameData.friendInviteData[i].Date)
                    infoNotificationCount += 1;
            }
        }

        //count the number of daily logins to collect
        if (gameData.claimedDailyLoginToday == 0) {
            // An unclaimed daily login always adds exactly one, whatever the other counts are.
            infoNotificationCount += 1;
        }

        //turn on or off the notification count badge (found from its panel: once hidden, it is found only that way)
        Transform infoNotification = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/OptionsPanel").transform.Find("UpdatesButton/InfoNotification");
        // Example: two new info entries, one clan invite and an unclaimed login show "4". A total
        // of zero hides the badge.
        if (infoNotificationCount > 0) {
            infoNotification.gameObject.SetActive(true);
            infoNotification.Find("Text").GetComponent<Text>().text = infoNotificationCount.ToString();
        }
        else {
            infoNotification.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the special offer and moves each section up to a fixed y, keeping its x.
    /// GameObject.Find only sees active objects, so ShopSpecialOffer must still be active when this
    /// runs, or the first line throws.
    /// </summary>
    public void HideShopSpecialOffer() {
        GameObject.Find("ShopSpecialOffer").SetActive(false);
        RectTransform rt = GameObject.Find("CoinsBuySection").GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -167f);
        rt = GameObject.Find("CashBuySection").GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -550f);
        rt = GameObject.Find("CardPacksSection").GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 198.7f);
        // KitBuySection is optional and is only moved when it is found.
        GameObject KitBuySection = GameObject.Find("KitBuySection");
        if (KitBuySection != null) { 
            rt = KitBuySection.GetComponent<RectTransform>();
            
            // When the WatchButtonShopBottom button under CashBuySection is visible, the kit
            // section sits 80 units lower (-880 instead of -800) to leave room for it.
            Transform TapsellVidBtn = GameObject.Find("CashBuySection").transform.Find("WatchButtonShopBottom");
            if (TapsellVidBtn != null && TapsellVidBtn.gameObject.activeInHierarchy) {
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -880f);
            }
            else {
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -800f);
            } 
        }
    }

    // tell the back-end that the shop special offer was shown
    private void FireShopOfferShown() {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Each post adds a new AjaxRequest component to this GameObject. Only the "shopoffer"
        // action is sent, with no other fields.
        AjaxRequest ar = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("postaction", "shopoffer");
        ar.Post(d, FireShopOfferShownCallback);
    }
    /// <summary>
    /// The reply is not inspected; the log line prints whatever the server returned.
    /// </summary>
    private void FireShopOfferShownCallback(UnityWebRequest response) {
        print("OFFER DATE SET");
    }

    /// <summary>
    /// The watch shortcut is switched on first and switched off again only when the free Facebook
    /// pack is offered on a platform with friends functionality. In every other case
    /// mainScreenFacebookBtn is hidden. The available branch does not activate the button itself;
    /// it only relabels it and rewires its click.
    /// </summary>
    public void DrawMainScreenFacebookButton() {
        GameObject WatchVidShortcut = GameObject.Find("Vid-FacebookButtons").transform.Find("WatchButtonMainScreen").gameObject;
        WatchVidShortcut.SetActive(true);

        //show a button on the main screen for claiming the free pack on facebook connect
        if(PlatformHasFriendsFunctionality) {
            if (gameData.facebookIncentiveData.connectFreePackAvailable) {
                // hide tapsell button
                WatchVidShortcut.SetActive(false);
                        
                // Listeners are removed before one is added, so redraws such as the one from
                // SetFacebookConnectFreePackClaimed do not stack several handlers that would each
                // open the modal. RemoveAllListeners does not remove listeners assigned in the
                // Inspector.
                mainScreenFacebookBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                mainScreenFacebookBtn.GetComponent<Button>().onClick.AddListener(() => {
                    FacebookSkipToggle = false;
                    ModalController.Instance().ShowFriendsAreaModal();
                });
                // The label is two translated strings joined by a space.
                mainScreenFacebookBtn.transform.Find("Connect Text").GetComponent<Text>().text = Translation.GetText("free") + " " + Translation.GetText("champions-pack");
                mainScreenFacebookBtn.transform.Find("Image (2)").gameObject.SetActive(true);
            }
            else {
                mainScreenFacebookBtn.SetActive(false);
            }
        }
        else {
            mainScreenFacebookBtn.SetActive(false);
        }
    }

    public void SwitchToClanSocialTab() {
        // A clanID of 0 takes the not-in-clan path. Clubs below level 2 get the locked tab set,
        // and all three branches select tab 4.
        if (gameData.clanData.clanID == 0) { // not clan member, adjust the current tab to be not in clan
            if (gameData.clubData.level < 2) {
                clan.LockedClanTabs(4);
            }
            else {
                clan.SwitchNotInClanTabs(4);
            }

        }
        else {
            clan.ChangeClanTab(4);
        }

        // The tab is chosen before the scroller moves, so screen 1 shows the right tab as soon as
        // it appears.
        GameObject.Find("ScreenScroller").GetComponent<ScreenController> ().MoveToScreen (1);
    }

    public bool HasEverConnectedFacebook() {
        return gameData.facebookIncentiveData.hasConnectedFacebook;
    }

    public void SetConnectedFacebook() {
        gameData.facebookIncentiveData.hasConnectedFacebook = true;
    }

    public bool IsFacebookConnectFreePackAvailable() {
        return gameData.facebookIncentiveData.connectFreePackAvailable;
    }

    public bool IsFacebookConnectFreePackUnlocked() {
        return gameData.facebookIncentiveData.connectFreePackUnlocked;
    }

    /// <summary>
    /// Unlocking also clears "available", so the next DrawMainScreenFacebookButton call hides the
    /// Facebook button.
    /// </summary>
    public void SetFacebookConnectFreePackUnlocked() {
        gameData.facebookIncentiveData.connectFreePackAvailable = false;
        gameData.facebookIncentiveData.connectFreePackUnlocked = true;
    }

    /// <summary>
    /// All three flags are set together, so the pack can no longer read as available or unlocked.
    /// The button is then redrawn immediately: it is hidden and the watch shortcut stays visible.
    /// </summary>
    public void SetFacebookConnectFreePackClaimed() {
        gameData.facebookIncentiveData.connectFreePackAvailable = false;
        gameData.facebookIncentiveData.connectFreePackUnlocked = false;
        gameData.facebookIncentiveData.connectFreePackClaimed = true;

        DrawMainScreenFacebookButton();
    }

    // Function updateDPPlayerImages

    public static void updateDPPlayerImages() {
        // This method is static, so it finds the GameManager instance by name and silently does
        // nothing when none exists.
        GameObject gameObject = GameObject.Find("GameManager");

        if (!gameObject) {
            return;
        }

        GameManager gm = gameObject.GetComponent<GameManager>();
        // Each card tagged CardTemplate gets its name text and image refreshed from its
        // PlayerCard's playerDataID.
        GameObject[] go_list = GameObject.FindGameObjectsWithTag("CardTemplate");

        foreach (GameObject currentGo in go_list) {
            // turnOffRenderer stays true for cards that were already active. It becomes false for
            // cards that were switched on only for this update, which are switched off again
            // afterwards.
            bool turnOffRenderer = true;

            if (!currentGo.activeInHierarchy) {
                currentGo.SetActive(true);
                turnOffRenderer = false;
            }

            PlayerCard pc = currentGo.GetComponentInChildren<PlayerCard>();
            int playerDataId = pc.PlayerData.playerDataID;
            // The name child must sit directly under the PlayerCard's transform; a missing child
            // throws when its gameObject is read.
            Transform playerNameTransform = pc.transform.Find("CardTemplate-Name");
            GameObject playerNameObj = playerNameTransform.gameObject;
            Text playerNameText = playerNameObj.GetComponent<Text>();
            playerNameText.text = gm.getPlayerName(playerDataId, string.Empty);

            if (!turnOffRenderer) {
                // Cards that were inactive are switched back off before the image is requested, so
                // getPlayerImage receives an inactive object for them.
                currentGo.SetActive(false);
            }

            Transform playerImage = pc.transform.Find("CardTemplate-Image");
            if (playerImage == null) {
                // Two card layouts are supported: the image sits either directly under the card or
                // under ImageHolder.
                playerImage = pc.transform.Find("ImageHolder").Find("CardTemplate-Image");
            }

            GameObject tempCardImage = playerImage.gameObject;
            gm.getPlayerImage(playerDataId, tempCardImage, true, false);
        }
    }

    /// <summary>
    /// tournamentsPanel is assigned in DrawChallengeScreen, so that must run first. The tournaments
    /// tab is drawn in the darker blue only when it is the selected tab, and white otherwise.
    /// </summary>
    private void ChangeChallengeScreenTab(int tab) {
        Transform tabsPanel = GameObject.Find("ChallengeScreen/TabsPanel").transform;
        Color playerScoreHex = Util.HexToColour("3798E6"); // darker blue
        Color playerScoreHex2 = Util.HexToColour("FFFFFF"); // white

        // Set the colours
        tabsPanel.Find("TournamentsTab").GetComponent<SpriteRenderer>().color = (tab == TOURNAMENTS_TAB) ? playerScoreHex : playerScoreHex2;

        tournamentsPanel.SetActive (tab == TOURNAMENTS_TAB);
    }

    /// <summary>
    /// Despite its name, this returns a level, not a flag. It is the lowest ArenaLevel in
    /// tournamentList, capped at 9: levels {5, 3, 7} return 3, while {12} or an empty list return
    /// 9.
    /// </summary>
    public int isTournamentsOpen() {
        //get level that unlocks next tournament tier
        int nextLevel = 9;

        foreach (TournamentTypeData curTTD in gameData.tournamentList) {
            if (curTTD.ArenaLevel < nextLevel) {
                nextLevel = curTTD.ArenaLevel;
            }
        }

        return nextLevel;
    }

    private void DrawChallengeScreen() {
        tournamentsPanel = GameObject.Find("TournamentsPanel");
        int nextLevel = isTournamentsOpen();

        // The club's arena level is derived from gamePoints and compared with the lowest
        // tournament level, so the screen unlocks at exactly that level.
        if (Util.GetArenaLevel(gameData.clubData.gamePoints) >= nextLevel) {
            GameObject.Find("ScreenScroller/ChallengeScreen").transform.Find("BottomPanel").gameObject.SetActive(false);
            //draw challenges on screen
            Tournaments.instance.DrawTournamentScreen();
            // transform.Find also locates inactive children, which is why it is used here after
            // BottomPanel has been switched off.
            GameObject.Find("ScreenScroller/ChallengeScreen").transform.Find("BottomPanel/ScrollView/NoChallengePanel").gameObject.SetActive(false);
        }
        else {
            //no challenges to display
            GameObject.Find("ScreenScroller/ChallengeScreen").transform.Find("BottomPanel").gameObject.SetActive(true);
            // This full-path GameObject.Find only succeeds because BottomPanel was activated on
            // the line above. The same holds for the NoChallengePanel lookups below, which depend
            // on this line.
            GameObject.Find("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView").transform.Find("NoChallengePanel").gameObject.SetActive(true);

            GameObject.Find("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView/NoChallengePanel").transform.Find("ChallengeUnlocksText").GetComponent<Text>().text = Translation.GetText("unlocks-tournaments");
            // The second text shows the arena name for nextLevel, i.e. where tournaments unlock.
            GameObject.Find("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView/NoChallengePanel").transform.Find("ChallengeUnlocksText1").GetComponent<Text>().text = Util.GetArenaLevelName(nextLevel);

            // The tournaments view and its tabs are hidden while tournaments are locked.
            GameObject.Find("ScreenScroller").transform.Find("ChallengeScreen").Find("Tournaments").gameObject.SetActive(false);
            GameObject.Find("ScreenScroller").transform.Find("ChallengeScreen").Find("TabsPanel").gameObject.SetActive(false);
        }
    }

    public void ChallengeClaimed(GameObject greenButton, int challengeID) {
        // Listeners are removed first, so further taps cannot send a second claim while this
        // request is pending.
        greenButton.GetComponent<Button>().onClick.RemoveAllListeners();
        AjaxRequest ar = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("postaction", "challengeclaimed");
        d.Add("challengeID", challengeID.ToString());
        ar.Post(d, GetChallengeClaimedCallback);
    }

    /// <summary>
    /// The reply is parsed as GameData. A negative success is ignored. Zero or above means the
    /// claim succeeded, and the value also encodes which challenge was claimed.
    /// </summary>
    public void GetChallengeClaimedCallback(UnityWebRequest response) {

        string data = response.downloadHandler.text;

        Util.DebugLog("###GetChallengeClaimedCallback: " + response.downloadHandler.text);

        if (JsonUtility.FromJson<GameData>(data).success >= 0) {
            Util.DebugLog("###GetChallengeClaimedCallback: data OK");

            //store old credit balance to diff against
            int oldCreditBalance = gameData.clubData.credits;
            int oldManagerPoints = gameData.clubData.managerPoints;

            //get new data
            gameData.challengeData = JsonUtility.FromJson<GameData>(data).challengeData;
            gameData.clubData = JsonUtility.FromJson<GameData>(data).clubData;

            int returnedValue = JsonUtility.FromJson<GameData>(data).success;
            //get the challenge level the return value corresponds to
            int challengeLevel = 1;
            // Bands of six: 0 to 5 give level 1, 6 to 11 give level 2, up to 48 to 53 giving level
            // 9. For example, 14 gives level 3. Values of 54 or more keep the default of 1.
            if (returnedValue < 6)
                challengeLevel = 1;
            else if (returnedValue < 12)
                challengeLevel = 2;
            else if (returnedValue < 18)
                challengeLevel = 3;
            else if (returnedValue < 24)
                challengeLevel = 4;
            else if (returnedValue < 30)
                challengeLevel = 5;
            else if (returnedValue < 36)
                challengeLevel = 6;
            else if (returnedValue < 42)
                challengeLevel = 7;
            else if (returnedValue < 48)
                challengeLevel = 8;
            else if (returnedValue < 54)
                challengeLevel = 9;

            //which of the daily challenges has ben claimed
            int challengeRow = returnedValue % 6;
            // The row is the value modulo 6, named Challenge1 to Challenge6: 14 % 6 = 2 finds
            // "Challenge3". The UI part is skipped when that object is not found.
            GameObject challengeObj = GameObject.Find("Challenge" + (challengeRow + 1));
            //winning claimed so remove the claim and go gold
            if (challengeObj != null) {
                challengeObj.GetComponent<Animator>().SetTrigger("startbounce");
                // The gold star image index is always odd: row 0 loads 1, row 2 loads 5.
                challengeObj.transform.Find("StarGold").GetComponent<ChallengeImageController>().LoadChallengeImage(((challengeRow * 2) + 1));

                Transform rewardsPanel = challengeObj.transform.Find("RewardsPanel");
                Transform claimBtn = rewardsPanel.Find("GreenButton");
                claimBtn.gameObject.SetActive(false);

                // The old-balance variables are reused to hold gains. For example, 500 credits
                // before and 650 after leaves 150, shown as "+150".
                oldCreditBalance = gameData.clubData.credits - oldCreditBalance;
                rewardsPanel.Find("CreditsTextToast").GetComponent<Text>().text = "+" + oldCreditBalance;

                oldManagerPoints = gameData.clubData.managerPoints - oldManagerPoints;
                challengeObj.transform.Find("MPTextToast").GetComponent<Text>().text = "+" + oldManagerPoints;

                challengeObj.transform.Find("ChallengeProgressPanel").gameObject.SetActive(false);
                challengeObj.transform.Find("CompleteText").gameObject.SetActive(true);
                challengeObj.transform.Find("CompleteText").GetComponent<Text>().text = Translation.GetText("completed");
            }

            // The new totals, the values in the two old-balance variables and the challenge object
            // are handed to the feedback methods. The challenge object may be null here.
            UpdateCreditsBalanceFeedback(gameData.clubData.credits, oldCreditBalance, challengeObj);
            UpdateLevelPointsFeedback(gameData.clubData.managerPoints, oldManagerPoints, challengeObj);
        }
    }
    // == COUNT DOWN TIMERS ==
    // the following functions update the count down timers found on some screens allowing the user to buy cheaper packs

    // for the pack that cost credits and becomes cheaper the longer you wait, to buy
    public void updateslotPackCountDown(int date_now) {
        // Nothing happens until the minute text object is assigned.
        if (slotPackTimerMinuteOutter == null)
            return;

        // Expiry is handled even while the display is paused: the timer stops and the open pack
        // slot is drawn.
        if (slotPackTimer1 <= date_now) {
            // when the timer is up
            slotPackStart = false;
            drawOpenPackSlot();
        }
        else {
            if (slotPackPauseDisplay)
                return;
            
            // delta is the time left in seconds. minutes holds total minutes for pricing, while
            // mins holds minutes within the hour for display. Whole days are removed but never
            // shown. For example, 5000 s gives "01:23" and ".20", and a cost of ceil(83 / 10) = 9.
            float delta = Mathf.Abs((float)(date_now - slotPackTimer1));
        
            float minutes = Mathf.Floor(delta / 60);
            float days = Mathf.Floor(delta / (60 * 60 * 24));
            delta -= days * 60 * 60 * 24;
            float hours = Mathf.Floor(delta / (60 * 60)) % 24;
            delta -= hours * 60 * 60;
            float mins = Mathf.Floor(delta / 60) % 60;
            delta -= mins * 60;
            float secs = Mathf.Floor(delta % 60);
            
            slotPackTimerMinuteOutter.SetActive(true);
            slotPackTimerSecondsOutter.SetActive(true);
            
            slotPackTimerMinuteOutter.transform.GetComponent<Text>().text = hours.ToString("00") + ":" + mins.ToString("00");
            slotPackTimerSecondsOutter.transform.GetComponent<Text>().text = "." + secs.ToString("00");
            
            // if the cost of the pack is different from before
            if (slotPackLevel != 1) {
                //calculate the cost of the pack
                float creditCost = Mathf.Ceil(minutes/10);

                // Under ten minutes left still costs one credit, because the cost is raised to a
                // minimum of 1.
                if (creditCost < 1)
                    creditCost = 1;

                slotPackCreditAmount.GetComponent<Text>().text = creditCost.ToString();

                // set the colour of the text depending on whether the player can afford it or not
                if (creditCost > gameData.clubData.credits) {
                    // Only the unaffordable case sets a colour here.
                    slotPackCreditAmount.GetComponent<Text>().color = Util.HexToColour("FF0000"); // red
                }
            }
        }
    }

    // update the count down for the goal pack
    // this does more than update the count down, it also sets the graphics/colour/button of the pack used in the main screen, depending on the player's level
    // if the player has enough goals, the timer isn't used, if they have a few goals left to go, the timer is displayed
    // if the player has recently collected a free pack, they're waiting for the next pack and the timer is shown
    // these statuses are all according to the back end
    public void updateGoalPackCountDown(int date_now) {
        GameObject goalPackOBJ = GameObject.Find("GoalPack");
        // While pauseGoalPackCountdown is set, the goal pack button and timer are left untouched.
        if (!pauseGoalPackCountdown) {
            drawGoalPackButton(date_now, false);
        }
    }

    /// <summary>
    /// drawPreviousGoalCount swaps in previousGoalPackLevel for the 20-goal threshold, but the
    /// state test below still reads the current goalPackLevel.
    /// </summary>
    public void drawGoalPackButton(int date_now, bool drawPreviousGoalCount) {
        GameObject goalPackOBJ = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/MainPacks/GoalPack");

        //set iso draw goal count
        int goalPackLevel = gameData.clubData.goalPackLevel;
        if (drawPreviousGoalCount) {
            goalPackLevel = previousGoalPackLevel;
        }

        // The method returns early when the pack object or the timer text is missing, before any
        // state changes.
        if (goalPackOBJ == null || goalPackTimerMinuteOutter == null)
            return;

        //figure out the state to use
        if (goalPackLevel < 20) {
            // Below 20 goals, the wait state is chosen only when the timer is still in the future
            // and the current level is 0. For example, level 0 with the timer 100 s ahead shows
            // the countdown, while level 7 shows progress.
            if (goalPackTimer1 < date_now || gameData.clubData.goalPackLevel > 0) {
                goalPackState = GoalPackState.NeedMoreGoals;
            } else {
                goalPackState = GoalPackState.WaitForNextPack;
            }
        }
        else {
            goalPackState = GoalPackState.GoalPackAvailable;
        }

        //goal button skin
        if (goalPackState == GoalPackState.GoalPackAvailable) {
            // The backgrounds come from PackOnClick. The pack image is full colour only when a
            // pack is available and dimmed to 50% grey otherwise.
            Sprite newBkgnd = goalPackOBJ.GetComponent<PackOnClick>().freePackBkgnd;
            goalPackOBJ.transform.GetComponent<SpriteRenderer>().sprite = newBkgnd;
            goalPackOBJ.transform.Find("GoalPackImage").GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
        }
        else {
            Sprite newBkgnd = goalPackOBJ.GetComponent<PackOnClick>().noPackBkgnd;
            goalPackOBJ.GetComponent<SpriteRenderer>().sprite = newBkgnd;
            goalPackOBJ.transform.Find("GoalPackImage").GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
        }
        
        // Need-more-goals state: the timers are hidden, the open button is at 35% alpha, and the
        // "n / 20" count and progress bar are shown.
        if (goalPackState == GoalPackState.NeedMoreGoals) {
            goalPackTimerMinuteOutter.SetActive(false);
            goalPackTimerSecondsOutter.SetActive(false);
            
            gpOpen.SetActive(false);
            gpOpenButton.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.35f);
            gpNextIn.SetActive(true);
            gpNextInText.SetActive(false);
            gpToOpenText.SetActive(false);
            
            gpProgressBall.SetActive(true);
            gpProgressBar.SetActive(true);
        }
        else if (goalPackState == GoalPackState.WaitForNextPack) {
            goalPackTimerMinuteOutter.SetActive(true);
            goalPackTimerSecondsOutter.SetActive(true);

            gpOpen.SetActive(false);
            gpOpenButton.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0.35f);
            gpNextInText.SetActive(true);
            gpToOpenText.SetActive(false);
            gpNextIn.SetActive(false);
            
            gpProgressBall.SetActive(false);
            gpProgressBar.SetActive(false);
            
            // Same breakdown as the slot pack, with days dropped from the text. For example, 90061
            // s (one day, 1 h, 1 min, 1 s) shows "01:01" and ".01".
            float delta = Mathf.Abs((float)(date_now - goalPackTimer1));
            
            float days = Mathf.Floor(delta / (60 * 60 * 24));
            delta -= days * 60 * 60 * 24;
            float hours = Mathf.Floor(delta / (60 * 60)) % 24;
            delta -= hours * 60 * 60;
            float mins = Mathf.Floor(delta / 60) % 60;
            delta -= mins * 60;
            float secs = Mathf.Floor(delta % 60);
            
            goalPackTimerMinuteOutter.GetComponent<Text>().text = hours.ToString("00") + ":" + mins.ToString("00");
            goalPackTimerSecondsOutter.GetComponent<Text>().text = "." + secs.ToString("00");
        }
        else { 
            goalPackTimerMinuteOutter.SetActive(false);
            goalPackTimerSecondsOutter.SetActive(false);
            
            // Available state: only the open button is shown, at full alpha, and every timer and
            // progress element is hidden.
            gpOpen.SetActive(true);
            gpOpenButton.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            gpNextIn.SetActive(false);
            
            gpProgressBall.SetActive(false);
            gpProgressBar.SetActive(false);
            
            gpNextInText.SetActive(false);
            gpToOpenText.SetActive(false);
        }
    }

    /// <summary>
    /// Sizes the inner bar to a fraction of the grid, minus one unit each way. For example, a grid
    /// 201 wide at level 5 gives 200 * 5 / 20 = 50. The current fillAmount is saved as the start of
    /// the animation that UpdateGoalPackProgress runs.
    /// </summary>
    public void setGoalPackProgress(int goalPackLevel) {
        // Update looks the bar up each frame and finds nothing while the goal pack is hidden (tutorial).
        if (gpProgressInner == null) return;
        Image progressBarImage = gpProgressInner.GetComponent<Image>();
        gpNextIn.GetComponent<Text>().text = goalPackLevel + " / " + 20;
        float tempWidth = gpProgressGrid.GetComponent<RectTransform>().rect.width - 1;
        float tempHeight = gpProgressGrid.GetComponent<RectTransform>().rect.height - 1;
        tempWidth = tempWidth * ((float)goalPackLevel / 20);
        gpProgressInner.GetComponent<RectTransform>().sizeDelta = new Vector2(tempWidth, tempHeight);
        progressBarImage.rectTransform.sizeDelta = new Vector2(tempWidth, tempHeight);
        startAmountGoals = progressBarImage.fillAmount;
        startTransistion = true;
    }

    /// <summary>
    /// gpProgressInner is looked up again on every call and stored in the field, so it becomes null
    /// whenever the bar is not found.
    /// </summary>
    public void UpdateGoalPackProgress() {
        int goalPackLevel = gameData.clubData.goalPackLevel;

        gpProgressInner = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/MainPacks/GoalPack/GoalPack-ProgressBar/GoalPack-ProgressInner");

        if (gpProgressInner != null) {
            Image progressBarImage = gpProgressInner.GetComponent<Image>();

            if (progressBarImage != null) {
                // The target fill is level / 20: 5 goals give 0.25, and 20 or more give 1 or
                // above.
                float fillAmt = (float)goalPackLevel / 20;


                if (startTransistion == true) {
                    // Mathf.Lerp clamps e to the 0 to 1 range, so once e reaches 1 the fill equals
                    // the target. The grid stays hidden while the animation runs.
                    progressBarImage.fillAmount = Mathf.Lerp(startAmountGoals, fillAmt, e);
                    gpProgressGrid.gameObject.SetActive(false);

                    if (e < 1.0f) {
                        // e grows by half the frame time per call, so a full run from 0 to 1 takes
                        // about two seconds when this is called every frame.
                        e += Time.deltaTime / 2;
                    }
                    else {
                        startTransistion = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing while ShopHeading1Text is not found, for example when it is inactive.
    /// </summary>
    public void updateTransferCountDown(int date_now) {
        GameObject shopHeading1TextOBJ = GameObject.Find("ShopHeading1Text");

        if (shopHeading1TextOBJ == null)
            return;

        // Once the timer has passed, new transfer data is requested and the timer flag is cleared.
        if (TransferTimer < date_now) {
            //get new transfer data when the timer runs out
            getNewTransferData();
            transferTimerStart = false;
        }
        else {
            // delta, days, hours, minutes and seconds are class fields written here, not locals.
            // Here minutes is taken modulo 60 and days are not shown.
            delta = Mathf.Abs((float)(TransferTimer - date_now));
            days = Mathf.Floor(delta / (60 * 60 * 24));
            delta -= days * 60 * 60 * 24;
            hours = Mathf.Floor(delta / (60 * 60)) % 24;
            delta -= hours * 60 * 60;
            minutes = Mathf.Floor(delta / 60) % 60;
            delta -= minutes * 60;
            seconds = Mathf.Floor(delta % 60);
            TransferTimerMinuteOutter.SetActive(true);
            TransferTimerSecondsOutter.SetActive(true);
            TransferTimerMinuteOutter.transform.GetComponent<Text>().text = hours.ToString("00") + ":" + minutes.ToString("00");
            TransferTimerSecondsOutter.transform.GetComponent<Text>().text = "." + seconds.ToString("00");
        }
    }

    /// <summary>
    /// Returns true only when mpData exists and the match is a spectate, training or replay, or an
    /// interactive tutorial after the tutorial is complete and not forced. Null mpData gives false.
    /// </summary>
    public bool shouldShowMatchleaveButton() {

        bool isAvailable = false;
		
        if(gameData.mpData!=null)
        {
            if (gameData.mpData.isSpectating || gameData.mpData.isTraining || gameData.mpData.isReplay
                || (gameData.mpData.isInteractiveTutorial && gameData.clubData.tutorialComplete == 1 && gameData.clubData.forceTutorial == 0)) {
                isAvailable = true;
            }
        }

        return isAvailable;
    }
    
    public void updateLeaguePackCountDown(int date_now) {
        // While a clan object exists, the method runs only on clan tab 3. When clan is null it
        // always runs.
        if (clan != null
		    && clan.currentClanTab != 3)
            return;
        // The previous phase is read from whichever panel is active. Later checks win, and when no
        // panel is active leaguePackState keeps its old value.
        if (leaguePackPanelCollect.GetActive()) {
            leaguePackState = LeaguePackState.CollectPack;
        }
        if (leaguePackPanelOpen.GetActive()) {
            leaguePackState = LeaguePackState.ClaimPack;
        }
        if (leaguePackPanelCountdown.GetActive()) {
            leaguePackState = LeaguePackState.CountDownPack;
        }
        // The panels are all hidden, then at most one is shown again for the current phase. Phases
        // are measured from leaguePackTimer: collect for the first three days, open for days three
        // to six, then the countdown.
        int oneDay = 60 * 60 * 24;

        leaguePackPanelCollect.SetActive(false);
        leaguePackPanelOpen.SetActive(false);
        leaguePackPanelCountdown.SetActive(false);

        //draw collect countdown
        if (date_now < (leaguePackTimer + 3 * oneDay)) {
            // The pack is redrawn only when the phase differs from the one the panels showed
            // before.
            if (leaguePackState != LeaguePackState.CollectPack)
                GameObject.Find("Clan").GetComponent<Clan>().DrawClanLeaguePack(GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").gameObject, -1);
            float delta = Mathf.Abs((float)((leaguePackTimer + 3 * oneDay) - date_now));

            // TotalHours is truncated rather than wrapped, so hours can exceed 24. For example,
            // 200000 s shows "55:33" and ".20".
            TimeSpan t = new TimeSpan(0, 0, (int)delta);
            leaguePackMinuteOutter.GetComponent<Text>().text = ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00");
            leaguePackSecondsOutter.GetComponent<Text>().text = "." + t.Seconds.ToString("00");

            leaguePackPanelCollect.SetActive(true);
        }
        //draw open pack or nothing
        else if (date_now < (leaguePackTimer + 6 * oneDay)) {
            // During days three to six the open panel appears only when nothing is claimed yet,
            // the total is above the first totalLevel entry and goalCount is positive. Otherwise
            // no panel is shown.
            if ((gameData.clanData.goalCountClaimed == 0) && (gameData.clanData.goalCountTotal > configData.configLeaguePackData.totalLevel[0]) && (gameData.clanData.goalCount > 0)) {
                if (leaguePackState != LeaguePackState.ClaimPack)
                    GameObject.Find("Clan").GetComponent<Clan>().DrawClanLeaguePack(GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").gameObject, -1);
                leaguePackPanelOpen.SetActive(true);
            }
        }
        //show countdown to next event
        else {
            if (leaguePackState != LeaguePackState.CountDownPack)
                GameObject.Find("Clan").GetComponent<Clan>().DrawClanLeaguePack(GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").gameObject, -1);
            // This branch writes the delta field. The count runs to the seventh day and is clamped
            // at zero, showing "00:00" and ".00" once past.
            delta = (float)((leaguePackTimer + 7 * oneDay) - date_now);
            if (delta < 0)
                delta = 0;

            TimeSpan t = new TimeSpan(0, 0, (int)delta);

            // The texts are written only when the minute object is assigned, but the countdown
            // panel is shown either way.
            if (leaguePackCountdownMinuteOutter != null) {
                leaguePackCountdownMinuteOutter.GetComponent<Text>().text = ((int)t.TotalHours).ToString("00") + ":" + t.Minutes.ToString("00");
                leaguePackCountdownSecondsOutter.GetComponent<Text>().text = "." + t.Seconds.ToString("00");
            }
            leaguePackPanelCountdown.SetActive(true);
        }
    }
}
