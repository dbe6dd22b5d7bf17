// The "Match" scene: the objects that carry the match's components, where the code finds them,
// and the prefabs it instantiates. PhotonMultiplayer loads it once GameManager.startMatch has
// built the fixture; SeController ("PitchHolder") then plays the match. Everything else the code
// names is the stand-in's blank.
using UnityEngine;
using UnityEngine.UI;
using static SceneAssets;

public static class MatchScene
{
    public const string Name = "Match";

    /// <summary>The shooting view stands apart from the pitch, so that no ray of one meets the other.</summary>
    const float SHOOTING_VIEW_Z = 500f;

    // The end-of-match screen: the panels that slide in, the won pack's image and the stats' slots.
    static GameObject EndMatchScreen()
    {
        // The end screen comes from the "MatchEndScreen" prefab, and every Find below is a path
        // relative to its root. If a path is absent, Find returns null and the chained .gameObject
        // throws, which stops the rest of Build.
        var screen = Prefab("MatchEndScreen");
        // PanelSlideAnimator goes on both the reward panel and the continue button, so both
        // animate the same way.
        screen.transform.Find("RewardPanel").gameObject.AddComponent<PanelSlideAnimator>();
        screen.transform.Find("RewardPanel/PackWon/PackImage").gameObject.AddComponent<PackImageController>();
        screen.transform.Find("BottomPanel/ContinueButton").gameObject.AddComponent<PanelSlideAnimator>();
        // The video's button, and the toast of its reward at the continue button.
        screen.transform.Find("VideoAdPanel/AdsButtonEndMatch").gameObject.AddComponent<UnityRewardAds>();
        screen.transform.Find("BottomPanel/ContinueButton/CashTextToast").gameObject.AddComponent<Toast>();
        // The video panel is hidden here, after its button has been given UnityRewardAds.
        screen.transform.Find("VideoAdPanel").gameObject.SetActive(false);
        for (int i = 1; i <= 4; i++) screen.transform.Find("StatsPanel/MatchStats" + i);
        return screen;
    }

