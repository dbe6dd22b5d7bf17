// The "GeneratedMenu" scene: the objects that carry the menu's components, where the code finds
// them, and the prefabs it instantiates. Everything else the code names is the stand-in's blank.
using System;
using Core;
using Engine2D;
using SM.Gameplay.ShopFunctions;
using UnityEngine;
using UnityEngine.UI;
using static SceneAssets;

/// <summary>
/// Build creates the menu's components, registers the modals' factories and finally calls
/// SocialModals.
/// </summary>
public static class MenuScene
{
    /// <summary>
    /// This is the scene name the menu is loaded under.
    /// </summary>
    public const string Name = "GeneratedMenu";

    /// <summary>
    /// Every sprite list here comes from this helper. The count is the length the receiving
    /// controller gets, for example 10 for arena images and 20 for club badges.
    /// </summary>
    static Sprite[] Sprites(int count) { return Blanks<Sprite>("Sprite", count); }

    /// <summary>
    /// GameObject.Find returns only active objects. Once this helper has hidden a path, a second
    /// call on the same path gets null and throws.
    /// </summary>
    static void Inactive(string path) { GameObject.Find(path).SetActive(false); }

    // An object with only the given components, not a blank one: the modal code tells a modal
    // camera by GetComponent<Camera>() on a scroll view's first child and on the rows it clears.
    // A prefab's root goes under an asset of its own.
    static GameObject Plain(string name, Transform parent, params Type[] components)
    {
        // The GameObject constructor adds each given Type as a component, so the object holds only
        // these and its Transform.
        var go = new GameObject(name, components);
        // A null parent puts the object under the "Prefabs" asset's transform. Passing false keeps
        // the local position, rotation and scale as set. If a caller's Find missed and passed
        // null, the object lands under "Prefabs" too, with no error.
        go.transform.SetParent(parent ?? Prefab("Prefabs").transform, false);
        return go;
    }

    // A scroll view's first child, the scrolled contents: a plain object, holding no camera until
    // the modal puts its camera there.
    static void ScrollContent(GameObject modal, string scrollView, string name)
    {
        // The plain child becomes the scrolled contents under the scroll view found at this path,
        // relative to the modal's root.
        Plain(name, modal.transform.Find(scrollView));
    }

