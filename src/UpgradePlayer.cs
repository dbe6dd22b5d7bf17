using BRITEVEX.Player;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.Player.PlayerFunctions;
using BRITEVEX.Player.PlayerAttributeFunctions;

public class UpgradePlayer : MonoBehaviour
{
    //Phase enum used for tracking current progress of the sequence
    private enum UpgradePhase
    {
        INITIAL_SETUP,
        GET_DATA,
        PLAYER_ANIMATION,
        ATTRIBUTE_INCREASE,
        ATTRIBUTE_FINAL,
        ABILITIES_INCREASE,
        ABILITIES_FINAL,
        FINISHED
    }
    private UpgradePhase currentPhase;
    private UpgradePhase nextPhase;
    private bool currentPhaseFinished;
    private bool increasingPlayerAttrs;
    private bool loadingSpinnerShown;
    private bool playerDoneAnimating;
    private bool abilitiesDoneShowing;

    //Scene objects
    private Animator sceneAnimator;
    private Material podiumWhite;
    private Material podiumGlow;
    private Material podiumBase;
    private Transform currentCardAnchor;
    private Transform playerAnchor;
    private Transform podiumModel;
    private Transform summaryCanvas;
    private GameObject currentPlayerGenerated;
    private GameObject loadingSpinner;
    private GameObject playerCardObject;
    private GameManager gameManager;
    private ParticleSystem newCardBurst;
    private ParticleSystem levelTextSparkles;
    private MenuSceneChanger sceneChanger;

    private PlayerData upgradingPlayer;

    //Used to create instances of the player used for the animation
    private PlayerModelGenerator playerGen;

    //Prefabs for new instances of objects in the level up scene
    public GameObject playerCardObjectPrefab;

    //Card Sprites
    public Sprite[] cardBackImages;

    //Attribute section of the summary scene
    private Transform databoxes;
    private Transform[] attributeBars;
    private UpgradeAttributeRow[] attributeRows;

    //Animator for handling the extra animations on the player
    private Animator playerAnimator;

    //Ability section of the deatils scene
    private Transform[] abilityBoxes;
    private Transform[] abilityInfoBoxes;
    private Transform playerAbilityStat;

    //Tweening booleans
    private bool[] attributesUpdated;
    private bool[] abilitiesUpdated;
    private float attributesWaitTime;
    private float abilitiesWaitTime;

    // Use this for initialization
    void Start()
    {
        gameManager = GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        //Check if the main update loop is waiting for a response from the server
        if (currentPhase == UpgradePhase.GET_DATA)
        {
            if (!gameManager.playerUpgradeRequestWaiting)
            {
                //GameManager has returned the data requested from the server (player details)
                if (gameManager.gameData.success == 0)
                {
                    Util.DebugLog("ajax requestfor player upgrade returned with false data");
                    ReturnToMainMenu();
                }
                else
                {
                    RequestUpgradePlayerStep();
                }

            }
            else
            {
                //The webrequest has been made and the main update loop is just waiting for a response from the server
                //Spinner not shown yet, start showing the spinner
                if (!loadingSpinnerShown)
                {
                    loadingSpinner.SetActive(true);
                    loadingSpinnerShown = true;
                }

            }
        }
    }

    public void ReturnToMainMenu()
    {
        // Turns swiping back on, since it was disabled for the upgrade sequence.
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);
        sceneChanger.ChangeToMenuScene(MenuSceneChanger.SceneSource.UPGRADE_SCENE);
        // Setting FINISHED stops Update from polling the request flag again.
        currentPhase = UpgradePhase.FINISHED;