    /// <summary>
    /// GameManager.instance is read without a check, so a GameManager instance must already exist
    /// when Build runs. Most steps find scene objects by path, which GameObject.Find resolves only
    /// for active objects, and they chain a call on the result. A path that is missing or inactive
    /// therefore throws. Placements that other scripts read come before them, and SeController is
    /// placed last.
    /// </summary>
    public static void Build()
    {
        // GameManager, kept from the menu, draws the end screens over "MatchCanvas" from these.
        GameManager.instance.endMatchScreen = EndMatchScreen();
        // The tutorial end screen's three stars start hidden, so none shows before a result is
        // known.
        GameManager.instance.endTutorialStageScreen = Prefab("TutorialStageEndScreen");
        foreach (string star in new[] { "TutStar1", "TutStar2", "TutStar3" })
            GameManager.instance.endTutorialStageScreen.transform.Find(star).gameObject.SetActive(false);

        // The Multiplayer object is given PhotonMultiplayer before its TempInitScreen child is
        // hidden. GameObject.Find would no longer return that child once it was inactive.
        Engine.Place<PhotonMultiplayer>("Multiplayer");
        GameObject.Find("Multiplayer/TempInitScreen").SetActive(false);
        // The menu's loading cover, which a match started before it was hidden leaves behind.
        Engine.NotInScene("InitScreen");
        Engine.Place<PlayerAbilityImageController>("MenuGlobals");
        Engine.Place<PitchEffects>("EffectsController");

        // The details prefab carries PlayerDetailsCircleController. Its four text parts each get a
        // Text, and its fitness part gets an Image.
        var details = Prefab("PlayerDetails", typeof(PlayerDetailsCircleController));
        foreach (string part in new[] { "PlayerName", "PlayerLevel", "PlayerAbility", "AbilityToast" })
            details.transform.Find(part).gameObject.AddComponent<Text>();
        // fillAmount runs from 0 to 1, so 1 starts the fitness bar full.
        details.transform.Find("PlayerFitness").gameObject.AddComponent<Image>().fillAmount = 1f;
        var marker = Prefab("PlayerMarker");
        marker.transform.Find("PlayerButton").gameObject.AddComponent<PlayerPitchButton>();
        // The renderer is disabled, so the selected-action sprite is not drawn until something
        // enables it.
        marker.transform.Find("SelectedAction").gameObject.AddComponent<SpriteRenderer>().enabled = false;
        // The two prefabs built above are handed to MatchPrefabController in its configuration
        // callback.
        Engine.Place<MatchPrefabController>("PersistantCanvas/PrefabController", c => {
            c.PlayerDetails = details;
            c.PlayerMarker = marker;
        });
        Engine.Place<PlayerModelGenerator>("PlayerGenerator", FillAssets);

        // The pitch seen from above: screen up is along the pitch toward +x.
        var pitchCamera = GameObject.Find("PitchCamera");
        // The camera sits 100 units above the origin. LookRotation points it straight down (-y)
        // with +x as its up vector, which makes screen up follow the pitch toward +x.
        pitchCamera.transform.position = new Vector3(0f, 100f, 0f);
        pitchCamera.transform.rotation = Quaternion.LookRotation(new Vector3(0f, -1f, 0f), Vector3.right);
        var camera = pitchCamera.AddComponent<Camera>();
        camera.orthographic = true;
        // orthographicSize is half the view's height in world units, so 70 shows 140 units of the
        // pitch from the bottom of the screen to the top.
        camera.orthographicSize = 70f;

        // The shooting view: its camera behind the ball, looking at the goal line (4.28 up).
        var shootingCamera = GameObject.Find("ShootingView/ShootingCamera");
        // At z = 499 the camera is one unit behind the ball (z = 500) and two in front of the goal
        // line (z = 501), all far from the pitch at z near 0.
        shootingCamera.transform.position = new Vector3(0f, 4.4f, SHOOTING_VIEW_Z - 1f);
        shootingCamera.AddComponent<Camera>();
        var ball = GameObject.Find("ShootingView/BallPrefab");
        ball.transform.position = new Vector3(0f, 4.1f, SHOOTING_VIEW_Z);
        // The 0.12 cube centred at y 4.1 gives the ball a hit area from y 4.04 to 4.16.
        ball.AddComponent<BoxCollider>().size = new Vector3(0.12f, 0.12f, 0.12f);
        var goalLine = GameObject.Find("ShootingView/GoalLine");
        goalLine.transform.position = new Vector3(0f, 4.51f, SHOOTING_VIEW_Z + 1f);
        // The box is 0.46 high and centred at y 4.51, so it spans y 4.28 to 4.74 and 0.3 either
        // side of x = 0.
        goalLine.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.46f, 0.02f);
        GameObject.Find("ShootingView/BallSwipe/SwipeAimer");
        GameObject.Find("ShotCircleCalculator/InnerTarget");
        // The LineRenderer goes onto BallSwipe before MatchBallSwipe is placed on that same
        // object.
        GameObject.Find("ShootingView/BallSwipe").AddComponent<LineRenderer>();
        Engine.Place<MatchBallSwipe>("ShootingView/BallSwipe");

        // The prefix ends in a slash, and every canvas path below is appended to it.
        string canvas = "MatchCanvas/";
        // Time gets a CanvasGroup here and a Text in the loop that follows, so it ends up with
        // both.
        GameObject.Find(canvas + "MatchHeader/TimePanel/Time").AddComponent<CanvasGroup>();
        foreach (string text in new[] { "HomeName", "HomeScore", "AwayScore", "AwayName", "TimePanel/Time" })
            GameObject.Find(canvas + "MatchHeader/" + text).AddComponent<Text>();
        GameObject.Find(canvas + "KeeperReflexes").AddComponent<Text>();
        Engine.Place<MatchPenaltiesBars>(canvas + "PenaltiesHeader");
        foreach (string arrow in new[] { "PlayerArrow", "AbilityArrow", "ChallengeArrow", "TacklePointer", "FitnessArrow", "GKCommitArrow" })
            GameObject.Find(canvas + "TutorialArrows/" + arrow);
        foreach (string text in new[] { "TutorialPromptText", "TutorialPromptSubText" })
            GameObject.Find(canvas + "HomeMatchSlots/TutorialPrompt/" + text).AddComponent<Text>();

