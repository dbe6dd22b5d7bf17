/*
 * Builds and fills a set of modal dialogs: a game invite, a friends list, an arena browser with
 * per-arena pack info, an app-rating prompt, device-link code screens and a one-time cross
 * promotion. Each Show method creates a modal from a prefab through displayModal and
 * GetModalPrefab, finds child objects by fixed path names, writes translated text from
 * Translation.GetText and attaches button listeners that open further modals or close the current
 * one. The arenas modal is redrawn in place by DrawArenaModalContent each time its arrows are
 * pressed. Each redraw destroys the previous arena rows and clones template rows into reusable
 * content, and the shared CloneHolder field keeps only the latest rewards row alive. Several steps
 * look up objects by global name with GameObject.Find, such as the open arenas modal, the
 * GameManager or a button, so those objects must exist in the scene when the method runs.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SM.TutorialManager;
using BRITEVEX.Player.PlayerFunctions;
using Facebook.Unity;
using System.Text.RegularExpressions;

public partial class ModalController : MonoBehaviour
{
    /// <summary>
    /// Shows an invite from another player with their name, message, game points and bet; the club
    /// ID is written into a hidden text field so it travels with the modal rather than being
    /// displayed.
    /// </summary>
    public void ShowGameInviteModal(string message, string playerName, int GamePoints, int betAmount, int HiddenPlayerClubID) 
    {   
        // Create modal and set modal title 
        GameObject Modal = displayModal(GetModalPrefab(gameInviteModal), string.Empty, 1);
        Modal.name = "GameInviteModal";

        // Every Find here needs the child to exist under the prefab with exactly this name,
        // otherwise the .gameObject access throws.
        GameObject BottomPanel = Modal.transform.Find("BottomPanel").gameObject;
        GameObject MessagePanel = BottomPanel.transform.Find("FriendlyUserMessagePanel").gameObject;
        GameObject PointsPanel = BottomPanel.transform.Find("PointsPanel").gameObject;
        GameObject AcceptPanel = BottomPanel.transform.Find("FriendlyMatchPlayButton").gameObject;
        GameObject AcceptPanelDisabled = BottomPanel.transform.Find("FriendlyMatchPlayButtonDisabled").gameObject;
        GameObject DeclinePanel = BottomPanel.transform.Find("FriendlyMatchCancelButton").gameObject;
        GameObject DeclinePanelDisabled = BottomPanel.transform.Find("FriendlyMatchCancelButtonDisabled").gameObject;

        BottomPanel.transform.Find("PlayerName").GetComponent<Text>().text = playerName;
        BottomPanel.transform.Find("PlayerClubIDHidden").GetComponent<Text>().text = HiddenPlayerClubID.ToString();
        MessagePanel.transform.Find("Text").GetComponent<Text>().text = message;
        PointsPanel.transform.Find("GamesPoints").GetComponent<Text>().text = GamePoints.ToString();
        AcceptPanel.transform.Find("AmountText").GetComponent<Text>().text = betAmount.ToString();

        // Text and BetText get the same label; which of the two is visible is decided below by the
        // bet amount.
        AcceptPanel.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("String-Join-Match");
        AcceptPanel.transform.Find("BetText").GetComponent<Text>().text = Translation.GetText("String-Join-Match");
        DeclinePanel.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("String-Cancel-Match");
        DeclinePanelDisabled.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("String-Cancel-Match");

        // A nonzero bet shows the bet label and coin icon on both the enabled and the disabled
        // accept button; a bet of 0 shows the plain label instead, so both buttons always match.
        if (betAmount != 0)
        {
            AcceptPanel.transform.Find("Text").gameObject.SetActive(false);
            AcceptPanel.transform.Find("BetText").gameObject.SetActive(true);
            AcceptPanel.transform.Find("CoinImage").gameObject.SetActive(true);
            AcceptPanelDisabled.transform.Find("Text").gameObject.SetActive(false);
            AcceptPanelDisabled.transform.Find("BetText").gameObject.SetActive(true);
            AcceptPanelDisabled.transform.Find("CoinImage").gameObject.SetActive(true);
        }
        else
        {
            AcceptPanel.transform.Find("Text").gameObject.SetActive(true);
            AcceptPanel.transform.Find("BetText").gameObject.SetActive(false);
            AcceptPanel.transform.Find("CoinImage").gameObject.SetActive(false);
            AcceptPanelDisabled.transform.Find("Text").gameObject.SetActive(true);
            AcceptPanelDisabled.transform.Find("BetText").gameObject.SetActive(false);
            AcceptPanelDisabled.transform.Find("CoinImage").gameObject.SetActive(false);
        }

        // Only the decline button is wired here, and it just closes the modal.
        DeclinePanel.GetComponent<Button>().onClick.AddListener(() =>
        {
            closeModal();
        });
    }

    /// <summary>
    /// Adds one friend row per call, reusing the friends modal if it is already open so repeated
    /// calls fill a single list.
    /// </summary>
    public void ShowFacebookFriendModal(string jsonDataStr)
    {
        GameObject Modal = getOpenModal("FacebookFriendModal");
        if (Modal == null)
        {
            var modalTitle = Translation.GetText("facebook-friends-string");
            // The translated title contains a {Facebook} placeholder that is replaced with the
            // literal platform name.
            modalTitle = modalTitle.Replace("{Facebook}", "Facebook");
            Modal = displayModal(GetModalPrefab(facebookFriendModal), modalTitle, 1);
            // The fixed name is what getOpenModal searches for on the next call, so changing it
            // would create a new modal for every row.
            Modal.name = "FacebookFriendModal";
            // Init runs only when the modal is first created, never for later rows.
            Modal.GetComponent<FacebookFriendModal>().Init();
        }

        Modal.GetComponent<FacebookFriendModal>().AddRow(jsonDataStr);
    }

    /// <summary>
    /// Shows pack rewards, cash per win and request/donation values for one arena; ArenaLevel must
    /// be at least 1, since the config arrays are read at ArenaLevel - 1 (level 3 reads
    /// arenaData[2]).
    /// </summary>
    public void ShowPackInfoModal(int ArenaLevel)
    {
        // Create modal and set modal title
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // GameManager is looked up by name and must be present, as its configData feeds the
        // request and donation amounts below.
        GameObject Modal = displayModal(GetModalPrefab(arenasInfoModal), Util.GetArenaLevelName(ArenaLevel), 2);

        // Hides the arenas list of an open arenas modal found by its clone name; if no such modal
        // is in the scene, Find returns null and this line throws.
        GameObject.Find("ArenasModal(Clone)/BottomPanel/ScrollView/ArenasPanel").SetActive(false);

        GameObject BottomPanel = Modal.transform.Find("BottomPanel").gameObject;

        // Pack Panel Headings
        BottomPanel.transform.Find("MatchRewardsTitle").Find("PackInfo-NameText").GetComponent<Text>().text = Translation.GetText("rewards");
        BottomPanel.transform.Find("DonationsTitle").Find("PackInfo-NameText").GetComponent<Text>().text = Translation.GetText("donation-donate") + " / " + Translation.GetText("requests-capacity");

        // Card Packs amounts
        for (int i = 1; i < 8; ++i)
        {
            // Each of the seven panels, CardPackPanel1 to CardPackPanel7, gets its card total from
            // Util.GetPackCardTotal for that pack index and this arena.
            BottomPanel.transform.Find("CardPackPanel" + i).Find("CardAmount").GetComponent<Text>().text = "+" + Util.NumberFormatter(Util.GetPackCardTotal(i, ArenaLevel)) + " " + Translation.GetText("string-xp");
            // Copies the loop counter so each listener captures its own pack index; capturing i
            // directly would make every panel open pack 8 after the loop ends.
            int packLevel = i;
            BottomPanel.transform.Find("CardPackPanel" + i).GetComponent<Button>().onClick.AddListener(() => { showPackModal(packLevel, 0, 0, 5, ArenaLevel); });

            // The amount text written above is hidden again together with the info panel and
            // image, so each panel stays only as a clickable entry.
            BottomPanel.transform.Find("CardPackPanel" + i).Find("InfoPanel").gameObject.SetActive(false);
            BottomPanel.transform.Find("CardPackPanel" + i).Find("CardAmount").gameObject.SetActive(false);
            BottomPanel.transform.Find("CardPackPanel" + i).Find("Image").gameObject.SetActive(false);
        }

        // Arena Win cash
        BottomPanel.transform.Find("Victory Gold").Find("heading").GetComponent<Text>().text = Translation.GetText("shopScreen-cash") + ":";
        BottomPanel.transform.Find("Victory Gold").Find("coinamount").GetComponent<Text>().text = "+" + Util.GetArenaLevelCashWin(ArenaLevel) + " " + Translation.GetText("per-win");
        // Caption drawn next to the cash per win, with a multiplier of 20 joined to the translated
        // day label.
        BottomPanel.transform.Find("Victory Gold").Find("heading(1)").GetComponent<Text>().text = "x20 " + Translation.GetText("string-time-Day");

        // Request panels  
        BottomPanel.transform.Find("Requests").Find("heading").GetComponent<Text>().text = Translation.GetText("requests-capacity");
        // configPackData indices 2 and 3 give the request amounts for good and superb cards, and 4
        // and 5 below give the donation amounts, each indexed by ArenaLevel - 1.
        BottomPanel.transform.Find("Requests").Find("goodamount").GetComponent<Text>().text = "+" + gm.configData.configPackData[2].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp");
        BottomPanel.transform.Find("Requests").Find("good").GetComponent<Text>().text = Translation.GetText("card-level-good");
        BottomPanel.transform.Find("Requests").Find("or").GetComponent<Text>().text = Translation.GetText("string-or");
        BottomPanel.transform.Find("Requests").Find("superbamount").GetComponent<Text>().text = "+" + gm.configData.configPackData[3].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp");
        BottomPanel.transform.Find("Requests").Find("superb").GetComponent<Text>().text = Translation.GetText("card-level-superb");

        // Donation packs
        BottomPanel.transform.Find("Donations").Find("heading").GetComponent<Text>().text = Translation.GetText("donation-donate");
        BottomPanel.transform.Find("Donations").Find("goodamount").GetComponent<Text>().text = "+" + gm.configData.configPackData[4].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp");
        BottomPanel.transform.Find("Donations").Find("good").GetComponent<Text>().text = Translation.GetText("card-level-good");
        BottomPanel.transform.Find("Donations").Find("or").GetComponent<Text>().text = Translation.GetText("string-or");
        BottomPanel.transform.Find("Donations").Find("superbamount").GetComponent<Text>().text = "+" + gm.configData.configPackData[5].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp");
        BottomPanel.transform.Find("Donations").Find("superb").GetComponent<Text>().text = Translation.GetText("card-level-superb");
    }

    /// <summary>
    /// Opens the arenas browser without a header and draws the given arena; drawing happens only if
    /// the created modal carries the name DrawArenaModalContent checks for.
    /// </summary>
    public void ShowArenasModal(int ArenaLevel)
    {
        // Create modal and set modal title
        GameObject Modal = displayModal(GetModalPrefab(arenasModal), String.Empty, 1);

        // Remove modal header
        Modal.transform.Find("TopPanel").Find("ModalTopPanel").gameObject.SetActive(false);

        // Draw modal rows
        DrawArenaModalContent(Modal, ArenaLevel);
    }

    /// <summary>
    /// Redraws the arenas modal for one arena level: its arena row, reward row and the grid of
    /// player cards unlocked there. The arrow buttons call it again with the level plus or minus
    /// one, so it runs many times on the same modal.
    /// </summary>
    public void DrawArenaModalContent(GameObject modal, int ArenaLevel)
    {
        // Only draw if it's the arenas modal open and no sub modals open as well
        if (modal.name == "ArenasModal(Clone)" &&
            GameObject.Find("PlayerCardModal(Clone)") == null &&
            GameObject.Find("PackInfoModal(Clone)") == null &&
            GameObject.Find("PackModal(Clone)") == null)
        {
            // The whole body is skipped when the modal has another name or a player card, pack
            // info or pack modal is found in the scene, so arrow clicks do nothing while one of
            // those is open.
            Util.DebugLog("###DrawArenaModalContent() ArenaLevel " + ArenaLevel);

            // Wraps the level across the ten arenas 0 to 9: 10 becomes 0 and -1 becomes 9, which
            // lets the arrows cycle endlessly.
            if (ArenaLevel > 9) { ArenaLevel = 0; }
            if (ArenaLevel < 0) { ArenaLevel = 9; }

            // track the current arena on the modal
            modal.GetComponent<ArenaModalSwiper>().ArenaLevel = ArenaLevel;

            // The level stored on the swiper component above is the already wrapped value.
            Transform TopPanel = modal.transform.Find("TopPanel");
            Transform BottomPanel = modal.transform.Find("BottomPanel");
            GameObject ScrollView = BottomPanel.Find("ScrollView").gameObject;
            // Reusable content is requested at half the scroll view's height, and the same count
            // of 12 is passed to the scroll-area setup coroutine.
            float modalContentHeight = ScrollView.GetComponent<RectTransform>().sizeDelta.y / 2f;
            GameObject reuseableContent = modalContentManager.GetModalContents(12, modalContentHeight);
            StartCoroutine(SetupModalScrollArea(reuseableContent, ScrollView, 12));

            // ArenasPanel holds the modal's own row templates, while ReuseableThings holds those
            // of the reusable content; rows are cloned from both.
            Transform ArenaElements = ScrollView.transform.Find("ArenasPanel");
            GameObject RowPanel = ArenaElements.Find("RowPanel").gameObject;
            GameObject ActiveRowPanel = ArenaElements.Find("ActiveRowPanel").gameObject;

            Transform ReuseableThings = reuseableContent.transform;
            GameObject RowPanelNew = ReuseableThings.Find("RowPanel").gameObject;
            GameObject ActiveRowPanelNew = ReuseableThings.Find("ActiveRowPanel").gameObject;
            GameObject UnlockedCardsPanel = ReuseableThings.Find("UnlockedCardsPanel").gameObject;
            GameObject DividerPanel = ReuseableThings.Find("DividerPanel").gameObject;

            modal.transform.Find("ClosePanel").Find("CloseButton").Find("Text").GetComponent<Text>().text = Translation.GetText("close");
            ActiveRowPanelNew.transform.Find("YourArena").GetComponent<Text>().text = Translation.GetText("arenaName-YourArena");

            // Clears the player card clones from the previous draw, keeping the PlayerCard
            // template object passed as the second argument.
            GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            // delete old card rows
            DestroyOldModalRows(BottomPanel.Find("ScrollView/ArenasPanel/UnlockedCardsPanel/CardsPanel"), BottomPanel.Find("ScrollView/ArenasPanel/UnlockedCardsPanel/CardsPanel/PlayerCard").gameObject);

            // Draw modal content
            TopPanel.Find("ArenaLevelText").GetComponent<Text>().text = Util.GetArenaLevelName(ArenaLevel);

            // modal top arrow navigation
            TopPanel.Find("ArenaButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
            // Listeners are removed before adding so repeated redraws do not stack handlers; each
            // handler captures the wrapped level of this draw.
            TopPanel.Find("ArenaButtonLeft").GetComponent<Button>().onClick.AddListener(() =>
            {
                DrawArenaModalContent(modal, ArenaLevel - 1);
            });

            TopPanel.Find("ArenaButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
            TopPanel.Find("ArenaButtonRight").GetComponent<Button>().onClick.AddListener(() =>
            {
                DrawArenaModalContent(modal, ArenaLevel + 1);
            });

            // Templates are switched on before cloning because Instantiate copies the active state
            // of its source; they are switched off again after the loop.
            DividerPanel.SetActive(true);
            UnlockedCardsPanel.SetActive(true);
            ActiveRowPanelNew.SetActive(true);
            ActiveRowPanel.SetActive(true);
            RowPanelNew.SetActive(true);

            // destroy all old GameObjects
            for (int i = 0; i < 10; i++)
            {
                // Deletes the arena and unlock rows of any earlier draw, found by the numbered
                // names given to them below.
                if (GameObject.Find("ArenaDisplay" + i) != null) Destroy(GameObject.Find("ArenaDisplay" + i));
                if (GameObject.Find("ArenaDisplayUnlocks" + i) != null) Destroy(GameObject.Find("ArenaDisplayUnlocks" + i));
            }

            // Set while drawing the lowest arena, level 0, which uses a fixed cash value and also
            // takes some level 1 players into its card grid.
            bool isOilLevel = false;
            // Only the iteration where i equals ArenaLevel does any work, so each draw builds
            // exactly one arena row and one unlocks panel.
            for (int i = 0; i < 10; i++)
            {
                if (ArenaLevel == i)
                {

                    // The arena row is cloned into the reusable content, while the rewards row
                    // with the info button is cloned into the modal's ArenasPanel.
                    GameObject ArenasRow = (GameObject)Instantiate(RowPanelNew, ReuseableThings, false);
                    GameObject RewardsRow = (GameObject)Instantiate(RowPanel, ArenaElements, false);

                    // Destroys the rewards row of the previous draw before keeping the new one, so
                    // at most one such clone lives at a time across redraws.
                    if (CloneHolder != null)
                    {
                        Destroy(CloneHolder);
                        CloneHolder = RewardsRow;
                    }
                    else
                    {
                        CloneHolder = RewardsRow;
                    }
                    // name clone and set correct position
                    ArenasRow.name = "ArenaDisplay" + i;

                    // Anchors the arena row at the top of the content; the unlocks panel is then
                    // offset below it.
                    ArenasRow.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

                    // At level 0 the info button on the arena row is hidden; at other levels the
                    // info button of the rewards row opens the pack info modal, which needs a
                    // level of at least 1.
                    if (ArenaLevel == 0) ArenasRow.transform.Find("InfoButton").gameObject.SetActive(false);
                    else
                    {
                        RewardsRow.transform.Find("InfoButton").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            ShowPackInfoModal(ArenaLevel);
                            SetActiveCurrentModalCamera(false);
                        });
                    }


                    Transform ArenaNamePanel = ArenasRow.transform.Find("ArenaNamePanel");
                    ArenaNamePanel.Find("ArenaName").GetComponent<Text>().text = Util.GetArenaName(i);

                    ArenasRow.transform.Find("ArenaImageTemplate").GetComponent<ArenaImageController>().LoadArenaImage(i);
                    ArenasRow.transform.Find("ArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName(i);

                    // For level 3, the points range reads "points of 3 - points of 4" from
                    // Util.GetArenaPointsLevel.
                    if (ArenaLevel > 0)
                    {
                        isOilLevel = false;
                        ArenasRow.transform.Find("ArenaCash").GetComponent<Text>().text = Util.GetArenaLevelCashWin(i).ToString() + " " + Translation.GetText("per-win");
                        ArenasRow.transform.Find("ArenaPoints").GetComponent<Text>().text = Util.GetArenaPointsLevel(i).ToString() + " - " + Util.GetArenaPointsLevel(i + 1).ToString();
                    }
                    else
                    {
                        // Level 0 shows a fixed cash value of 3 per win and hides the points
                        // range, trophy and points image.
                        isOilLevel = true;
                        ArenasRow.transform.Find("ArenaCash").GetComponent<Text>().text = "3" + " " + Translation.GetText("per-win");
                        ArenasRow.transform.Find("ArenaPoints").gameObject.SetActive(false);
                        ArenasRow.transform.Find("TrophyImage").gameObject.SetActive(false);
                        ArenasRow.transform.Find("ArenaPtsImg").gameObject.SetActive(false);
                    }


                    // Unlocked cards
                    GameObject newObject = (GameObject)Instantiate(UnlockedCardsPanel, ReuseableThings, false);
                    newObject.name = "ArenaDisplayUnlocks" + i;
                    // Places the unlocks panel directly under the arena row by moving it down by
                    // the row's height.
                    float offset = ArenasRow.GetComponent<RectTransform>().rect.height;
                    newObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -offset);
                    newObject.transform.Find("CardUnlocksText").GetComponent<Text>().text = Translation.GetText("string-card-unlocks");
                    Transform cardPanel = newObject.transform.Find("CardsPanel");
                    // Tints the unlocks panel with the arena row's image colour so the two read as
                    // one block.
                    Color NewArenaPanelColor = ArenasRow.GetComponent<UnityEngine.UI.Image>().color;
                    GameObject cardTemplate = cardPanel.transform.Find("PlayerCard").gameObject;
                    newObject.GetComponent<Image>().color = NewArenaPanelColor;

                    // column counts placed cards overall, rowColumn counts cards in the current
                    // row, and posX/posY are the grid offset of the next card.
                    int unknownPlayersCounter = 0, totalPlayersCounter = 0, column = 0, row = 0, rowColumn = 0, posY = 0, posX = 0;
                    Transform hitBoxContainer = BottomPanel.Find("ScrollView/ArenasPanel/UnlockedCardsPanel/CardsPanel");

                    // Player selection: a player belongs to arena i by its arenaLevel, but level 1
                    // players of card type 0 are moved to arena 0. In arena 1 the second test
                    // drops them, and in arena 0 the oil-level flag admits them.
                    Util.DebugLog("###ModalController.ShowArenasModal.gm.gameData.allPlayerData.Length = " + gm.gameData.allPlayerData.Length);
                    for (int c = 0; c < gm.gameData.allPlayerData.Length; c++)
                    {

                        if (gm.gameData.allPlayerData[c].arenaLevel == i || (isOilLevel && gm.gameData.allPlayerData[c].arenaLevel == 1 && PlayerFunctions.GetPlayerCardType(gm.gameData.allPlayerData[c].rating, "N") == 0))
                        {
                            if (gm.gameData.allPlayerData[c].arenaLevel != 1 || isOilLevel || (gm.gameData.allPlayerData[c].arenaLevel == 1 && PlayerFunctions.GetPlayerCardType(gm.gameData.allPlayerData[c].rating, "N") != 0))
                            {

                                // Players marked retired "Y" get no card and are left out of both
                                // counters.
                                if (gm.gameData.allPlayerData[c].retired != "Y")
                                {
                                    totalPlayersCounter++;
                                    GameObject playerCard = Instantiate(cardTemplate, cardPanel, false);

                                    playerCard.GetComponent<PlayerCard>().PlayerData = gm.gameData.allPlayerData[c];
                                    playerCard.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SmallCardTemplate);
                                    playerCard.SetActive(true);

                                    // IndexOf gives -1 when this player's ID is not in
                                    // playerDataIDs.
                                    int hitbox_Index = Array.IndexOf(gm.gameData.playerDataIDs, gm.gameData.allPlayerData[c].playerDataID);


                                    // The hitbox is created in the modal's CardsPanel, not in the
                                    // cloned card panel, and gets the same grid coordinates as the
                                    // card.
                                    GameObject hitboxGo = (GameObject)GenerateHitboxRow(hitBoxContainer, c);
                                    
                                    // Players not found in playerDataIDs get a grey
                                    // semi-transparent tint on the card image and background;
                                    // found players are counted instead.
                                    if (hitbox_Index == -1)
                                    {
                                        playerCard.transform.Find("CardTemplate-Image").GetComponent<UnityEngine.SpriteRenderer>().color = Util.HexToColour("777777B1");
                                        playerCard.transform.Find("CardTemplate-Background").GetComponent<UnityEngine.SpriteRenderer>().color = Util.HexToColour("777777B1");
                                    }
                                    else
                                    {
                                        unknownPlayersCounter++;

                                    }

                                    // Starts a new row after every four cards: the fifth card
                                    // (column 4) sets row 1, posY -120 and rowColumn 0.
                                    if (column % 4 == 0 && column > 0)
                                    {
                                        row++;
                                        posY = -(120 * row);
                                        rowColumn = 0;
                                    }
                                    

                                    // Columns are 93 apart, so in a row the cards sit at x 0, 93,
                                    // 186 and 279.
                                    posX = (93 * rowColumn);

                                    Rect cardRect = cardTemplate.GetComponent<RectTransform>().rect;
                                    // The grid point is shifted by half the template's width and
                                    // height; for a card 80 wide at posX 93, x becomes 133.
                                    playerCard.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX + cardRect.width / 2f, posY - cardRect.height / 2f);
                                    Rect hitboxRect = hitboxGo.GetComponent<RectTransform>().rect;
                                    hitboxGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX + hitboxRect.width / 2f, posY - hitboxRect.height / 2f);

                                    PlayerData playerData = gm.gameData.allPlayerData[c];

                                    // playerData is declared inside the loop body, so each hitbox
                                    // listener opens the modal for its own player.
                                    hitboxGo.GetComponent<Button>().onClick.AddListener(() =>
                                    {
                                        Instance().showPlayerModal(playerData, PlayerModalType.Normal);
                                    });

                                    rowColumn++;
                                    column++;
                                }
                            }
                        }
                    }

                    // Appends the two counters to the label set above, giving text such as "label:
                    // 5 / 12".
                    newObject.transform.Find("CardUnlocksText").GetComponent<Text>().text += ": " + unknownPlayersCounter + " / " + totalPlayersCounter;
                }
            }

            // turn off the GameObjects we don't need anymore
            DividerPanel.SetActive(false);
            // Only the templates are hidden; the clones made while they were active stay active.
            // ActiveRowPanel is left on.
            UnlockedCardsPanel.SetActive(false);
            ActiveRowPanelNew.SetActive(false);
            ActiveRowPanel.SetActive(true);
            RowPanelNew.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the rating prompt unless the stored flag is nonzero; a missing key reads as 0, so the
    /// prompt shows by default.
    /// </summary>
    public void ShowRateAppModal()
    {
        if (!Convert.ToBoolean(PlayerPrefs.GetInt("RATE_DONT_SHOW_STATUS")))
        {
            GameObject Modal = displayRateModal(GetModalPrefab(rateAppModal));

            // The "Not now" button is found by name in the whole scene, not inside the new modal,
            // and simply closes it.
            Button closeButton = GameObject.Find("NotNowRate").GetComponent<Button>();
            closeButton.onClick.AddListener(() =>
            {
                closeModal();
            });
        }
    }

    /// <summary>
    /// Lets the player choose between getting a link code on the old device and entering one on the
    /// new device.
    /// </summary>
    public void ShowOldNewDeviceModal()
    {
        GameObject Modal = displayModal(GetModalPrefab(newOrOldDeviceModal), string.Empty, 2, true);

        // Raises the modal by a quarter of the settings modal prefab's height; the other link
        // modals below use the same offset.
        Modal.transform.localPosition = new Vector3(0f, GetModalPrefab(settingsModal).GetComponent<RectTransform>().rect.height / 4, 0f);

        Modal.transform.Find("DetailsPanel/LinkDeviceDesc").GetComponent<Text>().text = Translation.GetText("link-account-description");

        // The two buttons are found by global name; OldDevice opens the code display and NewDevice
        // opens code entry.
        GameObject.Find("OldDevice").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowCodeModal();
        });
        Modal.transform.Find("DetailsPanel/OldDevice/Text").GetComponent<Text>().text = Translation.GetText("link-account-get");

        GameObject.Find("NewDevice").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowEnterLinkCodeModal();
        });
        Modal.transform.Find("DetailsPanel/NewDevice/Text").GetComponent<Text>().text = Translation.GetText("link-account-enter");
    }

    /// <summary>
    /// Shows the link code screen with its description and timer labels; the code and timer values
    /// themselves are not set here.
    /// </summary>
    public void ShowCodeModal()
    {
        GameObject Modal = displayModal(GetModalPrefab(linkCodeModal), string.Empty, 2, true);

        Modal.transform.localPosition = new Vector3(0f, GetModalPrefab(settingsModal).GetComponent<RectTransform>().rect.height / 4, 0f);

        Modal.transform.Find("CodePanel/LinkDeviceDesc").GetComponent<Text>().text = Translation.GetText("link-account-description3");

        Modal.transform.Find("CodePanel/TimerLabel").GetComponent<Text>().text = Translation.GetText("link-account-timer");
    }

    /// <summary>
    /// Opens a store page for the promoted game through Application.OpenURL, using the first branch
    /// whose platform comparison holds.
    /// </summary>
    private void OpenCrossPromoTarget()
    {
        Debug.Log("OpenCrossPromoTarget()");
        if (PlatformType.Android.Equals(PlatformType.Android))
        {
            Application.OpenURL("market://details?id=com.example.crosspromo");
        }
        else if (PlatformType.Android.Equals(PlatformType.IOS))
        {
            Application.OpenURL("https://itunes.apple.com/us/app/cross-promo-game/id0000000000");
        }
    }

    /// <summary>
    /// Shows the cross promotion at most once per device, and only when the platform test,
    /// Util.IsAlleVioPublished, a club level of at least 3 and a CrossPromoPopup setting above 0
    /// all pass.
    /// </summary>
    public void ShowCrossPromoModal()
    {
        bool isReleased = PlatformType.Android.Equals(PlatformType.Android) || PlatformType.Android.Equals(PlatformType.IOS) || PlatformType.Android.Equals(PlatformType.Steam);

        if (isReleased && Util.IsAlleVioPublished())
        {
            GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
            Debug.Log("ShowCrossPromoModal(). gm.gameData.settingsData.CrossPromoPopup: " + gm.gameData.settingsData.CrossPromoPopup);
            // CrossPromoPopup == 0 --> DISABLED
            if (gm.gameData.clubData.level >= 3 && gm.gameData.settingsData.CrossPromoPopup > 0 && PlayerPrefs.GetInt("ASDFLKJASFD2321-Oasfsad6asdfBBEEYABasdPROMOfDLD1", 0) == 0)
            {
                // The stored flag defaults to 0 when missing, which allows the first showing.
                GameObject Modal = displayModal(GetModalPrefab(crossPromoModal), Translation.GetText("cross-promo-title"), 2);

                Modal.transform.localPosition = new Vector3(0f, 0f, 0f);

                Modal.transform.Find("DetailsPanel/PlayNow/Text").GetComponent<Text>().text = Translation.GetText("cross-promo-button");
                Modal.transform.Find("DetailsPanel/PlayNow").GetComponent<Button>().onClick.AddListener(() =>
                {
                    OpenCrossPromoTarget();
                });

                // Setting the flag right after display blocks every later call, whether or not the
                // button was pressed.
                PlayerPrefs.SetInt("ASDFLKJASFD2321-Oasfsad6asdfBBEEYABasdPROMOfDLD1", 1);
            }
        }
    }

    /// <summary>
    /// Offers the cross-platform link option; its OtherLink button opens the code display modal.
    /// </summary>
    public void ShowAndroidOrOtherModal()
    {
        GameObject Modal = displayModal(GetModalPrefab(androidOrOtherDeviceModal), string.Empty, 2, true);
        Modal.transform.localPosition = new Vector3(0f, GetModalPrefab(settingsModal).GetComponent<RectTransform>().rect.height / 4, 0f);


        GameObject.Find("OtherLink").GetComponent<Button>().onClick.AddListener(() =>
        {
            ShowCodeModal();
        });
    }

    /// <summary>
    /// Shows the screen for typing a link code, with translated description, submit label and input
    /// placeholder.
    /// </summary>
    public void ShowEnterLinkCodeModal()
    {
        GameObject Modal = displayModal(GetModalPrefab(enterLinkCodeModal), string.Empty, 2, true);

        Modal.transform.Find("EnterDetailsPanel/EnterDesc").GetComponent<Text>().text = Translation.GetText("link-account-enter");

        Modal.transform.Find("EnterDetailsPanel/SubmitLinkCode/Text").GetComponent<Text>().text = Translation.GetText("link-account-submit");

        Modal.transform.Find("EnterDetailsPanel/CodeInput/Placeholder").GetComponent<Text>().text = Translation.GetText("enter-text") + "...";

        // Uses the same quarter-height offset as the other link modals so they open at the same
        // spot.
        Modal.transform.localPosition = new Vector3(0f, GetModalPrefab(settingsModal).GetComponent<RectTransform>().rect.height / 4, 0f);
    }
}
