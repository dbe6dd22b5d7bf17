/*
 * Fills a player card modal from the inherited PlayerData: card art, name, flag, image, position
 * and level text, a grouped attribute panel with an optional upgrade preview, the special-ability
 * panel and, for squad players, an upgrade and release footer. FillPlayerModal is the entry point.
 * It records the modal type in localPlayerModalType before FillCardData reads it. It runs
 * AddSquadFooter after the progress bar step, because that footer hides objects under the progress
 * bar's "(Clone)" path, which must already exist. The "GameManager" and "MenuGlobals" scene
 * objects are looked up by name on each use, and transStr is scratch text shared by the level
 * label and the low-XP toast.
 */
using System;
using Engine2D;
using mygame;
using BRITEVEX.Player.PlayerAttributeFunctions;
using BRITEVEX.Player.PlayerFunctions;
using SM.SMCMS;
using UnityEngine;
using UnityEngine.UI;

public class PlayerModal : Player
{
    /// <summary>
    /// Instantiated by AddAttributesPanel when positionID is 1; outfieldAttributes is used for
    /// every other position.
    /// </summary>
    public GameObject goalkeeperAttributes;
    public GameObject outfieldAttributes;
    /// <summary>
    /// Instantiated once per ability under "CardTemplate-Abilities".
    /// </summary>
    public GameObject abilityPrefab;
    /// <summary>
    /// Instantiated by AddSquadFooter, and the instance is kept in footer.
    /// </summary>
    public GameObject upgradePlayerFooter;
    /// <summary>
    /// Passed to drawAttributesUpgrade for the upgrade preview boxes.
    /// </summary>
    public RuntimeAnimatorController greenBox;

    /// <summary>
    /// Instance of upgradePlayerFooter. It stays unset when AddSquadFooter returns early, and
    /// AddFooterButtonsOnClick dereferences it, so that method may only run after a footer was
    /// created.
    /// </summary>
    protected GameObject footer;
    private string transStr;
    private PlayerModalType localPlayerModalType;

    /** this is the main method to generate the modal for a player
	 *  It is divided into these sections:
	 * CardData
	 * AttributesPanel - this includes visibility of upgrade attributes, also includes flashing/shine
	 * AbilityPanel
	 */
    public void FillPlayerModal(PlayerModalType type)
    {
        // Stored first because FillCardData checks it to blank the level text for challenge
        // modals.
        localPlayerModalType = type;

        FillCardData();
        AddPlayerProgressBar();
        AddAttributesPanel();
        AddPlayerAbilities();
        // Only squad players get the upgrade footer. Shop and challenge modals go to
        // AddShopFooter, and any other type gets no footer.
        if (type == PlayerModalType.SquadPlayer)
        {
            AddSquadFooter();
        }
        else
        {
            if (type == PlayerModalType.ShopPlayer || type == PlayerModalType.ChallengesPlayerModal)
            {
                AddShopFooter();
            }
        }
    }