        string shootUI = canvas + "3DShootUI/";
        foreach (string part in new[] { "Arrow", "PowerEffect", "AccurateEffect" })
            GameObject.Find(shootUI + "Swingometer/" + part);
        Engine.Place<SwingometerController>(shootUI + "Swingometer");
        GameObject.Find(shootUI + "KeeperSwingometer/Arrow").AddComponent<SpriteRenderer>();
        Engine.Place<OppositionSwingometer>(shootUI + "KeeperSwingometer");
        GameObject.Find(shootUI + "ShotPowerBar/Fill").AddComponent<Image>();
        GameObject.Find(shootUI + "ShotPowerBar/PowerText").AddComponent<Text>();
        Engine.Place<ShotPowerBar>(shootUI + "ShotPowerBar");
        GameObject.Find(shootUI + "ShootButton").AddComponent<Button>();
        // The swipe prompt's default text is set here. The hand hint that goes with it starts
        // hidden.
        GameObject.Find(shootUI + "ShootText").AddComponent<Text>().text = "Swipe from the ball to shoot";
        GameObject.Find(shootUI + "ShootButtonHand");
        GameObject.Find(shootUI + "ShootSwipeHand").SetActive(false);
        GameObject.Find(canvas + "GKSwipeHand").SetActive(false);
        GameObject.Find(canvas + "GKText").AddComponent<Text>().text = "Swipe from your keeper to dive";
        GameObject.Find(canvas + "TackleUI/SlideTackleButton").AddComponent<Button>();
        GameObject.Find(canvas + "TackleUI/TackleBar/Fill").AddComponent<Image>();
        GameObject.Find(canvas + "TacticsButton").AddComponent<Button>();
        GameObject.Find(canvas + "SubsPanel");

        // The ability bar: its background, then the four buttons.
        string buttons = canvas + "AbilityButtons/";
        GameObject.Find(buttons + "Background");
        // The loop builds AbilityButton0 to AbilityButton3, and each one gets two Texts, two
        // Buttons and a MatchAbilityButton.
        for (int i = 0; i < 4; i++)
        {
            string button = buttons + "AbilityButton" + i;
            foreach (string part in new[] { "AbilityIcon", "SelectedHighlight", "3DCollider", "KeyboardButtonImage" })
                GameObject.Find(button + "/" + part);
            GameObject.Find(button + "/AbilityText").AddComponent<Text>();
            GameObject.Find(button + "/AbilityUses").AddComponent<Text>();
            GameObject.Find(button).AddComponent<Button>();
            // The 3D collider child gets its own Button, separate from the Button on the parent.
            GameObject.Find(button + "/3DCollider").AddComponent<Button>();
            // In C# a for loop's variable is shared by all iterations. If the callback ran after
            // the loop, capturing i would give every button 4. The copy gives each button its own
            // id, 0 to 3.
            int id = i;
            Engine.Place<MatchAbilityButton>(button, b => b.buttonID = id);
        }
        // The controller is placed on the parent once all four buttons carry their components.
        Engine.Place<AbilityButtonController>(canvas + "AbilityButtons");

        // The power cards: one ability, or two.
        var card = Prefab("PowerCard", typeof(CanvasGroup), typeof(AbilityObjectTimer));
        var cardTwo = Prefab("PowerCardTwo", typeof(CanvasGroup), typeof(AbilityObjectTimer));
        foreach (GameObject c in new[] { card, cardTwo })
        {
            c.transform.Find("BackgroundPanel/NamePanel/NameText").gameObject.AddComponent<Text>();
            c.transform.Find("BackgroundPanel/LevelPanel/LevelText").gameObject.AddComponent<Text>();
            for (int i = 1; i <= 2; i++) c.transform.Find("CooldownGreyTimer" + i).gameObject.SetActive(false);
        }
        // MatchCardCycler gets both card prefabs, the one-ability card and the two-ability card.
        Engine.Place<MatchCardCycler>(canvas + "PowerCards", c => {
            c.powerCardPrefab = card;
            c.powerCardPrefabTwo = cardTwo;
        });

        GameObject.Find("PitchHolder/Ball");
        Engine.Place<TutorialPointer>("TutorialPitchPointer");
        GameObject.Find("TutorialPitchPointer/TargetLocation/ClickHit").AddComponent<SpriteRenderer>();
        GameObject.Find("TutorialPitchPointer/TargetLocation/Origin/HandPointer").AddComponent<SpriteRenderer>();
        GameObject.Find("TutorialTargetZone");
        // PitchActionsHandler and TutorialUI both sit on the MatchActions object.
        Engine.Place<PitchActionsHandler>("MatchActions");
        Engine.Place<TutorialUI>("MatchActions");
        Engine.Place<PitchInputHandler>("PitchInput");
        // SeController is placed last, after every component above is in place.
        Engine.Place<SeController>("PitchHolder");
    }
}
