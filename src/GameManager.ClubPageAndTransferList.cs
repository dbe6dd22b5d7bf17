/*
 * Drives the club screen, the club navigation badge, the request-player and free-pack countdowns,
 * and the shop's transfer-list cards. DrawClanPage looks up scene objects by name and stores them
 * in fields: the request timer objects, the request buttons, the league pack objects and the
 * badge. The countdown methods read those fields later, and the request countdown returns early
 * until rpRequestButton has been set. The countdowns take the current time in seconds, switch
 * between available and waiting states, and show the time that remains. The badge state is shared
 * through clanMsgBlobRequestState and requestNotificationSet, and the request countdown flips
 * requestNotificationSet so the badge changes only when the request state changes.
 * drawTransferList builds cards into numbered shop slots, and shopCardsShown keeps the staggered
 * flip of the first three slots from repeating until it is reset.
 */
using BRITEVEX.Player.PlayerFunctions;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Draws the club badge from a message count and a request-ready flag, and stores the flag in
    /// clanMsgBlobRequestState so DrawClanPage can redraw the badge later. For example, (false, 3)
    /// shows "3" on the message sprite, and (false, 0) hides the badge. Any exception, such as a
    /// missing object in the lookup path below, is logged, and the rest of the update is skipped.
    /// </summary>
    public void UpdateClanMessageNotificationBlob(bool requestAvailable, int numMessages = -1)
    {
        try
        {
            clanMsgBlobRequestState = requestAvailable;
            // The badge is looked up by path only when clubNotificationImage is still null;
            // DrawClanPage also assigns it directly.
            if (clubNotificationImage == null)
            {
                GameObject navBarSlide = GameObject.Find("NavigationBarSlide");
                clubNotificationImage = navBarSlide.transform.Find("NavImageLayer").transform.Find("ClubImage").transform.Find("MsgNotificationImage").gameObject;
            }

            // The badge is shown before its count is read or written; the last branch hides it
            // again when there is nothing to show.
            clubNotificationImage.SetActive(true);
            if (numMessages == -1)
            {
                // A count of -1 means "keep what the badge already shows". int.Parse throws on
                // non-numeric text, and the catch below then logs it and leaves the badge as it
                // was.
                // The card sprite marks the placeholder "1", which stands for no messages.
                numMessages = clubNotificationImage.GetComponent<SpriteRenderer>().sprite == BlipColourCard
                    ? 0
                    : int.Parse(clubNotificationImage.GetComponentInChildren<Text>().text);
            }
            else
            {
                clubNotificationImage.GetComponentInChildren<Text>().text = numMessages.ToString();
            }

            // With no messages but a request ready, the badge still shows "1" using the card
            // sprite. A later -1 call reads that card badge back as zero messages.
            if (numMessages == 0 && requestAvailable)
            {
                clubNotificationImage.GetComponent<SpriteRenderer>().sprite = BlipColourCard;
                clubNotificationImage.GetComponentInChildren<Text>().text = "1";
            }
            else if (numMessages > 0)
            {
                // A positive count keeps the number already written and switches to the message
                // sprite.
                clubNotificationImage.GetComponent<SpriteRenderer>().sprite = BlipColourMessage;
            }
            else
            {
                // This branch runs for 0 with no request, and also for any negative count other
                // than -1, such as -2, which was already written to the text above.
                clubNotificationImage.GetComponentInChildren<Text>().text = "0";
                clubNotificationImage.SetActive(false);

                // The check comes before the reset below, so setLastOnlineDate is posted only when
                // the stored count was nonzero, not every time the badge is hidden.
                if (gameData.clubData.messagesSinceLastLogin != 0)
                {
                    SetLastOnlineDate();
                }
                gameData.clubData.messagesSinceLastLogin = 0;
            }
        }
        catch (Exception e)
        {
            Util.DebugLog("UpdateClanMessageNotificationBlob() error'd: " + e.Message);
        }
    }

    /// <summary>
    /// Sends a setLastOnlineDate post through a new AjaxRequest component added to this object on
    /// each call, and routes the reply to SetLastOnlineDateCallback.
    /// </summary>
    void SetLastOnlineDate()
    {
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        AjaxRequest postReqSetLastOnlineDate = gameObject.AddComponent<AjaxRequest>();
        var postDataSetLastOnlineDate = new Dictionary<string, string>();
        postDataSetLastOnlineDate.Add("postaction", "setLastOnlineDate");
        postReqSetLastOnlineDate.Post(postDataSetLastOnlineDate, SetLastOnlineDateCallback);
    }

    void SetLastOnlineDateCallback(UnityEngine.Networking.UnityWebRequest response)
    {

    }

    /// <summary>
    /// Compares the current time in seconds against requestPlayerTimer, which DrawClanPage sets,
    /// and switches between the request button and a disabled button with a countdown.
    /// requestNotificationSet makes the badge update happen once per change of state, not on every
    /// call.
    /// </summary>
    public void updateRequestPlayerCountDown(int date_now)
    {

        // DrawClanPage assigns rpRequestButton in its in-club branch, together with the Request
        // timer objects and clubNotificationImage used below, so this return covers any call made
        // before that setup.
        if (rpRequestButton == null) return;

        // The comparison is strict, so when date_now equals the timer the request is still
        // waiting, and the countdown shows "00:00" and ".00".
        if (requestPlayerTimer < date_now)
        {
            if(!requestNotificationSet)
            {
                requestNotificationSet = true;
                string textMsgsCount = clubNotificationImage.GetComponentInChildren<Text>().text;
                // No count is passed, so the badge keeps its current number and only the request
                // flag changes how it is drawn.
                UpdateClanMessageNotificationBlob(true);
            }
            requestPlayerState = PackState.PackAvailable;
            RequestClock.SetActive(false);
            RequestPanel.SetActive(false);
            RequestTimerMinuteOutter.SetActive(false);
            RequestTimerSecondsOutter.SetActive(false);

            rpDisabledButton.SetActive(false);
            rpRequestButton.SetActive(true);
        }
        else
        {
            if(requestNotificationSet)
            {
                requestNotificationSet = false;
                UpdateClanMessageNotificationBlob(false);
            }

            requestPlayerState = PackState.WaitForNextPack;

            rpRequestButton.SetActive(false);
            rpDisabledButton.SetActive(true);

            // Splits the remaining seconds into parts. For example, 3725 seconds left gives 0
            // days, 1 hour, 2 minutes and 5 seconds, shown as "01:02" and ".05". Days are
            // subtracted but not displayed, so 90000 seconds left shows "01:00".
            float seconds = Mathf.Abs((float)(date_now - requestPlayerTimer));
            float days = Mathf.Floor(seconds / (60 * 60 * 24));
            seconds -= days * (60 * 60 * 24);
            float hours = Mathf.Floor(seconds / (60 * 60)) % 24;
            seconds -= hours * (60 * 60);
            float minutes = Mathf.Floor(seconds / 60) % 60;
            seconds -= minutes * 60;
            // milliseconds holds the leftover whole seconds, from 0 to 59, and not a fraction of a
            // second.
            float milliseconds = Mathf.Floor(seconds % 60);

            RequestClock.SetActive(true);
            RequestPanel.SetActive(true);
            RequestTimerMinuteOutter.SetActive(true);
            RequestTimerSecondsOutter.SetActive(true);
            RequestTimerMinuteOutter.transform.GetComponent<Text>().text = hours.ToString("00") + ":" + minutes.ToString("00");
            RequestTimerSecondsOutter.transform.GetComponent<Text>().text = "." + milliseconds.ToString("00");
        }
    }

    /// <summary>
    /// Uses the same state switch and countdown layout as the request timer, driven by
    /// freePackTimer1; freePackTimer2 only decides whether the second pack image is lit. The method
    /// needs FreePackImage1, FreePackImage2 and FreePack to be found by GameObject.Find, which
    /// returns null for missing or inactive objects.
    /// </summary>
    public void updateFreePackCountDown(int date_now)
    {
        if (FreePackTimerMinuteOutter == null)
        {
            return;
        }

        GameObject freePackImage1 = GameObject.Find("FreePackImage1");
        GameObject freePackImage2 = GameObject.Find("FreePackImage2");

        Color c1 = freePackImage1.GetComponent<SpriteRenderer>().color;
        Color c2 = freePackImage2.GetComponent<SpriteRenderer>().color;

        if (freePackTimer1 < date_now)
        {
            freePackState = PackState.PackAvailable;
            freePackImage1.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            // With the first pack ready, the second image turns full white only if its own timer
            // has also passed; otherwise it stays grey at half brightness.
            if (freePackTimer2 < date_now)
            {
                freePackImage2.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f);
            }
            else
            {
                freePackImage2.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            }

            FreePackTimerMinuteOutter.SetActive(false);
            FreePackTimerSecondsOutter.SetActive(false);
            fpOpen.SetActive(true);
            fpNextIn.SetActive(false);
            // The FreePack background comes from its PackOnClick component: freePackBkgnd while a
            // pack is available, and noPackBkgnd while waiting.
            Sprite freePackBkgnd = GameObject.Find("FreePack").GetComponent<PackOnClick>().freePackBkgnd;
            GameObject.Find("FreePack").GetComponent<SpriteRenderer>().sprite = freePackBkgnd;
        }
        else
        {
            freePackState = PackState.WaitForNextPack;
            freePackImage1.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            freePackImage2.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f);
            fpOpen.SetActive(false);
            fpNextIn.SetActive(true);

            // The countdown targets freePackTimer1 and uses the same arithmetic as the request
            // countdown, so days are dropped from the display.
            float seconds = Mathf.Abs((float)(date_now - freePackTimer1));
            float days = Mathf.Floor(seconds / (60 * 60 * 24));
            seconds -= days * (60 * 60 * 24);
            float hours = Mathf.Floor(seconds / (60 * 60)) % 24;
            seconds -= hours * (60 * 60);
            float minutes = Mathf.Floor(seconds / 60) % 60;
            seconds -= minutes * 60;
            float milliseconds = Mathf.Floor(seconds % 60);

            FreePackTimerMinuteOutter.SetActive(true);
            FreePackTimerSecondsOutter.SetActive(true);
            FreePackTimerMinuteOutter.transform.GetComponent<Text>().text = hours.ToString("00") + ":" + minutes.ToString("00");
            FreePackTimerSecondsOutter.transform.GetComponent<Text>().text = "." + milliseconds.ToString("00");
            Sprite freePackBkgnd = GameObject.Find("FreePack").GetComponent<PackOnClick>().noPackBkgnd;
            GameObject.Find("FreePack").GetComponent<SpriteRenderer>().sprite = freePackBkgnd;
        }
    }

    /// <summary>
    /// Looks up the club UI by name, fills in translated text, and shows one of three layouts: the
    /// locked screen for players outside a club below level 2, the club-browsing tabs for other
    /// players outside a club, or the in-club overlay. The in-club path also stores the objects and
    /// timers that the request countdown and the badge use.
    /// </summary>
    public void DrawClanPage()
    {
        Clan clan = GameObject.Find("Clan").GetComponent<Clan>();

        GameObject navigationBarSlide = GameObject.Find("NavigationBarSlide");

        GameObject overlayClubParent = GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").gameObject;

        GameObject overlayCanvasClubHeadingParent = overlayClubParent.transform.Find("ClubHeading").gameObject;

        GameObject overlayCanvasMessageBarParent = GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").transform.Find("Club-MessageBar").gameObject;
        // The names pair as follows: clansScreenCantJoinScreenParent holds Club-InClubScreen,
        // clansScreenClubScreenParent holds Club-NotInClubScreen, and clansScreenParent holds
        // Club-CantJoinScreen.
        GameObject clansScreenCantJoinScreenParent = GameObject.Find ("ClubsScreen").transform.Find ("Club-InClubScreen").gameObject;
        GameObject overlayCanvasClubTabsParent = GameObject.Find("OverlayCanvas").transform.Find("ClubOverlay").transform.Find("TabsPanel").gameObject;

        GameObject clansScreenClubScreenParent = GameObject.Find("ClubsScreen").transform.Find("Club-NotInClubScreen").gameObject;
        GameObject clansScreenClubTabsParent = clansScreenClubScreenParent.transform.Find("Club-Tabs").gameObject;

        GameObject clansScreenParent = GameObject.Find("ClubsScreen").transform.Find("Club-CantJoinScreen").gameObject;
        GameObject cantJoinClubTabsParent = clansScreenParent.transform.Find("Club-Tabs").gameObject;

        leaguePackPanelCollect = overlayClubParent.transform.Find("LeaguePackPanelCollect").gameObject;
        leaguePackPanelOpen = overlayClubParent.transform.Find("LeaguePackPanelOpen").gameObject;
        leaguePackPanelCountdown = overlayClubParent.transform.Find("LeaguePackPanelCountdown").gameObject;

        clanPageHostingFriendly = overlayCanvasClubHeadingParent.transform.Find("ClubHeading-HostingFriendly").gameObject;
        clanPageHeadingDefault = overlayCanvasClubHeadingParent.transform.Find("ClubHeading-Default").gameObject;
        clanPageHostingFriendly.transform.Find("Club-HostingFriendly-Message1").GetComponent<Text>().text = Translation.GetText("friendly-match");
        clanPageHostingFriendly.transform.Find("Club-HostingFriendly-Message2").GetComponent<Text>().text = Translation.GetText("waiting-for-club-member");
        clanPageHostingFriendly.SetActive(false);

        // This runs before the branch below, so the main screen shows clanData's name and badge
        // even when clanID is 0.
        GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/ClubName").GetComponent<Text>().text = gameData.clanData.clanName;

        Transform badgeTransform = GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/BadgeImage").transform;
        GameObject.Find("MenuGlobals").GetComponent<ClanImageController>().LoadClanBadge(gameData.clanData.badgeID, badgeTransform);

        // A clanID of 0 is treated as not being in a club, so the overlay and the message bar are
        // hidden.
        if (gameData.clanData.clanID == 0)
        {
            overlayClubParent.SetActive(false);
            clansScreenCantJoinScreenParent.SetActive(false);
            overlayCanvasMessageBarParent.SetActive(false);
            // Set to true so that, if the request countdown runs, an expired timer does not raise
            // the badge; a waiting-state tick would clear it instead.
            requestNotificationSet = true;

            if (gameData.clubData.level < 2)
            {
                clansScreenParent.SetActive(true);
                // AddListener appends to the existing listeners, so each call to DrawClanPage adds
                // another handler to these buttons.
                cantJoinClubTabsParent.transform.Find("ClubsLockedTab").GetComponent<Button>().onClick.AddListener(delegate { clan.LockedClanTabs(5); });
                cantJoinClubTabsParent.transform.Find("FriendsClubTab").GetComponent<Button>().onClick.AddListener(delegate { clan.LockedClanTabs(4); });
                cantJoinClubTabsParent.transform.Find("ClubsLockedTab").GetComponentInChildren<Text>().text = Translation.GetText("club");
                cantJoinClubTabsParent.transform.Find("FriendsClubTab").GetComponentInChildren<Text>().text = Translation.GetText("string-friends");

                clansScreenParent.transform.Find("ClubsLockedScreen").transform.Find("ClubUnlocksText").GetComponent<Text>().text = Translation.GetText("unlocks-club");
                clansScreenParent.transform.Find("ClubsLockedScreen").transform.Find("ClubUnlocksText1").GetComponent<Text>().text = Translation.GetText("manager-level");
                clansScreenParent.transform.Find("ClubsLockedScreen").transform.Find("Club-LowLevel-description").GetComponent<Text>().text = Translation.GetText("club-heading-description");
                clan.DrawSocialPage(clansScreenParent);

                clansScreenClubScreenParent.SetActive(false);
            }
            else
            {
                clansScreenParent.SetActive(false);
                clansScreenClubScreenParent.SetActive(true);

                // When this screen opens, ClubsTab is drawn as the active tab and the other three
                // tabs as inactive.
                clansScreenClubTabsParent.transform.Find("ClubsTab").GetComponent<SpriteRenderer>().sprite = activeTabBox;
                clansScreenClubTabsParent.transform.Find("CreateClubTab").GetComponent<SpriteRenderer>().sprite = inactiveTabBox;
                clansScreenClubTabsParent.transform.Find("SearchClubTab").GetComponent<SpriteRenderer>().sprite = inactiveTabBox;
                clansScreenClubTabsParent.transform.Find("FriendsClubTab").GetComponent<SpriteRenderer>().sprite = inactiveTabBox;

                clansScreenClubTabsParent.transform.Find("ClubsTab").GetComponent<Button>().onClick.AddListener(delegate { clan.SwitchNotInClanTabs(0); });

                clansScreenClubTabsParent.transform.Find("CreateClubTab").GetComponent<Button>().onClick.AddListener(delegate { clan.SwitchNotInClanTabs(1); });

                clansScreenClubTabsParent.transform.Find("SearchClubTab").GetComponent<Button>().onClick.AddListener(delegate { clan.SwitchNotInClanTabs(2); });

                clansScreenClubTabsParent.transform.Find("FriendsClubTab").GetComponent<Button>().onClick.AddListener(delegate { clan.SwitchNotInClanTabs(4); });

                clan.SetupNotInClanScreens();


            }
        }
        else
        {
            GameObject.Find("ClubName").GetComponent<Text>().text = gameData.clanData.clanName;
            clansScreenParent.SetActive(false);

            overlayClubParent.SetActive(true);
            overlayCanvasMessageBarParent.SetActive(true);
            clansScreenCantJoinScreenParent.SetActive(true);
            clansScreenClubScreenParent.SetActive(false);

            clan.SetupInClanScreens();

            // The request becomes available 25200 seconds, or 7 hours, after playerRequestTime. A
            // request made at 1000 gives a timer of 26200, and the countdown waits until date_now
            // passes 26200.
            requestPlayerTimer = gameData.clubData.playerRequestTime + 25200;
            RequestClock = overlayCanvasMessageBarParent.transform.Find("RequestClock").gameObject;
            RequestPanel = overlayCanvasMessageBarParent.transform.Find("RequestPanel").gameObject;
            RequestTimerMinuteOutter = overlayCanvasMessageBarParent.transform.Find("Request-Timer-Digital").gameObject;
            RequestTimerSecondsOutter = overlayCanvasMessageBarParent.transform.Find("Request-Timer-Digital-Second").gameObject;

            leaguePackTimer = gameData.clanData.goalCountTime;
            leaguePackMinuteOutter = overlayClubParent.transform.Find("LeaguePackPanelCollect").Find("Ends In Panel").Find("Tl-Timer-Digital").gameObject;
            leaguePackSecondsOutter = overlayClubParent.transform.Find("LeaguePackPanelCollect").Find("Ends In Panel").Find("Tl-Timer-Digital-Seconds").gameObject;
            leaguePackCountdownMinuteOutter = overlayClubParent.transform.Find("LeaguePackPanelCountdown").Find("Starts In Panel").Find("Tl-Timer-Digital").gameObject;
            leaguePackCountdownSecondsOutter = overlayClubParent.transform.Find("LeaguePackPanelCountdown").Find("Starts In Panel").Find("Tl-Timer-Digital-Seconds").gameObject;
            leaguePackStart = true;

            rpDisabledButton = overlayCanvasMessageBarParent.transform.Find("Club-DonateButton-disabled").gameObject;
            rpDisabledButton.transform.Find("Club-DonateText").GetComponent<Text>().text = Translation.GetText("request-players");
            rpRequestButton = overlayCanvasMessageBarParent.transform.Find("Club-DonateButton").gameObject;
            rpRequestButton.transform.Find("Club-DonateText").GetComponent<Text>().text = Translation.GetText("request-players");

            clubNotificationImage = navigationBarSlide.transform.Find("NavImageLayer").transform.Find("ClubImage").transform.Find("MsgNotificationImage").gameObject;
            // Redraws the badge from the stored request flag and the saved message count. With no
            // request and no messages, the badge is hidden and messagesSinceLastLogin is reset
            // inside that call.
            UpdateClanMessageNotificationBlob(clanMsgBlobRequestState, gameData.clubData.messagesSinceLastLogin);

            requestPlayerStart = true;
            // Cleared so that the first request countdown tick that finds the timer expired raises
            // the badge with UpdateClanMessageNotificationBlob(true).
            requestNotificationSet = false;
        }
    }

    /// <summary>
    /// Does nothing until tutorialWins reaches 2. It fills shop slots Shop-PlayerCard1 to N, where
    /// N is transferPlayers.Length; each slot and its matching "-text" object must exist, or a
    /// lookup returns null and the method throws.
    /// </summary>
    public void drawTransferList(PlayerData[] transferPlayers)
    {
        if(gameData.clubData.tutorialWins < 2)
        {
            return;
        }

        int[] playerDataIDs = gameData.playerDataIDs;
        Transform playerCardsSection = GameObject.Find("ShopScreenScroll").transform.Find("ScrollView").Find("Viewport").Find("Content").Find("PlayerCardsSection");
        // Old cards are found by the fixed name PlayerCard, which is set below, and destroyed;
        // Destroy takes effect at the end of the frame.
        for (int i = 1; i <= transferPlayers.Length; i++)
        {
            Transform parent = playerCardsSection.Find("Shop-PlayerCard" + i);
            if (parent.Find("PlayerCard"))
            {
                Destroy(parent.Find("PlayerCard").gameObject);
            }
        }

        spawnedTransferCards = new GameObject[transferPlayers.Length];
        for (int i = 0; i < transferPlayers.Length; i++)
        {
            // Named PlayerCard so that the cleanup loop above finds it on the next call.
            spawnedTransferCards[i] = Instantiate(PlayerCard);
            spawnedTransferCards[i].transform.name = "PlayerCard";
            spawnedTransferCards[i].GetComponent<PlayerCard>().PlayerData = transferPlayers[i];

            // When the player is also listed in gameData.playerDataIDs, the card takes level,
            // levelProgress and levelRating from gameData.playerData at the same index, so the two
            // arrays must stay aligned. IndexOf returns -1 when the ID is absent, and the transfer
            // values are kept.
            int idIndex = Array.IndexOf(gameData.playerDataIDs, transferPlayers[i].playerDataID);
            if (idIndex > -1)
            {
                spawnedTransferCards[i].GetComponent<PlayerCard>().PlayerData.level = gameData.playerData[idIndex].level;
                spawnedTransferCards[i].GetComponent<PlayerCard>().PlayerData.levelProgress = gameData.playerData[idIndex].levelProgress;
                spawnedTransferCards[i].GetComponent<PlayerCard>().PlayerData.levelRating = gameData.playerData[idIndex].levelRating;
            }

            spawnedTransferCards[i].GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.ShopPlayer);

            string cardParent = string.Empty;
            string cardParentText = string.Empty;
            int cardTypePos = PlayerFunctions.GetPlayerCardType(transferPlayers[i].rating, "N");
            cardParent = "Shop-PlayerCard" + (i + 1).ToString();
            cardParentText = "Shop-PlayerCard" + (i + 1).ToString() + "-text";

            // SetParent with worldPositionStays false keeps local values rather than the world
            // position. The anchoredPosition below then shifts the card by half its size, so a 200
            // by 300 card goes to (100, -150).
            spawnedTransferCards[i].transform.SetParent(playerCardsSection.Find(cardParent), false);
            // The price label is found across the whole scene by name and shows coinValue
            // formatted by Util.NumberFormatter.
            GameObject.Find(cardParentText).GetComponent<Text>().text = Util.NumberFormatter(transferPlayers[i].coinValue);
            spawnedTransferCards[i].transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
            RectTransform rt = spawnedTransferCards[i].transform.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(rt.rect.width / 2, -rt.rect.height / 2);
        }
    }

    /// <summary>
    /// shopCardsShown stops the rotation from being triggered again until ResetShopCardsToHidden
    /// clears it. Only slots 1 to 3 are animated, whatever number of cards drawTransferList placed.
    /// </summary>
    public void TurnShopPlayerCards()
    {
        if (!shopCardsShown)
        {
            Transform cardsSection = GameObject.Find("ShopScreenScroll").transform.Find("ScrollView/Viewport/Content/PlayerCardsSection");
            StartCoroutine(TurnShopPlayerCard(1, cardsSection));
            StartCoroutine(TurnShopPlayerCard(2, cardsSection));
            StartCoroutine(TurnShopPlayerCard(3, cardsSection));
            shopCardsShown = true;
        }
    }

    /// <summary>
    /// Card n waits n times 0.2 seconds, so cards 1, 2 and 3 rotate at 0.2, 0.4 and 0.6 seconds,
    /// one after another.
    /// </summary>
    IEnumerator TurnShopPlayerCard(int cardNum, Transform cardsSection)
    {
        yield return new WaitForSeconds(cardNum * 0.2f);
        cardsSection.Find("Shop-PlayerCard" + cardNum).GetComponent<Animator>().SetTrigger("Rotate");
    }

    /// <summary>
    /// Triggers Reset on slots 1 to 3 at once. The TurnShopPlayerCard coroutines are not stopped,
    /// so if this runs within 0.6 seconds of the flip, a Rotate that is still waiting fires after
    /// the Reset.
    /// </summary>
    public void ResetShopCardsToHidden()
    {
        Transform cardsSection = GameObject.Find("ShopScreenScroll").transform.Find("ScrollView/Viewport/Content/PlayerCardsSection");
        ResetShopPlayerCard(1, cardsSection);
        ResetShopPlayerCard(2, cardsSection);
        ResetShopPlayerCard(3, cardsSection);
        shopCardsShown = false;
    }

    void ResetShopPlayerCard(int cardNum, Transform cardsSection)
    {
        cardsSection.Find("Shop-PlayerCard" + cardNum).GetComponent<Animator>().SetTrigger("Reset");
    }

    /// <summary>
    /// Passes a fixed argument of 0 to drawPackSlots, giving callers an entry point with no
    /// parameters.
    /// </summary>
    public void drawOpenPackSlot()
    {
        drawPackSlots(0);
    }
}
