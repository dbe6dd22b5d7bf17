using System;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    //create the pack slot logic on back screen        
    public void drawPackSlots(int packSlotHide)
    {
        // While pauseDrawPackSlots is set the call does nothing, so existing slot instances and
        // the shared countdown fields stay as they are.
        if (pauseDrawPackSlots)
        {
            return;
        }
        //decrement the param by 1 to account for array index difference
        packSlotHide -= 1;


        int packLevelVar = 0;
        int packArenaVar = 0;
        double packDateVar = 0;
        string packVarName = string.Empty;
        int epoch_PackOpenTimeVar = 0;
        bool packSlotsActive = false;
        // Ends up true when no slot has a countdown running, either because none ever started or
        // because all have finished. Only then do unstarted slots get the tap-to-unlock template;
        // while any countdown runs they get the locked template instead.
        bool packsAllLocked;


        // Current time in whole seconds since epochStart, shifted by serverTimeDifference. Every
        // pack date below is compared against this value.
        int date_now = (int)((DateTime.UtcNow - epochStart).TotalSeconds) + serverTimeDifference;
        // A fresh array is made on each call; entries for the skipped slot and for empty slots
        // stay null.
        packSlotPacks = new GameObject[4];

        //check pack slots all locked
        if ((gameData.clubData.slot1PackDate <= 0) && (gameData.clubData.slot2PackDate <= 0) && (gameData.clubData.slot3PackDate <= 0) && (gameData.clubData.slot4PackDate <= 0))
        {
            // packs are locked or ready to open - a new club with all locked
            packsAllLocked = true;
        }
        else
        {
            //any pack slots unlocked?
            packsAllLocked = false;

            //open any pack slots on server side ready?
            if (gameData.clubData.slot1PackDate > 0)
            {
               
              epoch_PackOpenTimeVar = Util.GetPackOpenNowTime(gameData.clubData.slot1PackLevel);
              // The stored slot date is when the unlock started, and adding the level's open time
              // gives when it finishes. Example: date 1000 with an open time of 3600 finishes at
              // 4600, so the slot is still counting while date_now is below 4600.
              packDateVar = gameData.clubData.slot1PackDate + epoch_PackOpenTimeVar;
               
                //Logic dicating if pack slots present destroy
                if (packDateVar > date_now) { packSlotsActive = true; } 
            }
            // Every slot is checked with no early exit; any one still counting is enough to set
            // packSlotsActive.
            if (gameData.clubData.slot2PackDate > 0)
            {
               
              epoch_PackOpenTimeVar = Util.GetPackOpenNowTime(gameData.clubData.slot2PackLevel);
              packDateVar = gameData.clubData.slot2PackDate + epoch_PackOpenTimeVar;
                //Logic dicating if pack slots present destroy
                if (packDateVar > date_now) { packSlotsActive = true; } 
            }

            if (gameData.clubData.slot3PackDate > 0)
            {
               
              epoch_PackOpenTimeVar = Util.GetPackOpenNowTime(gameData.clubData.slot3PackLevel);
                packDateVar = gameData.clubData.slot3PackDate + epoch_PackOpenTimeVar;

                //Logic dicating if pack slots present destroy
                if (packDateVar > date_now) { packSlotsActive = true; } 
            }
            if (gameData.clubData.slot4PackDate > 0)
            {
               
              epoch_PackOpenTimeVar = Util.GetPackOpenNowTime(gameData.clubData.slot4PackLevel);
                packDateVar = gameData.clubData.slot4PackDate + epoch_PackOpenTimeVar;
                //Logic dicating if pack slots present destroy
                if (packDateVar > date_now) { packSlotsActive = true; } 
            }

            //if none of the pack timers are in the future, allow all packs to be unlocked again
            if (packSlotsActive == false) { packsAllLocked = true; }
        }



        //create a coroutine for each visible pack
        for (int i = 0; i < 4; i++)
        {
            // packSlotHide is now 0-based, so passing 1 to 4 skips that slot and passing 0 or
            // anything outside 1 to 4 skips none. A skipped slot keeps whatever it showed before:
            // its old instance is not destroyed and its Text is not touched.
            if (packSlotHide == i) { continue; }

            switch (i)
            {
                case 0:
                    packLevelVar = gameData.clubData.slot1PackLevel;
                    packDateVar = gameData.clubData.slot1PackDate;
                    packArenaVar = gameData.clubData.slot1PackArena;
                    packVarName = "PackSlot1";
                    break;
                case 1:
                    packLevelVar = gameData.clubData.slot2PackLevel;
                    packDateVar = gameData.clubData.slot2PackDate;
                    packArenaVar = gameData.clubData.slot2PackArena;
                    packVarName = "PackSlot2";

                    break;
                case 2:
                    packLevelVar = gameData.clubData.slot3PackLevel;
                    packDateVar = gameData.clubData.slot3PackDate;
                    packArenaVar = gameData.clubData.slot3PackArena;
                    packVarName = "PackSlot3";

                    break;
                case 3:
                    packLevelVar = gameData.clubData.slot4PackLevel;
                    packDateVar = gameData.clubData.slot4PackDate;
                    packArenaVar = gameData.clubData.slot4PackArena;
                    packVarName = "PackSlot4";
                    break;
                default:
                    break;
            }


            // Each slot holds its "Text" label plus, after an earlier draw, one instance named
            // "packSlotTemplate". More than one child means that instance is still there and must
            // be removed before a new one is added. Unity's Destroy only takes effect at the end
            // of the frame, so within the same frame the old instance still counts as a child.
            if (gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName).childCount > 1)
            {
                Destroy(gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName).Find("packSlotTemplate").gameObject);
            }
           
            Util.DebugLog(packVarName + "packLevelVar: " + packLevelVar + "packDateVar: " + packDateVar);

            //Logic to check if pack is unlocked or not
            if (packLevelVar > 0)
            {
                //Ready to unlock pack so hide the unlock text if shown
                gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName).Find("Text").gameObject.SetActive(false);

              // The open time for this slot's level is reused below, both for the finish time and
              // for the hours or seconds shown on unstarted slots.
              epoch_PackOpenTimeVar = Util.GetPackOpenNowTime(packLevelVar);
                int packSlotCreditAmount = Util.GetPackOpenNowCredits(packLevelVar);

                Util.DebugLog(packVarName + "date_now: " + date_now + "packDateVar: " + packDateVar);

                //Determine if pack is ready to open now
                //Handle packs locked with non-zero timers
                if (packDateVar > 0)
                {

                    // From here on packDateVar is the finish time, not the start time.
                    packDateVar = packDateVar + epoch_PackOpenTimeVar;

                    // A pack finishing exactly now counts as ready.
                    if (packDateVar <= date_now)
                    {
                        Util.DebugLog(packVarName + "ready to open ");

                        //pack is unlocked i.e. countdown timer is 0, so show the open pack button
                     
                        packSlotPacks[i] = Instantiate(packSlotOpen, gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName), false);

                        //assign pack values to the new card slot pack
                        packSlotPacks[i].transform.GetComponent<ShopBuyPack>().packLevel = packLevelVar;
                        // Slot numbers handed to controllers are 1-based, the same convention as
                        // packSlotHide.
                        packSlotPacks[i].transform.GetComponent<ShopBuyPack>().packSlot = i + 1;
                        packSlotPacks[i].transform.Find("Text").GetComponent<Text>().text = Translation.GetText("pack-open").ToUpper();
                        
                        if(tutorialMode)
                        {
                            tutorialHandPack = true;
                        }
                    }
                    else
                    {
                        Util.DebugLog(packVarName + "counting down pack ");

                      

                        //pack is locked so show counting down pack and timer held in packDateVar
                        packSlotPacks[i] = Instantiate(packSlotCountDown, gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName), false);

                        packSlotPacks[i].transform.Find("OpenNowText").GetComponent<Text>().text = Translation.GetText("pack-open-now");

                        //hack. send a long timer per pack. hijack the update function here with a seperate timer for pack slots
                        slotPackStart = true;
                        // These fields drive the single countdown shown by the update loop. They
                        // are overwritten for each counting slot, so if several slots count down,
                        // the last one in slot order is the one tracked.
                        slotPackTimer1 = packDateVar + serverTimeDifference;
                        slotPackLevel = packLevelVar;
                        slotPackCreditAmount = packSlotPacks[i].transform.Find("CreditText").gameObject;
                        slotPackTimerMinuteOutter = packSlotPacks[i].transform.Find("Pack-Timer-Digital").gameObject;
                        slotPackTimerSecondsOutter = packSlotPacks[i].transform.Find("Pack-Timer-Digital-Seconds").gameObject;


                        // Destroying rather than hiding is enough here because every redraw
                        // instantiates a fresh copy of the template.
                        if (slotPackPauseDisplay)
                        {
                            //this happens when the player has gone into the unlock pack countdown screen. remove the pack,green back board, and free pack text plus the credit symbol
                            packSlotPacks[i].transform.Find("Panel").gameObject.SetActive(false);
                            slotPackTimerMinuteOutter.SetActive(false);
                            slotPackTimerSecondsOutter.SetActive(false);
                            Destroy(packSlotPacks[i].transform.Find("Clockface").gameObject);
                            Destroy(packSlotPacks[i].transform.Find("CreditImage").gameObject);
                            Destroy(packSlotPacks[i].transform.Find("OpenNowText").gameObject);
                            Destroy(packSlotPacks[i].transform.Find("BackPanelImage").gameObject);

                            slotPackCreditAmount.GetComponent<Text>().text = string.Empty;

                            //disable the button, otherwise free pack unlock amount shows on open pack countdown
                            packSlotPacks[i].GetComponent<Button>().enabled = false;
                        }
                        else
                        {
                            //if the free pack is unlocking, then set timer 5 mins into the future
                            if (packLevelVar == 1)
                            {
                                // For the level-1 pack the unlock-now modal is removed, so tapping
                                // shows no credit price. Its countdown target is reset from
                                // date_now on every redraw rather than taken from the stored date.
                                Destroy(packSlotPacks[i].transform.GetComponent<PackModalController>());
                                slotPackTimer1 = date_now + 5;

                                Destroy(packSlotPacks[i].transform.Find("CreditImage").gameObject);
                                Destroy(packSlotPacks[i].transform.Find("OpenNowText").gameObject);
                                Destroy(packSlotPacks[i].transform.Find("BackPanelImage").gameObject);
                                slotPackCreditAmount.GetComponent<Text>().text = string.Empty;
                            }
                            else
                            {
                                //find out how many minutes away is this pack unlock from completion right now? include sec variance
                                float deltaksdkf = Mathf.Abs((float)(date_now - slotPackTimer1));
                                Util.DebugLog("delta left:" + deltaksdkf);

                                // Example: 1500 seconds left gives 25 whole minutes and a price of
                                // ceil(2.5) = 3. 300 seconds gives 5 minutes and ceil(0.5) = 1.
                                // Under 60 seconds gives 0, which the clamp below raises to 1.
                                float mins_left = Mathf.Floor(deltaksdkf / 60.0f);
                                Util.DebugLog("mins left:" + mins_left);

                                //10 mins is 1 shamrock, 20 mins is 2 shamrocks. No credits shown less than 10 mins
                                float mins_left10 = Mathf.Ceil(mins_left / 10.0f);
                                                                
                                // Any remaining time costs at least one credit, so the unlock-now
                                // price is never 0.
                                if (mins_left10 < 1) { mins_left10 = 1; }

                                Util.DebugLog("20 mins left:" + mins_left10);

                                packSlotPacks[i].transform.Find("CreditText").GetComponent<Text>().text = mins_left10.ToString();
                                // The colour is only ever set to red. Each draw starts from a
                                // fresh instance with the template's colour, so it never needs
                                // resetting.
                                if (mins_left10 > gameData.clubData.credits) { slotPackCreditAmount.GetComponent<Text>().color = Util.HexToColour("FF0000"); }

                                //wire up the buttons onclick
                                packSlotPacks[i].transform.GetComponent<PackModalController>().packLevel = packLevelVar;
                                packSlotPacks[i].transform.GetComponent<PackModalController>().packSlot = i + 1;
                                // After Ceil the float price is whole-valued, so the int cast
                                // loses nothing.
                                packSlotPacks[i].transform.GetComponent<PackModalController>().CreditAmount = (int)mins_left10;
                            }

                            //sets the timer below the opening pack
                            updateslotPackCountDown(date_now);
                        }
                    }

                }
                else //slot not started unlocking yet
                {
                    // The two templates differ in children. That is why the label goes to
                    // "StartUnlockImage/Text" in one case and to "Text (1)" in the other.
                    GameObject displayTemplate = packsAllLocked ? packSlotUnlock : packSlotLocked;
                    packSlotPacks[i] = Instantiate(displayTemplate, gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName), false);

                    //wire up the button's onclick
                    packSlotPacks[i].transform.GetComponent<PackModalController>().packSlot = i + 1;
                    packSlotPacks[i].transform.GetComponent<PackModalController>().packLevel = packLevelVar;

                    // Arena numbers stay hidden until the club has two tutorial wins.
                    if (gameData.clubData.tutorialWins < 2)
                    {
                        packSlotPacks[i].transform.Find("ArenaText").gameObject.SetActive(false);
                    }
                    else
                    {
                        packSlotPacks[i].transform.Find("ArenaText").GetComponent<Text>().text = Translation.GetText("string-arena") + " " + packArenaVar.ToString();
                    }

                    if (packsAllLocked)
                    {
                        //first time the player opens a new club free pack. everything is locked
                        Util.DebugLog(packVarName + "not started opening yet packsAllLocked==true");
                        packSlotPacks[i].transform.Find("StartUnlockImage").Find("Text").GetComponent<Text>().text = Translation.GetText("pack-tap-unlock");
                    }
                    else
                    {
                        Util.DebugLog(packVarName + "not started opening yet packsAllLocked==false");
                        packSlotPacks[i].transform.Find("Text (1)").GetComponent<Text>().text = Translation.GetText("pack-locked");
                    }

                    packSlotPacks[i].transform.Find("PackLocked-Hour-letter").GetComponent<Text>().text = Translation.GetText("string-time-H");
                    packSlotPacks[i].transform.Find("PackLocked-Sec-letter").GetComponent<Text>().text = Translation.GetText("string-time-sec");

                    // Level 1 shows its open time in seconds and blanks the hour fields; other
                    // levels show whole hours.
                    if (packLevelVar == 1)
                    {
                        if (packsAllLocked == false)
                        {
                            // While another countdown runs, the level-1 slot loses its modal
                            // controller, so tapping it opens nothing.
                            Destroy(packSlotPacks[i].transform.GetComponent<PackModalController>());
                        }
                        packSlotPacks[i].transform.Find("PackLocked-Hour").GetComponent<Text>().text = string.Empty;
                        packSlotPacks[i].transform.Find("PackLocked-Hour-letter").GetComponent<Text>().text = string.Empty;

                        packSlotPacks[i].transform.Find("PackLocked-Sec").GetComponent<Text>().text = epoch_PackOpenTimeVar.ToString();
                    }
                    else
                    {
                        packSlotPacks[i].transform.Find("PackLocked-Sec").GetComponent<Text>().text = string.Empty;
                        packSlotPacks[i].transform.Find("PackLocked-Sec-letter").GetComponent<Text>().text = string.Empty;

                        // Example: 10800 seconds shows 3, and 7199 shows 1 because integer
                        // division drops the remainder.
                        packSlotPacks[i].transform.Find("PackLocked-Hour").GetComponent<Text>().text = ((epoch_PackOpenTimeVar / 60) / 60).ToString();
                    }


                }


                //set the name of the pack to be removed at click time
                packSlotPacks[i].name = "packSlotTemplate";

                //load the pack image for this pack level
                packSlotPacks[i].transform.Find("PackImage").GetComponent<PackImageController>().LoadPackImage(packLevelVar);

                // Needed for drag and drop functionality : If the parent of prefab is anything else other than Canvas it will work fine.
                packSlotPacks[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

            }
            else
            {
                // A slot with level 0 or less is empty and only shows its Text label.
                gameCanvas.transform.Find("ScreenScroller").Find("MainScreen").Find("CardSlots").Find(packVarName).Find("Text").gameObject.SetActive(true);
            }

        }
    }

    private void recreateGameCanvas()
    {
        if (gameCanvas == null)
        {
        }
    }

    /// <summary>
    /// Every list entry must be non-null. GameObject.Find in syncSquadSpawnedList gives null for a
    /// card it cannot find, and SetActive on that entry would throw.
    /// </summary>
    public void toggleAllPlayerObjects(bool display)
    {
        for (int i = 0; i < spawnedPlayerCards.Count; i++)
        {
            spawnedPlayerCards[i].SetActive(display);
        }

        for (int i = 0; i < spawnedTacticsCards.Count; i++)
        {
            spawnedTacticsCards[i].SetActive(display);
        }
    }

    //initial screen load + update function. keep this synced up with the current PlayerData and spawned objects
    public void syncSquadSpawnedList()
    {
        // Showing all cards before clearing matters. The old lists are the only references used to
        // reactivate hidden cards, and GameObject.Find below only finds active objects.
        PlayerData[] PlayerList = gameData.playerData;

        //pre-emptively show all player cards before looping
        toggleAllPlayerObjects(true);

        //clear out old list. will get refreshed
        spawnedPlayerCards.Clear();
        spawnedTacticsCards.Clear();

        for (int i = 0; i < PlayerList.Length; i++)
        {

            //check if player is part of active tactics screen
            int tacticsIndex = Array.IndexOf(gameData.tacticsData.lineup, PlayerList[i].playerDataID);

            //sort into tactics vs free player
            if (tacticsIndex >= 0)
            {
                //found a player on the tactics screen
                string playerCardTacticsName = "tactics" + PlayerList[i].playerDataID.ToString();
                // Both lists are filled in playerData order, split by lineup membership.
                // toggleSquadCardsStats relies on this to reach a player's card by counting.
                spawnedTacticsCards.Add(GameObject.Find(playerCardTacticsName));
            }
            else
            {
                //found a squad player free at home
                string playerCardPlayerName = "squad" + PlayerList[i].playerDataID.ToString();
                spawnedPlayerCards.Add(GameObject.Find(playerCardPlayerName));
            }
        }
    }

    /// <summary>
    /// Values above 4 wrap to 0, so the button cycles through five filters. Negative values are not
    /// wrapped and match no case, which leaves the label empty.
    /// </summary>
    public void toggleSquadFilter(int showPlayers, bool redraw)
    {
        if (showPlayers > 4) { showPlayers = 0; }

        squadFilter = showPlayers;

        GameObject buttonFilter = GameObject.Find("ButtonPosition");
        // Listeners are cleared before one is added. Otherwise each call would stack another, and
        // one click would advance the filter several times.
        buttonFilter.GetComponent<Button>().onClick.RemoveAllListeners();

        //load text and onclick future state handler
        string buttonText = String.Empty;
        string throwawayFilterText = Translation.GetText("squad-filter-viewall");

        switch (squadFilter)
        {
            case 0:
                buttonText = Translation.GetText("squad-filter-viewall");
                break;
            case 1:
                buttonText = Translation.GetText("squad-filter-goalkeepers");
                break;
            case 2:
                buttonText = Translation.GetText("squad-filter-defenders");
                break;
            case 3:
                buttonText = Translation.GetText("squad-filter-midfielders");
                break;
            case 4:
                buttonText = Translation.GetText("squad-filter-forwards");
                break;
         }


        buttonFilter.transform.Find("Text").GetComponent<Text>().text = buttonText;

        buttonFilter.GetComponent<Button>().onClick.AddListener(delegate
        {
            // The closure reads squadFilter when clicked, so it always advances from the state
            // current at that moment.
            toggleSquadFilter(squadFilter + 1, true);
        });


        if (redraw)
        {
            //full screen refresh when player re-orders. wipe list, rebuild with new sort
            redrawSquadScreen(false);
        }
    }

    public void toggleSquadCardsStats(bool showStats, bool setButtons = false, int PlayerDataID = -1)
    {
        PlayerData[] squadPlayerList = gameData.playerData;


        //transform parent
        Transform content = GameObject.Find("SquadScreen").transform.Find("ScrollView").Find("Viewport").Find("Content");

        //screen y is static. use top of screen for referencing y. values will start at 0 and go negative
        Vector2 topYPostsion2 = squadList.GetComponent<RectTransform>().position;




        //trim the list if the player is editing their squad
        int squadCount = squadPlayerList.Length;

        // A positive PlayerDataID toggles only that player's card and leaves the flip button
        // alone. A value of 0 or the default -1 processes the whole squad.
        if (PlayerDataID > 0)
        {
            squadCount = 1;
        }
        else
        {

            //set the btn's text
            //check the current state of the squad player cards
            //Toggle button state. if viewing statistics, revert the cards back to original state
            GameObject btnFlipSquadCard = GameObject.Find("ButtonCardFlip");
            btnFlipSquadCard.GetComponent<Button>().onClick.RemoveAllListeners();

            if (showStats)
            {
                squadViewStats = true;
                btnFlipSquadCard.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("squad-view-statistics");

                btnFlipSquadCard.GetComponent<Button>().onClick.AddListener(delegate
                {
                    toggleSquadCardsStats(false, false, -1);
                });
            }
            else
            {
                squadViewStats = false;
                btnFlipSquadCard.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("squad-view-standard");

                btnFlipSquadCard.GetComponent<Button>().onClick.AddListener(delegate
                {
                    toggleSquadCardsStats(true, false, -1);
                });
            }

            // With setButtons, only the flip button's state and label change and no card is
            // touched.
            if (setButtons == true)
            {
                return;
            }
        }


        int buttonOffsetAddX = 0;
        int buttonOffsetAddY = 0;
        int squadScrollOffsetY = 0;
        int squadFrameOffsetY = 0;
        int rowCount = 0;

        RectTransform spawnedPlayerRect;

        // Counters start at -1 so the first increment lands on index 0. They step through
        // spawnedTacticsCards and spawnedPlayerCards in playerData order, which only matches those
        // lists if syncSquadSpawnedList built them from the same playerData.
        int heightCounterTactics = -1;
        int heightCounterPlayer = -1;

        //some card templates don't appear for new players so heightCounts will get thrown off. to fix this, we store the player search index here
        int playerSearchIndex = 0;



        //loop all the squad player cards
        for (int player = 0; player < squadCount; player++)
        {

            if (PlayerDataID > 0)
            {
                //when tactics screen calls this method with a PlayerDataID, we want to only toggle the card instead of the entire squad
                //seach the squadPlayerList until you find a match
                int precedingTactics = 0;
                int precedingPlayers = 0;
                for (int i = 0; i < squadPlayerList.Length; i++)
                {
                    if (squadPlayerList[i].playerDataID == PlayerDataID)
                    {
                        playerSearchIndex = i;
                        heightCounterTactics += precedingTactics;
                        heightCounterPlayer += precedingPlayers;
                        break;
                    }
                    if (Array.IndexOf(gameData.tacticsData.lineup, squadPlayerList[i].playerDataID) >= 0) { precedingTactics++; } else { precedingPlayers++; }
                }
            }
            else
            {
                playerSearchIndex = player;
            }



            //get squad screen templates



            //determine which index to use, by checking tactics status
            int tacticsIndex = Array.IndexOf(gameData.tacticsData.lineup, squadPlayerList[playerSearchIndex].playerDataID);
            if (tacticsIndex >= 0)
            {
                //found a player on the tactics screen
                heightCounterTactics++;
            }
            else
            {
                //found a squad player free at home
                heightCounterPlayer++;
            }

            // positionID 1 uses the GK reverse panel; every other position uses the outfield one.
            if (showStats)
            {


                //loop through GK + outfield panel template
                if (squadPlayerList[playerSearchIndex].positionID == 1)
                {
                    //gk panel logic

                    if (tacticsIndex >= 0)
                    {
                        //found a player on the tactics screen
                        spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplateAttributesGKSquadReverse").gameObject.SetActive(true);
                    }
                    else
                    {
                        //found a squad player free at home
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplateAttributesGKSquadReverse").gameObject.SetActive(true);
                    }

                }
                else
                {
                    //outfield panel
                    if (tacticsIndex >= 0)
                    {
                        //found a player on the tactics screen
                        spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplateAttributesOutfieldSquadReverse").gameObject.SetActive(true);
                    }
                    else
                    {
                        //found a squad player free at home
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplateAttributesOutfieldSquadReverse").gameObject.SetActive(true);
                    }
                }

                //selected player. loop through all the squad cards and turn off everything but the clicked card 

                //deactivate the standard portion first
                if (tacticsIndex >= 0)
                {
                    //found a player on the tactics screen

                    spawnedTacticsCards[heightCounterTactics].transform.Find("ImageHolder").gameObject.SetActive(true);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-Level").gameObject.SetActive(false);

                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-ProgressBar").gameObject.SetActive(false);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("Ability1").gameObject.SetActive(false);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-Position").gameObject.SetActive(false);
                }
                else
                {
                    //found a squad player free at home
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Image").gameObject.SetActive(false);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Level").gameObject.SetActive(false);

                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-ProgressBar").gameObject.SetActive(false);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("Ability1").gameObject.SetActive(false);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Position").gameObject.SetActive(false);

                    // The NewCard badge is only touched for cards with newPlayer set to 1.
                    if (squadPlayerList[playerSearchIndex].newPlayer == 1)
                    {
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("NewCard").gameObject.SetActive(false);
                    }
                }


                //set the reverse panels (GK + outfield) items accordingly - already active from above section. Off by one complications due to GK and outfield alternation

            }
            else
            {
                //loop through GK + outfield panel template

                if (squadPlayerList[playerSearchIndex].positionID == 1)
                {
                    //gk panel logic

                    if (tacticsIndex >= 0)
                    {
                        //found a player on the tactics screen
                        spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplateAttributesGKSquadReverse").gameObject.SetActive(false);
                    }
                    else
                    {
                        //found a squad player free at home
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplateAttributesGKSquadReverse").gameObject.SetActive(false);
                    }
                }
                else
                {
                    //outfield panel
                    if (tacticsIndex >= 0)
                    {
                        //found a player on the tactics screen
                        spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplateAttributesOutfieldSquadReverse").gameObject.SetActive(false);
                    }
                    else
                    {
                        //found a squad player free at home
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplateAttributesOutfieldSquadReverse").gameObject.SetActive(false);
                    }
                }

                //selected player. loop through all the squad cards and turn off everything but the clicked card 
                int playerCardRating = squadPlayerList[playerSearchIndex].rating;
                int cardType = BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetPlayerCardType(playerCardRating, "N");

                //activate the standard panel
                if (tacticsIndex >= 0)
                {
                    //found a player on the tactics screen
                    spawnedTacticsCards[heightCounterTactics].transform.Find("ImageHolder").gameObject.SetActive(true);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-Level").gameObject.SetActive(true);

                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-ProgressBar").gameObject.SetActive(true);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("Ability1").gameObject.SetActive(true);
                    spawnedTacticsCards[heightCounterTactics].transform.Find("CardTemplate-Position").gameObject.SetActive(true);
                }
                else
                {
                    //found a squad player free at home
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Image").gameObject.SetActive(true);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Level").gameObject.SetActive(true);

                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-ProgressBar").gameObject.SetActive(true);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("Ability1").gameObject.SetActive(true);
                    spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-Position").gameObject.SetActive(true);

                    if (squadPlayerList[playerSearchIndex].newPlayer == 1)
                    {
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("NewCard").gameObject.SetActive(true);
                        // For new players the level progress stays hidden even in the standard
                        // view.
                        spawnedPlayerCards[heightCounterPlayer].transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelProgress").gameObject.SetActive(false);
                    }
                }

            }
        }
    }

    public void toggleSquadOrder(int orderPlayers, bool redraw)
    {
        // Values above 2 wrap to 0, cycling through three sort orders.
        if (orderPlayers > 2) { orderPlayers = 0; }

        // The order is saved to PlayerPrefs under "squadOrder" before the label and the redraw are
        // updated.
        PlayerPrefs.SetInt("squadOrder", orderPlayers);
        squadOrder = orderPlayers;

        //grab buttons and remove btn listener
        GameObject buttonFilter = GameObject.Find("ButtonFilter");
        buttonFilter.GetComponent<Button>().onClick.RemoveAllListeners();

        string orderText = string.Empty;
        string currentOrderText = Translation.GetText("squad-order-position");
        switch (squadOrder)
        {
            case 0: //GK - F
                orderText = Translation.GetText("squad-order-position");
                break;
            case 1: //road to glory first
                orderText = Translation.GetText("card-type");
                break;
            case 2: //by arena last first
                orderText = Translation.GetText("squad-order-arena");
                break;
        }

        buttonFilter.transform.Find("Text").GetComponent<Text>().text = orderText;

        buttonFilter.GetComponent<Button>().onClick.AddListener(delegate
        {
            toggleSquadOrder(squadOrder + 1, true);
        });

        // This uses the wrapped value, so the image matches the label.
        buttonFilter.transform.Find("Image").GetComponent<CardImageController>().LoadSquadFilterButton(orderPlayers);

        if (redraw)
        {
            //full screen refresh when player re-orders. wipe list, rebuild with new sort
            redrawSquadScreen(false);
        }
    }
}
