/*
 * Builds the main, shop, squad, club and challenge screens in one pass. It finds scene objects by
 * hierarchy path, fills their texts from Translation and Util, and wires button clicks to
 * ModalController, ScreenController, iapManager and the clan component. Its data comes from the
 * shared gameData (club, players, transfers, friends, donations). Found objects and timer end
 * times are stored in GameManager fields, and runAllTimers is called near the end.
 * initialScreensDrawn is cleared first and set only on the last line, so it stays false if any
 * step throws. GameObject.Find returns only active objects, so every looked-up object must be
 * active when this runs.
 */
using UnityEngine; // Core Unity functions (import some basic data types)
using System.Collections; // Generic type container framework
using System.Collections.Generic; // Generic type container framework
using ExitGames.Client.Photon;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleJSON;
using Facebook.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using Newtonsoft.Json;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Draws the initial screens and sets up their state. Tutorial, data-pack, donation and
    /// tournament state taken from gameData decide which modals, panels and screen are shown at the
    /// end.
    /// </summary>
    public void drawInitialScreens()
    {
        // Both flags are reset before any drawing, so code reading them sees false until the
        // matching drawing is done; initialScreensDrawn becomes true again only at the end of this
        // method.
        initialScreensDrawn = false;
		shopPricesDrawn = false;
 
		// The disclaimer button is optional in the scene; when it is present, its click opens the
		// disclaimer page in the external browser through Application.OpenURL.
		if(GameObject.Find("DisclaimerButton")){
			GameObject.Find("DisclaimerButton").GetComponent<Button>().onClick.AddListener(() => {
				Application.OpenURL("http://www.game.example/disclaimer");
			});
		}
		
		// Refreshes the support notification image on the main screen's UserInfo panel, then runs
		// the tooltip, shop-link, shop-credit and upgradable-player setup before the rest of the
		// drawing.
		UpdateSupportNotificationImage(GameObject.Find("MainScreen/MainContents/UserInfo").transform);
		this.setupToolTips();
		SetUpShopLinks();
		setupShopCreditAmounts();
		CheckForUpgradablePlayers(gameData.playerData);
		// Hides the temporary start screen shown by the Photon multiplayer component, so the
		// screens drawn below become visible.
		GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().HideTempInitScreen();
		
        //find the associated audio components object, assigned to the AudioPlayer gameObject in the inspector
        ap = GameObject.Find("AudioPlayer");

        // GetComponents<AudioSource>()[1] requires the AudioPlayer object to carry at least two
        // AudioSource components; with only one it throws IndexOutOfRangeException.
        asource = ap.GetComponent<AudioSource>();
        asource2 = ap.GetComponents<AudioSource>()[1];
        mac = ap.GetComponent<MatchAudioController>();

        //draw menu buttons
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/CareerButton").GetComponentInChildren<Text>().text = Translation.GetText("string-play-match").ToUpper();
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/ComingsoonButton").GetComponentInChildren<Text>().text = Translation.GetText("coming-soon").ToUpper();
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/TournamentsButton").GetComponentInChildren<Text>().text = Translation.GetText("tournament").ToUpper();
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton").GetComponentInChildren<Text>().text = Translation.GetText("friendly-match").ToUpper();
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton").GetComponentInChildren<Text>().text = Translation.GetText("friendly-match").ToUpper();

// Friendlies are offered only to a club in a clan (clanID > 0) or with at least one friend. With
// friends the picker opens; with a clan but no friends the friendly modal opens with (false, 0).
if(gameData.clubData.clanID > 0 || gameData.friendsList.Length > 0){
	GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton").SetActive(true);
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton").GetComponent<Button>().onClick.AddListener(() => {
			if(gameData.friendsList.Length > 0){
				clan.ShowFriendliesPicker();
			}else if(gameData.clubData.clanID > 0 && gameData.friendsList.Length <= 0){
				ModalController.Instance().ShowFriendlyModal(false, 0);
			}
		});
}else{
// With neither a clan nor friends the button is deactivated, and no click handler is attached.
GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/FriendliesButton").SetActive(false);
}

        // Screen index 2 of ScreenController is the same screen that is opened at the end of this
        // method when a tournament is active.
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/TournamentsButton").GetComponent<Button>().onClick.AddListener(() => {
			GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(2);
        });

		//Draw Card slot screen
		GameObject cardSlots = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/CardSlots");
		// Every child of CardSlots gets the translated pack-slot label; each child must contain a
		// Text component, or the assignment throws.
		foreach (Transform child in cardSlots.transform) {
			 Util.DebugLog(child.name);//child is your child transform
			 child.GetComponentInChildren<UnityEngine.UI.Text>().text = Translation.GetText("pack-slot");
		}
		
		//Draw Packs
		GameObject mainPacks = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/MainPacks");
		// FreePack and GoalPack are located relative to MainPacks. Their child labels here are
		// looked up again by name further down, when the pack timers are set up.
		Transform freePack = mainPacks.transform.Find("FreePack");
		Transform goalPack = mainPacks.transform.Find("GoalPack");
		freePack.transform.Find("FreePack-Title").GetComponent<Text>().text = Translation.GetText("pack-free-pack");
		freePack.transform.Find("FreePack-Open").GetComponent<Text>().text = Translation.GetText("pack-open").ToUpper();
		freePack.transform.Find("FreePack-NextIn").GetComponent<Text>().text = Translation.GetText("pack-next-in");
		goalPack.transform.Find("GoalPack-Title").GetComponent<Text>().text = Translation.GetText("pack-goal-pack");
		goalPack.transform.Find("GoalPack-Open").GetComponent<Text>().text = Translation.GetText("pack-open").ToUpper();
		goalPack.transform.Find("GoalPack-NextInText").GetComponent<Text>().text = Translation.GetText("pack-next-in");
		goalPack.transform.Find("GoalPack-ToOpenText").GetComponent<Text>().text = Translation.GetText("pack-to-open");

		//Draw Initial Facebook Button - (we need to separat this out as it needs to update every 30 seconds)
		GameObject mainScreen = GameObject.Find("MainScreen");
		GameObject fbButtons = mainScreen.transform.Find("Vid-FacebookButtons").gameObject;
		// The Facebook button is kept in a field so that DrawMainScreenFacebookButton can redraw
		// it later without searching the hierarchy again.
		mainScreenFacebookBtn = fbButtons.transform.Find("FacebookButton").gameObject;
		DrawMainScreenFacebookButton();
		
		//Update Arena section
		int ArenaLevel = Util.GetArenaLevel(gameData.clubData.gamePoints);
		GameObject panel = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel");
		panel.transform.Find("ArenaName").GetComponent<Text>().text = Util.GetArenaName(ArenaLevel);
		panel.transform.Find("ArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName(ArenaLevel);
		panel.transform.Find("ArenaInfo/ArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName();
		panel.transform.Find("ArenaInfo/ArenaImageTemplate").GetComponent<ArenaImageController>().LoadArenaImage(ArenaLevel);
		// Clearing runtime listeners before adding one keeps repeated calls of this method from
		// stacking handlers, which would open the arenas modal several times per click.
		panel.transform.Find("ArenaInfo/ArenaImageTemplate").GetComponent<Button>().onClick.RemoveAllListeners();
		panel.transform.Find("ArenaInfo/ArenaImageTemplate").GetComponent<Button>().onClick.AddListener(() => {
			ModalController.Instance().ShowArenasModal (ArenaLevel);
		});
		
		GameObject mainContents = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents");
		//Bottom Button Panel
        mainContents.transform.Find("OptionsPanel/AchievementsButton").GetComponent<Button>().onClick.RemoveAllListeners();
        mainContents.transform.Find("OptionsPanel/LeaderboardsButton").GetComponent<Button>().onClick.RemoveAllListeners();
        mainContents.transform.Find("OptionsPanel/UpdatesButton").GetComponent<Button>().onClick.RemoveAllListeners();

        mainContents.transform.Find("OptionsPanel/AchievementsButton").GetComponent<Button>().onClick.AddListener(() => {
            ModalController.Instance().DrawChallangeModalAchievement(false, 1);
        });

        mainContents.transform.Find("OptionsPanel/LeaderboardsButton").GetComponent<Button>().onClick.AddListener(() => {
			ModalController.Instance().ShowLeaderboardModal();
        });

        mainContents.transform.Find("OptionsPanel/UpdatesButton").GetComponent<Button>().onClick.AddListener(() => {
			ModalController.Instance().ShowIntroModal(false);
        });
		// The green and plain notification sprites are cached from the navigation bar's club image
		// for later use as card and message blips, before UpdateInfoBlob runs.
		BlipColourCard = GameObject.Find("OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage/MsgNotificationImageGreen").GetComponent<SpriteRenderer>().sprite;
		BlipColourMessage = GameObject.Find("OverlayCanvas/NavigationBarSlide/NavImageLayer/ClubImage/MsgNotificationImage").GetComponent<SpriteRenderer>().sprite;
		UpdateInfoBlob();
		checkUnClaimedAchievements();
		GameObject.Find("OptionsPanel/TVScreenButton").GetComponent<Button>().onClick.RemoveAllListeners();
        mainContents.transform.Find("OptionsPanel/TVScreenButton").GetComponent<Button>().onClick.AddListener(() => {
			ModalController.Instance().ShowFriendsAreaModal();
        });

		//shop Screen
		GameObject.Find("ShopCashHeading").GetComponent<Text>().text = Translation.GetText("shopScreen-cash").ToUpper();
		// Cash slots 1 to 3 take their names from Util.GetCashName. The special offer later copies
		// a cash bundle's CashSlotName text, so that text must already be set.
		GameObject.Find("Shop-CashSlot1").transform.Find("CashSlotName").GetComponent<Text>().text = Util.GetCashName(1);
		GameObject.Find("Shop-CashSlot2").transform.Find("CashSlotName").GetComponent<Text>().text = Util.GetCashName(2);
		GameObject.Find("Shop-CashSlot3").transform.Find("CashSlotName").GetComponent<Text>().text = Util.GetCashName(3);
		GameObject.Find("ShopCashHeading").GetComponent<Text>().text = Translation.GetText("shopScreen-cash").ToUpper();
		GameObject.Find("ShopHeadingPlayerCardPacks").GetComponent<Text>().text = Translation.GetText("shopScreen-player-cards").ToUpper();
		GameObject.Find("ShopHeadingCardPacks").GetComponent<Text>().text = Translation.GetText("pack-card-packs").ToUpper();
		GameObject.Find("NewCardTimeTitle").GetComponent<Text>().text = Translation.GetText("shop-card-time-title");
		GameObject.Find("Shop-PackOpeningInfo").GetComponent<Text>().text = Translation.GetText("shop-card-packs-open-title");

		//Card Pack Slots
		GameObject.Find("GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot1").GetComponentInChildren<Text>().text = Translation.GetText("pack-slot");
		GameObject.Find("GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot2").GetComponentInChildren<Text>().text = Translation.GetText("pack-slot");
		GameObject.Find("GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot3").GetComponentInChildren<Text>().text = Translation.GetText("pack-slot");
		GameObject.Find("GameCanvas/ScreenScroller/MainScreen/CardSlots/PackSlot4").GetComponentInChildren<Text>().text = Translation.GetText("pack-slot");
		
		// Shop pack slots 1, 2 and 3 use ids 5, 6 and 7 for both the pack name and the
		// GetBuyPackAmount price, so a slot's name and amount change together.
		GameObject.Find("Shop-PackSlot1").transform.Find("PackSlot1-Name").GetComponent<Text>().text = Util.GetPackName(5, true).ToUpper();
		GameObject.Find("Shop-PackSlot2").transform.Find("PackSlot2-Name").GetComponent<Text>().text = Util.GetPackName(6, true).ToUpper();
		GameObject.Find("Shop-PackSlot3").transform.Find("PackSlot3-Name").GetComponent<Text>().text = Util.GetPackName(7, true).ToUpper();
		
		GameObject.Find("Shop-PackSlot1").transform.Find("PackSlot1-Amount").GetComponent<Text>().text = Util.NumberFormatter(Util.GetBuyPackAmount(5, 0));
		GameObject.Find("Shop-PackSlot2").transform.Find("PackSlot2-Amount").GetComponent<Text>().text = Util.NumberFormatter(Util.GetBuyPackAmount(6, 0));
		GameObject.Find("Shop-PackSlot3").transform.Find("PackSlot3-Amount").GetComponent<Text>().text = Util.NumberFormatter(Util.GetBuyPackAmount(7, 0));
		
		// Gives the same arena level name as ArenaLevel above, because it is computed from the
		// same gamePoints.
		string arenaName = Util.GetArenaLevelName(Util.GetArenaLevel(gameData.clubData.gamePoints));
		GameObject.Find("Shop-PackSlot1").transform.Find("PackSlot1-ArenaName").GetComponent<Text>().text = arenaName;
		GameObject.Find("Shop-PackSlot2").transform.Find("PackSlot2-ArenaName").GetComponent<Text>().text = arenaName;
		GameObject.Find("Shop-PackSlot3").transform.Find("PackSlot3-ArenaName").GetComponent<Text>().text = arenaName;
		GameObject.Find("ShopHeading-Credits").GetComponentInChildren<Text>().text = Translation.GetText("shopScreen-credits").ToUpper();

		// Active and inactive tab sprites are read from the club tab objects, which need to exist
		// even while the player is in a club.
		activeTabBox = GameObject.Find("GameCanvas/ScreenScroller/ClubsScreen/Club-NotInClubScreen/Club-Tabs/ClubsTabOn").GetComponent<SpriteRenderer>().sprite;
		inactiveTabBox = GameObject.Find("GameCanvas/ScreenScroller/ClubsScreen/Club-NotInClubScreen/Club-Tabs/ClubsTab").GetComponent<SpriteRenderer>().sprite;

		GameObject ShopHeading = GameObject.Find("ShopHeading-Kits");
		// The kits heading is optional; the null check skips only the label, and the kit page
		// buttons and page 0 of the kits are drawn either way.
		if(ShopHeading != null){
			ShopHeading.GetComponentInChildren<Text>().text = Translation.GetText("string-kits");
		}
		DrawShopKitPageButtons();
        DrawShopKits(0);

        //time in seconds to compare with the time we store on the player object
        System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // DateTime subtraction ignores Kind, so this counts seconds from the epoch to today's
        // local midnight as if it were UTC. Any lastOnlineDateTS before that moment counts as not
        // online today.
        int cur_time = (int)(System.DateTime.Now.Date - epochStart).TotalSeconds;

        //only show the shop notification if we have not been online yet today.
        if (gameData.lastOnlineDateTS < cur_time)
        {
            //show shop blob
            GameObject notificationObj = GameObject.Find("NavImageLayer").transform.Find("ShopImage").transform.Find("ShopNotificationBlob").gameObject;
            // The blob shows a fixed count of 1 and is only switched on here, never off.
            notificationObj.gameObject.SetActive(true);
            notificationObj.GetComponentInChildren<Text>().text = "1";
        }

        // The six credit bundles get their titles from credits1 to credits6. The special offer
        // later copies a bundle's TitleText, so these must be set before it.
        GameObject.Find("credits_fistful").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits1");
        GameObject.Find("credits_wallet").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits2");
        GameObject.Find("credits_stack").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits3");
        GameObject.Find("credits_briefcase").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits4");
        GameObject.Find("credits_vault").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits5");
        GameObject.Find("credits_mountain").transform.Find("TitleText").GetComponent<Text>().text = Translation.GetText("credits6");

        // Each credit bundle's handler passes the bundle's own object name as the product id to
        // iapManager.OnPurchaseClicked. A renamed object therefore needs its product id changed
        // with it.
        GameObject.Find("credits_fistful").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_fistful").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_fistful");
        });
        GameObject.Find("credits_wallet").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_wallet").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_wallet");
        });
        GameObject.Find("credits_stack").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_stack").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_stack");
        });
        GameObject.Find("credits_briefcase").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_briefcase").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_briefcase");
        });
        GameObject.Find("credits_vault").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_vault").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_vault");
        });
        GameObject.Find("credits_mountain").GetComponent<Button>().onClick.RemoveAllListeners();
        GameObject.Find("credits_mountain").GetComponent<Button>().onClick.AddListener(() => {
            iapManager.OnPurchaseClicked("credits_mountain");
        });

        // Builds the squad collection legend, for example "Type: Good, Superb and Elite", with
        // each level name wrapped in its own colour by Util.ChangeStringColour.
        string levelText = "";
	string type = Translation.GetText("card-type");
        string good = Util.ChangeStringColour("#317610", Translation.GetText("card-level-good"));
        string superb = Util.ChangeStringColour("#0650A9",  Translation.GetText("card-level-superb"));
        string and = Translation.GetText("string-and");
        string elite = Util.ChangeStringColour("#740092",  Translation.GetText("card-level-elite"));
        
	levelText = type + ": " + good + ", " + superb + " " + and + " " + elite;


        // The squad screen transforms are stored in fields, all under
        // SquadScreen/ScrollView/Viewport/Content, before drawSquadScreen and the filter and order
        // toggles run.
        swapList = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SwapList");
        tacticsImage = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("TacticsPitchTemplate");
        subsBench = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("TacticsPitchTemplate").Find("SubBenchImage");
        squadList = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SquadList");
        squadHeading = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SquadHeading");
        squadCollectionHeading = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SquadHeading").Find("SquadCollectionText");

        GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SwapList").Find("SwapBoxText").GetComponent<Text>().text = Translation.GetText("select-player");
        squadCollectionHeading.GetComponentInChildren<Text>().text = levelText;

        // Tournament mode is cleared on every draw; it is switched back on through the tournament
        // tree further down only when the club has an active tournament.
        tournamentMode = false;
        tournamentModeTypeID = 0;

        // PlayerPrefs.GetInt returns 0 when no squadOrder was saved, so a first launch uses order
        // 0.
        squadOrder = PlayerPrefs.GetInt("squadOrder");

        // The squad screen is drawn from playerData and the saved filter and order are applied
        // before the transfer list and pack slots are drawn. slotPackPauseDisplay is cleared just
        // before drawPackSlots(0).
        drawSquadScreen(gameData.playerData);
        toggleSquadFilter(squadFilter, false);
        toggleSquadOrder(squadOrder, false);
        drawTransferList(gameData.transferData);
        slotPackPauseDisplay = false;
        drawPackSlots(0);

        Util.DebugLog(gameData.clubData.clanRoleID + " clan role id");

        //draw the clan/club screen 
        Clan clanComponent = GameObject.Find("Clan").GetComponent<Clan>();

        // The clan component updates its Facebook message notification image before the clan page
        // is drawn.
        clanComponent.UpdateMsgNotificationImageForFacebook();

        DrawClanPage();

        //show Donations message, if relevant
        if (gameData.donationMessageData.dm_PlayerDataID[0] > 0)
        {
            ModalController.Instance().showDonationsMessage();
        }

        //Setup SwapList
        swapList.gameObject.SetActive(false);

        //Setup Panel
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Panel/SettingsButton (1)").GetComponent<Button>().onClick.AddListener(() =>
        {
            ModalController.Instance().ShowSettingsModal();
        });
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/ProfileButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            ModalController.Instance().ShowPlayerProfileModal(false);
        });

        //Draw TopBar
        GameObject.Find("OverlayCanvas/TopBar2(Clone)/TopBarLevelPanel").GetComponent<ManagerPointsController>().SetManagerPoints(gameData.clubData.level, gameData.clubData.managerPoints);
        GameObject.Find("OverlayCanvas/TopBar2(Clone)/TopBarLayer2/TopBarCashText").GetComponent<Text>().text = Util.NumberFormatter(gameData.clubData.cash);
        GameObject.Find("OverlayCanvas/TopBar2(Clone)/TopBarLayer2/TopBarCoinsText").GetComponent<Text>().text = Util.NumberFormatter(gameData.clubData.credits);

        //Draw Profile Panel
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/TrophyPanel/TrophyPoints").GetComponent<Text>().text = Util.NumberFormatter(gameData.clubData.gamePoints);
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/Name").GetComponent<Text>().text = gameData.clubData.clubName;

        //Setup the freepack timers and buttons
        freePackTimer1 = gameData.clubData.freePackDate + (3600 * 4);
        freePackTimer2 = gameData.clubData.freePackDate + ((3600 * 8));
        fpOpen = GameObject.Find("FreePack-Open");
        fpOpenButton = GameObject.Find("FreePack");
        fpNextIn = GameObject.Find("FreePack-NextIn");
        FreePackTimerMinuteOutter = GameObject.Find("FreePack-Timer-Digital");
        FreePackTimerSecondsOutter = GameObject.Find("FreePack-Timer-Digital-seconds");
        // freePackStart, together with the goal pack and transfer start flags and the zeroed
        // seconds controllers below, prepares state for the timers started by runAllTimers near
        // the end.
        freePackStart = true;

        //Setup the goalpack timers and buttons
        goalPackTimer1 = gameData.clubData.goalPackDate + (60 * 60 * 24);
        gpOpen = GameObject.Find("GoalPack-Open");
        gpOpenButton = GameObject.Find("GoalPack");
        gpNextIn = GameObject.Find("GoalPack-NextIn");
        gpNextInText = GameObject.Find("GoalPack-NextInText");
        gpToOpenText = GameObject.Find("GoalPack-ToOpenText");
        gpProgressBall = GameObject.Find("GoalPack-Ball");
        gpProgressBar = GameObject.Find("GoalPack-ProgressBar");
        gpProgressInner = GameObject.Find("GoalPack-ProgressInner");
        gpProgressGrid = GameObject.Find("GoalPack-ProgressGrid");
        goalPackTimerMinuteOutter = GameObject.Find("GoalPack-Timer-Digital");
        goalPackTimerSecondsOutter = GameObject.Find("GoalPack-Timer-Digital-seconds");
        goalPackStart = true;
        freepackSecController = 0;
        goalpackSecController = 0;
		slotpackSecController = 0;
        //Setup the transferlist timer
		TransferTimer = gameData.transferData[0].TransferTime;
        TransferTimerMinuteOutter = GameObject.Find("Tl-Timer-Digital");
        TransferTimerSecondsOutter = GameObject.Find("Tl-Timer-Digital-Seconds");

        transferSecController = 0;
        transferTimerStart = true;
		
		// Draw Challenge Screen
		DrawChallengeScreen();
       
	   // Show Side Speech Bubble Join a Club Message if required
		ShowJoinClubSpeechBubbleIfRequired();

        //Show special offer?
        if (gameData.clubData.tutorialWins >= 2 && gameData.rewardOffersOn == 1)
        {
            ShopPromo promo = Util.GetShopPromotionData(ArenaLevel);
            bool showOffer = false;
            int offerPeriod = 1;
            // The offer stays visible for offerPeriod (1) day after promoStart and restarts once
            // more than offerMinInterval (28) days have passed since promoStart.
            int offerMinInterval = 28;

            //time in seconds, for online check
            System.DateTime timeNow = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            // Unlike cur_time above, this uses UtcNow and keeps the time of day, so it is a full
            // Unix timestamp in seconds.
            int curTime = (int)(System.DateTime.UtcNow - timeNow).TotalSeconds;

            // An arenaToShow of 0 means no offer for this arena; showOffer stays false and the
            // panel is hidden.
            if (promo.arenaToShow == 0)
            {
            }
            else if (promo.promoStart <= 0) // first time seeing offer
            {
                // A promoStart of 0 or less starts the offer now and raises the shown event once.
                promo.promoStart = curTime;
                showOffer = true;
                FireShopOfferShown();
            }
            else if (curTime >= promo.promoStart) // ensure start before end
            {
                // With promoStart 1,000,000 the offer restarts only when curTime exceeds 1,000,000
                // + 2,419,200 = 3,419,200; it is shown without a new event while curTime is below
                // 1,086,400.
                if (curTime > promo.promoStart + (offerMinInterval * 24 * 60 * 60))
                {
                    // 28 days since start, we should refresh
                    promo.promoStart = curTime;
                    showOffer = true;
                    FireShopOfferShown();
                }
                else if (curTime < promo.promoStart + (offerPeriod * 24 * 60 * 60)) // should we see still?
                {
                    // Between one day and 28 days after promoStart the offer is hidden, and a
                    // curTime earlier than promoStart also hides it.
                    showOffer = true;
                }
                else
                {
                }
            }
            else
            {
            }

            if (showOffer)
            {
                // The notification image is updated once, and the showSpecialOfferNotification
                // flag is then cleared so later redraws skip it.
                if (showSpecialOfferNotification)
                {
                    //make notification img appear
                    UpdateShopSpecialOfferdNotificationImg(showOffer);
                    showSpecialOfferNotification = false;
                }

                // The shop's scroll limit is raised only when the offer panel is shown.
                GameObject.Find("ScreenScroller").GetComponent<ScreenController>().shopMaxY = 1450;

                //setup special offer layout
                //get ref to shop special offer panel child objects.
                Transform shopOffer = GameObject.Find("ShopSpecialOffer").transform;
                shopOffer.Find("Title").GetComponent<Text>().text = Translation.GetText("shop-offer-title");

                //setup card pack
                shopOffer.Find("CardPackItem").Find("CardPackImage").GetComponent<PackImageController>().LoadPackImage(promo.packRarity);
                // The pack caption is the translated arena label followed by the raw arenaToShow
                // number.
                shopOffer.Find("CardPackItem").Find("InfoPanel").Find("CardText").GetComponent<Text>().text = Translation.GetText("string-arena") + " " + promo.arenaToShow;
                shopOffer.Find("ValueStar").Find("ValueText").GetComponent<Text>().text =  Translation.GetText("player-value");

                // Pack names are looked up with packRarity + 4, so packRarity 1 gives
                // GetPackName(5, true), the same id as shop pack slot 1.
                string promoPackName = Util.GetPackName(promo.packRarity + 4, true);
                shopOffer.Find("CardPackItem").Find("ItemName").GetComponent<Text>().text =  promoPackName;


                //Small hack here, we need to either use shop canvas obj data, or populate obj creidts with set data 
                //on launch, arrays hold the data.  for time sake we will use the shop canvas object prefab.
                Transform creditsObj = GameObject.Find(creditBundleNames[promo.coinLevel - 1]).transform;
                // coinLevel is 1-based: coinLevel 1 reads creditBundleNames[0]. Amount and title
                // are copied from that bundle's shop object, so its TitleText must already be set
                // as above.
                shopOffer.Find("CoinItem").Find("Image").GetComponent<PackImageController>().LoadCoinImage(promo.coinLevel);
                shopOffer.Find("CoinItem").Find("Amount").GetComponent<Text>().text = creditsObj.Find("CreditsText").GetComponent<Text>().text;
                shopOffer.Find("CoinItem").Find("ItemName").GetComponent<Text>().text = creditsObj.Find("TitleText").GetComponent<Text>().text;

                //Also same hear for cash objects
                Transform cashObj = GameObject.Find(cashBundleNames[promo.cashLevel - 1]).transform;
                // cashLevel is likewise 1-based into cashBundleNames, and the copied CashSlotName
                // text has to be filled before this runs.
                shopOffer.Find("CashItem").Find("Image").GetComponent<PackImageController>().LoadCashImage(promo.cashLevel);
                shopOffer.Find("CashItem").Find("Amount").GetComponent<Text>().text = cashObj.Find("CashAmount").GetComponent<Text>().text;
                shopOffer.Find("CashItem").Find("ItemName").GetComponent<Text>().text = cashObj.Find("CashSlotName").GetComponent<Text>().text;


                // Without a star the whole ValueStar object is hidden, including the player-value
                // label set above.
                if(promo.showStar)
                {
                    shopOffer.Find("ValueStar").Find("StarAmount").GetComponent<Text>().text = promo.valueStar+"";
                }
                else
                {
                    shopOffer.Find("ValueStar").gameObject.SetActive(false);
                }

                //Hide all price points, show selected one.
                shopOffer.Find("PriceImage").Find("special_offer_1").gameObject.SetActive(false);
                shopOffer.Find("PriceImage").Find("special_offer_2").gameObject.SetActive(false);
                shopOffer.Find("PriceImage").Find("special_offer_3").gameObject.SetActive(false);
                // pricePoint is 1-based and picks a PriceImage child by position: pricePoint 2
                // activates child index 1, and the purchase id below becomes "special_offer_2".
                shopOffer.Find("PriceImage").GetChild(promo.pricePoint - 1).gameObject.SetActive(true);


                //Calculate End point for timer based on start point of promo
                
                shopOffer.Find("OfferTimer").GetComponent<CountdownTimer>().SetupTimer(promo.promoStart + offerPeriod * (3600*24));

                //Build string for offer
                string offerNameStr = Translation.GetText("shop-offer-name"); //"Shop Offer";
                // Arena 1 gets the translated welcome prefix; any other arena gets its arena name
                // in front of the offer name.
                if (promo.arenaToShow == 1)
                {
                    offerNameStr = Translation.GetText("welcome") + " " + offerNameStr;
                }
                else
                {
                    offerNameStr = Util.GetArenaName(promo.arenaToShow) + " " + offerNameStr;
                }

                shopOffer.Find("SubHeading").GetComponent<Text>().text = offerNameStr;
                shopOffer.GetComponent<Button>().onClick.RemoveAllListeners();
                shopOffer.GetComponent<Button>().onClick.AddListener(() =>
                {
                    iapManager.OnPurchaseClicked("special_offer_" + promo.pricePoint);
                });
            }
            else
            {
                HideShopSpecialOffer();
            }
        }
        else
        {
            HideShopSpecialOffer();
        }

        // The local epochStart declared above hides the field with the same name, so
        // this.epochStart is needed to reach the field.
        int currentDateTime = (int)(System.DateTime.UtcNow - this.epochStart).TotalSeconds;
        // The goal pack button is drawn with the current Unix time before the timers are started.
        drawGoalPackButton(currentDateTime, true);


        runAllTimers();
        startProgressBarTransition(50, 100, 100, 3);


        // The help screen is created only once, under OverlayCanvas with worldPositionStays false,
        // anchored at the origin and left hidden until it is needed.
        if (helpScreen == null)
        {
            helpScreen = (GameObject)Instantiate(helpScreenPrefab, GameObject.Find("OverlayCanvas").transform, false);
            helpScreen.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            helpScreen.gameObject.SetActive(false);
        }

        updateDPPlayerImages();

        //draw tutorial screens
        if (gameData.clubData.tutorialWins < 2)
        {
            // Fewer than two tutorial wins keeps the tutorial screens; exactly one win also enters
            // tutorialMode.
            drawTutorialScreens();

            if (gameData.clubData.tutorialWins == 1)
            {
                // tutorialMode starts out true and is turned off below unless a player upgrade or
                // a slot 1 pack is still pending.
                tutorialMode = true;

                //tutorial - 'player has been handTutoried and needs to be shown as tutorial'
                if (gameData.clubData.slot1PackLevel > 0)
                {
                    // A pack in slot 1 marks the hand tutorial as pointing at the pack.
                    tutorialHandPack = true;
                }

                //Update Players for handTutorial picture button
                CheckForUpgradablePlayers(gameData.playerData);

                //handTutoried player upgrade
                if (tutorialHandPlayer)
                {
                    redrawSquadScreen(false);
                }

                // While an upgrade or a slot 1 pack is pending, the play match button is hidden so
                // the tutorial step has to be completed first.
                if (gameData.clubData.newPlayerUpgrades > 0 || gameData.clubData.slot1PackLevel > 0)
                {
                    //Hide Play match button
                    GameObject.Find("GameCanvas/ScreenScroller/MainScreen/Panel/CareerButton").SetActive(false);
                }
                else
                {
                    tutorialMode = false;
                }
            }

            if (gameData.clubData.tutorialWins == 3 && gameData.dataPackID == 0 && gameData.dataPackChanged == 0)
            {
                ModalController.Instance().ShowDataPackNoDataPackModal();
            }
            
            if(gameData.clubData.tutorialWins == 1 && gameData.clubData.changeNameCounter == 0)
            {
                // A club with one tutorial win that has never changed its name is shown the
                // change-name modal.
                ModalController.Instance().ShowChangeNameModal(null);
            }
        }
        else
        {
            if (gameData.clubData.forceTutorial == 1)
            {
                // A forced tutorial shows an info box with a single play button that uses action
                // code 6.
                InfoBoxButton[] buttons = new InfoBoxButton[1];
                buttons[0] = new InfoBoxButton(Translation.GetText("tutorial-play"), 6);
                InfoBox.Show(string.Empty, Translation.GetText("tutorial-popup-text"), buttons, false, false);
            }

            // The data pack modal opens when no data pack is selected and none has been changed.
            if (gameData.dataPackID == 0 && gameData.dataPackChanged == 0)
            {
                ModalController.Instance().ShowDataPackNoDataPackModal();
            }

            // Both objects are found only while they are active, so this deactivation needs them
            // to be active when the tutorial is over.
            GameObject.Find("NoShopSection").SetActive(false);
            GameObject.Find("GameCanvas/ScreenScroller/MainScreen/TutorialPanel").SetActive(false);
        }

        //we can need to switch to tournament mode on launch
        if(gameData.clubData.tournamentID > 0){
			Tournaments.instance.InitTournamentTreeScreen(true, !matchJustFinished);
			GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(2);
        }
		// Set last, so a true value means every step above has completed.
		initialScreensDrawn = true;
    }

}
