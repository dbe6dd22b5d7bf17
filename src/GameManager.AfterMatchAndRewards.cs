/*
 * Runs the end-of-match flow, purchase and reward-video server requests, and the refresh of squad
 * cards after packs or roster changes. The end-match screen first shows an optional video-ad
 * panel, and its close button restores the normal panels. The continue button, or the tournament
 * countdown, then calls EndMatchContinue, which disconnects multiplayer, posts "matchEndData" and
 * loads the menu from the callback. Purchases and reward videos post to the server, overwrite
 * gameData sections with the reply, and show balance feedback from the old and new values. Pack
 * openings and roster changes end in CheckForUpgradablePlayers, which recounts the upgrade and
 * new-player badges and reapplies the card shimmer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Analytics;
using Facebook.Unity;
using BRITEVEX.Player.PlayerFunctions;

public partial class GameManager : MonoBehaviour {

    // Shows ad panel to watch video after match
    // Called by EndMatchScreenPanelController when match is over
    public void showMatchAdPanel(GameObject endMatchScreenObj, int trophiesChange, bool won) {

        // Hides the normal end-match panels while the ad offer is shown; hideMatchAdPanel turns
        // them back on.
        endMatchScreenObj.transform.Find("BottomPanel").gameObject.SetActive(false);
        endMatchScreenObj.transform.Find("RewardPanel").gameObject.SetActive(false);

        GameObject VideoAdPanelObj =  endMatchScreenObj.transform.Find("VideoAdPanel").gameObject;
        VideoAdPanelObj.SetActive(true);

        // Other text
        VideoAdPanelObj.transform.Find("Title").GetComponent<Text>().text = Translation.GetText("match-adstext");

        // Cleared before each offer so a stale bonus from an earlier match is never sent by
        // giveRewardVideoCash.
        MatchTrophiesExtra = 0;

        // Description
        if (won) {

            // Only English gets a descriptive line. Other languages get a blank description and
            // generic button labels below.
            if (  Translation.GetSavedLanguage() == "English") {
                VideoAdPanelObj.transform.Find("Description").GetComponent<Text>().text = Translation.GetText("video-win");
            } else {
                VideoAdPanelObj.transform.Find("Description").GetComponent<Text>().text = string.Empty;
            }

            // The bonus is a percentage of the trophies just won, rounded up. For example,
            // trophiesChange 25 with VideoWinTrophyBonus 50 gives Ceil(12.5) = 13, shown as "+13".
            MatchTrophiesExtra = Mathf.Ceil(trophiesChange * (gameData.settingsData.VideoWinTrophyBonus/100.0f));
            VideoAdPanelObj.transform.Find("Text").GetComponent<Text>().text = "+" + MatchTrophiesExtra.ToString();

        } else {
            if (  Translation.GetSavedLanguage() == "English") {
                VideoAdPanelObj.transform.Find("Description").GetComponent<Text>().text = Translation.GetText("video-lose");
            } else {
                VideoAdPanelObj.transform.Find("Description").GetComponent<Text>().text = string.Empty;
            }

            // On a loss the change is negated before the percentage is applied. For example,
            // trophiesChange -20 with VideoLoseTrophyBonus 30 gives Ceil(6) = 6, shown as "+6".
            MatchTrophiesExtra = Mathf.Ceil(trophiesChange * -1 * (gameData.settingsData.VideoLoseTrophyBonus/100.0f));
            VideoAdPanelObj.transform.Find("Text").GetComponent<Text>().text = "+" + MatchTrophiesExtra.ToString();
        }

        // Set play video button state
        GameObject AdsButtonEndMatchObj = VideoAdPanelObj.transform.Find("AdsButtonEndMatch").gameObject;
        // ColorBlock is a struct, so it is copied, edited and assigned back; editing the copy
        // alone would not change the button.
        ColorBlock colors = AdsButtonEndMatchObj.GetComponent<Button>().colors;
        colors.normalColor = new Color(200.0f, 200.0f, 200.0f, 128.0f);
        AdsButtonEndMatchObj.GetComponent<Button>().colors = colors;
        AdsButtonEndMatchObj.transform.Find("Text").GetComponent<Text>().color = Color.gray;
        if (  Translation.GetSavedLanguage() == "English") {
            AdsButtonEndMatchObj.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("video-watch");
        } else {
            AdsButtonEndMatchObj.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("string-continue");;
        }

        // Setup close button
        VideoAdPanelObj.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => { hideMatchAdPanel(endMatchScreenObj); });
        if (  Translation.GetSavedLanguage() == "English") {
            VideoAdPanelObj.transform.Find("Button/Text").GetComponent<Text>().text = Translation.GetText("video-no-thanks");
        } else {
            VideoAdPanelObj.transform.Find("Button/Text").GetComponent<Text>().text = Translation.GetText("close");;
        }
    }

    /// <summary>
    /// Closes the ad offer and returns the end screen to its normal state with a working continue
    /// button.
    /// </summary>
    public void hideMatchAdPanel(GameObject endMatchScreenObj)
    {
        Util.DebugLog("hideMatchAdPanel");
        endMatchScreenObj.transform.Find("BottomPanel").gameObject.SetActive(true);
        endMatchScreenObj.transform.Find("RewardPanel").gameObject.SetActive(true);
        endMatchScreenObj.transform.Find("VideoAdPanel").gameObject.SetActive(false);

        GameObject continueButtonObj = endMatchScreenObj.transform.Find("BottomPanel").transform.Find("ContinueButton").gameObject;
        // Clears earlier listeners so repeated calls leave exactly one EndMatchContinue handler
        // instead of firing it several times.
        continueButtonObj.transform.GetComponent<Button>().onClick.RemoveAllListeners();
        continueButtonObj.transform.GetComponent<Button>().onClick.AddListener(() => EndMatchContinue());
    }

    /// <summary>
    /// Auto-continue countdown for tournament matches. It shows 5 down to 0, waiting one second
    /// after each number, so about six seconds pass if nobody presses continue.
    /// </summary>
    IEnumerator TournamentContinueTimeout()
    {
        GameObject countdownObject = GameObject.Find("MatchEndScreen(Clone)/BottomPanel/ContinueButton/CountDownObject").gameObject;

        GameObject.Find("MatchEndScreen(Clone)/BottomPanel/ContinueButton/Text").GetComponent<Text>().text = String.Empty;

        for (int i = 5; i >= 0; i--)
        {
            // Stops counting as soon as the player has continued, or if the countdown object is
            // gone.
            if (!endMatchScreenContinued && countdownObject != null)
            {
                countdownObject.transform.Find("TournamentCountdownText").GetComponent<Text>().text = i.ToString();
                yield return new WaitForSeconds(1);
            }
            else
            {
                break;
            }
        }

        // Guards against a second EndMatchContinue when the player pressed continue during the
        // countdown.
        if (!endMatchScreenContinued)
        {
            EndMatchContinue();
        }

    }

    /// <summary>
    /// Leaves the match screen. It sets the continued flag, closes the multiplayer session (or
    /// reports the tutorial end instead), shows the temporary init screen, and requests fresh menu
    /// data. The scene change happens in EndMatchContinueCallback.
    /// </summary>
    void EndMatchContinue(bool endOfTutorial = false) {

        // Set first so TournamentContinueTimeout sees it and does not call this method again.
        endMatchScreenContinued = true;

        if (GameObject.Find("TauntCanvas/TauntButton") != null)
        {
            GameObject.Find("TauntCanvas/TauntButton").SetActive(false);
        }

        gameData.mpData.isRejoining = false;
        if (endOfTutorial)
        {
            // At the end of the tutorial a finished message is sent instead of disconnecting.
            GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().SendTutorialFinishedMessage();
        }else{
            GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().Disconnect();
        }
		GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().ShowTempInitScreen();
        setupLoadingBar("TempInitScreen");

        AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> ajaxVars = new Dictionary<string, string>();
        ajaxVars.Add("postaction", "matchEndData");
        
        // The reply drives EndMatchContinueCallback, which loads the menu scene.
        ajx.Post(ajaxVars, new AjaxRequestWWWCallback(EndMatchContinueCallback));
    }

    /// <summary>
    /// Also used by EndMatchAbrupt, so both paths refresh the same data and end in the menu scene.
    /// </summary>
    void EndMatchContinueCallback(UnityWebRequest response)
    {
		string jsonString = response.downloadHandler.text;

        // Only these five sections are copied from the reply; all other gameData fields keep their
        // current values.
        gameData.clubData = JsonUtility.FromJson<GameData>(jsonString).clubData;
        gameData.clanData = JsonUtility.FromJson<GameData>(jsonString).clanData;
        gameData.challengeData = JsonUtility.FromJson<GameData>(jsonString).challengeData;
        gameData.donationMessageData = JsonUtility.FromJson<GameData>(jsonString).donationMessageData;
        gameData.activeDirectFriendlyRequest = JsonUtility.FromJson<GameData>(jsonString).activeDirectFriendlyRequest;

        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(response.downloadHandler.text);
        // Tournament data is optional in the reply and is handed on as raw JSON text only when
        // present.
        if (data["tournamentData"] != null)
        {
            Tournaments.instance.ParseTournamentData(data["tournamentData"].ToString());
        }

        StartCoroutine(ChangeScene("GeneratedMenu"));
    }

    /// <summary>
    /// Ends a match without the end screen. It resets match flags, and only outside the menu scene
    /// does it reset the overlay and fetch match-end data, whose callback then switches to the
    /// menu.
    /// </summary>
    public void EndMatchAbrupt() 
    {
        ToggleBadConnectionFeedback(false);

        resetMatchFlags();

        // Inside the menu scene no request is sent, which avoids reloading the scene the player is
        // already in.
        if (SceneManager.GetActiveScene().name != "GeneratedMenu")
        {
            ResetOverlayFrame(true);

            AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> ajaxVars = new Dictionary<string, string>();
            ajaxVars.Add("postaction", "matchEndData");
            ajx.Post(ajaxVars, new AjaxRequestWWWCallback(EndMatchContinueCallback));
        }
    }

    /// <summary>
    /// Returns to the menu after a dropped connection. It sets flags so the player is not shown the
    /// match-finished dialog.
    /// </summary>
    public void RejoinMatchAfterDisconnect()
    {
        ResetOverlayFrame(false);

        //Load Menu again...
        StartCoroutine(ChangeScene("GeneratedMenu"));

        // Called after the scene-change coroutine is started. Whether the active scene is already
        // the menu at this point depends on ChangeScene's timing.
        EndMatchAbrupt();

        matchJustFinished = false;

        // Set flag so that player does't get the match is finished dialog
        rejoiningMatchAfterDisconnection = true;
    }

    /// <summary>
    /// Delay wrapper so the coin counter animation can start after other feedback.
    /// </summary>
    IEnumerator updateIntTextAnimationCoins(float delayTime, int startAmount, int endAmount, float time, GameObject componentName)
    {
        yield return new WaitForSeconds(delayTime);
        Util.updateIntTextAnimationCoins(startAmount, endAmount, time, componentName);
    }

    /// <summary>
    /// Same delay wrapper for the general integer text animation, public so other classes can start
    /// it as a coroutine.
    /// </summary>
    public IEnumerator updateIntTextAnimation(float delayTime, int startAmount, int endAmount, float time, GameObject componentName)
    {
        yield return new WaitForSeconds(delayTime);
        Util.updateIntTextAnimation(startAmount, endAmount, time, componentName);
    }

    /// <summary>
    /// Opens the starter pack for a new user, counts every owned player as a reward, and disables
    /// swipe input so the pack screen is not scrolled away.
    /// </summary>
    public void setupInitialPack()
    {
        //##Open pack of first level here##
        int level = 4;
        // packReady stays false while the pack screen is drawn and becomes true once rewardCount
        // is set.
        packReady = false;
        specialOfferOpenPack = false;
        packOpening.DrawPackOpeningScreen(level, true);
        slotPackPauseDisplay = false;
        // One reward per owned player, since the whole starting squad comes from this pack.
        gameData.packData.rewardCount = gameData.playerDataIDs.Length;
        packReady = true;
        firstClickOnPack = true;
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);
        Analytics.CustomEvent("NewUser");
        AppsFlyer.trackEvent("NewUser", "true");
    }

    /// <summary>
    /// Cleanup after a pack has been opened. It clears the reward count, rebuilds squad and
    /// transfer views, refreshes badges and shimmer, and shows the balance change of a special
    /// offer purchase.
    /// </summary>
    public void FinishOpeningPack()
    {
        gameData.packData.rewardCount = 0;
        toggleAllPlayerObjects(true);

        syncSquadSpawnedList();

        redrawSquadScreen(true);

        drawTransferList(gameData.transferData);

        //Check to see if any players can be upgraded
        CheckForUpgradablePlayers(gameData.playerData);

        // Might already have an object of the same player open in donate player screen so check
        try
        {
            // A missing Clan object makes this throw. The catch only logs, so pack cleanup still
            // finishes.
            GameObject.Find("Clan").GetComponent<Clan>().updateDonationMessageXP(0, 0, 0);

        }
        catch (Exception e)
        {

            Util.DebugLog("Error with updating donation messages when opening a pack. Exception: " + e.Message);
        }

        // Set by buyCoinsCallback when a purchase came with a pack, so the balance feedback waits
        // until the pack has been viewed.
        if (specialOfferOpenPack)
        {
            GameObject shopSection = GameObject.Find("CoinsBuySection");

            // Uses the same argument pattern as the non-pack branch of buyCoinsCallback: current
            // credits, then the credit gain.
            UpdateCreditsBalanceFeedback(gameData.clubData.credits, specialOfferCreditAmount, shopSection);
            UpdateCashBalanceFeedback(specialOfferCashAmount, gameData.clubData.cash, shopSection);
            specialOfferOpenPack = false;

        }

        //update goal pack
        int currentGoalPackLevel = gameData.clubData.goalPackLevel;
        setGoalPackProgress(currentGoalPackLevel);

        previousPack = null;

    }

    /// <summary>
    /// Refreshes an existing player's card (tactics card if in the lineup, otherwise squad card) or
    /// creates a new squad card. Requires playerdataID to be in playerDataIDs, with playerData in
    /// the same order, because the found index is used for both.
    /// </summary>
    public void addPlayerToSpawnedArray(int playerdataID, bool newplayer){
        int newPlayerScreenCount = 0;
        RectTransform rt;
        int pID = Array.IndexOf(gameData.playerDataIDs, playerdataID);
        if (!newplayer)
        {
            // A non-negative index means the player is in the starting lineup, so the matching
            // card is the one named "tactics" plus the id.
            int lineupIndex = Array.IndexOf(gameData.tacticsData.lineup, gameData.playerData[pID].playerDataID);
            if(lineupIndex >= 0){
                for (int i = 0; i < spawnedTacticsCards.Count; i++)
                {
                    if (spawnedTacticsCards[i].name == "tactics" + gameData.playerData[pID].playerDataID.ToString())
                    {
						// In the stats view these child objects are hidden. They are switched on
						// while the card is refilled and then hidden again, so the view stays as
						// it was.
						if (squadViewStats) {
							spawnedTacticsCards [i].transform.Find ("CardTemplate-Level").gameObject.SetActive (true);
							spawnedTacticsCards [i].transform.Find ("CardTemplate-ProgressBar").gameObject.SetActive (true);
						}
                        spawnedTacticsCards[i].GetComponent<PlayerCard>().PlayerData = gameData.playerData[pID];
                        spawnedTacticsCards[i].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.TacticsPlayer);
						if (squadViewStats) {
							spawnedTacticsCards [i].transform.Find ("CardTemplate-Level").gameObject.SetActive (false);
							spawnedTacticsCards [i].transform.Find ("CardTemplate-ProgressBar").gameObject.SetActive (false);
						}
                        break;
                    }
                }
            }
            else{
                // Players not in the lineup have cards named "squad" plus the id.
                for (int i = 0; i < spawnedPlayerCards.Count; i++)
                {
                    if (spawnedPlayerCards[i].name == "squad" + gameData.playerData[pID].playerDataID.ToString())
                    {
						if (squadViewStats) {
							spawnedPlayerCards [i].transform.Find ("CardTemplate-ProgressBar").gameObject.SetActive (true);
						}
                        spawnedPlayerCards[i].GetComponent<PlayerCard>().PlayerData = gameData.playerData[pID];
                        spawnedPlayerCards[i].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SquadPlayer);
						if (squadViewStats) {
							spawnedPlayerCards [i].transform.Find ("CardTemplate-ProgressBar").gameObject.SetActive (false);
						}
                        break;
                    }
                }
            }
        }
        else
        {
			// Looked up again here so the new card is parented to the list currently in the scene.
			squadList = GameObject.Find ("SquadScreen").transform.Find ("ScrollView").Find ("Viewport").Find ("Content").Find ("SquadList");
            spawnedPlayerCards.Add(GameObject.Instantiate(PlayerCard));
            newPlayerScreenCount = spawnedPlayerCards.Count - 1;
            spawnedPlayerCards[newPlayerScreenCount].name = "squad" + gameData.playerData[pID].playerDataID.ToString();
            spawnedPlayerCards[newPlayerScreenCount].GetComponent<PlayerCard>().PlayerData = gameData.playerData[pID];
            spawnedPlayerCards[newPlayerScreenCount].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SquadPlayer);
            // Passing false keeps the prefab's local layout values instead of keeping its world
            // position.
            spawnedPlayerCards[newPlayerScreenCount].transform.SetParent(squadList, false);
            rt = spawnedPlayerCards[newPlayerScreenCount].transform.GetComponent<RectTransform>();
            // Offsets the card by half its size. For example, a 200 by 300 card gets the anchored
            // position (100, -150).
            rt.anchoredPosition = new Vector2(rt.rect.width / 2, -rt.rect.height / 2);
        }
        //Shimmer
        CheckForUpgradablePlayers(gameData.playerData);
    }

    /// <summary>
    /// Sets shimmer effect on  squad or top eleven card or gamaObject
    /// in which the player has enough
    /// cash to expand attribute of 
    /// PlayerData
    /// </summary>
    /// <param name="squadList"></param>
    public void setShimmerOnUpgradablePlayers(PlayerData[] squadList)
    {
        // Does nothing until the squad list has cards.
        if(GameObject.Find("SquadList").transform.childCount > 0){

        // Separate counters map each squad entry to a card. Lineup players take the next tactics
        // card and the rest take the next squad card, so both card lists must be spawned in
        // squadList order.
        int tacticalIndex = 0;
        int squadIndex = 0;
        for (int i = 0; i < squadList.Length; ++i)
        {

            int lineupIndex = Array.IndexOf(gameData.tacticsData.lineup, squadList[i].playerDataID);
            if (lineupIndex >= 0)
            {
                // Every card's shimmer is turned off first, so a player who can no longer be
                // upgraded loses it.
                if(spawnedTacticsCards[tacticalIndex] != null)
                    spawnedTacticsCards[tacticalIndex].transform.Find("CardTemplate-ProgressBar").Find("CardTemplateProgressBarSmall(Clone)").Find("Shimmer").gameObject.SetActive(false);

                if (PlayerFunctions.IsUpgradeAvailable(squadList[i].level, squadList[i].rating, squadList[i].levelProgress, squadList[i].retired))
                {
                    int expandCost = PlayerFunctions.GetLevelUpgradeCost(squadList[i].level, squadList[i].rating);
                    // Shimmer needs both an available upgrade and enough cash. For example, cost
                    // 1000 with cash 1200 turns it on, and with cash 900 it stays off.
                    if (gameData.clubData.cash >= expandCost)
                    {
                        if(spawnedTacticsCards[tacticalIndex] != null)
                            spawnedTacticsCards[tacticalIndex].transform.Find("CardTemplate-ProgressBar").Find("CardTemplateProgressBarSmall(Clone)").Find("Shimmer").gameObject.SetActive(true);
                    }
                }
                tacticalIndex++;
            }
            else
            {
                    // Squad cards are bounds-checked because there may be fewer spawned cards than
                    // bench players; the index still advances.
                    if(squadIndex < spawnedPlayerCards.Count)
                    {
                        if(spawnedPlayerCards[squadIndex] != null)
                            spawnedPlayerCards[squadIndex].transform.Find("CardTemplate-ProgressBar").Find("CardTemplateProgressBar(Clone)").Find("Shimmer").gameObject.SetActive(false);

                        if (PlayerFunctions.IsUpgradeAvailable(squadList[i].level, squadList[i].rating, squadList[i].levelProgress, squadList[i].retired))
                        {
                            int expandCost = PlayerFunctions.GetLevelUpgradeCost(squadList[i].level, squadList[i].rating);
                            if (gameData.clubData.cash >= expandCost)
                            {
                                if (spawnedPlayerCards[squadIndex] != null)
                                    spawnedPlayerCards[squadIndex].transform.Find("CardTemplate-ProgressBar").Find("CardTemplateProgressBar(Clone)").Find("Shimmer").gameObject.SetActive(true);
                            }
                        }
                    }
                    squadIndex++;
            }
        }
    }
    }

    /// <summary>
    /// Check for upgradable players and also for newly acquired brilliant players until they're clicked.
    /// </summary>
    /// <param name="squadList"></param>
    public void CheckForUpgradablePlayers(PlayerData[] squadList)
    {
        // Counters are rebuilt from scratch on each call, so calling it repeatedly does not
        // inflate them.
        gameData.clubData.newPlayerUpgrades = 0;
        gameData.clubData.newPlayerCount = 0;
        for (int i = 0; i < squadList.Length; i++)
        {

            if (PlayerFunctions.IsUpgradeAvailable(squadList[i].level, squadList[i].rating, squadList[i].levelProgress, squadList[i].retired))
            {

                int expandCost = PlayerFunctions.GetLevelUpgradeCost(squadList[i].level, squadList[i].rating);
                if (gameData.clubData.cash >= expandCost)
                {
                    gameData.clubData.newPlayerUpgrades++;
                }

                // In tutorial mode the hints appear whenever an upgrade is available, even if the
                // club cannot afford it.
                if (tutorialMode)
                {
                    tutorialHandPlayer = true;
                    tutorialHandSquad = true;
                }
            }

            // Only the value 1 counts as new; the flag is cleared on the server through
            // SetNewPlayer.
            if (squadList[i].newPlayer == 1)
            {
                gameData.clubData.newPlayerCount++;
            }
        }
        UpdateSquadNotificationImg();
        // Called after the counts so the badge and shimmer reflect the same pass over the data.
        setShimmerOnUpgradablePlayers(squadList);
    }

    /// <summary>
    /// Posts the player id to the server; the reply body is not read.
    /// </summary>
    public void SetNewPlayer(int PlayerDataID)
    {
        AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> ajaxVars = new Dictionary<string, string>();

        ajaxVars.Add("postaction", "setNewPlayer");
        ajaxVars.Add("pid", PlayerDataID.ToString());
        ajx.Post(ajaxVars, new AjaxRequestWWWCallback(SetNewPlayerCallback));

    }
    /// <summary>
    /// Recounts using local playerData only, without parsing the response.
    /// </summary>
    void SetNewPlayerCallback(UnityWebRequest response)
    {
        //Check to see if any players can be upgraded
        CheckForUpgradablePlayers(gameData.playerData);

    }


    /// <summary>
    /// Buys cash with credits. Levels 1 to 3 cost 60, 500 and 4500 credits. Any other level leaves
    /// the cost at 0, so the check passes and the request is still sent.
    /// </summary>
    public void buyCash(int cashLevel)
    {

        int chashCoste = 0;
        switch (cashLevel)
        {
            case 1:
                chashCoste = 60;
                break;
            case 2:
                chashCoste = 500;
                break;
            case 3:
                chashCoste = 4500;
                break;
        }

        // Credits are checked locally before posting; the server reply decides the new balances.
        if (gameData.clubData.credits >= chashCoste) {
            
            AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> ajaxVars = new Dictionary<string, string>();
            ajaxVars.Add("postaction", "buycash");
            ajaxVars.Add("pl", cashLevel.ToString());
            ajx.Post(ajaxVars, new AjaxRequestWWWCallback(buyCashCallback));

            // The sound plays when the request is sent, before any reply arrives.
            PlayClip(mac.CashBuy, false);
        } else {
            // Show no credits dialog
            string title = Translation.GetText("not-enough-credits");
            string message = Translation.GetText("youre-out-of-credits-message");
            string confirmButtonText = Translation.GetText("go-to-shop");
            ModalController.Instance().showNoCreditsModal(title, message, confirmButtonText);
        }
    }

    /// <summary>
    /// Applies a cash purchase when success is positive. Success also selects the shop button to
    /// animate from: 2 finds "Shop-CashSlot2".
    /// </summary>
    public void buyCashCallback(UnityWebRequest response)
    {
        string jsonString = response.downloadHandler.text;
        // Captured before clubData is replaced so the gain can be shown and logged. For example,
        // cash 1000 becoming 1500 logs 500.
        int oldCash = gameData.clubData.cash;
        gameData.success = JsonUtility.FromJson<GameData>(jsonString).success;
        if (gameData.success > 0)
        {
            gameData.clubData = JsonUtility.FromJson<GameData>(jsonString).clubData;
            GameObject button = (GameObject.Find("Shop-CashSlot" + gameData.success));
            UpdateCashBalanceFeedback(oldCash, gameData.clubData.cash, button);
            GameObject.Find("TopBarCoinsText").GetComponent<Text>().text = Util.NumberFormatter(gameData.clubData.credits);

            int cashDifference = gameData.clubData.cash - oldCash;
            Analytics.CustomEvent("InGamePurchase", new Dictionary<string, object> { { "Type", "Cash" }, { "Amount", cashDifference } });
            AppsFlyer.trackRichEvent("InGamePurchase", new Dictionary<string, string> { { "Type", "Cash" }, { "Amount", cashDifference.ToString() } });
        }
    }



	/// <summary>
	/// Sends a store purchase to the server for verification, with its token, local price,
	/// currency, order id and receipt. The user id is added only when given.
	/// </summary>
	public void buyCoins(UnityEngine.Purchasing.Product product, string purchaseToken, string userID = null){
        Util.DebugLog("###GameManager.buyCoins() unityProductID: " + product.definition.id);

		// Remembers the shop object named after the product id.
		EventFirer = GameObject.Find(product.definition.id);

        AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> ajaxVars = new Dictionary<string, string>();
        ajaxVars.Add("postaction", "buycredits");
        ajaxVars.Add("productid", product.definition.id);
		ajaxVars.Add("transactionid", purchaseToken);
		ajaxVars.Add("localprice", product.metadata.localizedPrice.ToString());
		ajaxVars.Add("currencycode", product.metadata.isoCurrencyCode);
		ajaxVars.Add("orderid", product.transactionID);        
        ajaxVars.Add("receipt", product.receipt);
        ajaxVars.Add("applicationidentifier", Application.identifier);
        

        if (userID != null){
            ajaxVars.Add("userid", userID);
        }

        ajx.Post(ajaxVars, new AjaxRequestWWWCallback(buyCoinsCallback));

	}
    /// <summary>
    /// Applies a verified store purchase. It replaces club, pack and player data, logs revenue,
    /// then either starts the bundled pack opening or shows the credit gain.
    /// </summary>
    public void buyCoinsCallback(UnityWebRequest response)
    {
        //Verify the purchase was confirmed by the server
        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(response.downloadHandler.text);
        bool verified = data["verified"].AsBool;

        // An unverified reply shows a toast and returns before any gameData field is changed.
        if (!verified)
        {
            ShowToast(Translation.GetText("purchase-could-not-be-verified"));
            return;
        }

        // Billing
        int oldCredits = gameData.clubData.credits;
        Util.DebugLog("buyCoinsCallback: oldCredits" + oldCredits);
        int oldCash = gameData.clubData.cash;
        string jsonString = response.downloadHandler.text;
        gameData.clubData = JsonUtility.FromJson<GameData>(jsonString).clubData;
        gameData.success = JsonUtility.FromJson<GameData>(jsonString).success;
        gameData.packData = JsonUtility.FromJson<GameData>(jsonString).packData;
        gameData.playerData = JsonUtility.FromJson<GameData>(jsonString).playerData;
        gameData.playerDataIDs = JsonUtility.FromJson<GameData>(jsonString).playerDataIDs;

        // Special Offers
        gameData.offerTime = JsonUtility.FromJson<GameData>(jsonString).offerTime;

        int newCredits = gameData.clubData.credits - oldCredits;
        Util.DebugLog("buyCoinsCallback: newcredits" + newCredits);
        int cashDifference = gameData.clubData.cash - oldCash;
        GameObject shopButton = (GameObject.Find("CoinsBuySection"));


        string productID = data["productid"].Value;
        string localPrice = data["localprice"].Value;
        string currencyCode = data["currencycode"].Value;
        string receipt = data["receipt"].Value;

        Util.DebugLog("buyCoinsCallback() data: ");
        Util.DebugLog("productID: " + productID);
        Util.DebugLog("localPrice: " + localPrice);
        Util.DebugLog("currencyCode: " + currencyCode);
        Util.DebugLog("receipt: " + receipt);

        // The server echoes the price as text, and it is parsed for the analytics transaction and
        // the Facebook purchase log.
        decimal localPriceDCM = decimal.Parse(localPrice);
        Analytics.Transaction(productID, localPriceDCM, currencyCode, receipt, null);

        try
        {
            FB.LogPurchase(float.Parse(localPrice), currencyCode, null);
        }
        catch (Exception)
        {
            //FB not running, ignore exception
        }
             

        Dictionary<string, string> purchaseInformation = new Dictionary<string, string> { { "af_currency", currencyCode }, { "af_revenue", localPrice} };
        AppsFlyer.trackRichEvent("af_purchase", purchaseInformation);

        // If there's a pack bonus
        if (gameData.packData.CashBonus > 0)
        {
            packLevel = data["success"].AsInt;
            specialOfferOpenPack = true;
            specialOfferCashAmount = cashDifference;
            specialOfferCreditAmount = newCredits;
            Util.DebugLog("buyCoinsCallback: specialOfferCreditAmount" + specialOfferCreditAmount);
            packReady = false;

            HideShopSpecialOffer();

            packOpening.DrawPackOpeningScreen(packLevel, false);

            PlayClip(mac.Pack_Open, false);

            // The chained assignments also store the per-type counts. For example, 2 added
            // players, 1 level-progress player, a cash bonus and a credit bonus give 2 + 1 + 1 + 1
            // = 5 rewards.
            gameData.packData.rewardCount = gameData.packData.addedPlayersNum = gameData.packData.addedPlayers.Length;
            gameData.packData.rewardCount += gameData.packData.levelProgressPlayersNum = gameData.packData.levelProgressPlayers.Length;
            // Always true inside this branch, so the cash bonus always counts as one reward here.
            if (gameData.packData.CashBonus > 0)
            {
                gameData.packData.rewardCount += 1;
            }
                
            if (gameData.packData.CreditBonus > 0)
            {
                gameData.packData.rewardCount += 1;
            }
            packReady = true;

            if (gameData.packData.addedPlayersNum > 0)
            {
                for (int i = 0; i < gameData.packData.addedPlayersNum; ++i)
                {
                    int playerdataIDIndex = Array.IndexOf(gameData.playerDataIDs, gameData.packData.addedPlayers[i]);
                    // Each added player's image is requested twice, once without and once with the
                    // final flag.
                    getPlayerImage(gameData.packData.addedPlayers[i],null);
                    getPlayerImage(gameData.packData.addedPlayers[i], null, true);
                }
            }

            firstClickOnPack = true;
        }
        else
        {
            Util.DebugLog("buyCoinsCallback: gameData.clubData.credits" + gameData.clubData.credits + "newcredits" + newCredits);
            UpdateCreditsBalanceFeedback(gameData.clubData.credits, newCredits, shopButton);
        }

        // Runs in both branches so the pack slots reflect the updated packData.
        drawPackSlots(0);
        
        
    }

    /// <summary>
    /// Waits, shows the top bar by passing 5 to ShowTopBarForDuration, then animates cash from
    /// startCash to endCash over the given object.
    /// </summary>
    public IEnumerator WaitAndUpdateCash(float waitTime, int startCash, int endCash, GameObject go)
    {
        yield return new WaitForSeconds(waitTime);
        GameObject.Find("ScreenScroller").GetComponent<ScreenController>().ShowTopBarForDuration(5);
        UpdateCashBalanceFeedback(startCash, endCash, go);
    }

    /// <summary>
    /// Claims a reward-video prize. The match trophy bonus from showMatchAdPanel is sent only from
    /// the Match scene; elsewhere 0 is sent.
    /// </summary>
    public void giveRewardVideoCash(string name)
    {

        Util.DebugLog("###GameManager.giveRewardVideoCash()");

        AjaxRequest ajx = gameObject.AddComponent<AjaxRequest>();
        float matchTrophies = 0;
        if (SceneManager.GetActiveScene().name == "Match")
        {
            matchTrophies = MatchTrophiesExtra;
        }

        Dictionary<string, string> ajaxVars = new Dictionary<string, string>();
        ajaxVars.Add("postaction", "rewardvideo");
        ajaxVars.Add("matchreward", matchTrophies.ToString());
        ajaxVars.Add("buttonname", name);

        ajx.Post(ajaxVars, new AjaxRequestWWWCallback(giveRewardVideoCashCallback));
    }

    /// <summary>
    /// Measures cash and game-point gains by diffing old and new clubData. In a match it animates
    /// trophies; elsewhere it shows cash feedback on the button that started the ad.
    /// </summary>
    public void giveRewardVideoCashCallback(UnityWebRequest response)
    {
        int oldCash = gameData.clubData.cash;
        int oldGamepoints = gameData.clubData.gamePoints;
        string jsonString = response.downloadHandler.text;
        gameData.clubData = JsonUtility.FromJson<GameData>(jsonString).clubData;
        gameData.success = JsonUtility.FromJson<GameData>(jsonString).success;

        int cashReward = (gameData.clubData.cash - oldCash);
        int gamePointsReward = (gameData.clubData.gamePoints - oldGamepoints);

        if (SceneManager.GetActiveScene().name == "Match")
        {
            GameObject misc = GameObject.Find("ContinueButton");
            Transform trophyPosition = GameObject.Find("TrophiesPanel").transform.Find("TrophyImage").transform;

            // Stores the reward-video game-point gain in gamePointsWon, which is what the trophy
            // text below shows.
            gameData.mpData.gamePointsWon = gamePointsReward;
            
            MatchPrefabController matchPrefabController = GameObject.Find("PersistantCanvas/PrefabController").GetComponent<MatchPrefabController>();
            GameObject coinsFlying = Instantiate(matchPrefabController.TrophysFlying, trophyPosition, false);
            // The flying count is always passed as a positive number. The text gets "+" only for a
            // positive gain, so 6 shows "+6", -5 shows "-5" and 0 shows "0".
            if (gamePointsReward > 0)
            {
                ShowCashFlying(gamePointsReward, coinsFlying, misc);
                GameObject.Find("TrophiesPanel").transform.Find("TrophiesText").GetComponent<Text>().text = "+" + gameData.mpData.gamePointsWon;
            }
            else {
                ShowCashFlying((gamePointsReward * -1), coinsFlying, misc);
                GameObject.Find("TrophiesPanel").transform.Find("TrophiesText").GetComponent<Text>().text =  gameData.mpData.gamePointsWon.ToString();
            }
           
        }
        else {

            // The active button name is kept by the reward-ads state so the feedback starts from
            // the button that was pressed.
            GameObject button = (GameObject.Find(UnityRewardAdsState.activeButton));

            UpdateCashBalanceFeedback(oldCash, gameData.clubData.cash, button);
        }

        Analytics.CustomEvent("RewardVideo", new Dictionary<string, object> { { "Amount", cashReward } });
        AppsFlyer.trackRichEvent("RewardVideo", new Dictionary<string, string> { { "Amount", cashReward.ToString() } });
    }

    public void ShowSlotPackWonAnimation()
    {
        StartCoroutine(ShowSlotPackWonAnimationRoutine());
    }

    /// <summary>
    /// Waits 1.5 seconds, then animates the won pack into its slot. If any required data or object
    /// is missing, it redraws the slots directly.
    /// </summary>
    IEnumerator ShowSlotPackWonAnimationRoutine()
    {

        yield return new WaitForSeconds(1.5f);

        var success = false;

        // Both slot and level must be positive, and the arena image and scene manager objects must
        // exist.
        if (gameData.mpData.packSlot > 0 && gameData.mpData.packLevelWon > 0
            // Check something for the pack player count to stop animation if no 'which player card to animate to'
            && GameObject.Find("ArenaImageTemplate") != null && GameObject.Find("SceneManager") != null)
        {

            MenuPrefabController mpc = GameObject.Find("SceneManager").GetComponent<MenuPrefabController>();
            if (mpc.packReward != null)
            {
                GameObject packAnimationObject = Instantiate(mpc.packReward, GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents").transform, false);
                packAnimationObject.name = "packAnimObj";
                packAnimationObject.transform.Find("PackImageAnimate").GetComponent<PackImageController>().LoadPackImage(gameData.mpData.packLevelWon);
                // The Animator parameter selects which slot the pack flies to.
                packAnimationObject.transform.Find("PackImageAnimate").GetComponent<Animator>().SetInteger("SlotNumber", gameData.mpData.packSlot);
                success = true;
            }

        }

        if (!success)
        {
            drawPackSlots(0);
        }
    }


    /// <summary>
    /// Shows goal pack animation when player gets goals in the match
    /// </summary>
    /// <param name="numberGoals"></param>
    public void ShowGoalPackAnimation(int numberGoals)
    {

        // Zero or negative goal counts start no routine.
        if (numberGoals > 0)
        {
            // Reward player seamlessly in the background
            StartCoroutine(GoalPackAnimationRoutine(numberGoals));
        }
    }
}