    public void FillCardData()
    {
        // Card type depends on rating and the retired flag, and the same pair picks the card name
        // below.
        int cardtype = PlayerFunctions.GetPlayerCardType(PlayerData.rating, PlayerData.retired);
        transform.Find("CardTemplate-Background").GetComponent<CardImageController>().LoadCardTypeImage(cardtype);

        Transform cardHeader = transform.Find("CardTemplate-Header");

        cardHeader.Find("CardTemplate-Name").GetComponent<Text>().text = GameObject.Find("GameManager").GetComponent<GameManager>().getPlayerName(PlayerData.playerDataID);
        cardHeader.Find("CardTemplate-Type").GetComponent<Text>().text = PlayerFunctions.GetPlayerCardName(PlayerData.rating, PlayerData.retired);
        GameObject.Find("MenuGlobals").GetComponent<CountryFlagImageController>().LoadFlagImage(PlayerData.countryDataID, cardHeader.Find("CardTemplate-Country"));

        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameManager.getPlayerImage(PlayerData.playerDataID, gameObject.transform.Find("CardTemplate-Image").gameObject, true, true);

        Transform infobar = transform.Find("CardTemplate-InfoBar");
        string posDesc = string.Empty;

        // A positionDescription of 0 means none is set, so one is derived from positionID. Any
        // other value is used directly for both the play-style name and its info text.
        if (PlayerData.positionDescription == 0)
        {
            int positionDescription = PlayerAttributes.Instance().getPlayerDescriptionFromPosition(PlayerData.positionID);
            infobar.Find("CardTemplate-PositionOutter").Find("CardTemplate-PlayStyle").GetComponent<Text>().text = PlayerFunctions.GetPlayerDescriptionName(positionDescription);

            posDesc = PlayerFunctions.GetPlayerDescriptionInfo(positionDescription);
        }
        else
        {
            infobar.Find("CardTemplate-PositionOutter").Find("CardTemplate-PlayStyle").GetComponent<Text>().text = PlayerFunctions.GetPlayerDescriptionName(PlayerData.positionDescription);
            posDesc = PlayerFunctions.GetPlayerDescriptionInfo(PlayerData.positionDescription);
        }

        infobar.Find("CardTemplate-PosDesc").GetComponent<Text>().text = posDesc;

        // Challenge modals show an empty level. Otherwise "{1}" in the "card-level-num" text is
        // replaced by the level, so level 7 fills in "7".
        if (localPlayerModalType.Equals(PlayerModalType.ChallengesPlayerModal))
        {
            infobar.Find("CardTemplate-LevelOutter").Find("CardTemplate-Level").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            transStr = Translation.GetText("card-level-num");
            transStr = transStr.Replace("{1}", PlayerData.level.ToString());
            infobar.Find("CardTemplate-LevelOutter").Find("CardTemplate-Level").GetComponent<Text>().text = transStr;
        }
    }