        // Reports player id 0 when no player was set for this upgrade.
        if (upgradingPlayer != null)
        {
            GameManager.instance.ReturnFromPlayerUpgrade(upgradingPlayer.playerDataID);
        }
        else
        {
            GameManager.instance.ReturnFromPlayerUpgrade(0);
        }
    }

    public void SetupObjectLinks()
    {
        //Anchors for the player card and player
        GameObject animPieces = GameObject.Find("AnimatedPieces");
        Transform podiumObj = GameObject.Find("Podium").transform;
        sceneAnimator = animPieces.GetComponent<Animator>();
        currentCardAnchor = GameObject.Find("CurrentCardAnchor").transform.GetChild(0);
        playerAnchor = podiumObj.Find("PlayerAnchor");
        podiumModel = podiumObj.Find("PodiumBase");

        //Attribute section (second half of screen for main scene)
        summaryCanvas = animPieces.transform.Find("SummaryCanvas");
        newCardBurst = GameObject.Find("CurrentCardAnchor").transform.Find("NewCardBurst").GetComponent<ParticleSystem>();
        levelTextSparkles = GameObject.Find("CurrentCardAnchor").transform.Find("LevelTextSparkles").GetComponent<ParticleSystem>();

        playerGen = GameObject.Find("PlayerGenerator").GetComponent<PlayerModelGenerator>();
        sceneChanger = this.transform.GetComponent<MenuSceneChanger>();

        //Boxes and their components
        var attCount = 6;
        var abilityCount = 2;
        databoxes = GameObject.Find("Databoxes").transform;
        loadingSpinner = databoxes.Find("LoadingSpinner").gameObject;

        //Attribues
        Transform attributeContent = databoxes.Find("Attributes/Contents");
        attributeBars = new Transform[attCount];
        attributeRows = new UpgradeAttributeRow[attCount];

        for (int i = 0; i < attCount; i++)
        {
            attributeBars[i] = attributeContent.Find("AttributeRow" + i);
            attributeRows[i] = attributeBars[i].GetComponent<UpgradeAttributeRow>();
        }
        attributesUpdated = new bool[attCount];

        //Abilities, Objectives then match boxes
        Transform abilityContent = databoxes.transform.Find("Abilities");
        abilityBoxes = new Transform[abilityCount];

        for (int i = 0; i < abilityCount; i++)
        {
            abilityBoxes[i] = abilityContent.Find("AbilityBox" + i);
        }
        abilitiesUpdated = new bool[abilityCount];
    }

    //Called from outside to initialise the sequence with the player details
    public void DrawPlayerUpgradeScreen(PlayerData playerData)
    {
        //Important highlighting for the tutorial needs to be turned off at the start of an upgrade

        if (gameManager.tutorialMode) {
            gameManager.tutorialHandSquad = false;
            gameManager.tutorialHandPlayer = false;
            gameManager.tutorialHandPlayerPopup = false;
            gameManager.tutorialMode = false;

            //Disable the tutorial hand graphics
            GameObject mainScreen = GameObject.Find("MainScreen");
            GameObject squadScreen = GameObject.Find("SquadScreen");

            if (mainScreen != null && squadScreen != null) {
                mainScreen.transform.Find("TutorialHand-Pack").gameObject.SetActive(false);
                mainScreen.transform.Find("TutorialHand-Squad").gameObject.SetActive(false);
                squadScreen.transform.Find("ScrollView").Find("Viewport").Find("Content").Find("Parent-TutorialHand-Player").Find("TutorialHand-Player").gameObject.SetActive(false);

                mainScreen.transform.Find("Panel").Find("CareerButton").gameObject.SetActive(true);

                squadScreen.transform.Find("TutorialHand-PlayMatch-Menu").gameObject.SetActive(true);
                mainScreen.transform.Find("TutorialHand-PlayMatch").gameObject.SetActive(true);
            }
        }
           

        currentPhaseFinished = false;

        //Make a clone of the data to use for the post AJAX player upgraded screen
        upgradingPlayer = (PlayerData)playerData.Clone();

        //Init swipe section to listen for events
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);

        //Make sure the scene changer is available
        if (sceneChanger == null)
        {
            sceneChanger = this.transform.GetComponent<MenuSceneChanger>();
        }

        //Disable the event system in the scene behind the background so the summary screen can use its own event system to get clicks
        sceneChanger.DisableMenuEventSystem();

        //Change to the scene and run the animation to zoom in and back out
        sceneChanger.ChangeToUpgradeScreen();

        //Get the playerData from the played detail tab first, phase change at end
        gameManager.MakePlayerUpgradeRequest(playerData);
    }

    /// <summary>
    /// Links must be set up before the podium materials, because SetupPodiumMaterials reads
    /// podiumModel found in SetupObjectLinks.
    /// </summary>
    public void UpgradeSceneLoaded()
    {
        SetupObjectLinks();

        SetupPodiumMaterials();

        //Reset the phase to setup and run the animations
        UpgradePhaseComplete();
        currentPhase = UpgradePhase.INITIAL_SETUP;
        nextPhase = UpgradePhase.INITIAL_SETUP;
        PerformUpgradeStep();

        sceneAnimator.SetTrigger("SceneLoaded");
    }

    /// <summary>
    /// Drives the phase machine. If the current phase is marked finished, it runs the case for
    /// nextPhase, then moves currentPhase to it and queues the following phase. Otherwise the call
    /// is a skip request for the running animation. Taps and animation or coroutine callbacks all
    /// enter through here.
    /// </summary>
    public void PerformUpgradeStep()
    {
        // FINISHED leaves this at INITIAL_SETUP; by then the scene has returned to the menu.
        UpgradePhase commonNextPhase = UpgradePhase.INITIAL_SETUP;

        //Check if current phase has finished
        if (currentPhaseFinished)
        {
            currentPhaseFinished = false;

            //Current phase finished, start the next phase that has been declared
            switch (nextPhase)
            {
                case UpgradePhase.INITIAL_SETUP:
                    playerCardObject = GenerateCard();
                    GeneratePodiumPlayer();
                    SetupInitialProgressBar();
                    ChangePodiumColour(SelectCardPodiumColour());
                    // Setup completes at once, so the next call moves straight into GET_DATA.
                    UpgradePhaseComplete();
                    commonNextPhase = UpgradePhase.GET_DATA;
                    break;
                // The GET_DATA case leaves currentPhaseFinished false. Update stays in control
                // until the server flag clears, then calls RequestUpgradePlayerStep.
                case UpgradePhase.GET_DATA:
                    //This phase is finished by Update once the web response has returned
                    commonNextPhase = UpgradePhase.PLAYER_ANIMATION;
                    break;
                case UpgradePhase.PLAYER_ANIMATION:
                    if (loadingSpinnerShown)
                    {
                        loadingSpinner.SetActive(false);
                        loadingSpinnerShown = false;
                    }
                    playerDoneAnimating = false;
                    // This phase ends through the DoneAnimatingPlayer animation event, not through
                    // a timer.
                    sceneAnimator.SetTrigger("AnimateUpgrade");
                    commonNextPhase = UpgradePhase.ATTRIBUTE_INCREASE;
                    break;
                case UpgradePhase.ATTRIBUTE_INCREASE:
                    SetupAttributeBars();
                    // The phase is marked finished while the bars are still tweening. A call
                    // before the coroutine fires therefore goes to ATTRIBUTE_FINAL, which snaps
                    // every row to its end value.
                    UpgradePhaseComplete();
                    UpdateCardLevel();
                    HideChargeParticles();
                    sceneAnimator.SetTrigger("ShowAttributes");
                    commonNextPhase = UpgradePhase.ATTRIBUTE_FINAL;
                    break;
                case UpgradePhase.ATTRIBUTE_FINAL:
                    UpgradePhaseComplete();
                    SkipAllAttributes();
                    commonNextPhase = UpgradePhase.ABILITIES_INCREASE;
                    break;
                case UpgradePhase.ABILITIES_INCREASE:
                    // This phase stays unfinished until DoneAnimatingAbilities runs. Until then,
                    // calls only send the enter-skip flag to the animator.
                    sceneAnimator.SetTrigger("ShowAbilities");
                    SetupAbilitiesBoxes();
                    abilitiesDoneShowing = false;
                    commonNextPhase = UpgradePhase.ABILITIES_FINAL;
                    break;
                case UpgradePhase.ABILITIES_FINAL:
                    UpgradePhaseComplete();
                    SkipAllAbilities();
                    commonNextPhase = UpgradePhase.FINISHED;
                    break;
                case UpgradePhase.FINISHED:
                    ReturnToMainMenu();
                    break;
                default:
                    commonNextPhase = UpgradePhase.FINISHED;
                    break;
            }

            // Both updates happen after the switch, so the case bodies still see the old
            // currentPhase.
            currentPhase = nextPhase;
            nextPhase = commonNextPhase;
        }
        else
        {
            //SKIP MODE for the current running animation
            if (currentPhase == UpgradePhase.PLAYER_ANIMATION || currentPhase == UpgradePhase.ATTRIBUTE_INCREASE)
            {
                if (!playerDoneAnimating)
                {
                    sceneAnimator.SetBool("SkipUpgrade", true);
                    playerAnimator.SetTrigger("Skip");
                }
            }
            else if (currentPhase == UpgradePhase.ABILITIES_INCREASE)
            {
                if (!abilitiesDoneShowing)
                {
                    sceneAnimator.SetBool("SkipAbilitiesEnter", true);
                }
            }
        }

    }

    //Builds the player model on the podium in the selected club kit
    private void GeneratePodiumPlayer()
    {
        int kitId = 1;
        if (upgradingPlayer.positionID == 1)
        {
            kitId = 0;
        }
        else
        {
            kitId = this.gameManager.gameData.selectedClubKits[0];
            if (kitId == 0)
            {
                //Fallback kit as no club kit is selected
                kitId = 1001;
            }
        }

        GameObject genPlayer = playerGen.GeneratePlayer(upgradingPlayer, kitId);
        genPlayer.transform.SetParent(playerAnchor, false);
        Animator animator = genPlayer.transform.GetChild(0).GetComponent<Animator>();
        animator.applyRootMotion = true;
        // The podium model is driven by its own controller loaded from Resources. Root motion is
        // on, so its clips can move it away from the anchor.
        animator.runtimeAnimatorController = Resources.Load("UpgradePlayerController") as RuntimeAnimatorController;

        playerAnimator = animator;
        currentPlayerGenerated = genPlayer;
    }

    //Generate the card artwork for the upgrading player
    private GameObject GenerateCard()
    {
        GameObject card = null;
        card = Object.Instantiate(playerCardObjectPrefab, currentCardAnchor, false);

        RectTransform cardRect = card.transform.GetComponent<RectTransform>();
        card.GetComponent<PlayerCard>().PlayerData = upgradingPlayer;
        card.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.PackPlayer, false);
        SetCardBackAppearance(upgradingPlayer, card);

        return card;
    }
   
    /// <summary>
    /// The card type from rating and retired status picks the shadow images and the glow overlay.
    /// The same card type also picks the podium colours in SelectCardPodiumColour.
    /// </summary>
    private void SetCardBackAppearance(PlayerData data, GameObject card)
    {
        int cardType = PlayerFunctions.GetPlayerCardType(data.rating, data.retired);

        Transform cardBack = card.transform.Find("CardTemplate-Background");

        SpriteRenderer[] spriteRendererList = cardBack.Find("Shadows").GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spriteRendererList.Length; i++)
        {
            spriteRendererList[i].GetComponent<CardImageController>().LoadCardTypeImage(cardType);
        }

        GameObject.Find("CurrentCardAnchor").transform.Find("CardGlowOverlay").GetComponent<CardImageController>().LoadCardTypeImage(cardType);

    }
   
    private void SetupInitialProgressBar()
    {
        //Starting bar
        Transform progressContainer = GameObject.Find("CardDataBox").transform.GetChild(0).Find("ProgressBarAnchor");
        Transform progressParent = progressContainer.GetChild(0).transform;
        Transform progressBar = progressParent.Find("CardTemplate-LevelProgress");

        // The bar starts at the player's current level and rating, before any level-up.
        int subLevels = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetLevelProgressTarget(upgradingPlayer.level, upgradingPlayer.rating);

        progressParent.Find("CardTemplate-LevelOutterImage").GetComponent<ProgressBarController>().fillProgressBar(upgradingPlayer.level, upgradingPlayer.rating, subLevels, "N", false);
    }
   
    //Called from PlayerAnimations as an animation event to kick off the progress bar increasing
    public void StartProgressBarDecrease()
    {
        //Work out podium and card progress bar
        Transform progressContainer = GameObject.Find("CardDataBox").transform.GetChild(0).Find("ProgressBarAnchor");
        Transform progressParent = progressContainer.GetChild(0).transform;
        Transform progressBar = progressParent.Find("CardTemplate-LevelOutterImage");
        ProgressBarController decreaseScript = progressBar.GetComponent<ProgressBarController>();

        int subLevels = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetLevelProgressTarget(upgradingPlayer.level, upgradingPlayer.rating);
        decreaseScript.startProgressBarTransition(subLevels, 0, subLevels, 2f, true);

        //Also handles change the colour of the podium as well, messy code

        Transform podiumObj = GameObject.Find("Podium").transform;
        string colourHex = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetPlayerCardColour(upgradingPlayer.rating, upgradingPlayer.retired);
        Color particleColour = Util.HexToColour(colourHex);

        //Change particle emitter colours
        ParticleSystem[] fillingParticleObjs = podiumObj.Find("ChargeEffect").GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < fillingParticleObjs.Length; i++)
        {
            fillingParticleObjs[i].startColor = particleColour;
        }
        podiumObj.Find("BurstEffect").GetComponent<ParticleSystem>().startColor = particleColour;
               
        podiumObj.Find("UpgradeGlow").GetComponent<SpriteRenderer>().color = particleColour;
        podiumObj.Find("UpgradeSunburst").GetComponent<SpriteRenderer>().color = particleColour;


        podiumObj.Find("ChargeEffect").GetComponent<ParticleSystem>().Play();
        
        //Change the progress bar over as well
        playerCardObject.transform.Find("CardTemplate-ProgressBar").GetChild(0).GetChild(0).GetComponent<ProgressBarController>().startProgressBarTransition(subLevels, 0, subLevels, 2f, true);
    }

    private void HideChargeParticles()
    {
        Transform podiumObj = GameObject.Find("Podium").transform;
        podiumObj.Find("ChargeEffect").GetComponent<ParticleSystem>().Stop();
    }

    //Called from PlayerAnimations as an animation event
    public void PlayParticleBursts()
    {
        Transform podiumObj = GameObject.Find("Podium").transform;
        podiumObj.Find("BurstEffect").GetComponent<ParticleSystem>().Play();

        //Set the particle colour for new cards
        string colourHex = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetPlayerCardColour(upgradingPlayer.rating, upgradingPlayer.retired);
        newCardBurst.startColor = Util.HexToColour(colourHex);
        newCardBurst.Play();
    }

    //Marks the current phase as done so it can progress to the next
    public void UpgradePhaseComplete()
    {
        currentPhaseFinished = true;
    }

    /// <summary>
    /// Marks the phase finished and advances in the same call. Coroutines and events use it when
    /// the current phase has no tap to wait for.
    /// </summary>
    public void RequestUpgradePlayerStep()
    {
        currentPhaseFinished = true;
        PerformUpgradeStep();
    }

    //Update the card over to the next level
    private void UpdateCardLevel()
    {
        string levelText = Translation.GetText("card-level-num");
        // {1} is replaced with the level after the upgrade. For example, a level 4 player shows 5.
        levelText = levelText.Replace("{1}", (upgradingPlayer.level + 1).ToString());
        if (playerCardObject.transform.Find("CardTemplate-Level").GetComponent<Text>() != null)
        {
            playerCardObject.transform.Find("CardTemplate-Level").GetComponent<Text>().text = levelText;
        }

        //Reset bounce
        playerCardObject.transform.Find("CardTemplate-Level").GetComponent<Animator>().enabled = true;
        playerCardObject.transform.Find("CardTemplate-Level").GetComponent<Animator>().SetFloat("Bounce", 1f);

        levelTextSparkles.Play();
    }

    //Used in the initial setup to instantiate the podium
    private void SetupPodiumMaterials()
    {
        podiumWhite = new Material(podiumModel.GetComponent<MeshRenderer>().materials[0]);
        podiumGlow = new Material(podiumModel.GetComponent<MeshRenderer>().materials[1]);
        podiumBase = new Material(podiumModel.GetComponent<MeshRenderer>().materials[2]);
        podiumModel.GetComponent<MeshRenderer>().materials = new Material[] { podiumWhite, podiumGlow, podiumBase };
    }

    /// <summary>
    /// Only the second colour is applied, to the base material.
    /// </summary>
    private void ChangePodiumColour(Color[] colours)
    {
        podiumBase.color = colours[1];
    }
 
    //Called from animation handling code via event to mark player as done for this phase
    public void DoneAnimatingPlayer()
    {
        playerDoneAnimating = true;
        sceneAnimator.SetBool("SkipUpgrade", false);

        // The event can also fire after a skip or in a later phase. Only PLAYER_ANIMATION advances
        // the sequence here, so the phase is not stepped twice.
        if (currentPhase == UpgradePhase.PLAYER_ANIMATION)
        {
            RequestUpgradePlayerStep();
        }       
    }

    public void DoneAnimatingAbilities()
    {
        abilitiesDoneShowing = true;
        sceneAnimator.SetBool("SkipAbilitiesEnter", false);

        // This only marks the phase finished. The coroutine or the next tap moves the sequence to
        // ABILITIES_FINAL.
        UpgradePhaseComplete();
    }

    //These are public so that the event of the animation can run them
    public void MakePlayerCharge()
    {
        playerAnimator.SetTrigger("Charge");
    }

    public void MakePlayerBurst()
    {
        playerAnimator.SetTrigger("Burst");
    }
    
    //Attribue bar logic
    private void SetupAttributeBars()
    {
        int[] groupUnlocks = GameManager.instance.gameData.managerLevelUnlocksData;
        int[] groupedAttributesStart = PlayerAttributes.Instance().getGroupedPlayerAttributes(upgradingPlayer);
        // The clone has levelRating raised by one, and the grouped values read from it give the
        // target values. The gain shown is end minus start, and "+ n" is hidden when the gain is
        // 0.
        PlayerData tempPlayerHolder = (PlayerData)upgradingPlayer.Clone();
        tempPlayerHolder.levelRating++;
        int[] groupedAttrsEnd = PlayerAttributes.Instance().getGroupedPlayerAttributes(upgradingPlayer, tempPlayerHolder);

        bool goalieTemplate = upgradingPlayer.positionID == 1;

        int counter = 0;
        if (goalieTemplate)
        {
            // The goalkeeper groups fill the rows from 0 upward. Rows 4 and 5 are then hidden for
            // the shorter goalkeeper list.
            foreach (GroupedGKAttributes pair in GroupedGKAttributes.GetValues(typeof(GroupedGKAttributes)))
            {
                SetAttribute(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeName(attributeBars[counter], this.GetAttributeString(pair));                
                SetAttributeColour(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeBar(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeIncrease(attributeBars[counter], groupedAttrsEnd[(int)pair] - groupedAttributesStart[(int)pair]);
                IncreaseAttributes(groupedAttributesStart[(int)pair], groupedAttrsEnd[(int)pair], counter);
                counter++;
            }
            attributeBars[4].gameObject.SetActive(false);
            attributeBars[5].gameObject.SetActive(false);
        }
        else
        {
            foreach (GroupedOutfieldAttributes pair in GroupedOutfieldAttributes.GetValues(typeof(GroupedOutfieldAttributes)))
            {
                SetAttribute(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeName(attributeBars[counter], this.GetAttributeString(pair));
                SetAttributeColour(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeBar(attributeBars[counter], groupedAttributesStart[(int)pair]);
                SetAttributeIncrease(attributeBars[counter], groupedAttrsEnd[(int)pair] - groupedAttributesStart[(int)pair]);
                IncreaseAttributes(groupedAttributesStart[(int)pair], groupedAttrsEnd[(int)pair], counter);
                counter++;
            }
        }

        //Wait until all attributes are finished with their transitions
        StartCoroutine(FinishAttributesIncreasing());
    }

    private string GetAttributeString(GroupedOutfieldAttributes attr) {
        switch (attr) {
            case GroupedOutfieldAttributes.Dribbling:
                return Translation.GetText("attr-dribbling");
            case GroupedOutfieldAttributes.Pace:
                return Translation.GetText("attr-pace");
            case GroupedOutfieldAttributes.Passing:
                return Translation.GetText("attr-passing");
            case GroupedOutfieldAttributes.Shooting:
                return Translation.GetText("attr-shooting");
            case GroupedOutfieldAttributes.Strength:
                return Translation.GetText("attr-strength");
            case GroupedOutfieldAttributes.Tackling:
                return Translation.GetText("attr-tackling");
            default:
                return string.Empty;
        }
    }

    private string GetAttributeString(GroupedGKAttributes attr) {
        switch (attr) {
            case GroupedGKAttributes.Goalkeeping:
                return Translation.GetText("attr-goalkeeping");
            case GroupedGKAttributes.Pace:
                return Translation.GetText("attr-pace");
            case GroupedGKAttributes.Passing:
                return Translation.GetText("attr-passing");
            case GroupedGKAttributes.Strength:
                return Translation.GetText("attr-strength");
            default:
                return string.Empty;
        }
    }

    public void SetAttributeName(Transform trans, string name)
    {
        if (trans != null)
        {
            trans.Find("PlayerModal-Desc").GetComponent<Text>().text = name;
        }
    }

    private void SetAttribute(Transform attribute, int value)
    {
        attribute.Find("PlayerModal-Attr").GetComponentInChildren<Text>().text = value.ToString();
    }

    private void SetAttributeColour(Transform attribute, int value)
    {
        Color attributeColour = PlayerAttributeFunctions.getAttributeDisplayColour(value);
        attribute.Find("PlayerModal-Attr").GetComponent<SpriteRenderer>().color = PlayerAttributeFunctions.getAttributeDisplayColour(value);     
    }

    private void SetAttributeIncrease(Transform attribute, int increase)
    {
        if (increase == 0)
        {
            attribute.Find("PlayerModal-AttrChange").GetComponentInChildren<Text>().text = string.Empty;
        }
        else
        {
            attribute.Find("PlayerModal-AttrChange").GetComponentInChildren<Text>().text = "+ " + increase.ToString();
        }
    }

    //Attribute bar colour and width set in here
    private void SetAttributeBar(Transform attribute, int value)
    {
        Color attributeColour = PlayerAttributeFunctions.getAttributeDisplayColour(value);
        //Change width then colour
        SpriteRenderer foregroundBar = attribute.Find("ProgressBackground/ProgressCurrent").GetComponent<SpriteRenderer>();
        // Width per point is one hundredth of the rect width. For example, a width of 300 and a
        // value of 70 give a bar of 210.
        float maxBarSize = foregroundBar.GetComponent<RectTransform>().sizeDelta.x / 100;
        foregroundBar.size = new Vector3(maxBarSize * value, foregroundBar.size.y);
        foregroundBar.color = attributeColour;
    }

    //Attribute start numers and target ones
    private void IncreaseAttributes(int start, int end, int barNum)
    {
        // Each row starts later than the one before, and the wait time keeps the value from the
        // last row. With six rows the last tween is 1 + 5 × 0.45 = 3.25 s, so the wait is 4.05 s.
        float tweenLength = 1f + (barNum * 0.45f);
        attributeRows[barNum].StartIncreaseTransition(start, end, tweenLength);

        attributesWaitTime = tweenLength + 0.8f;
    }

    //If user wants to skip the animations
    private void SkipAllAttributes()
    {
        for (int i = 0; i < attributeRows.Length; i++)
        {
            if (attributeRows[i] != null)
            {
                attributeRows[i].GetComponent<UpgradeAttributeRow>().SkipIncrease();
            }
        }
    }

    //Coroutine to tell when attributes have finished increasing
    private IEnumerator FinishAttributesIncreasing()
    {
        // The wait is read when the coroutine starts, after every row has set attributesWaitTime.
        yield return new WaitForSeconds(attributesWaitTime);

        //Now that they are finished with their transition phase, mark this phase step to being complete
        if (currentPhase == UpgradePhase.ATTRIBUTE_INCREASE)
        {
            RequestUpgradePlayerStep();
        }
    }

    //Ability box logic
    private void SetupAbilitiesBoxes()
    {
        int abilityCounter = 0;
        // There are three info slots per ability box, for up to two abilities. Ability i uses
        // slots 3i to 3i+2.
        abilityInfoBoxes = new Transform[6];

        for (int i = 0; i < upgradingPlayer.abilities.Length; i++)
        {
            int abilityId = upgradingPlayer.abilities[i];
            // Ability ids index configPowerCards directly, and the ability at index i fills
            // abilityBoxes[i].
            var abilityData = GameManager.instance.configData.configPowerCards[abilityId];

            PlayerAbilityImageController abilityController = GameObject.Find("MenuGlobals").GetComponent<PlayerAbilityImageController>();
            Transform imgTrans = abilityBoxes[i].Find("AbilityIcon");
            abilityController.LoadAbilityImage(abilityId, imgTrans);
            abilityBoxes[i].Find("AbilityName").GetComponent<Text>().text = abilityData.abilityName;

            for (int j = 0; j < 3; j++)
            {
                abilityInfoBoxes[abilityCounter] = abilityBoxes[i].Find("AbilityInfo/AbilityAttr" + j);
                abilityCounter++;
            }

            List<AbilityStatData> currentStats = PlayerFunctions.GetAbilityStats(abilityId, upgradingPlayer.level);
            List<AbilityStatData> nextStats = PlayerFunctions.GetAbilityStats(abilityId, upgradingPlayer.level+1);

            // Stats whose value does not change keep their slot untouched and get no tween.
            for (int j = 0; j < currentStats.Count; j++)
            {
                //Labels under ability icon which describe current and next ability values
                if (currentStats[j].value != nextStats[j].value)
                {
                    
                    // After the inner loop abilityCounter is 3(i+1), so this picks slot 3i+j. For
                    // example, ability 1, stat 0 uses slot 3.
                    playerAbilityStat = abilityInfoBoxes[abilityCounter - (3-j)];
                    
                    //Load the attribute image
                    if (currentStats[j].type == 0) {
                        abilityController.LoadAbilityCustomStatImage(currentStats[j].id, playerAbilityStat.transform.Find("AttrImage"));
                    }
                    else {
                        abilityController.LoadAbilityStatImage(currentStats[j].type, playerAbilityStat.transform.Find("AttrImage"));
                    }                                            
                    // The gain is rounded to one decimal for the label. For example, a rise of
                    // 1.26 shows as +1.3.
                    float increase = Mathf.Round((nextStats[j].value - currentStats[j].value) * 10f) / 10f;
                    playerAbilityStat.transform.Find("AttrName").GetComponent<Text>().text = currentStats[j].name;
                    playerAbilityStat.transform.Find("AttrCurr").GetComponent<Text>().text = currentStats[j].prefix + currentStats[j].value.ToString("F" + currentStats[j].numDP) + " " + currentStats[j].unit;
                    playerAbilityStat.transform.Find("AttrIncrease").GetComponent<Text>().text = "+" + increase + " " + currentStats[j].unit;

                    int counter = j;
                    IncreaseAbilities(playerAbilityStat.GetComponent<UpgradeAbilityBox>(), currentStats[j].value, nextStats[j].value, currentStats[j].unit, currentStats[j].prefix, currentStats[j].numDP, counter);
                }
            }
            // Unused slots are hidden from the end. For example, one stat hides slots 3i+2 and
            // 3i+1.
            int diff = 3 - currentStats.Count;
            if (currentStats.Count < 3)
            {
                //Less than 3 attributes for ability stats, disable the remaining ones
                for (int j = 0; j < diff; j++)
                {
                    abilityInfoBoxes[abilityCounter - (j + 1)].gameObject.SetActive(false);
                }
            }
        }

        //Dirty but only ever 2 ever. Setup might need a total rewrite
        if (upgradingPlayer.abilities.Length == 1)
        {
            abilityBoxes[1].gameObject.SetActive(false);
        }

        //Wait until all abilities are finished with their transitions
        StartCoroutine(FinishAbilitiesIncreasing());
    }

    private void IncreaseAbilities(UpgradeAbilityBox box, float start, float end, string units, string prefix, int dp, int abilityNum)
    {
        // Later stats in a box start later. The wait time keeps the value from the last stat that
        // changed, so a stat with no change adds no time.
        float tweenLength = 1f + (abilityNum * 0.5f);
        box.StartIncreaseTransition(start, end, units, prefix, dp, tweenLength);

        abilitiesWaitTime = tweenLength + 0.8f;
    }

    //If user wants to skip the animations
    private void SkipAllAbilities()
    {
        for (int i = 0; i < abilityInfoBoxes.Length; i++)
        {
            if (abilityInfoBoxes[i] != null)
            {
                abilityInfoBoxes[i].GetComponent<UpgradeAbilityBox>().SkipIncrease();
            }
        }
    }

    //Coroutine to tell when abilities have finished increasing
    private IEnumerator FinishAbilitiesIncreasing()
    {
        yield return new WaitForSeconds(abilitiesWaitTime);

        //Now that they are finished with their transition phase, mark this phase step to being complete
        if (currentPhase == UpgradePhase.ABILITIES_INCREASE)
        {
            RequestUpgradePlayerStep();
        }
    }

    //Select the podium colours based on player card type
    private Color[] SelectCardPodiumColour()
    {
        // Card types outside the listed cases leave both entries as the default Color.
        Color[] colourList = new Color[2];

        int cardType = PlayerFunctions.GetPlayerCardType(upgradingPlayer.rating, upgradingPlayer.retired);
        
        switch (cardType) {
            case 0:
                colourList[0] = Util.HexToColour("18490DFF");
                colourList[1] = Util.HexToColour("6FA104FF");
                break;
            case 1:
                colourList[0] = Util.HexToColour("001833FF");
                colourList[1] = Util.HexToColour("2C68B2FF");
                break;
            case 2:
                colourList[0] = Util.HexToColour("24002CFF");
                colourList[1] = Util.HexToColour("B638B6FF");
                break;
            case 4:
                colourList[0] = Util.HexToColour("9A6D3EFF");
                colourList[1] = Util.HexToColour("CFAD8BFF");
                break;
            case 3:
                colourList[0] = Util.HexToColour("4D3A02FF");
                colourList[1] = Util.HexToColour("AC9415FF");
                break;
            default:
                break;
        }
      
        return colourList;
    }

    //Used outside to check that the correct upgrade screen needs to be shown
    public int GetUpgradingPlayerID()
    {
        // Only valid after DrawPlayerUpgradeScreen has set upgradingPlayer.
        return upgradingPlayer.playerDataID;
    }
}
