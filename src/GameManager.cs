/*
 * Acts as the game's persistent root controller. One instance survives scene loads and starts
 * analytics, social login, authentication and purchasing. It then finds the persistent scene
 * objects by name and prepares the loading bar, tooltips and shop buttons. It holds the shared
 * game and server state, timers and UI references that the partial-class methods read and write.
 * Card images come from two sources: data-pack URLs resolved through gameData, and sprite atlases
 * built from Resources at start. createDPTexture must build an atlas before getSpriteFromDPTexture
 * can slice sprites from it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text;
using System.Threading;

// =============================================
// ===================== GameManager class
// This is the root Manager class of the game. Manages the drawing of Panels/Renderers etc and screen transitions.
public partial class GameManager : MonoBehaviour
{

    /// <summary>
    /// Distinct codes 0 to 2, so one int can say which of the three flows is meant.
    /// </summary>
    public const int ACTION_UPGRADE_PLAYER = 0;
    public const int ACTION_OPEN_PACK = 1;
    public const int ACTION_RETURN_FROM_MATCH = 2;

    public float MatchTrophiesExtra = 0f;

    // Server configuration data (Configuration.js Server side)
    // GameData.cs // Single class used as to reference public game data).
    public ConfigData configData;
    public GameData gameData;

    // Canvas for this device (Instantiated at start by user selected sized prefab).
    public GameObject gameCanvas;
    //instantiated cards to be used in squad screen etc
    public GameObject PlayerCard;
    public GameObject PlayerCardLarge;
    public GameObject TacticPlayerCard;
    public GameObject TacticPlayerCardOriginal;
    public GameObject DonationCardOringal;
    public GameObject TacticsPowerCard;
    public List<GameObject> spawnedPlayerCards;
    public GameObject[] spawnedTransferCards;
    public List<GameObject> spawnedTacticsCards;
    public List<GameObject> spawnedTacticsPowerCards;

    // Pool of player images.
    private List<Sprite> playerImages = new List<Sprite>();
    public List<GameObject> playerCards = new List<GameObject>(); // A list of player cards.
    private float cardPosX;
    private float cardPosY;

    // This is the “controller” type object that when gets disabled shows the user is watching action.
    private GameObject EventFirer;

    private bool firstClickOnPack = true;
    private bool secondClickOnPack = true;

    // Challenge and Inventory card template objects.
    public GameObject challengeRowPanel;
    public GameObject dataPackChangePanel;

    public GameObject helpScreenPrefab;

    // Checking phone state to see whether we should visit the server for updates on certain attributes.
    public bool leftApp = false;
    public int serverTimeDifference; // Time difference between this device and the server

    // SERVER SENT DATA 
    // Current pack countdown.
    // Timer and boolean states.
    public GoalPackState goalPackState;
    public PackState freePackState;
    public PackState requestPlayerState;
    public LeaguePackState leaguePackState;

    public GameObject playerUpgradeScreen;
    public GameObject managerLevelUpScreen;
    public GameObject loadingActionScreen;
    private GameObject levelUpScreen;
    private GameObject loadingScreen;

    public GameObject initScreenTemplate;
    private GameObject initScreen;

    public GameObject endTutorialStageScreen;
    private GameObject endTutorialStageScreenObj;

    public GameObject endMatchScreen;
    public GameObject endMatchStatsPanel;

    private GameObject helpScreen;

    public Transform squadList;
    public Transform squadHeading;
    public Transform squadCollectionHeading;
    public Transform swapList;
    public Transform tacticsImage;
    public Transform formationWrapper;
    public Transform subsBench;

    public bool FacebookSkipToggle = false;

    [Header("Sprites")]
    public Sprite GreenButton;
    public Sprite TableCellClub;
    public Sprite TableCellClubBlank;
    public Sprite TableCellSearch;
    public Sprite TableCellClubFirst;
    public Sprite TableCellClubSecond;
    public Sprite TableCellClubThird;
    public Sprite TableCellSearchFirst;
    public Sprite TableCellSearchSecond;
    public Sprite TableCellSearchThird;
    public Sprite TableCellSearchClanFirst;
    public Sprite TableCellSearchClanSecond;
    public Sprite TableCellSearchClanThird;

    [Header("PlayerMatchCard")]
    public bool packReady = false;
    public GameObject OpenPackScreenCashOutter;
    public GameObject OpenPackScreenCreditOutter;
    public GameObject OpenPackScreenLevelOutter;
    public GameObject CashCardTemplate;
    public GameObject CreditCardTemplate;

    // public variables
    public int packLevel;

    public int infoNotificationCount;


    //FREE pack Panel
    private bool packSlotReady = true;

    /// <summary>
    /// Unix epoch pinned to UTC. The Utc kind keeps local time zone offsets out of values built
    /// from it.
    /// </summary>
    private DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

    /// <summary>
    /// One flag per pack slot, with a fixed length of three to match the three slots noted below.
    /// </summary>
    private bool[] timerStates = new bool[3];

    // pack Slot1,2,3
    private GameObject[] packSlotPacks;

    public GameObject packSlotOpen;
    public GameObject packSlotLocked;
    public GameObject packSlotUnlock;
    public GameObject packSlotCountDown;





    // Free Pack timers
    private double freePackTimer1, freePackTimer2;
    private bool freePackStart;
    private double freepackSecController;
    private GameObject fpOpen, fpOpenButton, fpNextIn;
    private GameObject FreePackTimerMinuteOutter, FreePackTimerSecondsOutter;


    // League Pack timers
    double leaguePackTimer = 0;
    public bool leaguePackCollect;
    public bool leaguePackStart = false;
    double leaguePackSecController;
    GameObject leaguePackMinuteOutter;
    GameObject leaguePackSecondsOutter;
    GameObject leaguePackCountdownMinuteOutter;
    GameObject leaguePackCountdownSecondsOutter;
    public GameObject leaguePackPanelCollect;
    public GameObject leaguePackPanelOpen;
    public GameObject leaguePackPanelCountdown;

    // Request Player timer
    private double requestPlayerTimer;
    private bool requestPlayerStart;
    private double requestPlayerSecController;
    private GameObject RequestClock;
    private GameObject RequestPanel;
    private GameObject RequestTimerMinuteOutter, RequestTimerSecondsOutter;
    private GameObject rpDisabledButton, rpRequestButton;
    private GameObject clubNotificationImage;
    private bool requestNotificationSet;

    // Goal pack timer
    private double goalPackTimer1;
    private bool goalPackStart;
    private double goalpackSecController;
    private GameObject gpOpen;
    private GameObject gpOpenButton;
    private GameObject gpNextIn;
    private GameObject gpNextInText;
    private GameObject gpToOpenText;
    private GameObject gpProgressBall;
    private GameObject gpProgressBar;
    private GameObject gpProgressInner;
    private GameObject gpProgressGrid;
    private GameObject goalPackTimerMinuteOutter, goalPackTimerSecondsOutter;

    // Credit pack Timer
    private bool ios_authentication_success = false;
    private double slotPackTimer1;
    private int slotPackLevel;
    private bool slotPackStart;
    private bool slotPackPauseDisplay;
    private double slotpackSecController;
    private GameObject slotPackCreditAmount;
    private GameObject slotPackTimerMinuteOutter, slotPackTimerSecondsOutter;

    private GameObject mainScreenFacebookBtn;

    // Transfer timer
    private double TransferTimer;
    private bool transferTimerStart;
    private GameObject TransferTimerMinuteOutter, TransferTimerSecondsOutter;
    private double transferSecController;
    private bool getTransferNewData;

    private int upgradePlayerId;
    private int managerPointsBefore;

    public GameObject clanPageFriendlyButton;
    public GameObject clanPageHostingFriendly;
    public GameObject clanPageHeadingDefault;
    public Sprite activeTabBox;
    public Sprite inactiveTabBox;


    private IDictionary<string, Color> colorDict = new Dictionary<string, Color>();
    public List<string> hostedMatchNetworkIds = new List<string>();

    public SeFixtureInfo g_fixInfo = null;

    public Dictionary<string, List<int>>[] powerCardAttributes;

    public bool inMatch;

    public bool initialized;
    public bool initialScreensDrawn;


    public bool onMenuScreens;

    public bool matchJustFinished = false;
    public bool rejoiningMatchAfterDisconnection = false;


    private int authenticationAttempts;

    int cashJustWon = 0;

    private GoalPackState previousGoalPackState;

    int goalsJustScored = 0;

    private bool showSpecialOfferNotification = true;
    private bool[] currentState = new bool[3];

    private int previousGoalPackLevel = 0;
    private bool pauseGoalPackCountdown = false;
    private bool pauseDrawPackSlots = false;
    private bool arenaJustChangedLevel = false;


    //used for the Google Play Games account linkages.
    private string googleServerAuthCode = null;
    private string iosCode = null;
    private string steamCode = null;
    private string facebookCode = null;
    private string kongregateCode = null;
    private string amazonCode;

    // Used for upgrade achievements
    private string platformID;
    private int platformType;
    //Steam properties
    private string steamId;

    private string facebookId;
    private string facebookName;

    private float fbCurrencyOffset;
    private float fbUsdExchange;
    private float fbUsdExchangeInverse;
    private string fbUserCurrency;

    private Translation translation;

    public Clan clan;

    // Interface for the TCP client on the game manager object.
    private SocketClient socket;

    // ======= For the seperate centred loading bar animation logic
    bool loadingInProgress = false;
    bool loadingBarFinished = false;
    float fullWidth = 0f; // The full width of the green progress bar
    float t = 0f;
    float animateTime;
    int barStart = 0;
    int barEnd;
    int barTextStart = 0;
    int barTextEnd;
    string barTextAppend;
    float progressChunkWidth = 0f;
    int barTotal;

    private bool doLoadingScreen = true;

    // Tweening Progress bar for 
    private RectTransform barInner;
    private Text barText;


    // ======= For the coins number counting part
    public bool updateAmountAnimationCoins = false;
    public float amountStartTimeCoins = 0;
    public int amountStartAnimationCoins = 0;
    public int amountEndAnimationCoins = 0;
    public GameObject amountComponentCoins;
    public float tAnimationCoins = 0;


    // ======= For the cash amount counting part
    public bool updateAmountAnimation = false;
    public float amountStartTime = 0;
    public int amountStartAnimation = 0;
    public int amountEndAnimation = 0;
    public GameObject amountComponent;
    public float tAnimation = 0;
    public bool displayPlayerChanges = true;

    private int challengeArena;


    // For the sound play
    public MatchAudioController mac;
    private GameObject ap;
    AudioSource asource;
    AudioSource asource2;

    // Timer logic
    float timeSinceLastTimerUpdate = 0f;

    public bool specialOfferOpenPack = false;
    [HideInInspector]
    public int specialOfferCashAmount = 0;
    [HideInInspector]
    public int specialOfferCreditAmount = 0;

    MyIAPManager iapManager;

    //Place holder for an unknown player.
    public Sprite spriteNoPlayer;
    public Sprite spriteNoPlayerAction;

    public bool tournamentMode = false;
    public int tournamentModeTypeID = 0;

    public bool tutorialMode = false;
    public bool tutorialHandPack = false;
    public bool tutorialHandSquad = false;
    public bool tutorialHandPlayer = false;
    public bool tutorialHandPlayerPopup = false;
    bool showPackSummary = false;

    public bool squadViewStats = false; // to toggle between attibutes and stats in SquadScreen
    public int squadFilter; // to filter by player type in SquahScreen
    public int squadOrder; // to order by 1 = rating decending, 2 = OVR ascending.

    public GameObject kitBuySlot;
    public GameObject kitPageIcon;
    public GameObject kitPageIconOff;

    float delta = 0f;
    float days = 0f;
    float hours = 0f;
    float minutes = 0f;
    float seconds = 0f;

    bool waitWhilstPackOpens = false;

    //For pack opening
    public PackOpening packOpening;

    public GameObject packSummaryElement;

    int lastSavedCount = 0;
    bool cacheNeedsSaving = false;

    bool shopPricesDrawn = false; // To flag whether the iap prices have been drawn

    public bool shopCardsShown = false;

    public bool playerUpgradeRequestWaiting = false; // To prevent the upgrade popup to show until the server has returned the request.


    //====================
    [HideInInspector]
    public bool isUltraThinDevice = false;
    [HideInInspector]
    public bool is19by8ResolutionDevice = false;
    [HideInInspector]
    public float thinRatio = 1.0f;




    public Sprite BlipColourMessage;
    public Sprite BlipColourCard;

    private PackDataArchive previousPack;
    private DateTime currentDateTime;

    private int androidAuthRetries;

    /// <summary>
    /// Set in Awake by the first instance. Start compares against it so a duplicate skips
    /// initialisation.
    /// </summary>
    public static GameManager instance = null; // Singleton object given persistance across scene changes.

    private Dictionary<int, PlayerDataPackData> dataPackPlayerData;

    /// <summary>
    /// Each name is both a scene object found in setupShopCreditAmounts and the key passed to
    /// GetShopProductCreditsAmount. A name without a matching active object makes Find return null,
    /// and that loop throws.
    /// </summary>
    private string[] creditBundleNames = new string[] { "credits_fistful", "credits_wallet", "credits_stack", "credits_briefcase", "credits_vault", "credits_mountain" };
    private string[] cashBundleNames = new string[] { "Shop-CashSlot1", "Shop-CashSlot2", "Shop-CashSlot3" };

    private readonly Queue<Action> executeOnMainThread = new Queue<Action>();

    private Dictionary<string, ImageCache> cachedPlayerImages = new Dictionary<string, ImageCache>();

    /// <summary>
    /// Frame index per atlas. The outer key is the pack name passed to createDPTexture, the inner
    /// key is a frame filename, and the value is that frame's pixel rectangle.
    /// </summary>
    private Dictionary<string, Dictionary<string, DataPackTextureInfo>> dpTextureCombinedIndexDict = new Dictionary<string, Dictionary<string, DataPackTextureInfo>>();
    private Dictionary<string, DataPackTextureInfo> dpTextureCombinedIndex;
    /// <summary>
    /// Atlas textures, keyed by the same pack names as dpTextureCombinedIndexDict. createDPTexture
    /// writes both entries for a pack together.
    /// </summary>
    private Dictionary<string, Texture2D> dpTextureCombinedDict = new Dictionary<string, Texture2D>();
    private Texture2D dpTextureCombined;

    private GameObject challengesPanel;

    private GameObject tournamentsPanel;

    private int CHALLENGE_TAB = 0;
    private int TOURNAMENTS_TAB = 1;

    private bool startTransistion = false;
    private float startAmountGoals = 0;
    float e = 0;

    public bool clanMsgBlobRequestState;

    private bool endMatchScreenContinued;

    private int friendlyRequestedCid;
    private int friendlyRequesterCid;

    // =============================================
    // ===================== Start
    // This function is called when the object becomes enabled and active.
    public bool PlatformHasFriendsFunctionality { get; private set; }

    /// <summary>
    /// The first instance becomes the singleton and is kept alive across scene loads. Any later
    /// copy destroys its own GameObject and never reaches DontDestroyOnLoad.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Destroy only takes effect at the end of the frame. Because of that,
            // the duplicate returns here and its Start does nothing in this frame.
            Destroy(gameObject);
            return;
        }

        // Only the instance that became the singleton gets here.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // Stops the duplicate whose Destroy is still pending, so only the singleton runs
        // initialisation.
        if (instance != this) return;
        Debug.Log("============== GameManager.Start()" + gameObject.name + "======================");
        SetupAppsFlyer();
        // ----- Facebook-----
        PlatformHasFriendsFunctionality = true;
        // Must come after PlatformHasFriendsFunctionality is set, because InitialiseGame activates
        // Facebook only when that flag is true.
        InitialiseGame();

        // Remove these unused keys.
        if (PlayerPrefs.GetInt("Controls") == 1) PlayerPrefs.SetInt("Controls", 0);
        if (PlayerPrefs.GetInt("MatchHand") == 1) PlayerPrefs.SetInt("MatchHand", 0);

        packOpening = GetComponent<PackOpening>();
    }

    void SetupAppsFlyer()
    {
        string appsFlyerKey = null;
        string appId = null;

        // The first matching publishing check wins. A build matching neither leaves both values
        // null, so the block below makes no analytics calls.
        if (Util.IsAlleVioPublished())
        {
            appsFlyerKey = "YOUR_APPSFLYER_DEV_KEY";
            appId = "YOUR_APP_ID";
        }
        else if (Util.IsRussiaPublished())
        {
            appsFlyerKey = "YOUR_APPSFLYER_DEV_KEY_RU";
            appId = "YOUR_APP_ID_RU";
        }

        if (appsFlyerKey != null)
        {
            AppsFlyer.setAppsFlyerKey(appsFlyerKey);
            AppsFlyer.setAppID(Application.identifier);
            AppsFlyer.init(appsFlyerKey);
            // Launch tracking is skipped when matchJustFinished is already true at the time Start
            // runs.
            if (!matchJustFinished) AppsFlyer.trackAppLaunch();
        }
    }

    // =============================================
    // ============ Initialise scripts gameobjects etc
    public void InitialiseGame()
    {
        // Runs from Start and from InitialiseFacebookCanvasGame. A second call therefore repeats
        // every step, including authentication and rebuilding both atlases.
        Util.DebugLog("===== InitialiseGame =====");
        if (PlatformHasFriendsFunctionality)
        {
            FacebookManager.FacebookActivate();
        }
        AuthenticateUser();
        SetUpInAppPurchasing();
        // Link all of the persistant scripts
        translation = GameObject.Find("Startup").GetComponent<Translation>();
        clan = GameObject.Find("Clan").GetComponent<Clan>();

        socket = GameObject.Find("SocketClient").GetComponent<SocketClient>();

        setupLoadingBar();
        // Check for local settings within the player prefs
        if (!PlayerPrefs.HasKey("Music")) PlayerPrefs.SetInt("Music", 1);
        if (!PlayerPrefs.HasKey("Sfx")) PlayerPrefs.SetInt("Sfx", 1);
        // Set the background music volume
        GameObject.Find("MainScreen").transform.Find("Audio Source").GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("Music") * 0.5f;
        // Builds the two atlases that getSpriteFromDPTexture reads. Asking that method for any
        // other pack name throws, because it indexes the dictionary directly.
        createDPTexture("gd");
        createDPTexture("arena-legends-pack");

        LoadCachedImagesFromDisk();
    }

    public void InitialiseFacebookCanvasGame()
    {
        // Same initialisation as Start's, but without the analytics setup and without setting
        // PlatformHasFriendsFunctionality. That flag keeps whatever value it already holds.
        InitialiseGame();
    }

    public void ToggleBadConnectionFeedback(bool show)
    {
        // Only PersistantCanvas has to be active for the lookup. transform.Find also reaches the
        // image while it is hidden, which is what lets it be shown again.
        GameObject.Find("PersistantCanvas").transform.Find("BadConnectionImage").gameObject.SetActive(show);
    }

    // Set the amounts for the shop buying options
    void setupShopCreditAmounts()
    {
        // Fills the bundles in array order. A missing scene object makes Find return null, and the
        // loop throws before the later bundles are filled.
        for (var i = 0; i < creditBundleNames.Length; i++)
        {
            GameObject.Find(creditBundleNames[i]).transform.Find("CreditsText").GetComponent<Text>().text = GetShopProductCreditsAmount(creditBundleNames[i]).ToString();
        }
    }

    void SetUpShopLinks()
    {
        // Both top-bar images must carry a Button component. These lookups run once, at setup
        // time.
        var targetCashOption = GameObject.Find("TopBarCashButtonImage");
        var targetCoinOption = GameObject.Find("TopBarCoinButtonImage");

        // ScreenScroller is looked up when the button is clicked, not when the listener is added.
        // AddListener appends, so each call of this method adds one more listener per button.
        targetCashOption.GetComponent<Button>().onClick.AddListener(() => {
            GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveCameraToShopLink("CashBuySection");
        });

        targetCoinOption.GetComponent<Button>().onClick.AddListener(() => {
            GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveCameraToShopLink("CoinsBuySection");
        });
    }

    void SetUpInAppPurchasing()
    {
        iapManager = new MyIAPManager();
    }


    // ================= Loading bar ===================================
    public void setupLoadingBar(string initScreenName = "InitScreen")
    {
        Util.DebugLog("------------ setupLoadingBar()");
        // This local shadows the initScreen field of the same name, so the field is left untouched
        // here.
        GameObject initScreen = GameObject.Find(initScreenName);

        if (initScreen)
        {
            doLoadingScreen = true;
            // The stored width is 4 units narrower than the outer frame; for example, an outer
            // width of 404 gives a fullWidth of 400.
            fullWidth = initScreen.transform.Find("LoadingBar-Outter").GetComponent<RectTransform>().sizeDelta.x - 4f;
            Util.DebugLog("------------ LoadingBar-Outter is set for GameManager.moveProgressBar()");
            barInner = initScreen.transform.Find("LoadingBar-Outter").transform.Find("LoadingBar").GetComponent<RectTransform>();
            barText = initScreen.transform.Find("LoadingBar-Outter").transform.Find("LoadingText").GetComponent<Text>();
        }
        // Runs whether or not the screen was found. If it was not found, barInner and barText keep
        // whatever they held before.
        startProgressBarTransition(1, 10, 100, 0.5f);
    }

    public void setupToolTips()
    {
        // All blocks share one try. An exception stops the remaining blocks, listeners already
        // attached stay in place, and the error is only logged.
        try
        {
            // Manager Level (Green)
            var managerLevelTrans = GameObject.Find("TopBarLevelPanel").transform;
            var str = Translation.GetText("tooltip-managerlevel1");
            // The placeholder token is removed and the translated heading is prepended in colour
            // instead. The tooltip then reads as a coloured name followed by the rest of the
            // translated sentence.
            str = str.Replace("{Manager Level}", "");
            Util.DebugLog("--------setupToolTips() 1");
            string mlText = "<color=#88850FFF>" + Translation.GetText("manager-level") + "</color>" + str;
            mlText += "\n\n";
            mlText += Translation.GetText("tooltip-managerlevel2");
            Util.DebugLog("--------setupToolTips() 2");

            // Listeners are cleared first, so repeated calls leave a single handler. The level is
            // read when the button is clicked, so changes made after setup are reflected.
            GameObject.Find("TopBarLevelButtonZone").GetComponent<Button>().onClick.RemoveAllListeners();
            GameObject.Find("TopBarLevelButtonZone").GetComponent<Button>().onClick.AddListener(() =>
            {
                DrawManagerScreen(gameData.clubData.level);
            });
            Util.DebugLog("--------setupToolTips() 3");
            // Refreshes the level dot during setup, so gameData and the instantiated top bar must
            // already exist.
            SetManagerLevelPointsNotification();
            Util.DebugLog("--------setupToolTips() 4");
            // Manager cash level (Gold)
            var cashTrans = GameObject.Find("TopBarCashPanel").transform;
            str = Translation.GetText("tooltip-cash1");
            str = str.Replace("{Cash}", "");
            string cText = "<color=#44862BFF>" + Translation.GetText("shopScreen-cash") + "</color>" + str;
            cText += "\n\n";
            cText += Translation.GetText("tooltip-cash2");
            Util.DebugLog("--------setupToolTips() 5");
            // The tooltip is created once here and captured by the listener, which shows this same
            // instance on every click.
            var cashToolTip = ToolTipController.Instance().CreateToolTip(cText, cashTrans);
            cashTrans.GetComponent<Button>().onClick.AddListener(() => {
                ToolTipController.Instance().ShowToolTip(cashToolTip, cashTrans);
            });
            Util.DebugLog("--------setupToolTips() 6");
            // Manager Credits amount (Bronze)
            var coinsTrans = GameObject.Find("TopBarCoinsPanel").transform;
            str = Translation.GetText("tooltip-credits");
            str = str.Replace("{Credits}", "");
            string ccText = "<color=#E3A80CFF>" + Translation.GetText("shopScreen-credits") + "</color>" + str;
            Util.DebugLog("--------setupToolTips() 7");
            var coinsToolTip = ToolTipController.Instance().CreateToolTip(ccText, coinsTrans);
            coinsTrans.GetComponent<Button>().onClick.AddListener(() => {
                ToolTipController.Instance().ShowToolTip(coinsToolTip, coinsTrans);
            });
            Util.DebugLog("--------setupToolTips() 8");
            // Trophies (White)
            var trophiesTrans = GameObject.Find("TrophyPanel").transform;
            str = Translation.GetText("tooltip-trophies1");
            str = str.Replace("{Trophies}", "");
            string tText = "<color=#E3A80CFF>" + Translation.GetText("trophies") + "</color>" + str;
            tText += "\n\n";
            tText += Translation.GetText("tooltip-trophies2");
            Util.DebugLog("--------setupToolTips() 9");
            var trophiesToolTip = ToolTipController.Instance().CreateToolTip(tText, trophiesTrans);
            trophiesTrans.GetComponent<Button>().onClick.AddListener(() => {
                ToolTipController.Instance().ShowToolTip(trophiesToolTip, trophiesTrans);
            });
            Util.DebugLog("--------setupToolTips() 10");
        }
        catch (Exception ex)
        {
            Util.DebugLog("--------setupToolTips() exception");
            Util.DebugLog("--------setupToolTips() exception ex.Message" + ex.Message);
            Util.DebugLog("--------setupToolTips() exception ex.StackTrace" + ex.StackTrace);
        }
    }

    public int GetAvailableManagerLevelPoints()
    {
        // Level L grants 2(L-1)+1 points, and every unlock entry is subtracted. For example, level
        // 4 gives 7 points, and unlocks of 2, 1 and 0 leave 4. The result can be zero or negative
        // when the unlock entries sum to more than the grant.
        int availableManagerPoints = ((gameData.clubData.level - 1) * 2) + 1;
        for (int i = 0; i < gameData.managerLevelUnlocksData.Length; i++)
        {
            availableManagerPoints -= gameData.managerLevelUnlocksData[i];
        }
        return availableManagerPoints;
    }

    public void SetManagerLevelPointsNotification()
    {
        Util.DebugLog("--------SetManagerLevelPointsNotification() 0");
        // Update manager level notificaytion dot.
        int availableManagerPoints = GetAvailableManagerLevelPoints();
        Util.DebugLog("--------SetManagerLevelPointsNotification() 1");
        // The dot is shown only when points remain and the club has at least two tutorial wins.
        // With points left but fewer wins, the dot keeps its current state.
        if (availableManagerPoints > 0)
        {
            Util.DebugLog("--------SetManagerLevelPointsNotification() 2");
            if (gameData.clubData.tutorialWins >= 2)
            {
                Util.DebugLog("--------SetManagerLevelPointsNotification() 3");
                // TopBar2(Clone) must already be instantiated and active; otherwise Find returns
                // null and this line throws.
                var managerLevelNotification = GameObject.Find("TopBar2(Clone)").transform.Find("TopBarLevelPanel").Find("ManagerLevelNotification");
                managerLevelNotification.GetComponentInChildren<Text>().text = availableManagerPoints.ToString();
                managerLevelNotification.gameObject.SetActive(true);
                Util.DebugLog("--------SetManagerLevelPointsNotification() 4");
            }
        }
        else
        {
            Util.DebugLog("--------SetManagerLevelPointsNotification() 5");
            GameObject.Find("TopBar2(Clone)").transform.Find("TopBarLevelPanel").Find("ManagerLevelNotification").gameObject.SetActive(false);
        }
    }

    public void PlayClip(AudioClip audioClip, bool useAudioSource2 = false)
    {
        // Effects play only when the Sfx pref is 1. InitialiseGame sets that pref to 1 when it is
        // absent.
        if (PlayerPrefs.GetInt("Sfx") == 1)
        {
            // Two sources let two clips sound at once. Starting a clip on a source replaces
            // whatever that source was playing.
            if (useAudioSource2 == true)
            {
                asource2.volume = 0.5f;
                asource2.clip = audioClip;
                asource2.Play();

            }
            else
            {
                asource.volume = 0.5f;
                asource.clip = audioClip;
                asource.Play();
            }
        }
    }

    // =================================================================
    // ================ Setter methods on game manager =================
    // =================================================================
    public void setPlayerDataPack(DataPackData[] pd, int dataPackID, string dataPackName, int dataPackVote, int dataPackRating, int dataPackChanged = 1, int numPackEditSlots = 0)
    {

        // Cached images are dropped before the pack fields change. The canvas is rebuilt last, so
        // the new cards are drawn from the values just set.
        DeleteCachedImages();

        gameData.dataPackData = pd;
        gameData.dataPackID = dataPackID;
        gameData.dataPackName = dataPackName;
        gameData.dataPackVote = dataPackVote;
        gameData.dataPackRating = dataPackRating;
        gameData.dataPackChanged = dataPackChanged;
        gameData.numPackEditSlots = numPackEditSlots;

        // Re-create the game canvas (draws a new card set).
        recreateGameCanvas();
    }

    public string getPlayerUrl(int playerDataID, bool isActionImg = false)
    {
        // The guard checks playerData, but the search below runs over dataPackData. If no entry
        // matches playerDataID, an empty string is returned.
        if (gameData.playerData.Length == 0)
        {
            return string.Empty;
        }
        // Linear search where the first entry with a matching id wins, so any later duplicates are
        // ignored.
        DataPackData matchedData = null;
        for (int i = 0; i < gameData.dataPackData.Length; i++)
        {
            if (gameData.dataPackData[i].PlayerDataID == playerDataID)
            {
                matchedData = gameData.dataPackData[i];
                break;
            }
        }
        if (matchedData == null)
        {
            return string.Empty;
        }
        string matchedUrl = matchedData.ImageURL;
        // The action URL replaces the card URL only when asked for. If the action URL is empty,
        // there is no fallback to the card URL.
        if (isActionImg)
        {
            matchedUrl = matchedData.ImageURLAction;
        }
        return matchedUrl;
    }

    /// <summary>
    /// For card images the return value is always null. The image is loaded by a coroutine into the
    /// SpriteRenderer on go, and nothing happens when go is null. Only the big-image path returns a
    /// texture, taken from getPlayerImageFromURL. playerID is matched against PlayerDataID.
    /// </summary>
    public Texture2D getPlayerImage(int playerID, GameObject go = null, bool isActionImg = false, bool isBigImg = false)
    {
        Texture2D playerImage = null;
        // An empty URL from getPlayerUrl is still passed on to the loaders below.
        string playerUrl = getPlayerUrl(playerID, isActionImg);

        //Card image
        if (!isBigImg)
        {
            if (go != null)
            {
                SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
                StartCoroutine(LoadPlayerImageFromCache(playerUrl, sr, true));
            }
        }
        else
        {
            
            playerImage = getPlayerImageFromURL(playerUrl, go, isActionImg, isBigImg, true);

        }
        
        return playerImage;
    }

    public void createDPTexture(string packName)
    {
        // The packs use two resource layouts. gd is one text asset holding two comma-separated
        // Base64 parts, with the JSON frame data first and the image bytes second. Any other pack
        // uses a separate .b64 image asset and a .json data asset.
        DPTextureDataList data = null;
        if (packName == "gd")
        {
            // Resources.Load returns null for a missing asset, and the .text access that follows
            // then throws.
            var textAsset = Resources.Load<TextAsset>(packName);
            var splitText = textAsset.text.Split(',');
            var imageBase64 = splitText[1];
            byte[] imageBytes = System.Convert.FromBase64String(imageBase64);
            // The 1 by 1 size is only a starting value; LoadImage resizes the texture to match the
            // decoded image.
            dpTextureCombinedDict[packName] = new Texture2D(1, 1);
            dpTextureCombinedDict[packName].LoadImage(imageBytes);

            var dataBase64 = splitText[0];
            byte[] dataBytes = System.Convert.FromBase64String(dataBase64);
            var jsonStr = System.Text.Encoding.Default.GetString(dataBytes);
            data = JsonUtility.FromJson<DPTextureDataList>(jsonStr);
        }
        else
        {
            var textAsset = Resources.Load<TextAsset>(packName + ".b64");
            byte[] imageBytes = System.Convert.FromBase64String(textAsset.text);
            dpTextureCombinedDict[packName] = new Texture2D(1, 1);
            dpTextureCombinedDict[packName].LoadImage(imageBytes);

            var jsonAsset = Resources.Load<TextAsset>(packName + ".json");
            var jsonText = jsonAsset.text;
            data = JsonUtility.FromJson<DPTextureDataList>(jsonText);
        }

        // Replaces any earlier index for this pack. A filename repeated in frames keeps only its
        // last rectangle.
        dpTextureCombinedIndexDict[packName] = new Dictionary<string, DataPackTextureInfo>();
        for (int i = 0; i < data.frames.Length; i++)
        {
            var textureData = data.frames[i];
            dpTextureCombinedIndexDict[packName][textureData.filename] = new DataPackTextureInfo()
            {
                fileName = textureData.filename,
                h = textureData.frame.h,
                w = textureData.frame.w,
                x = textureData.frame.x,
                y = textureData.frame.y,
            };
        }
    }

    public Sprite getSpriteFromDPTexture(string packName, string fileName)
    {
        Sprite dataPackSprite = null;
        // Throws KeyNotFoundException for a pack never passed to createDPTexture. An unknown
        // filename in a known pack returns null.
        if (dpTextureCombinedIndexDict[packName].ContainsKey(fileName))
        {
            var textureInfo = dpTextureCombinedIndexDict[packName][fileName];
            // Frame y is measured from the top of the atlas, but Unity rects start at the bottom,
            // so y is flipped. For example, height 1024, y 100 and h 200 give a rect y of 724. The
            // pivot is the bottom-left corner, and every call creates a new Sprite.
            dataPackSprite = Sprite.Create(dpTextureCombinedDict[packName], new Rect(textureInfo.x, dpTextureCombinedDict[packName].height - textureInfo.y - textureInfo.h, textureInfo.w, textureInfo.h), new Vector2(0.0f, 0.0f));
        }
        return dataPackSprite;
    }
}