    protected void AddPlayerAbilities()
    {
        Transform cardSpecialAbilities = transform.Find("CardTemplate-Abilities");
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Passes "N" as the retired flag, so retired and active players of the same rating get the
        // same uses count and the same ability count here.
        int cardType = PlayerFunctions.GetPlayerCardType(PlayerData.rating, "N");

        // Uses depend on card type and on the club level in GameManager's game data. The count is
        // shown as "x" plus the number, e.g. "x3".
        int numOfAbilityUses = Util.GetSpecialAbilitiesUses(cardType, gameManager.gameData.clubData.level);

        Transform abilityAttributes = cardSpecialAbilities.Find("Cost");

        abilityAttributes.Find("Text").GetComponent<Text>().text = Translation.GetText("special-abilities");
        abilityAttributes.Find("Attack").GetComponent<Text>().text = Translation.GetText("special-abilities-uses");
        abilityAttributes.Find("Defence").GetComponent<Text>().text = Translation.GetText("tactics-energy");

        string description = Translation.GetText("tactics-energy-info1");
        description += " ";
        description += Translation.GetText("tactics-energy-info2");

        abilityAttributes.Find("AttackStatBox").Find("AttackValue").GetComponent<Text>().text = "x" + numOfAbilityUses;

        string abilityTooltip = Translation.GetText("special-abilities-info");

        Transform infoTrans = abilityAttributes.Find("Club-InfoButton").transform;
        // The tooltip is created once here, and the click handler only shows that same object.
        GameObject positionInfoToolTip = ToolTipController.Instance().CreateToolTip(abilityTooltip, infoTrans);

        infoTrans.GetComponent<Button>().onClick.AddListener(() =>
        {
            ToolTipController.Instance().ShowToolTip(positionInfoToolTip, infoTrans);
        });



        int numOfAbilities = PlayerFunctions.GetNumberOfPlayerAbilities(PlayerFunctions.GetPlayerCardType(PlayerData.rating, "N"));
        // With a single ability the panel is moved to y -122 and its height is set to 118.8,
        // keeping x and width.
        if (numOfAbilities == 1)
        {
            var anchorPos = cardSpecialAbilities.GetComponent<RectTransform>().anchoredPosition;
            cardSpecialAbilities.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchorPos.x, -122.0f);

            var sizeDelta = cardSpecialAbilities.GetComponent<RectTransform>().sizeDelta;
            cardSpecialAbilities.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x, 118.8f);
        }

        // Reads PlayerData.abilities by index, so the array needs at least numOfAbilities entries.
        for (int i = 0; i < numOfAbilities; i++)
        {
            var prefab = Instantiate(abilityPrefab, cardSpecialAbilities, false);
            prefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            prefab.GetComponent<PlayerAbilityController>().fillAbility(
                PlayerData.playerDataID,
                PlayerData.abilities[i],
                PlayerData.level,
                PlayerData.levelProgress,
                PlayerData.rating,
                PlayerData.positionID,
                PlayerData.retired);
        }
    }

    protected void AddAttributesPanel()
    {
        GameObject prefab;
        Transform cardAttributes = transform.Find("CardTemplate-Attributes").transform;
        // Computed once and used both for the upgrade preview and for turning each row's shine on
        // or off.
        bool upgradeAvailable = PlayerFunctions.IsUpgradeAvailable(PlayerData.level, PlayerData.rating, PlayerData.levelProgress, PlayerData.retired);
        bool isGoalkeeper = PlayerData.positionID == 1;

        if (isGoalkeeper)
        {
            prefab = Instantiate(goalkeeperAttributes, cardAttributes, false);
        }
        else
        {
            prefab = Instantiate(outfieldAttributes, cardAttributes, false);
        }
        prefab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        int[] attributeRatings = PlayerAttributes.Instance().getGroupedPlayerAttributes(PlayerData);
        PlayerAttributeFunctions.drawAttributes(isGoalkeeper, attributeRatings, prefab);

        // The preview clones PlayerData and raises levelRating by one on the copy, so the shown
        // player's data is left unchanged. The current and next grouped ratings are then passed
        // together to draw the gains.
        if (upgradeAvailable)
        {
            PlayerData nextAttributeSet = (PlayerData)PlayerData.Clone();
            nextAttributeSet.levelRating++;

            int[] attributeUpgrades = PlayerAttributes.Instance().getGroupedPlayerAttributes(PlayerData, nextAttributeSet);
            PlayerAttributeFunctions.drawAttributesUpgrade(isGoalkeeper, attributeRatings, attributeUpgrades, prefab, greenBox);
        }

        // Rows alternate between the two colours, starting with the first colour at index 0. Each
        // child must have a SpriteRenderer and a "shine" child. The shine animation is triggered
        // only when an Animator exists below the row.
        int index = 0;
        foreach (Transform child in prefab.transform)
        {
            child.GetComponent<SpriteRenderer>().color = index++ % 2 == 0 ? Util.HexToColour("66666666") : Util.HexToColour("FFFFFF33");

            if (upgradeAvailable)
            {
                child.transform.Find("shine").gameObject.SetActive(true);
                if (child.GetComponentInChildren<Animator>())
                {
                    child.GetComponentInChildren<Animator>().SetTrigger("startShine");
                }
            }
            else
            {
                child.transform.Find("shine").gameObject.SetActive(false);
            }
        }
    }

    protected void AddSquadFooter()
    {
        Transform cardFooter = transform.Find("CardTemplate-Footer").transform;
        // A retired player without an available upgrade gets no footer, so footer stays unset and
        // no button handlers are attached.
        if (PlayerData.retired == "Y" && !PlayerFunctions.IsUpgradeAvailable(PlayerData.level, PlayerData.rating, PlayerData.levelProgress, PlayerData.retired))
        {
            return;
        }

        footer = Instantiate(upgradePlayerFooter, cardFooter, false);

        int xpGained = PlayerFunctions.GetLevelUpgradeXPGained(PlayerData.level, PlayerData.rating);
        int coinCost = PlayerFunctions.GetLevelUpgradeCost(PlayerData.level, PlayerData.rating);
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // With an upgrade available, the footer shows the XP gained and the coin cost, both
        // derived from level and rating, and the progress bar's level progress and xp objects are
        // hidden. Without one, the upgrade info and the upgrade button are hidden instead.
        if (PlayerFunctions.IsUpgradeAvailable(PlayerData.level, PlayerData.rating, PlayerData.levelProgress, PlayerData.retired))
        {
            footer.transform.Find("UpgradeInfo").Find("Text").GetComponent<Text>().text = Translation.GetText("upgrade-gives");
            footer.transform.Find("UpgradeInfo").Find("PlayerModal-UpgradeReward").GetComponent<Text>().text = xpGained.ToString();

            footer.transform.Find("ButtonPanel").Find("PlayerModal-UpgradeBtn").Find("Text").GetComponent<Text>().text = Translation.GetText("string-upgrade");
            footer.transform.Find("ButtonPanel").Find("PlayerModal-UpgradeBtn").Find("PlayerModal-UpgradeAmount").GetComponent<Text>().text = coinCost.ToString();

            transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBarLarge(Clone)/CardTemplate-LevelProgress").gameObject.SetActive(false);
            transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBarLarge(Clone)/xp").gameObject.SetActive(false);
        }
        else
        {
            footer.transform.Find("UpgradeInfo").gameObject.SetActive(false);
            footer.transform.Find("ButtonPanel").Find("PlayerModal-UpgradeBtn").gameObject.SetActive(false);
        }

        AddFooterButtonsOnClick();

        footer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    protected void AddFooterButtonsOnClick()
    {
        // Buttons missing from the footer prefab come back null from Find and are skipped.
        Transform releaseBtn = footer.transform.Find("ButtonPanel").Find("PlayerModal-ReleaseBtn");
        Transform upgradeBtn = footer.transform.Find("ButtonPanel").Find("PlayerModal-UpgradeBtn");
        Transform disabledBtn = footer.transform.Find("ButtonPanel").Find("PlayerModal-DisabledUpgradeBtn");

        if (releaseBtn != null)
        {
            // Release is offered only when the club has more than 18 players: with 19 the button
            // works, and with 18 it is hidden.
            if (GameManager.Instance().gameData.clubData.numPlayers > 18)
            {
                // Listeners are cleared before adding, so running this again does not stack
                // duplicate handlers on the same button.
                releaseBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                releaseBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    PlayerFunctions.ReleasePlayer(PlayerData);
                });
            }
            else
            {
                releaseBtn.gameObject.SetActive(false);
            }
        }

        if (upgradeBtn != null)
        {
            upgradeBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            upgradeBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The handler reads PlayerData at click time, not when it is attached.
                PlayerFunctions.UpgradePlayer(PlayerData);
            });
        }

        if (disabledBtn != null)
        {
            disabledBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            disabledBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                // At the rating's maximum level the toast says so. Otherwise the toast shows the
                // progress target for the current level and rating in place of "{1}".
                if (PlayerData.level == PlayerFunctions.GetMaximumLevel(PlayerData.rating))
                {
                    GameManager.Instance().ShowToast(Translation.GetText("upgrade-maxlevel"), false);
                }
                else
                {
                    int targetProgress = PlayerFunctions.GetLevelProgressTarget(PlayerData.level, PlayerData.rating);
                    transStr = Translation.GetText("upgrade-lowxp");
                    transStr = transStr.Replace("{1}", targetProgress.ToString());
                    GameManager.Instance().ShowToast(transStr, false);
                }
            });
        }
    }

    protected void AddShopFooter()
    {

    }
}
