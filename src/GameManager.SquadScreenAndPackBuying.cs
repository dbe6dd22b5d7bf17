using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.Analytics;
#if UNITY_PURCHASING || UNITY_EDITOR
using UnityEngine.Purchasing;
#endif

using BRITEVEX.Player.PlayerFunctions;

public partial class GameManager : MonoBehaviour {

    public void redrawSquadScreen(bool initStatsDisplay = false) {
        PlayerData[] sqaudPlayers = gameData.playerData;

        Transform tacticPitchContent = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("TacticsPitchTemplate");
        squadList = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SquadList");

        Vector2 squadListContentb4 = squadList.GetComponent<RectTransform>().position;

        GameObject.Find("SquadCountText").GetComponent<Text>().text = Translation.GetText("card-collection-found") + ": " + sqaudPlayers.Length + "/" + gameData.allPlayerData.Length;

        // setting up spacing
        int row = 0;
        int col = 0;
        int tacticCount = 0;

        cardPosX = 0;
        cardPosY = 0;

        bool tacticsSubmitAllowed = true;

        setShimmerOnUpgradablePlayers(sqaudPlayers);

        int currentFormation = gameData.tacticsData.formationID;

        RectTransform rt;
        bool tutorialHandShown = false;
        float playerCardHeight = 0;

        Vector3 handPosition = new Vector3(0f, 0f, 0f);

        // sorted by type and level.
        // draw in order
        int cardTypeLimit = 1; // just do all
        int cardType = 0;
        int level = 1; // just do all
        if (squadOrder > 0) {
            if (squadOrder == 1) {
                cardTypeLimit = 5;
            } else if (squadOrder == 2) {
                cardTypeLimit = 9; // 8 is the max level
            }

        } else {
            cardTypeLimit = 1; // just do all
        }


        for (int ct = 0; ct < cardTypeLimit; ct++) {

            if (squadOrder == 1) {
                // order by rating
                switch (ct) {
                    case 0:
                        cardType = 0;
                    break;
                    case 1:
                        cardType = 1;
                    break;
                    case 2:
                        cardType = 2;
                    break;
                    case 3:
                        cardType = 3;
                    break;
                    case 4:
                        cardType = 4;
                    break;
                }
            } else if (squadOrder == 2) {
                // order by level
                level = ct + 1;
            }

            toggleSquadCardsStats(squadViewStats, true, -1); // hide all for next round. We do in loop
            int tacticPlayerNum = -1;
            int squadPlayerNum = -1;
            int numLegends = 0;
            int numElites = 0;
            int numSuperbs = 0;
            int numStandards = 0;

            for (int i = 0; i < sqaudPlayers.Length; i++) {

                int playerPosInTactics = (int)System.Array.IndexOf(gameData.tacticsData.lineup, sqaudPlayers[i].playerDataID);

                if (playerPosInTactics >= 0) {
                    tacticPlayerNum++;
                } else {
                    squadPlayerNum++;
                }

                //SQUAD PLAYERS
                if (playerPosInTactics >= 0) {
                    // TACTICS PLAYER
                    if (ct == 0 ) {
                        spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(false);
                        // tournament checks
                        if (tournamentMode) {
                          TournamentTypeData tournamentTypeData = Tournaments.GetTournamentTypeData(tournamentModeTypeID);
                          if (tournamentTypeData.ruleArenaLevel > 0 && sqaudPlayers[i].arenaLevel > tournamentTypeData.ruleArenaLevel) {
                            Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                            tacticsSubmitAllowed = false;
                            spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                          }
                          if (tournamentTypeData.ruleCountry.Length > 0 && sqaudPlayers[i].countryDataID != tournamentTypeData.ruleCountry) {
                            Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                            tacticsSubmitAllowed = false;
                            spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                          }
                          if (tournamentTypeData.ruleCardType > 0 && PlayerFunctions.GetPlayerCardType(sqaudPlayers[i].rating, "N") + 1 != tournamentTypeData.ruleCardType) {
                            Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                            tacticsSubmitAllowed = false;
                            spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                          }
                          if (tournamentTypeData.rulePosition > 0 && Util.GetPlayerPosition(sqaudPlayers[i].positionDescription) != tournamentTypeData.rulePosition) {
                            // allow for special "any" position
                            if (Util.GetPlayerPosition(sqaudPlayers[i].positionDescription) != 1) { // 1 for any position card
                                Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                                tacticsSubmitAllowed = false;
                                spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                            } 
                          }
                          switch (PlayerFunctions.GetPlayerCardType(sqaudPlayers[i].rating, "N")) {
                              case 3: // legend
                                  numLegends++;
                                  if (tournamentTypeData.ruleMaxLegend >= 0 && numLegends > tournamentTypeData.ruleMaxLegend) {
                                    Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                                    tacticsSubmitAllowed = false;
                                    spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                                  }
                                  break;
                                case 2: // elite
                                  numElites++;
                                  if (tournamentTypeData.ruleMaxElite >= 0 && numElites > tournamentTypeData.ruleMaxElite) {
                                    Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                                    tacticsSubmitAllowed = false;
                                    spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                                  }
                                  break;
                                case 1: // superb
                                  numSuperbs++;
                                  if (tournamentTypeData.ruleMaxSuperb >= 0 && numSuperbs > tournamentTypeData.ruleMaxSuperb) {
                                    Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                                    tacticsSubmitAllowed = false;
                                    spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                                  }
                                  break;
                                case 0: // standard
                                  numStandards++;
                                  if (tournamentTypeData.ruleMaxStandard >= 0 && numStandards > tournamentTypeData.ruleMaxStandard) {
                                    Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], true);
                                    tacticsSubmitAllowed = false;
                                    spawnedTacticsCards[tacticPlayerNum].transform.Find("PlayerWarning").gameObject.SetActive(true);
                                  }
                                  break;
                          }
                        } else {
                          Tactics.TogglePlayerCardWobble(spawnedTacticsCards[tacticPlayerNum], false);
                        }
                        spawnedTacticsCards[tacticPlayerNum].SetActive(true);

                        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
                        gameManager.getPlayerImage(spawnedTacticsCards[tacticPlayerNum].transform.GetComponent<PlayerCard>().PlayerData.playerDataID, spawnedTacticsCards[tacticPlayerNum].transform.Find("ImageHolder").Find("CardTemplate-Image").gameObject, true, false);

                        spawnedTacticsCards[tacticPlayerNum].transform.SetParent(tacticPitchContent.Find("playerbox" + playerPosInTactics), false);

                        spawnedTacticsCards[tacticPlayerNum].transform.GetComponent<Button>().enabled = true;

                        rt = spawnedTacticsCards[tacticPlayerNum].transform.GetComponent<RectTransform>();
                        rt.anchoredPosition = new Vector2(rt.rect.width / 2, -rt.rect.height / 2);

                        // Tutorial hand on the first player that can be upgraded
                        if (tutorialMode && !tutorialHandShown && PlayerFunctions.IsUpgradeAvailable(sqaudPlayers[i].level, sqaudPlayers[i].rating, sqaudPlayers[i].levelProgress, sqaudPlayers[i].retired) ) {
                            Util.DebugLog("hand to upgrade? " + sqaudPlayers[i].playerName);
                            tutorialHandPlayer = true;
                            GameObject tutorialHandPlayers = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("Parent-TutorialHand-Player").gameObject;
                            tutorialHandPlayers.SetActive(true);
                            playerCardHeight = spawnedTacticsCards[tacticPlayerNum].transform.GetComponent<RectTransform>().rect.height;
                            handPosition = spawnedTacticsCards[tacticPlayerNum].transform.position;
                            tutorialHandPlayers.GetComponent<RectTransform>().position = handPosition;
                            RectTransform handRT = tutorialHandPlayers.transform.Find("TutorialHand-Player").GetComponent<RectTransform>();
                            handRT.anchoredPosition = new Vector2(handRT.anchoredPosition.x - 15, -playerCardHeight - 10);
                            tutorialHandShown = true;
                        }

                    }
                } else {
                    // check if we're in tournament mode and that this player fits the tournament rules
                    if (tournamentMode) {
                      TournamentTypeData tournamentTypeData = Tournaments.GetTournamentTypeData(tournamentModeTypeID);
                      if (tournamentTypeData.ruleArenaLevel > 0 && sqaudPlayers[i].arenaLevel > tournamentTypeData.ruleArenaLevel) {
                        spawnedPlayerCards[squadPlayerNum].SetActive(false);
                        continue;
                      }
                      if (tournamentTypeData.ruleCountry.Length > 0 && sqaudPlayers[i].countryDataID != tournamentTypeData.ruleCountry) {
                        spawnedPlayerCards[squadPlayerNum].SetActive(false);
                        continue;
                      }
                      if (tournamentTypeData.ruleCardType > 0 && PlayerFunctions.GetPlayerCardType(sqaudPlayers[i].rating, "N") + 1 != tournamentTypeData.ruleCardType) {
                        spawnedPlayerCards[squadPlayerNum].SetActive(false);
                        continue;
                      }
                      if (tournamentTypeData.rulePosition > 0 && Util.GetPlayerPosition(sqaudPlayers[i].positionDescription) != tournamentTypeData.rulePosition) {
                        // allow for special "any" position
                        if (Util.GetPlayerPosition(sqaudPlayers[i].positionDescription) != 1) {// 1 for any position card
                            spawnedPlayerCards[squadPlayerNum].SetActive(false);
                            continue;
                        }
                      }
                    }
                    if ((cardType == PlayerFunctions.GetPlayerCardType(sqaudPlayers[i].rating, sqaudPlayers[i].retired) && squadOrder == 1 )|| squadOrder != 1) {
                    if ((level == sqaudPlayers[i].arenaLevel && squadOrder == 2 )|| squadOrder != 2) {

                        // Check if we're filtering by position
                        if (Util.GetPlayerPosition(sqaudPlayers[i].positionDescription) == squadFilter || squadFilter == 0) {

                            spawnedPlayerCards[squadPlayerNum].SetActive(true);
                            spawnedPlayerCards[squadPlayerNum].transform.GetComponent<Button>().enabled = true;
                            spawnedPlayerCards[squadPlayerNum].transform.Find("NewCard").Find("NewCardText").GetComponent<Text>().text = Translation.GetText("new-card").ToUpper();

                            if (((col) % 3) == 0 && col > 0) {
                                row++;
                                cardPosY = -(180 * row);
                                col = 0;
                                rt = spawnedPlayerCards[squadPlayerNum].transform.GetComponent<RectTransform>();
                                rt.anchoredPosition = new Vector2(squadListContentb4.x + rt.rect.width / 2, cardPosY - rt.rect.height / 2);
                            }

                            cardPosX = (125 * col);

                            rt = spawnedPlayerCards[squadPlayerNum].transform.GetComponent<RectTransform>();
                            rt.SetParent(squadList);
                            rt.anchoredPosition = new Vector2(cardPosX + rt.rect.width / 2, cardPosY - rt.rect.height / 2);

                            if (sqaudPlayers[i].newPlayer == 1) {
                                spawnedPlayerCards[squadPlayerNum].transform.Find("NewCard").gameObject.SetActive(true);
                                spawnedPlayerCards[squadPlayerNum].transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelProgress").gameObject.SetActive(false);
                            }

                            // Tutorial hand if there's atleast one upgradeable card
                            if (tutorialMode && !tutorialHandShown && PlayerFunctions.IsUpgradeAvailable(sqaudPlayers[i].level, sqaudPlayers[i].rating, sqaudPlayers[i].levelProgress, sqaudPlayers[i].retired)) {
                                Util.DebugLog("hand to upgrade? " + sqaudPlayers[i].playerName);
                                tutorialHandPlayer = true;
                                GameObject tutorialHandPlayers = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("Parent-TutorialHand-Player").gameObject;
                                tutorialHandPlayers.SetActive(true);
                                playerCardHeight = spawnedPlayerCards[squadPlayerNum].transform.GetComponent<RectTransform>().rect.height;
                                handPosition = spawnedPlayerCards[squadPlayerNum].transform.position;
                                tutorialHandPlayers.GetComponent<RectTransform>().position = handPosition;
                                RectTransform handRT = tutorialHandPlayers.transform.Find("TutorialHand-Player").GetComponent<RectTransform>();
                                handRT.anchoredPosition = new Vector2(handRT.anchoredPosition.x, -playerCardHeight / 2);
                                tutorialHandShown = true;
                            }
                            col++;

                            tacticCount++;
                        } else {
                            // SQUAD CARD: Filter position not correct, hide player
                            spawnedPlayerCards[squadPlayerNum].SetActive(false);
                        }

                    }   
                    }   
                }
            }
        }

        if (tacticCount == 0) {
            GameObject.Find("SquadHeading").transform.Find("SquadFilterNoPlayerText").gameObject.SetActive(true);
        } else {
            GameObject.Find("SquadHeading").transform.Find("SquadFilterNoPlayerText").gameObject.SetActive(false);
        }

        if (tournamentMode) {
          // check if submit button needs toggling
          if (tacticsSubmitAllowed) {
            GameObject.Find("TacticsPitchTemplate").transform.Find("Join").gameObject.SetActive(true);
            GameObject.Find("TacticsPitchTemplate").transform.Find("JoinDisabled").gameObject.SetActive(false);
          } else {
            GameObject.Find("TacticsPitchTemplate").transform.Find("Join").gameObject.SetActive(false);
            GameObject.Find("TacticsPitchTemplate").transform.Find("JoinDisabled").gameObject.SetActive(true);
          }
        }
        Tactics tactics = GameObject.Find("GameManager").GetComponent<Tactics>();
        tactics.changeFormation(gameData.tacticsData.formationID);

        ScreenController scrl = GameObject.Find("ScreenScroller").transform.GetComponent<ScreenController>();
        scrl.squadMaxY = Math.Abs(cardPosY) + 200;
    }

    public void drawSquadScreen(PlayerData[] squadPlayers) {
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        // control translations
        GameObject.Find("CardCollectionHeadingText").GetComponent<Text>().text = Translation.GetText("card-collection").ToUpper();
        GameObject.Find("SquadFilterNoPlayerText").GetComponent<Text>().text = Translation.GetText("no-players");
        GameObject.Find("TacticsHeadingText").GetComponent<Text>().text = Translation.GetText("squadscreen-tactics").ToUpper();
        GameObject.Find("SubsHeading").GetComponent<Text>().text = Translation.GetText("squadscreen-substitutes").ToUpper();
        GameObject.Find("GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/TacticsPitchTemplate/TacticsHeading/Panel/NewFeature-NewText").GetComponent<Text>().text = string.Empty;
        GameObject.Find("GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/TacticsPitchTemplate/TacticsHeading/Panel/NewFeatureTextHeading").GetComponent<Text>().text = Translation.GetText("string-kits");
        GameObject.Find("MenuGlobals").GetComponent<KitImageController>().DrawKitChooseSquadIcon();

        Transform subsButton = GameObject.Find("Subs-InfoButton").transform;
        string toolTipString = Translation.GetText("tactics-substitutes-info1");
        toolTipString += "\n\n";
        toolTipString += Translation.GetText("tactics-substitutes-info2");
        toolTipString += "\n\n";
        toolTipString += Translation.GetText("tactics-substitutes-info3");
        toolTipString += "\n\n";
        toolTipString += Translation.GetText("tactics-substitutes-info5");
        GameObject subsToolTip = ToolTipController.Instance().CreateToolTip(toolTipString, subsButton);

        subsButton.GetComponent<Button>().onClick.AddListener(delegate () {
            ToolTipController.Instance().ShowToolTip(subsToolTip, subsButton);
        });

        GameObject.Find("TrainingMatchButton").transform.Find("Text").GetComponent<Text>().text = Translation.GetText("arenaName-Training");

        GameObject squadScreenKitButton = GameObject.Find("ChooseKitButton");

        GameObject.Find("BoostButton").GetComponent<Button>().onClick.AddListener(delegate () {
            DrawManagerScreen(gameData.clubData.level);
        });

        GameObject.Find("BoostButton").transform.Find("Text").GetComponent<Text>().text = Translation.GetText("boosts");

        GameObject.Find("TrainingMatchButton").transform.Find("Trainingheading").GetComponent<Text>().text = Translation.GetText("arenaName-Training");

        if (gameManager.gameData.clubData.tutorialComplete == 1) {

            GameObject.Find("TrainingMatchButton").GetComponent<Button>().onClick.AddListener(delegate {
                ShowTrainingConfirmModal();
            });
            if (squadScreenKitButton != null) {

                squadScreenKitButton.GetComponent<Button>().onClick.AddListener(delegate {
                    ModalController.Instance().ShowChooseKitModal();
                });
            }
        } else {
            GameObject.Find("TrainingMatchButton").gameObject.SetActive(false);
            if (squadScreenKitButton != null) {
                squadScreenKitButton.gameObject.SetActive(false);
            }
        }

        if (gameCanvas == null) {
            return;
        }
        Transform screenScroller = gameCanvas.transform.Find("ScreenScroller");
        if (screenScroller == null) {
            return;
        }

        Transform tacticPitchContent = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("TacticsPitchTemplate");
        squadList = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("SquadList");

        Tactics tactics = GameObject.Find("GameManager").GetComponent<Tactics>();

        GameObject.Find("FormationButtonLeft").GetComponent<Button>().onClick.AddListener(delegate {
            tactics.changeFormation(gameData.tacticsData.formationID - 1);
        });

        GameObject.Find("FormationButtonRight").GetComponent<Button>().onClick.AddListener(delegate {
            tactics.changeFormation(gameData.tacticsData.formationID + 1);
        });

        spawnedPlayerCards = new List<GameObject>();
        spawnedTacticsCards = new List<GameObject>();

        Util.DebugLog("Tactics = " + gameData.tacticsData.lineup.Length);

        RectTransform rt;
        int playerPosInTactics = -1;
        int tacticCounter = 0;
        int squadCounter = 0;

        // setting up spacing
        for (int i = 0; i < squadPlayers.Length; i++) {

            playerPosInTactics = (int)System.Array.IndexOf(gameData.tacticsData.lineup, squadPlayers[i].playerDataID);

            if (playerPosInTactics >= 0) {
                spawnedTacticsCards.Add(Instantiate(TacticPlayerCard));
                spawnedTacticsCards[tacticCounter].name = "tactics" + squadPlayers[i].playerDataID;
                spawnedTacticsCards[tacticCounter].GetComponent<PlayerCard>().PlayerData = squadPlayers[i];
                spawnedTacticsCards[tacticCounter].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.TacticsPlayer, false);

                spawnedTacticsCards[tacticCounter].transform.SetParent(tacticPitchContent, false);

                rt = spawnedTacticsCards[tacticCounter].transform.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.rect.width / 2, -rt.rect.height / 2);

                tacticCounter++;
            } else {

                spawnedPlayerCards.Add(Instantiate(PlayerCard));
                spawnedPlayerCards[squadCounter].name = "squad" + squadPlayers[i].playerDataID;
                spawnedPlayerCards[squadCounter].GetComponent<PlayerCard>().PlayerData = squadPlayers[i];
                spawnedPlayerCards[squadCounter].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SquadPlayer, false);

                spawnedPlayerCards[squadCounter].transform.SetParent(squadList, false);

                rt = spawnedPlayerCards[squadCounter].transform.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.rect.width / 2, -rt.rect.height / 2);

                squadCounter++;
            }

        }

        redrawSquadScreen(true);

    }

    private void ShowTrainingConfirmModal() {

        string trainingMatchConfirmText = Translation.GetText("match-training-dialog1") + Environment.NewLine + Environment.NewLine
            + Translation.GetText("match-training-dialog2");

        ModalController.Instance().ShowGenericModal(trainingMatchConfirmText, delegate () {
            PhotonMultiplayer mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
            mp.StartTrainingGame();
        }, Translation.GetText("string-yes"), Translation.GetText("string-no"));

    }

    public void startPackSlot(int packSlot)
    {
        if (packSlotReady)
        {
            tutorialHandPack = false; // never submitted first pack one so we clear the hand
            int timestamp = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds + serverTimeDifference;
            switch (packSlot)
            {
                case 1:
                    gameData.clubData.slot1PackDate = timestamp;
                    break;
                case 2:
                    gameData.clubData.slot2PackDate = timestamp;
                    break;
                case 3:
                    gameData.clubData.slot3PackDate = timestamp;
                    break;
                case 4:
                    gameData.clubData.slot4PackDate = timestamp;
                    break;

            }

            slotPackPauseDisplay = true;
            drawPackSlots(0);

            packSlotReady = false;
            AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("postaction", "packstart");
            parameters.Add("ps", packSlot.ToString());
            ajaxRequest.Post(parameters, startPackSlotCallback);
        }
    }

    public void startPackSlotCallback(UnityWebRequest response)
    {
        string jsonString = response.downloadHandler.text;
        Util.DebugLog(jsonString);

        Util.DebugLog("jsonString" + jsonString);

        packSlotReady = true;
        PackSlotDataDownload packSlotDataDownload = JsonUtility.FromJson<PackSlotDataDownload>(jsonString);
        updatePackSlotData(packSlotDataDownload);
        slotPackPauseDisplay = false;
        drawPackSlots(0);
    }

    public void updatePlayerRequestTimer(PackSlotDataDownload slotData)
    {
        gameData.clubData.playerRequestTime = slotData.playerRequestTime;
        requestPlayerTimer = gameData.clubData.playerRequestTime + 25200;
    }

    public void updatePackSlotData(PackSlotDataDownload slotData)
    {
        gameData.clubData.playerRequestTime = slotData.playerRequestTime;

        gameData.clubData.freePackDate = slotData.freePackDate;

        gameData.clubData.goalPackLevel = slotData.goalPackLevel;
        gameData.clubData.goalPackDate = slotData.goalPackDate;

        gameData.clubData.slot1PackDate = slotData.slot1PackDate;
        gameData.clubData.slot1PackLevel = slotData.slot1PackLevel;
        gameData.clubData.slot1PackArena = slotData.slot1PackArena;

        gameData.clubData.slot2PackDate = slotData.slot2PackDate;
        gameData.clubData.slot2PackLevel = slotData.slot2PackLevel;
        gameData.clubData.slot2PackArena = slotData.slot2PackArena;

        gameData.clubData.slot3PackDate = slotData.slot3PackDate;
        gameData.clubData.slot3PackLevel = slotData.slot3PackLevel;
        gameData.clubData.slot3PackArena = slotData.slot3PackArena;

        gameData.clubData.slot4PackDate = slotData.slot4PackDate;
        gameData.clubData.slot4PackLevel = slotData.slot4PackLevel;
        gameData.clubData.slot4PackArena = slotData.slot4PackArena;

        requestPlayerTimer = gameData.clubData.playerRequestTime + 25200;
        freePackTimer1 = gameData.clubData.freePackDate + 14400;
        freePackTimer2 = gameData.clubData.freePackDate + 28800;
        goalPackTimer1 = gameData.clubData.goalPackDate + 86400;
    }

    public void buyPack(int packLevel, int packSlot, int CreditAmount)
    {
        int creditsNeeded = 0;
        if (CreditAmount > 0)
        {
            creditsNeeded = CreditAmount;
        } else 
        if (packSlot > 0)
        {
            creditsNeeded = 0;
        }
        else
        {
            creditsNeeded = Util.GetBuyPackAmount(packLevel, 0);
        }

        if (gameData.clubData.credits >= creditsNeeded)
        {
            packReady = false;
            specialOfferOpenPack = false;
            packOpening.DrawPackOpeningScreen(packLevel, false);
            PlayClip(mac.Pack_Open, false);

            Util.DebugLog("buyPack: pl= " + packLevel + " ps=" + packSlot + " ca=" + CreditAmount);
            AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("postaction", "buypack");
            parameters.Add("pl", packLevel.ToString());
            parameters.Add("ps", packSlot.ToString());
            parameters.Add("ca", CreditAmount.ToString());
            ajaxRequest.Post(parameters, buyPackCallback);

            Analytics.CustomEvent("InGamePurchase", new Dictionary<string, object>
            {
               { "Type", "PackSlot" },
               { "PackLevel", packLevel },
               { "Amount", CreditAmount}
            });

            // AppsFlyer version
            Dictionary<string, string> myDictionary = new Dictionary<string,string>();
            myDictionary.Add("Type", "PackSlot");
            myDictionary.Add("PackLevel", packLevel.ToString());
            myDictionary.Add("Amount", CreditAmount.ToString());
            AppsFlyer.trackRichEvent("InGamePurchase", myDictionary );
        } else {
                string titleText = Translation.GetText("not-enough-credits");
                string contentText = Translation.GetText("youre-out-of-credits-message");
                string confirmText = Translation.GetText("go-to-shop");
                ModalController.Instance().showNoCreditsModal(titleText, contentText, confirmText);
        }
    }

    public void buyDataPackSlot(int neededCredits = 100 )
    {
        if (gameData.clubData.credits >= neededCredits)
        {
            AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("postaction", "buyDataPackSlot");
            ajaxRequest.Post(parameters, buyDataPackSlotCallback);
        } else {
                ModalController.Instance().closeAllModals();

                string titleText = Translation.GetText("not-enough-credits");
                string contentText = Translation.GetText("youre-out-of-credits-message");
                string confirmText = Translation.GetText("go-to-shop");
                ModalController.Instance().showNoCreditsModal(titleText, contentText, confirmText);
            }
    }

    public void buyDataPackSlotCallback(UnityWebRequest response)
    {
        string jsonString = response.downloadHandler.text;
        Util.DebugLog(jsonString);

        BuyDataPackSlotResponse buyDataPackSlotResponse = JsonUtility.FromJson<BuyDataPackSlotResponse>(jsonString);
        if (buyDataPackSlotResponse.numPackEditSlots > 0)
        {
            gameData.numPackEditSlots = buyDataPackSlotResponse.numPackEditSlots;
          
            Util.DebugLog("Data pack edit added");
            GameObject OutOfCreditsPanel = GameObject.Find("DataPackPaidEditPanel");
            OutOfCreditsPanel.SetActive(false);
            ModalController.Instance().showDataPackEdit();

            Analytics.CustomEvent("InGamePurchase", new Dictionary<string, object>
            {
               { "Type", "Datapack" }
            });

            // appsflyer version
            Dictionary<string, string> afDictionary = new Dictionary<string,string>();
            afDictionary.Add("Type", "Datapack");
            AppsFlyer.trackRichEvent("InGamePurchase", afDictionary );
        }
        else
        {
            Util.DebugLog("Data pack edit not added");
        }
    }
}