    /// <summary>
    /// The order of steps matters here. Scene objects are found or hidden while they are still
    /// active. The GameManager object and the ModalContentsManager must be placed before
    /// SocialModals, which reads both. Modal factories are only registered, and each one builds its
    /// prefab when it is invoked, not during Build.
    /// </summary>
    public static void Build()
    {
        // Scripts the others find before their Start: the screens, in ScreenController's order.
        foreach (string screen in new[] { "ShopScreenScroll", "SquadScreen", "MainScreen", "ClubsScreen", "ChallengeScreen" })
            GameObject.Find("GameCanvas/ScreenScroller/" + screen);
        // Objects the code finds both by name and by path, where the path puts them.
        string shop = "GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/";
        // The shop and squad prefixes are reused further down, for the drop-down, the shop
        // headings, the pack slots and the coin bundles.
        string squad = "GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/";
        foreach (string path in new[] { shop + "CashBuySection", shop + "CardPacksSection", shop + "KitBuySection", shop + "PlayerCardsSection",
            squad + "SquadHeading/SquadFilterNoPlayerText", squad + "SquadList", "GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/TrophyPanel",
            "GameCanvas/ScreenScroller/ChallengeScreen/Tournaments/ScrollView/TournamentsPanel", "GameCanvas/ScreenScroller/MainScreen/TutorialPanel" })
            GameObject.Find(path);
        var camera = GameObject.Find("CameraRig/Main Camera");
        // Camera.main finds its camera by the "MainCamera" tag, which is why that tag is set on
        // this object.
        camera.tag = "MainCamera";
        camera.GetComponent<Camera>();
        GameObject.Find("EventSystem");
        Engine.NotInScene("MatchCanvas", "AdsButtonEndMatch");
        // Row n - 1 holds {credits, cash} for slot n. For example, slot 2 gets CreditAmount 500
        // and CashAmount 10000.
        int[][] cash = { new[] { 60, 1000 }, new[] { 500, 10000 }, new[] { 4500, 100000 } };
        // level is copied on each pass, so each callback sees its own slot number, 1 to 3, rather
        // than the loop's final n.
        for (int n = 1; n <= 3; n++) { int level = n; Engine.Place<CashModalController>("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CashBuySection/Shop-CashSlot" + n, c => { c.cashLevel = level; c.CreditAmount = cash[level - 1][0]; c.CashAmount = cash[level - 1][1]; c.transform.Find("CashTextToast").gameObject.AddComponent<Toast>(); }); }
        // The lambda is stored under the "Modals/CashModal" key. The modal and its components are
        // built each time the factory is invoked.
        Resources.Register("Modals/CashModal", () => {
            var m = Prefab("CashModal");
            // new Sprite[3] gives the cash image controller three empty slots.
            m.transform.Find("CardTemplate-Background/PackImage").gameObject.AddComponent<PackImageController>().cashImages = new Sprite[3];
            m.transform.Find("CardTemplate-Background/BuyPack/Image").gameObject.AddComponent<ShopCashActions>();
            return m;
        });
        Resources.Register("Modals/PlayerCardModal", () => {
            // The modal carries a Canvas and a PlayerModal. The attribute, ability and footer
            // prefabs are then assigned to the PlayerModal's fields.
            var m = Prefab("PlayerCardModal", typeof(Canvas), typeof(PlayerModal));
            var pm = m.GetComponent<PlayerModal>();
            var large = Prefab("CardTemplateProgressBarLarge");
            large.transform.Find("CardTemplate-LevelOutterImage").gameObject.AddComponent<ProgressBarController>();
            pm.progressBarPrefab = large;
            pm.goalkeeperAttributes = Prefab("GoalkeeperAttributes");
            pm.outfieldAttributes = Prefab("OutfieldAttributes");
            // The goalkeeper panel's rows (four) and the outfield panel's rows (six) are found by
            // their "PlayerModal-<row>Outter/shine" paths.
            foreach (string row in new[] { "Goalkeeping", "Passing", "Strength", "Pace" }) pm.goalkeeperAttributes.transform.Find("PlayerModal-" + row + "Outter/shine");
            foreach (string row in new[] { "Tackling", "Shooting", "Passing", "Pace", "Strength", "Dribbling" }) pm.outfieldAttributes.transform.Find("PlayerModal-" + row + "Outter/shine");
            pm.abilityPrefab = Prefab("Ability", typeof(PlayerAbilityController));
            pm.upgradePlayerFooter = Prefab("UpgradePlayerFooter");
            // The card background's controller gets five empty sprite slots.
            m.transform.Find("CardTemplate-Background").gameObject.AddComponent<CardImageController>().images = new Sprite[5];
            return m;
        });
        Resources.Register("Modals/PackModal", () => {
            var m = Prefab("PackModal");
            Transform back = m.transform.Find("CardTemplate-Background");
            back.Find("PackImage").gameObject.AddComponent<PackImageController>();
            back.Find("StartPackCountdown/Image").gameObject.AddComponent<PackStartController>();
            // Each of the three buy and open buttons gets its own ShopBuyPack.
            foreach (string b in new[] { "BuyPack", "OpenowPack", "OpenlockedPack" }) back.Find(b + "/Image").gameObject.AddComponent<ShopBuyPack>();
            return m;
        });
        Resources.Register("Modals/AchievementsModalSmall", () => {
            var m = Prefab("AchievementsModalSmall");
            // Both lists are set up the same way: a plain Viewport as the scrolled contents and an
            // empty RowHitBox under ModalHitboxes.
            foreach (string list in new[] { "AcievementScrollView", "ChallengeScrollView" })
            {
                ScrollContent(m, "BottomPanel/" + list, "Viewport");
                // The rows' hit-box template: a plain object, with no camera to keep its copies from being cleared.
                new GameObject("RowHitBox").transform.SetParent(m.transform.Find("BottomPanel/" + list + "/ModalHitboxes"), false);
            }
            m.transform.Find("BottomPanel/AcievementScrollView/ModalHitboxes/RowHitBox/GreenButton").gameObject.AddComponent<RemoteButtonAnimator>();
            m.transform.Find("ChallengeArea/ChallengeArenaImage").gameObject.AddComponent<ArenaImageController>().images = Sprites(10);
            return m;
        });
        // The CanvasGroup goes on the game canvas root, so it covers every screen under it.
        GameObject.Find("GameCanvas").AddComponent<CanvasGroup>();
        // Shown only when needed.
        foreach (string path in new[] { "GeneralCanvas/InfoBox", "GeneralCanvas/PopDownInvite", "GeneralCanvas/PopDownInviteSmall", "PersistantCanvas/BadConnectionImage" })
            Inactive(path);

        // GameManager first: its Update (the back button) runs before ModalController's.
        // The player card, and the line-up's card with the small progress bar.
        Func<string, string, GameObject> card = (name, bar) => {
            var progressBar = Prefab(bar);
            progressBar.transform.Find("CardTemplate-LevelOutterImage").gameObject.AddComponent<ProgressBarController>();
            var c = Prefab(name, typeof(PlayerCard));
            c.GetComponent<PlayerCard>().progressBarPrefab = progressBar;
            c.transform.Find("CardTemplate-Background").gameObject.AddComponent<CardImageController>().images = Sprites(5);
            // The card's back (the squad's stats side) and the toasts of an upgrade's manager points.
            foreach (string back in new[] { "CardTemplateAttributesGKSquadReverse", "CardTemplateAttributesOutfieldSquadReverse" }) c.transform.Find(back).gameObject.SetActive(false);
            foreach (string toast in new[] { "MPTextToast", "RewardsPanel/LevelTextToast" }) c.transform.Find(toast).gameObject.AddComponent<Toast>();
            return c;
        };
        // This one card object is reused in several places: in the buy-player modal (as a copy),
        // as GameManager.PlayerCard, in UpgradePlayer, in content template 12, in the tactic-card
        // factory and as the donation card.
        var playerCard = card("PlayerCard", "CardTemplateProgressBar");
        // The shop's offer of a transfer-list player's cards, with a copy of the card.
        Resources.Register("Modals/BuyPlayerModal", () => {
            var m = Prefab("BuyPlayerModal");
            // The copy is made inside the factory, so each built modal gets its own card named
            // "CardTemplate".
            UnityEngine.Object.Instantiate(playerCard, m.transform, false).name = "CardTemplate";
            return m;
        });
        // The index order matters. Index 0 is open, 1 counting down, 2 unlock and 3 locked, and
        // the packType values and GameManager's four slot fields below use these indices.
        var packSlots = new[] { Prefab("packSlotOpen", typeof(ShopBuyPack)), Prefab("packSlotCountDown", typeof(PackModalController)),
            Prefab("packSlotUnlock", typeof(PackModalController)), Prefab("packSlotLocked", typeof(PackModalController)) };
        foreach (GameObject slot in packSlots)
            slot.transform.Find("PackImage").gameObject.AddComponent<PackImageController>();
        // The pack modal's buttons for each slot: counting down (open now), locked (unlock early).
        packSlots[1].GetComponent<PackModalController>().packType = 2;
        packSlots[3].GetComponent<PackModalController>().packType = 3;
        var managerScreen = Prefab("ManagerLevelUpScreen", typeof(ManagerLevelUpScreen));
        var helpScreen = Prefab("HelpScreen", typeof(HelpController));
        // The support ticket's message field, typed into before the code reads it.
        helpScreen.transform.Find("SupportPanel/SupportInput");

        // GameManager and SocketClient outlive the scene: a reloaded menu has its own copies.
        var gameManager = new GameObject("GameManager");
        // The callback hands GameManager the game canvas, both cards, the four pack slots and the
        // level-up and help screens.
        Engine.Place<GameManager>(gameManager, gm => {
            gm.gameCanvas = GameObject.Find("GameCanvas");
            gm.PlayerCard = playerCard;
            gm.TacticPlayerCard = card("TacticPlayerCard", "CardTemplateProgressBarSmall");
            gm.packSlotOpen = packSlots[0];
            gm.packSlotCountDown = packSlots[1];
            gm.packSlotUnlock = packSlots[2];
            gm.packSlotLocked = packSlots[3];
            gm.managerLevelUpScreen = managerScreen;
            gm.helpScreenPrefab = helpScreen;
        });
        // The pack-opening screen carries an OpenPackController and a Button, and its pack image
        // gets a PackImageController.
        var packOpeningScreen = Prefab("PackOpeningScreen", typeof(OpenPackController), typeof(Button));
        packOpeningScreen.transform.Find("PackImage").gameObject.AddComponent<PackImageController>();
        // PackOpening, Tactics, UpgradePlayer and MenuSceneChanger all go onto the same
        // GameManager object.
        Engine.Place<PackOpening>(gameManager, p => p.packOpeningScreen = packOpeningScreen);
        Engine.Place<Tactics>(gameManager);
        Engine.Place<UpgradePlayer>(gameManager, c => c.playerCardObjectPrefab = playerCard);
        Engine.Place<MenuSceneChanger>(gameManager);

        Engine.Place<Translation>("Startup");
        Engine.Place<Settings>("Settings");
        Engine.Place<Clan>("Clan", c => c.clanHomeKits = Sprites(12));
        // SocketClient goes on its own new object rather than on an object already in the scene.
        Engine.Place<SocketClient>(new GameObject("SocketClient"));
        Engine.Place<PhotonMultiplayer>("Multiplayer");
        Engine.Place<MatchPrefabController>("PersistantCanvas/PrefabController");
        Engine.Place<PushNotifications>("NotificationManager");
        Engine.Place<KongregateManager>("PlatformManager");
        Engine.Place<MobileInput>("TouchInput");
        Engine.Place<ClanImageController>("MenuGlobals", c => c.clanBadges = Sprites(20));
        Engine.Place<KitImageController>("MenuGlobals");
        Engine.Place<ShareController>("MenuGlobals");
        // The drop-down is found first and hidden afterwards, because GameObject.Find cannot
        // return it once it is inactive.
        Engine.Place<PlayerDropDownController>("MenuGlobals", c => {
            c.dropDown = GameObject.Find(squad + "PlayerDropDown");
            c.dropDown.SetActive(false);
        });
        Engine.Place<CountryFlagImageController>("MenuGlobals");
        Engine.Place<PlayerAbilityImageController>("MenuGlobals");
        // There are 19 templates. Index 10 comes from "AchievementsRows" and every other index i
        // from "ModalContents" + i, so 12 is "ModalContents12". Templates 10, 12, 13, 17 and 18
        // are set up in this callback, and 0 to 5 later in SocialModals.
        Engine.Place<ModalContentsManager>("ModalCanvas/ModalContents", c => {
            c.contentTemplates = new GameObject[19];
            for (int i = 0; i < 19; i++) c.contentTemplates[i] = Prefab(i == 10 ? "AchievementsRows" : "ModalContents" + i);
            foreach (string toast in new[] { "CreditsTextToast", "LevelTextToast" }) c.contentTemplates[10].transform.Find("RowPanel/RewardsPanel/" + toast).gameObject.AddComponent<Toast>();
            // An achievement's tick, shown once it is claimed.
            c.contentTemplates[10].transform.Find("RowPanel/RewardsPanel/tick").gameObject.SetActive(false);
            c.contentTemplates[12].transform.Find("RowPanel/ArenaImageTemplate").gameObject.AddComponent<ArenaImageController>().images = Sprites(10);
            // Template 12's cards panel gets a copy of the player card, named "PlayerCard".
            UnityEngine.Object.Instantiate(playerCard, c.contentTemplates[12].transform.Find("UnlockedCardsPanel/CardsPanel"), false).name = "PlayerCard";
            c.contentTemplates[17].transform.Find("KitRow");
            c.contentTemplates[18].transform.Find("RowPanel/StarGold").gameObject.AddComponent<ChallengeImageController>().challengeImages = Sprites(12);
            c.contentTemplates[13].transform.Find("RowPanel/Text");
            foreach (string toast in new[] { "RewardsPanel/CreditsTextToast", "CreditsTextToast", "RewardsPanel/LevelTextToast", "MPTextToast" }) c.contentTemplates[18].transform.Find("RowPanel/" + toast).gameObject.AddComponent<Toast>();
        });
        // Place returns the component, and its gameObject is hidden at once, so each toast starts
        // invisible.
        Engine.Place<Toast>("GeneralCanvas/ToastText").gameObject.SetActive(false);
        Engine.Place<Toast>("ModalGeneralCanvas/ToastText").gameObject.SetActive(false);
        Engine.Place<Toast>("GeneralCanvas/TopToastPanel").gameObject.SetActive(false);
        Engine.Place<ToolTipController>("GeneralCanvas/ToolTip");
        Engine.Place<ModalToolTipController>("ModalGeneralCanvas/ModalToolTip");
        // The club chat's input, typed into before the code reads it when a message is sent.
        Engine.Place<FadeableLayer>("OverlayCanvas/ClubOverlay").transform.Find("Club-MessageBar/Club-MessageInput");
        Engine.Place<MainMenuNavBar>("OverlayCanvas/NavigationBarSlide");
        // The modals' backdrop goes under the controller's parent, OverlayCanvas.
        Engine.Place<ModalController>("OverlayCanvas/ModalController");
        // The modal prefabs that carry the project's components.
        Resources.Register("Modals/ArenasModal", () => {
            var m = Prefab("ArenasModal", typeof(ArenaModalSwiper));
            ScrollContent(m, "BottomPanel/ScrollView", "ArenasPanel");
            // The cards' hit-box template: a button, with no camera to keep it from being cleared.
            new GameObject("PlayerCard", typeof(Button)).transform.SetParent(m.transform.Find("BottomPanel/ScrollView/ArenasPanel/UnlockedCardsPanel/CardsPanel"), false);
            return m;
        });
        Resources.Register("Modals/ChooseKitModal", () => {
            var m = Prefab("ChooseKitModal");
            ScrollContent(m, "BottomPanel/ScrollView", "KitsPanel");
            foreach (string part in new[] { "ScrollView/KitsPanel/RowHitBox", "NoKitsShopText", "NoKitsShopButton", "KitsShopButton", "SelectedKits/SelectedKit1Text",
                "SelectedKits/SelectedKit2Text", "SelectedKits/SelectedKit3Text", "SelectedKits/SelectedKit1", "SelectedKits/SelectedKit2", "SelectedKits/SelectedKit3" })
                m.transform.Find("BottomPanel/" + part);
            return m;
        });
        Resources.Register("Modals/LanguageModal", () => {
            var m = Prefab("LanguageModal");
            ScrollContent(m, "BottomPanel/ScrollView", "LanguagePanel");
            m.transform.Find("BottomPanel/ScrollView/LanguagePanel/RowHitBox").gameObject.AddComponent<RemoteButtonAnimator>();
            return m;
        });
        // The prompt of a club with no data pack, whose parts the code finds by name.
        Resources.Register("Modals/DatapackChangeCanvas", () => {
            var m = Prefab("DatapackChangeCanvas");
            foreach (string part in new[] { "DatapackChangeModal", "LPackButton/Text", "LPackContinueButton", "DPDesc" }) m.transform.Find(part);
            return m;
        });
        // The data-pack list, with its row's template.
        Resources.Register("Modals/DatapackSelectModal3", () => {
            var m = Prefab("DatapackSelectModal3", typeof(DataPackSelectController));
            // The row template starts hidden.
            m.transform.Find("BottomPanel/ScrollView/DataPackPanel/DataPackRow").gameObject.SetActive(false);
            return m;
        });
        // The settings' reporter button, shown only for a test account.
        Resources.Register("Modals/SettingsModal", () => {
            var m = Prefab("SettingsModal");
            m.transform.Find("BottomPanel/ScrollView/SettingsPanel/ReporterButton").gameObject.SetActive(false);
            return m;
        });
        // The replay share's message field, typed into before the code reads it.
        Resources.Register("Modals/ShareFixtureModal", () => {
            var m = Prefab("ShareFixtureModal");
            m.transform.Find("BottomPanel/ShareFixtureMessage/Text");
            return m;
        });
        // The link-device modal's buttons, which the code finds by name.
        Resources.Register("Modals/LinkDeviceModal", () => {
            var m = Prefab("LinkDeviceModal");
            foreach (string button in new[] { "OldDevice", "NewDevice" }) m.transform.Find("DetailsPanel/" + button);
            return m;
        });
        // The camera that each scroll modal copies to draw its contents.
        Engine.Place<ModalCameraSettings>("ModalCamera").gameObject.AddComponent<Camera>();
        Engine.Place<Tournaments>("GameCanvas/ScreenScroller/ChallengeScreen/Tournaments");
        // ScreenController is placed on the scroller after Tournaments has been placed under it.
        Engine.Place<ScreenController>("GameCanvas/ScreenScroller");

        // The top bar prefab has five of its layer-2 parts found, and its level panel gets a
        // ManagerPointsController with an Image on the level fill.
        var topBar = Prefab("TopBar2");
        foreach (string part in new[] { "TopBarLevelButtonZone", "TopBarCashPanel", "TopBarCoinsPanel", "TopBarCashButtonImage", "TopBarCoinButtonImage" })
            topBar.transform.Find("TopBarLayer2/" + part);
        topBar.transform.Find("TopBarLevelPanel").gameObject.AddComponent<ManagerPointsController>();
        topBar.transform.Find("TopBarLevelPanel/TopBarLevelInner/TopBarLevelFill").gameObject.AddComponent<Image>();
        Engine.Place<MenuPrefabController>("SceneManager", c => {
            c.topBar = topBar;
            c.challengeTopPanel = Prefab("ChallengeTopPanel", typeof(FadeableLayer));
        });

        string main = "GameCanvas/ScreenScroller/MainScreen/";
        // The free and goal packs' timers and images, and the shop's packs, which the code finds by name.
        foreach (string part in new[] { "FreePack/FreePack-Timer-Digital", "FreePack/FreePack-Timer-Digital-seconds", "FreePack/FreePackImage1", "FreePack/FreePackImage2",
            "GoalPack/GoalPack-Timer-Digital", "GoalPack/GoalPack-Timer-Digital-seconds", "GoalPack/GoalPack-ProgressGrid", "GoalPack/GoalPack-NextIn",
            "GoalPack/GoalPack-ToOpenText", "GoalPack/GoalPack-Ball" })
            GameObject.Find(main + "MainContents/MainPacks/" + part);
        foreach (string part in new[] { "ShopHeading1Text", "CashBuySection/ShopCashHeading", "PlayerCardsSection/ShopHeadingPlayerCardPacks", "PlayerCardsSection/NewCardTimeTitle",
            "PlayerCardsSection/Tl-Timer-Digital", "PlayerCardsSection/Tl-Timer-Digital-Seconds", "CardPacksSection/ShopHeadingCardPacks", "CardPacksSection/Shop-PackOpeningInfo",
            "CoinsBuySection/ShopHeading-Credits", "KitBuySection/ShopHeading-Kits" })
            GameObject.Find(shop + part);
        // level is n + 4, so shop slots 1 to 3 get packLevel 5, 6 and 7, all with packType 1.
        for (int n = 1; n <= 3; n++) { int level = n + 4; Engine.Place<PackModalController>(shop + "CardPacksSection/Shop-PackSlot" + n, c => { c.packLevel = level; c.packType = 1; }); }
        Engine.Place<PackTextAnimator>(main + "MainContents/MainPacks");
        // The free pack is given packLevel 1 and the goal pack packLevel 2.
        Engine.Place<PackOnClick>(main + "MainContents/MainPacks/FreePack", c => c.packLevel = 1);
        Engine.Place<PackOnClick>(main + "MainContents/MainPacks/GoalPack", c => c.packLevel = 2);
        Engine.Place<MPButton>(main + "Panel/CareerButton");
        // Both watch buttons, on the main screen and at the bottom of the shop, get a
        // UnityRewardAds and a Toast on their CashTextToast child.
        foreach (string watch in new[] { main + "Vid-FacebookButtons/WatchButtonMainScreen", "GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CashBuySection/WatchButtonShopBottom" })
        {
            Engine.Place<UnityRewardAds>(watch);
            Engine.Place<Toast>(watch + "/CashTextToast");
        }
        Engine.Place<ArenaImageController>(main + "Panel/ArenaInfo/ArenaImageTemplate", c => c.images = Sprites(10));
        // The squad filter image gets five card images and three squad-order images.
        Engine.Place<CardImageController>(squad + "SquadHeading/ButtonFilter/Image", c => {
            c.images = Sprites(5);
            c.squadOrderImages = Sprites(3);
        });
        string coins = shop + "CoinsBuySection/";
        foreach (string bundle in new[] { "credits_fistful", "credits_wallet", "credits_stack", "credits_briefcase", "credits_vault", "credits_mountain" })
            GameObject.Find(coins + bundle);
        Engine.Place<Toast>(coins + "CreditsTextToast");
        Engine.Place<Toast>(coins + "CashTextToast");
        Engine.Place<Toast>(coins + "RewardsPanel/CreditsTextToast");
        string offer = shop + "ShopSpecialOffer/";
        foreach (string image in new[] { "CardPackItem/CardPackImage", "CoinItem/Image", "CashItem/Image" })
            Engine.Place<PackImageController>(offer + image, c => { c.coinImages = Sprites(6); c.cashImages = Sprites(3); });
        Engine.Place<CountdownTimer>(offer + "OfferTimer");
        var audio = GameObject.Find("AudioPlayer");
        // Two AudioSources are added to AudioPlayer before MatchAudioController is placed there.
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSource>();
        Engine.Place<MatchAudioController>("AudioPlayer");
        // SocialModals runs last, after the GameManager object and the ModalContentsManager it
        // reads have been placed.
        SocialModals(playerCard);

    }

