/*
 * Runs the game's stack of UI modal windows: each modal is loaded once as a prefab from Resources,
 * instantiated under a shared full-screen backdrop, pushed onto a stack and later popped and
 * destroyed. displayModal opens a modal, creating the backdrop for the first one and raising
 * sorting layers for each modal already visible; closeModal undoes one modal, and closeAllModals
 * and the Escape key repeat it until the stack is empty. The backdrop, the open-modal counter and
 * the stack must stay in step, and swipe input is turned off while any modal is open. Per-frame
 * timers also drive a fixture share-button cooldown and a once-a-second slot pack countdown. The
 * leaderboard modal fetches its data from the server once and reuses it afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using System;

/// <summary>
/// Modal panel controller.
/// Handles the interaction between the game and the modal panels
/// </summary>
public partial class ModalController : MonoBehaviour
{
    private Settings settings;
    private Translation translation;
    private Clan clan;
    private bool modalSetupInProgress;
    private GameObject activeModalPanel;
    private int numModals = 0;
    private GameManager gm;
    /// <summary>
    /// Seconds left before fixture share buttons are re-enabled; Update only counts it down while
    /// showFixtureShareButton is false.
    /// </summary>
    private double showFixtureShareTimer;
    private GameObject slotPackCreditAmount;
    private int CreditAmountLeft;
    /// <summary>
    /// Counts down from one second each frame so the slot pack countdown text is refreshed once per
    /// second rather than every frame.
    /// </summary>
    private double slotpackSecController = 1;
    /// <summary>
    /// Target moment for the slot pack, in seconds since the Unix epoch on the server's clock; it
    /// is compared with the adjusted current time in updateslotPackCountDown.
    /// </summary>
    private double slotPackTimer1;

    /// <summary>
    /// Unix epoch in UTC, used to turn the current time into whole seconds for comparison with
    /// slotPackTimer1.
    /// </summary>
    System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    private bool slotPackStart = false;
    private GameObject slotPackTimerHourOutter;
    private GameObject slotPackTimerMinuteOutter;
    private GameObject slotPackTimerSecondsOutter;

    /// <summary>
    /// Cache from Resources path to loaded prefab, filled by GetModalPrefab so each path is loaded
    /// from disk only once.
    /// </summary>
    private Dictionary<string, GameObject> modalGameObjects = new Dictionary<string, GameObject>();

    public ModalContentsManager modalContentManager;
    private string modalTopPanel = "Modals/ModalTopPanel";
    private string modalPanel = "Modals/ModalPanel";

    // Player modals
    private string playerModal = "Modals/PlayerCardModal";
    private string playerShopModal = "Modals/BuyPlayerModal";
    private string packModal = "Modals/PackModal";
    private string cashModal = "Modals/CashModal";
    private string settingsModal = "Modals/SettingsModal";
    private string leaderboardModal = "Modals/LeaderboardModal";
    private string languageModal = "Modals/LanguageModal";
    private string changeNameModal = "Modals/ChangeNameModal";
    private string playerProfileModal = "Modals/PlayerProfileModal";
    private string clanModal = "Modals/ClanModal";
    private string clanBadgeModal = "Modals/ClanBadgeModal";
    private string clanCountryModal = "Modals/ClanCountryModal";
    private string clanHomeKitModal = "Modals/ClanHomeKitModal";
    private string clanSettingsModal = "Modals/ClanSettingsModal";
    private string playerCard = "Modals/TacticCardTemplate";
    private string tacticCardOriginal = "Modals/TacticCardTemplateOriginal";
    private string tacticsTemplate = "Modals/TacticsPitchTemplate";
    private string noCreditsModal = "Modals/MoreCreditsModal";
    private string arenasModal = "Modals/ArenasModal";
    private string arenasInfoModal = "Modals/PackInfoModal";
    private string achievementsModal = "Modals/AchievementsModalSmall";
    private string requestPlayersModal = "Modals/PlayerDonationModal";
    private string dataPackList = "Modals/DatapackSelectModal3";
    private string dataPackEditor = "Modals/DatapackEditModal";
    private string donationsMessage = "Modals/DonationsMessage";
    private string dataPackNoDataPackModal = "Modals/DatapackChangeCanvas";
    private string smallCardTemplate = "Modals/SmallCardTemplate";
    private string rateAppModal = "Modals/RateAppModal";
    private string newOrOldDeviceModal = "Modals/LinkDeviceModal";
    private string androidOrOtherDeviceModal = "Modals/ChooseLinkDeviceModal";
    private string linkCodeModal = "Modals/LinkCodeModal";
    private string enterLinkCodeModal = "Modals/EnterLinkCodeModal";
    private string pleaseLoginToSocialModal = "Modals/PleaseLoginToSocialModal";
    private string shareFixtureModal = "Modals/ShareFixtureModal";
    private string friendlyModal = "Modals/FriendlyModal";
    private string facebookFriendModal = "Modals/FacebookFriendModal";
    private string newFeaturesModal = "Modals/NewFeaturesModal";
    private string newPlayersModal = "Modals/NewPlayersModal";
    private string cdkeyModal = "Modals/CdKeyModal";
    private string gameInviteModal = "Modals/Popup-GameInvite";
    private string activityModal = "Modals/ActivityModal";
    private string fixtureRow = "Modals/FixtureRowPanel";
    private string fixtureRowHitbox = "Modals/FixtureRowPanelHitbox";
    private string playerRow = "Modals/FixturePlayerRow";
    private string infoRowText = "Modals/InfoRowTextPanel";
    private string infoRowTextHitbox = "Modals/InfoRowTextPanelHitbox";
    private string infoRowTextUpdate = "Modals/InfoRowTextUpdatePanel";
    private string infoRowTextUpdateHitbox = "Modals/InfoRowTextUpdatePanelHitbox";
    private string infoRowVideo = "Modals/InfoRowVideoPanel";
    private string infoRowVideoHitbox = "Modals/InfoRowVideoPanelHitbox";
    private string loadMoreButton = "Modals/loadMoreButtonHitbox";
    private string loadMoreButtonHitbox = "Modals/loadMoreButtonHitboxHitbox";
    private string clanInviteRow = "Modals/ClanInviteRowPanel";
    private string clanInviteRowHitbox = "Modals/ClanInviteRowPanelHitbox";
    private string friendRequestRow = "Modals/friendRequestRow";
    private string friendRequestRowHitBox = "Modals/friendRequestRowHitbox";
    private string friendsModal = "Modals/FriendsModal";
    private string genericModal = "Modals/GenericModal";
    private string friendlyRulesModal = "Modals/FriendlyRulesModal";
    private string buyKitModal = "Modals/BuyKitModal";
    private string chooseKitModal = "Modals/ChooseKitModal";
    private string crossPromoModal = "Modals/CrossPromoModal";
    private string friendliesPickerModal = "Modals/FriendliesPickerModal";

    /// <summary>
    /// Open modal instances, newest on top; closeModal pops from here, so its order decides which
    /// modal a close removes.
    /// </summary>
    private Stack<GameObject> modalStack = new Stack<GameObject>();
    private GameObject currentlyVisibleCamera;
    private int selectedFriendlyArena;
    private int selectedBetAmountIndex;
    private List<int> betAmounts = new List<int>() { 0, 5, 10, 25, 50, 100 };
    private GameObject betPanel;
    private GameObject CloneHolder;
    public bool showNewPlayerModal;
    private bool showFixtureShareButton = true;
    // used to prevent the same modal opening twice and never being closed
    private string lastModalOpened = string.Empty;

    /// <summary>
    /// Cached instance returned by Instance(), found lazily in the scene on first use.
    /// </summary>
    private static ModalController modalPanelController;
    private int replayArena = 1;
    private const int LEADERBOARD_PLAYERS_PANEL = 0;
    private const int LEADERBOARD_CLUBS_PANEL = 1;
    private const int LEADERBOARD_FRIENDS_PANEL = 2;
    private const int LEADERBOARD_REPLAYS_PANEL = 3;
    private string leaderboardData;
    private Color activeTabColour;
    private Color inactiveTabColour;

    private const int NEWS_PANEL = 0;
    private const int DAILY_LOGINS_PANEL = 1;
    private const int REWARDS_PANEL = 2;
    private const int FIXTURES_PANEL = 3;
    private string fixtureData;
    private GameObject friendlyModalLoadingPanel;
    private int friendlyRequestedCid;
    private int friendlyRequesterCid;
    private bool leftApp;
    public int currentMaxInfoPanels = 0;
    public int currentNewsArticle = 0;
    private string tvFixtureData;
    private Dictionary<int, string> clanLeaderboardData;
    private GameObject dpList;
    private const int LEAGUE_INFO_PANEL = 0;
    private const int LEAGUE_PACK_PANEL = 1;
    private int challengeArena = 0;
    List<int> panelsToMake = new List<int>();
    private const int Achievement_Panel = 0;
    private const int Challenges_Panel = 1;
    private GameObject newFeaturesModalInstance;
    private int newFeaturesPage = 1;
    private int maxFeaturePages;
    public const int NEW_FEATURES_MAX_PAGES = 3;

    /// <summary>
    /// Number of modals currently on the stack; closeModal reads it through Instance() to tell when
    /// the last one has gone.
    /// </summary>
    public int ModalCount
    {
        get
        {
            return modalStack.Count;
        }
    }

    void Start()
    {
        // Looks up shared scene objects by name, so those objects must exist in the scene when
        // this component starts.
        settings = GameObject.Find("Settings").GetComponent<Settings>();
        translation = GameObject.Find("Startup").GetComponent<Translation>();
        clan = GameObject.Find("Clan").GetComponent<Clan>();
        modalContentManager = GameObject.Find("ModalCanvas").transform.Find("ModalContents").GetComponent<ModalContentsManager>();
    }

    /// <summary>
    /// Each frame handles Escape, the share-button cooldown and the slot pack countdown tick.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            closeAllModals();
        }

        if (!showFixtureShareButton)
        {
            // Cooldown runs on frame time, so with showFixtureShareTimer at 5 the buttons come
            // back after about five seconds of frames.
            showFixtureShareTimer -= Time.deltaTime;

            if (showFixtureShareTimer <= 0)
            {
                showFixtureShareButton = true;

                GameObject[] fixtures = GameObject.FindGameObjectsWithTag("FixtureRowPanel");
                // Re-enables the share button only on fixture rows whose ReplayNotAvailable marker
                // is hidden; rows with no replay keep the disabled look.
                for (int i = 0; i < fixtures.Length; i++)
                {
                    if (!fixtures[i].transform.Find("ReplayNotAvailable").gameObject.GetActive())
                    {
                        fixtures[i].transform.Find("FixtureShareButton").gameObject.SetActive(true);
                        fixtures[i].transform.Find("FixtureShareButtonDisabled").gameObject.SetActive(false);
                    }
                }
            }
        }
        if (slotPackStart)
        {
            slotpackSecController -= Time.deltaTime;
            if (slotpackSecController <= 0)
            {
                // Refreshes the countdown once each time a full second of frame time has built up,
                // then resets the one-second budget.
                updateslotPackCountDown();
                slotpackSecController = 1;

            }
        }
    }

    /// <summary>
    /// Returns the cached prefab for a Resources path, loading and storing it on first request;
    /// later calls with the same path reuse the stored entry.
    /// </summary>
    public GameObject GetModalPrefab(string resourceLocation)
    {
        if (!modalGameObjects.ContainsKey(resourceLocation))
        {
            modalGameObjects.Add(resourceLocation, Resources.Load<GameObject>(resourceLocation));
        }

        return modalGameObjects[resourceLocation];
    }

    /// <summary>
    /// Computes the time left on the slot pack, closes the top modal when it has run out, and
    /// otherwise writes the hours:minutes and seconds text and the credit cost to skip the wait.
    /// </summary>
    public void updateslotPackCountDown()
    {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Current Unix time in whole seconds shifted by the game manager's server time difference,
        // so it lines up with the server-side target time.
        int timeNow = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds + gm.serverTimeDifference;

        // Once the target is in the past the countdown stops and the modal on top of the stack is
        // closed.
        if (slotPackTimer1 < timeNow)
        {
            slotPackStart = false;
            closeModal();
        }
        else
        {
            // Remaining seconds. Worked example for 3725 seconds: minutes is 62, days 0, hours 1
            // and leaves 125, minutesleft 2 and leaves 5, secondsleft 5, so the text reads "01:02"
            // and ".05".
            float timespan = Mathf.Abs((float)(timeNow - slotPackTimer1));

            float minutes = Mathf.Floor(timespan / 60);

            // Whole days are removed before hours are taken, so the hours shown wrap within a day
            // and days themselves are not displayed.
            float days = Mathf.Floor(timespan / 86400);
            timespan -= days * 86400;

            float hours = Mathf.Floor(timespan / 3600) % 24;
            timespan -= hours * (3600);

            float minutesleft = Mathf.Floor(timespan / 60) % 60;
            timespan -= minutesleft * (60);

            float secondsleft = Mathf.Floor(timespan % 60);

            slotPackTimerMinuteOutter.SetActive(true);
            slotPackTimerSecondsOutter.SetActive(true);

            slotPackTimerMinuteOutter.transform.GetComponent<Text>().text = hours.ToString("00") + ":" + minutesleft.ToString("00");
            slotPackTimerSecondsOutter.transform.GetComponent<Text>().text = "." + secondsleft.ToString("00");



            //calculate how much it would cost to bypass the remaining time. 
            float CreditAmountLeft = Mathf.Ceil(minutes / 10);

            // Under ten minutes the ceiling can give 0 when minutes is 0, so the cost is raised to
            // at least one credit.
            if (CreditAmountLeft < 1)
            {
                CreditAmountLeft = 1;
            }

            slotPackCreditAmount.GetComponent<Text>().text = CreditAmountLeft.ToString();

            //if it is above my credtis colour red
            if (CreditAmountLeft > gm.gameData.clubData.credits)
            {
                slotPackCreditAmount.GetComponent<Text>().color = Util.HexToColour("FF0000");
            }
        }
    }

    /// <summary>
    /// Returns the ModalController in the scene, searching for it only while the cached reference
    /// is empty; if none is found it logs an error and returns the empty reference.
    /// </summary>
    public static ModalController Instance()
    {
        if (!modalPanelController)
        {
            modalPanelController = FindObjectOfType(typeof(ModalController)) as ModalController;
            if (!modalPanelController)
            {
                Debug.LogError("There needs to be one active ModalController script on a GameObject in your scene.");
            }
        }

        return modalPanelController;
    }

    /// <summary>
    /// Creates the full-screen backdrop that every modal is parented under, sized to this object's
    /// parent rect and centred.
    /// </summary>
    private void showModalPanel()
    {
        RectTransform parentPanel = (RectTransform)this.transform.parent;

        activeModalPanel = Instantiate(GetModalPrefab(modalPanel), parentPanel, false) as GameObject;
        activeModalPanel.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(parentPanel.rect.width, parentPanel.rect.height);
        activeModalPanel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Clicking the backdrop closes only the top modal on the stack, not all of them.
        activeModalPanel.GetComponent<Button>().onClick.AddListener(delegate() { closeModal(); });
    }

    /// <summary>
    /// Instantiates a modal prefab on top of the stack and wires its top panel, close and back
    /// buttons and sorting layers, returning the new instance or null when the same prefab was the
    /// last one opened.
    /// </summary>
    public GameObject displayModal(GameObject newModalPrefab, string title, int modalLayer = 1, bool useBackButton = false, bool hideCloseButton = false)
    {  
        // Guards against a double tap opening the same prefab twice in a row; lastModalOpened is
        // cleared by closeModal, so the same modal can be opened again after a close.
        if (newModalPrefab.name != lastModalOpened)
        {
            Util.ToggleDraggableElements(false);

            // The backdrop is made only for the first modal and is shared by every later one.
            if (numModals == 0)
            {
                showModalPanel();
            }

            //create an anchor for the modal that's already hard coded in. 
            modalLayer = 1;
            // With the back button, the earlier modals are hidden by HideAllModals and the layer
            // stays at 1; otherwise each active child of the backdrop adds one layer, so with one
            // visible modal the new one goes on layer 2.
            if (useBackButton)
            {
                HideAllModals();
            } else
            {
                for (int i = 0; i < activeModalPanel.transform.childCount; i++)
                {
                    if (activeModalPanel.transform.GetChild(i).gameObject.GetActive())
                    {
                        modalLayer++;
                    }
                }
            }

            // numModals is increased before the top panel is set up, which is why the back-button
            // check below sees the new modal counted.
            numModals++;

            if (modalLayer > 1)
            {
                // Layer names are built from the count, for example "Modal2", so those sorting
                // layers must exist in the project for each depth reached.
                activeModalPanel.GetComponent<SpriteRenderer>().sortingLayerName = "Modal" + modalLayer;
            }

            //instantiate the machover modal
            GameObject curInstant = Instantiate(newModalPrefab, activeModalPanel.transform, false) as GameObject;

            // Adds a Button with no transition to the modal root, giving it a click handler with
            // no visual change.
            Button close = curInstant.AddComponent<Button>();
            close.transition = Selectable.Transition.None;

            if (curInstant.GetComponent<ClickableUIElement>() == null)
            {
                curInstant.AddComponent<ClickableUIElement>();
            }

            // Only prefabs with a TopPanel child get the shared top panel with title, close and
            // back buttons.
            if (curInstant.transform.Find("TopPanel") != null)
            {
                RectTransform parentPanel = (RectTransform)curInstant.transform.Find("TopPanel");

                GameObject clonedModalTopPanel = Instantiate(GetModalPrefab(modalTopPanel), parentPanel, false) as GameObject;
                clonedModalTopPanel.name = "ModalTopPanel";
                // The shared top panel is stretched to the size of the prefab's TopPanel and
                // centred in it.
                clonedModalTopPanel.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(parentPanel.rect.width, parentPanel.rect.height);
                clonedModalTopPanel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                GameObject closeButton = curInstant.transform.Find("TopPanel").Find("ModalTopPanel").Find("CloseButton").gameObject;

                if (closeButton != null)
                {
                    // Close button behaviour: hidden when requested, closes the whole stack in
                    // back-button mode, otherwise closes just this modal and re-enables the
                    // current modal camera.
                    if (hideCloseButton)
                    {
                        closeButton.SetActive(false);
                    }
                    else if (useBackButton)
                    {
                        closeButton.GetComponent<Button>().onClick.AddListener(delegate (){ closeAllModals(); });
                    } else
                    {
                        closeButton.GetComponent<Button>().onClick.AddListener(delegate () { closeModal(); SetActiveCurrentModalCamera(true); });
                    }

                    if (modalLayer > 1)
                    {
                        closeButton.GetComponent<SpriteRenderer>().sortingLayerName = "Modal" + modalLayer;
                    }
                }

                //set the title
                curInstant.transform.Find("TopPanel").Find("ModalTopPanel").Find("TitleText").GetComponent<Text>().text = title;
                GameObject backButton = curInstant.transform.Find("TopPanel").Find("ModalTopPanel").Find("BackButton").gameObject;
                backButton.GetComponent<Button>().onClick.AddListener(delegate() { modalBack(); });

                // The back button appears only in back-button mode with an earlier modal to return
                // to; the instance's Animator is switched off in that case.
                if (useBackButton && numModals > 1)
                {
                    backButton.SetActive(true);
                    Animator animator = curInstant.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.enabled = false;
                    }
                } else
                {
                    backButton.SetActive(false);
                }
            }

            //set the close button onclick
            Transform closePanel = curInstant.transform.Find("ClosePanel");
            if (closePanel != null)
            {
                Button closeButton = closePanel.Find("CloseButton").GetComponent<Button>();
                closeButton.onClick.AddListener(delegate() { closeModal(); });
                closeButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("close");
            }

            //modal contents loaded here
            SpriteRenderer[] modalSprites = curInstant.GetComponentsInChildren<SpriteRenderer>();

            // On deeper layers the modal's Canvas and every child SpriteRenderer are moved onto
            // the matching "ModalText" and "Modal" layers so they draw above lower modals.
            if (modalLayer > 1)
            {
                Canvas c = curInstant.GetComponent<Canvas>();
                if (c != null)
                {
                    c.sortingLayerName = "ModalText" + modalLayer;
                }

                foreach (SpriteRenderer sr in modalSprites)
                {
                    sr.sortingLayerName = "Modal" + modalLayer;
                }
            }

            modalStack.Push(curInstant);

            curInstant.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            // Swipe input is turned off while a modal is open; closeModal turns it back on only
            // when the last modal closes.
            GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);

            lastModalOpened = newModalPrefab.name;
            return curInstant;
        }
        else
        {
            // we're not opening this modal as it was the last one opened and we've jumped in here from double tapping like a plum.
            Util.DebugLog("This modal was opened last, prevented a duplicate from opening.");
        }

        return null;
    }

    /// <summary>
    /// Opens a modal without the duplicate guard, top-panel prefab or layer handling: it creates
    /// the backdrop if none is open, wires the top panel's close button and pushes the instance.
    /// </summary>
    private GameObject displayRateModal(GameObject newModalPrefab)
    {
        // The post-increment compares the old count, so the backdrop is created when this is the
        // first modal and the counter still goes up.
        if (numModals++ == 0)
        {
            showModalPanel();
        }

        GameObject curInstant = Instantiate(newModalPrefab, activeModalPanel.transform, false) as GameObject;

        GameObject closeButton = curInstant.transform.Find("TopPanel").Find("CloseButton").gameObject;


        if (closeButton != null)
        {
            closeButton.GetComponent<Button>().onClick.AddListener(delegate () { closeModal(); });
        }

        Button close = curInstant.AddComponent<Button>();
        close.transition = Selectable.Transition.None;


        modalStack.Push(curInstant);
        curInstant.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);

        return curInstant;
    }

    /// <summary>
    /// Searches the stack for a modal by name; if several share the name, the last one visited by
    /// the enumeration is returned.
    /// </summary>
    private GameObject getOpenModal(string name)
    {
        GameObject openModal = null;

        foreach (GameObject go in modalStack)
        {
            if (go.name == name)
            {
                openModal = go;
            }
        }

        return openModal;
    }

    /// <summary>
    /// Pops and destroys the top modal, restores any view it had hidden, and removes the backdrop
    /// once no modals remain; in some tutorial states it returns before closing anything.
    /// </summary>
    public void closeModal()
    {
        Util.ToggleDraggableElements(true);
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // While the tutorial is forced, after exactly one tutorial win with the name never
        // changed, or after three tutorial wins with no data pack chosen or changed, the modal
        // stays open.
        if (gm.gameData.clubData.forceTutorial == 1)
        {
            return;
        }

        if (gm.gameData.clubData.slot1PackLevel > 0 && gm.tutorialMode == true)
        {
            gm.tutorialHandPack = true;
        }

        if (gm.gameData.clubData.tutorialWins == 1 && gm.gameData.clubData.changeNameCounter == 0)
        {
            return;
        }

        if (gm.gameData.clubData.tutorialWins == 3 && gm.gameData.dataPackID == 0 && gm.gameData.dataPackChanged == 0)
        {
            return;
        }

        // Closing any modal stops the slot pack countdown and hides the player drop-down.
        slotPackStart = false;
        GameObject.Find("MenuGlobals").GetComponent<PlayerDropDownController>().HideDropDown();
        GameObject justClosed = modalStack.Pop();
        Destroy(justClosed);
        // Closing the pack info or player card view re-shows the arenas list inside the arenas
        // modal found in the scene.
        if (justClosed.name == "PackInfoModal(Clone)")
        {
            GameObject.Find("ArenasModal(Clone)" + "/BottomPanel/ScrollView/ArenasPanel").SetActive(true);

            SetActiveCurrentModalCamera(true);
        }
        if (justClosed.name == "PlayerCardModal(Clone)" && GameObject.Find("ArenasModal(Clone)") != null)
        {
            GameObject.Find("ArenasModal(Clone)" + "/BottomPanel/ScrollView/ArenasPanel").SetActive(true);
        }

        // Closing the friendly modal also cancels the pending direct friendly game.
        if (justClosed.name == "FriendlyModal(Clone)")
        {
            CancelDirectFriendlyGame();
        }

        GameObject oldModal = GameObject.Find("GeneralCanvas").transform.Find("PopDownInviteSmall").gameObject;
        GameObject newModal = GameObject.Find("GeneralCanvas").transform.Find("PopDownInvite").gameObject;

        // With the stack now empty, a small invite pop-down that is showing is swapped for the
        // full-size one with its Animator off.
        if (Instance().ModalCount == 0 && oldModal.activeInHierarchy)
        {
            newModal.SetActive(true);
            oldModal.SetActive(false);
            newModal.GetComponent<Animator>().enabled = false;
        }

        numModals--;
        // Counts the backdrop's active children to choose its new sorting layer.
        int numChildrenActive = 0;
        for (int i = 0; i < activeModalPanel.transform.childCount; i++)
        {
            if (activeModalPanel.transform.GetChild(i).gameObject.GetActive())
            {
                numChildrenActive++;
            }
        }

        // Destroy takes effect at the end of the frame, so the modal just popped is still counted
        // and is subtracted here; for example with two modals open the count is 2, becomes 1, and
        // the backdrop returns to "Modal".
        numChildrenActive--;
        if (numChildrenActive <= 1) {
            activeModalPanel.GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
        } else
            {
            activeModalPanel.GetComponent<SpriteRenderer>().sortingLayerName = "Modal" + numChildrenActive.ToString();
        }

        // When the last modal is gone the backdrop is destroyed and swiping is allowed again, so
        // the next displayModal creates a fresh backdrop.
        if (numModals == 0)
        {
            Destroy(activeModalPanel);
            GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);
        }

        // Clearing the duplicate guard lets the prefab that was last opened be shown again.
        lastModalOpened = string.Empty;
    }

    /// <summary>
    /// Closes the top modal and then re-activates the one now on top of the stack.
    /// </summary>
    public void modalBack()
    {

        closeModal();
        GameObject toShow = modalStack.Peek();

        if (toShow != null)
        {
            toShow.SetActive(true);
        }
    }

    /// <summary>
    /// Closes modals one by one until the stack is empty and reports whether any were open.
    /// </summary>
    public bool closeAllModals()
    {
        bool wasOpen = false;
        int antiEndlessLoopCounter = 0;
        while (modalStack.Count > 0)
        {
            // closeModal can return without popping during the tutorial, so the loop is capped at
            // 1000 attempts instead of spinning forever.
            if (antiEndlessLoopCounter++ > 999)
            {
                break;
            }
            closeModal();
            wasOpen = true;
        }
        return wasOpen;
    }

    /// <summary>
    /// Requests leaderboard data from the server on first use only; once leaderboardData is filled,
    /// the players panel is shown straight away.
    /// </summary>
    void GetLeaderboardData()
    {
        if (leaderboardData == null)
        {
            // The request is added as a component on this object, and its response arrives later
            // in GetLeaderboardDataCallback.
            AjaxRequest getLeaderboardDataRequest = base.gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("postaction", "leaderboarddata");
            getLeaderboardDataRequest.Post(postData, GetLeaderboardDataCallback);
        }
        else
        {
            ShowLeaderboardPanel(LEADERBOARD_PLAYERS_PANEL, 0);
        }
    }

    /// <summary>
    /// Stores the raw response text as the cached leaderboard data and shows the players tab at
    /// index 0.
    /// </summary>
    void GetLeaderboardDataCallback(UnityWebRequest response)
    {
        leaderboardData = response.downloadHandler.text;
        ShowLeaderboardPanel(LEADERBOARD_PLAYERS_PANEL, 0);
    }

    /// <summary>
    /// Builds the leaderboard modal with a loading panel and three tabs, then loads or reuses the
    /// leaderboard data, which shows the players tab.
    /// </summary>
    public void ShowLeaderboardModal()
    {
        GameObject curInstant = displayModal(GetModalPrefab(leaderboardModal), Translation.GetText("leaderboard"));

        // Renamed from the default "(Clone)" name so other code can find the leaderboard modal by
        // this fixed name.
        curInstant.name = "LeaderboardModal";

        Transform tabPanel = curInstant.transform.Find("TabsPanel");

        // loading panel used to replace tab contents while things download. Also good for debugging as modal contents will not populate until after we download/cache all the modal contents.
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("LoadSpin").gameObject.SetActive(true);
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("Text").gameObject.SetActive(true);
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("LoadSpin-Replay").gameObject.SetActive(false);
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("Text-Replay").gameObject.SetActive(false);

        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").gameObject.SetActive(true);
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("Text").GetComponent<Text>().text = Translation.GetText("loading") + "...";
        curInstant.transform.Find("BottomPanel").Find("LoadingPanel").Find("Text-Replay").GetComponent<Text>().text = Translation.GetText("loading") + "...";
        Button playersButton = tabPanel.Find("PlayersButton").GetComponent<Button>();
        playersButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("string-players");
        playersButton.onClick.AddListener(delegate() { ShowLeaderboardPanel(LEADERBOARD_PLAYERS_PANEL, 0); });
        // The players button's current colour is kept as the active tab colour, since the players
        // tab is the one shown first.
        activeTabColour = playersButton.GetComponent<SpriteRenderer>().color;

        Button clubsButton = tabPanel.Find("ClubsButton").GetComponent<Button>();
        clubsButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("string-clubs");
        clubsButton.onClick.AddListener(delegate() { ShowLeaderboardPanel(LEADERBOARD_CLUBS_PANEL, 0); });

        Button replaysButton = tabPanel.Find("ReplaysButton").GetComponent<Button>();
        replaysButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("match-replays");

        Transform replayButtonPanel = curInstant.transform.Find("ReplayButtonPanel");
        // The replay button panel starts hidden.
        replayButtonPanel.gameObject.SetActive(false);

        // The replays tab opens at the arena level derived from the club's game points.
        replaysButton.onClick.AddListener(delegate() { ShowLeaderboardPanel(LEADERBOARD_REPLAYS_PANEL, Util.GetArenaLevel(gm.gameData.clubData.gamePoints)); });

        GetLeaderboardData();
    }
}