    // The leaderboards, activity, club and profile modals: each scroll view's first child (the
    // modal camera's scroll area), the hitbox rows' RemoteButtonAnimator and the rows' templates.
    static void SocialModals(GameObject playerCard)
    {
        // The profile modal is its prefab's clone, which ShowPlayerProfileModal looks for by the prefab's name.
        Engine.NotInScene("PlayerProfileModal");
        // The array is the one filled in ModalContentsManager's callback earlier in Build, so that
        // callback must already have run. Indices 0 to 5 are used here.
        GameObject[] contents = GameObject.Find("ModalCanvas/ModalContents").GetComponent<ModalContentsManager>().contentTemplates;
        foreach (int i in new[] { 1, 2, 3, 4, 5 }) contents[i].transform.Find("RowPanel");
        contents[1].transform.Find("InviteRowPanel");
        // Template 0's arena image gets ten sprites, and its remove, demote and promote buttons
        // start hidden.
        contents[0].transform.Find("ArenaImage").gameObject.AddComponent<ArenaImageController>().images = Sprites(10);
        foreach (string button in new[] { "PlayerProfile-FriendRequestRemove", "PlayerProfile-DemoteBtn", "PlayerProfile-PromoteBtn" }) contents[0].transform.Find(button).gameObject.SetActive(false);
        Resources.Register("Modals/LeaderboardModal", () => {
            var m = Prefab("LeaderboardModal");
            ScrollContent(m, "BottomPanel/ScrollView", "Viewport");
            // The row template carries only a Button and starts inactive.
            Plain("RowHitBox", m.transform.Find("BottomPanel/ScrollView/ModalHitboxes"), typeof(Button)).SetActive(false);
            ScrollContent(m, "BottomPanel/FixturesScrollView", "FixturesPanel");
            foreach (string part in new[] { "TVArenaLevel", "TVButtonLeft", "TVButtonRight" }) m.transform.Find("ReplayButtonPanel/" + part);
            return m;
        });
        Resources.Register("Modals/ActivityModal", () => {
            var m = Prefab("ActivityModal");
            ScrollContent(m, "BottomPanel/FixturesScrollView", "FixturesPanel");
            ScrollContent(m, "BottomPanel/InfoScrollView", "InfoPanel");
            return m;
        });
        Resources.Register("Modals/FixtureRowPanelHitbox", () => {
            var m = Plain("FixtureRowPanelHitbox", null);
            foreach (string button in new[] { "FixtureWatchButton", "FixtureShareButton", "FixtureShareButtonDisabled" }) m.transform.Find(button).gameObject.AddComponent<RemoteButtonAnimator>();
            return m;
        });
        // Every row key gets its own factory.
        foreach (string row in new[] { "ClanInviteRowPanelHitbox", "friendRequestRowHitbox", "InfoRowTextPanelHitbox", "InfoRowTextUpdatePanelHitbox", "InfoRowVideoPanelHitbox", "loadMoreButtonHitboxHitbox" })
        {
            // name is declared inside the loop, so each factory keeps its own row name.
            string name = row;
            // Names starting "Info" or "load" get a Button and the rest do not. For example,
            // "InfoRowVideoPanelHitbox" gets one and "friendRequestRowHitbox" does not.
            Resources.Register("Modals/" + name, () => name.StartsWith("Info") || name.StartsWith("load") ? Plain(name, null, typeof(Button)) : Plain(name, null));
        }
        foreach (string picker in new[] { "ClanBadgeModal/BadgePanel", "ClanCountryModal/CountryPanel" })
        {
            // Splitting "ClanBadgeModal/BadgePanel" gives {"ClanBadgeModal", "BadgePanel"}: the
            // modal prefab's name and the name of its scroll view's plain contents.
            string[] names = picker.Split('/');
            Resources.Register("Modals/" + names[0], () => {
                var m = Prefab(names[0]);
                Plain(names[1], m.transform.Find("BottomPanel/ScrollView")).transform.Find("RowHitBox");
                return m;
            });
        }
        Resources.Register("Modals/ClanModal", () => {
            var m = Prefab("ClanModal");
            foreach (string list in new[] { "PlayersScrollView", "LeaguePackPanel/PlayersLeaguePackScrollView" })
            {
                ScrollContent(m, "BottomPanel/" + list, "Viewport");
                // Both lists' row templates carry a Button and a RemoteButtonAnimator.
                Plain("RowHitBox", m.transform.Find("BottomPanel/" + list + "/ModalHitboxes"), typeof(Button), typeof(RemoteButtonAnimator));
            }
            return m;
        });
        Resources.Register("Modals/PlayerProfileModal", () => {
            var m = Prefab("PlayerProfileModal");
            ScrollContent(m, "BottomPanel/ScrollView", "PlayerProfilePanel");
            Transform hitboxes = m.transform.Find("BottomPanel/ScrollView/PlayerProfilePanel");
            foreach (string button in new[] { "PlayerProfile-GameInviteButton", "PlayerProfile-ClanButton", "PlayerProfile-InviteBtn", "PlayerProfile-FriendRequestBtn",
                "PlayerProfile-FriendRemoveBtn", "PlayerProfile-DemoteBtn", "PlayerProfile-PromoteBtn", "SeasonPanel/InfoButton" })
                hitboxes.Find(button).gameObject.AddComponent<RemoteButtonAnimator>();
            // Shown only for a friend, or for a member of the viewer's club below the viewer.
            foreach (string button in new[] { "PlayerProfile-FriendRemoveBtn", "PlayerProfile-DemoteBtn", "PlayerProfile-PromoteBtn" }) hitboxes.Find(button).gameObject.SetActive(false);
            return m;
        });
        // This factory returns the same player card object every time, not a copy. The buy-player
        // modal, by contrast, instantiates a copy.
        Resources.Register("Modals/TacticCardTemplateOriginal", () => playerCard);
        // The object is found by name and given the shared player card as its donation card.
        GameObject.Find("GameManager").GetComponent<GameManager>().DonationCardOringal = playerCard;
        Resources.Register("Modals/PlayerDonationModal", () => {
            var m = Prefab("PlayerDonationModal");
            // The request list is a plain object under the scroll view, and its row template holds
            // only a Button and starts inactive.
            Transform list = Plain("RequestSquadList", m.transform.Find("BottomPanel/ScrollView")).transform;
            Plain("RowHitBox", list, typeof(Button)).SetActive(false);
            foreach (string rules in new[] { "RequestRules-Title", "RequestRules-Info" }) m.transform.Find("BottomPanel/" + rules);
            return m;
        });
    }
}
