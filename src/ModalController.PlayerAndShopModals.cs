/*
 * Builds and fills a set of modal dialogs: player-change slots, a new-features notice, shop player
 * purchase, the full player view, cash packs, received donations and the player-request picker.
 * Each one opens through displayModal with a prefab. It then finds children by hierarchy path and
 * sets their text, card data, button listeners and sprite sorting layers. Sprite renderers are
 * moved onto modal sorting layers so they draw with the modal instead of behind it. Several
 * methods re-read gm from the GameManager object before using gm.gameData. The request picker is
 * filled over several frames by a coroutine that lays eligible squad cards out in rows of three.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using Facebook.Unity;
using E7.Native;

using SM.Match.MatchVariables;
using BRITEVEX.Player.PlayerVariables;
using BRITEVEX.Player.PlayerFunctions;
using SM.Club.ClubVariables;
using SM.Club.ClubFunctions;
using SM.Event.EventVariables;
using SM.Event.EventFunctions;
using SM.Gameplay.GameplayVariables;
using SM.Gameplay.GameplayFunctions;
using SM.Gameplay.ShopFunctions;

public partial class ModalController : MonoBehaviour
{
    /// <summary>
    /// Shows or hides the small card in slot "PlayerChange{PlayerNum}" of row RowNum on an open
    /// player modal. For example, RowNum 2 and PlayerNum 1 resolve to
    /// "Background/Panel2/Panel2Hori/PlayerChange1". When shown, a summary card for PlayerDataID is
    /// placed at the slot centre with an up or down arrow tinted in the card colour. When hidden,
    /// the slot and both arrows are switched off; cards instantiated earlier are not destroyed.
    /// </summary>
    public void drawChangeCardDetails(int PlayerDataID, int PlayerNum, int RowNum, GameObject activePlayerModal, bool Display, bool Increase)
    {
        // Defaults to the first entry, so an ID with no match shows the first player's card; an
        // empty allPlayerData throws here.
        PlayerData playerData = gm.gameData.allPlayerData[0];
        GameObject modal_Change = activePlayerModal.transform.Find("Background/Panel2/Panel" + RowNum + "Hori/PlayerChange" + PlayerNum).gameObject;
        if (Display)
        {
            RectTransform modal_ChangeRectTransform;

            // Linear search; the first matching playerDataID wins.
            for (int i = 0; i < gm.gameData.allPlayerData.Length; i++)
            {
                if (gm.gameData.allPlayerData[i].playerDataID == PlayerDataID)
                {
                    playerData = gm.gameData.allPlayerData[i];
                    break;
                }
            }
            // Passing false keeps local values, so the card takes its layout from the slot rather
            // than its old world position.
            GameObject modal_SmallCard = Instantiate(GetModalPrefab(smallCardTemplate), modal_Change.transform, false);
            modal_ChangeRectTransform = modal_SmallCard.transform.GetComponent<RectTransform>();
            // Centre anchors with a zero position put the card in the middle of the slot whatever
            // the slot size.
            modal_ChangeRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            modal_ChangeRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            modal_ChangeRectTransform.anchoredPosition = new Vector2(0, 0);


            modal_SmallCard.GetComponent<PlayerCard>().PlayerData = playerData;
            modal_SmallCard.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SummaryCard, false);

            // Sprite renderers do not sort with the Canvas, so they are put on the "Modal" layer
            // to draw together with the modal.
            modal_SmallCard.transform.Find("CardTemplate-Background").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            modal_SmallCard.transform.Find("CardTemplate-Image").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            modal_SmallCard.transform.Find("SmallTopPanel").gameObject.SetActive(false);

            // The scale is set on the slot container, so the card and both arrows shrink to 80%
            // together.
            modal_Change.transform.GetComponent<RectTransform>().localScale = new Vector3(0.8f,0.8f,1f);

            modal_SmallCard.transform.Find("Fireflies").gameObject.SetActive(false); //switch off high level ratings circles
            Color ArrowColour = modal_SmallCard.GetComponent<PlayerCard>().GetCardColour();
            // Only one arrow is left active, and the other is switched off explicitly, because the
            // same slot can be drawn again with the opposite direction.
            if (Increase)
            {
                modal_Change.transform.Find("ArrowUp").gameObject.SetActive(true);
                modal_Change.transform.Find("ArrowUp").GetComponent<Image>().color = ArrowColour;
                modal_Change.transform.Find("ArrowDown").gameObject.SetActive(false);
            }
            else
            {
                modal_Change.transform.Find("ArrowUp").gameObject.SetActive(false);
                modal_Change.transform.Find("ArrowDown").gameObject.SetActive(true);
                modal_Change.transform.Find("ArrowDown").GetComponent<Image>().color = ArrowColour;
            }
        }
        else
        {                 
            modal_Change.SetActive(false);
            modal_Change.transform.Find("ArrowUp").gameObject.SetActive(false);
            modal_Change.transform.Find("ArrowDown").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Fills two feature sections from translation keys. Each message joins two keys with a single
    /// space, and the button closes every open modal rather than just this one.
    /// </summary>
    public void showNewFeaturesModal()
    {
        GameObject modal = displayModal(GetModalPrefab(newFeaturesModal), string.Empty, 1, false, false);
        modal.transform.Find("Background/MessageTitle").GetComponent<Text>().text = Translation.GetText("new-features");
        string messageInfo = Translation.GetText("tactics-energy-info1");
        messageInfo += " ";
        messageInfo += Translation.GetText("tactics-energy-info2");
        modal.transform.Find("Background/NewTitle1").GetComponent<Text>().text = Translation.GetText("tactics-energy");
        modal.transform.Find("Background/NewMessage1").GetComponent<Text>().text = messageInfo;
        messageInfo = Translation.GetText("tactics-substitutes-info1");
        messageInfo += " ";
        messageInfo += Translation.GetText("tactics-substitutes-info5");
        modal.transform.Find("Background/NewTitle2").GetComponent<Text>().text = Translation.GetText("squadscreen-substitutes");
        modal.transform.Find("Background/NewMessage2").GetComponent<Text>().text = messageInfo;
        modal.transform.Find("Background/Button/ButtonText").GetComponent<Text>().text = Translation.GetText("string-continue");
        modal.transform.Find("Background/Button").GetComponent<Button>().onClick.AddListener(() => { closeAllModals(); });
    }
    /// <summary>
    /// The window title comes from GameManager.getPlayerName. The card template already sits inside
    /// the prefab and is activated, renamed and filled here. Two buy buttons are wired, single and
    /// multi. The multi price and label depend on whether the rating maps to a bronze card.
    /// </summary>
    public void showShopPlayerModal(PlayerData playerData, PlayerModalType type)
    {

        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        string coinBuyText;
        Util.DebugLog("Player: " + playerData.playerDataID + " was selected");
        var modal = displayModal(GetModalPrefab(playerShopModal), GameObject.Find("GameManager").GetComponent<GameManager>().getPlayerName(playerData.playerDataID, string.Empty), 1, false, false);
        GameObject modal_Card = modal.transform.Find("CardTemplate").gameObject;

        // The name is changed so this card can be told apart from other CardTemplate objects in
        // the scene.
        modal_Card.SetActive(true);
        modal_Card.name = "PlayerCardShopModal";

        modal_Card.GetComponent<PlayerCard>().PlayerData = playerData;
        modal_Card.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.Normal, false);

        //get all sprites and set to modal
        modal_Card.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
        // The progress bar is a nested clone inside the card. Each of its sprite renderers must be
        // moved to "Modal" one by one, or it would draw under the modal background.
        modal_Card.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage/ProgressBarInner").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
        modal_Card.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage/ProgressBarInnerContainer").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
        modal_Card.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/Image").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";

        modal_Card.transform.Find("NewCard").gameObject.SetActive(false);

        // The translated text holds a "{10}" placeholder. Each button label is made by a Replace
        // on this same template, so the single and multi labels never build on each other.
        coinBuyText = Translation.GetText("buyplayer-amount");
        string str = string.Empty;
        str = coinBuyText.Replace("{10}", "25");
        modal.transform.Find("CardTemplate-Background/BuyPlayer/Image/Text").GetComponent<Text>().text = (str);
        modal.transform.Find("CardTemplate-Background/BuyPlayer/Image/BuyPackAmount").GetComponent<Text>().text = Util.NumberFormatter(playerData.coinValue);
        // When the player is already at the maximum level for their rating, both buy button
        // sprites are tinted plain white (1,1,1).
        if (playerData.level == BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetMaximumLevel(playerData.rating))
        {
            modal.transform.Find("CardTemplate-Background/BuyPlayer/Image").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
            modal.transform.Find("CardTemplate-Background/BuyPlayerMulti/Image").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1);
        }
        // The lambda captures playerData. The false argument selects the single purchase, and the
        // multi button below passes true.
        modal.transform.Find("CardTemplate-Background/BuyPlayer/Image").GetComponent<Button>().onClick.AddListener(() => { PlayerFunctions.BuyPlayer(playerData, false); });

        // The card type is derived from rating alone. It only decides which multi label and price
        // apply.
        int figure = PlayerFunctions.GetPlayerCardType(playerData.rating, "N");

        // For a non-bronze card the multi price is coinValue × 9; for a bronze card it is
        // coinValue × 90. With coinValue 1000, that gives 9,000 and 90,000, before
        // Util.NumberFormatter.
        if (figure != (int)CardType.Bronze)
        {
            str = coinBuyText.Replace("{10}", "250");
            modal.transform.Find("CardTemplate-Background/BuyPlayerMulti/Image/BuyPackAmount").GetComponent<Text>().text = Util.NumberFormatter(playerData.coinValue * 9);
        }
        else
        {
            str = coinBuyText.Replace("{10}", "2 500");
            modal.transform.Find("CardTemplate-Background/BuyPlayerMulti/Image/BuyPackAmount").GetComponent<Text>().text = Util.NumberFormatter(playerData.coinValue * 9 * 10);
        }
        // str now holds whichever multi label the branch above produced.
        modal.transform.Find("CardTemplate-Background/BuyPlayerMulti/Image/Text").GetComponent<Text>().text = (str);
        modal.transform.Find("CardTemplate-Background/BuyPlayerMulti/Image").GetComponent<Button>().onClick.AddListener(() => { PlayerFunctions.BuyPlayer(playerData, true); });

    }

    /// <summary>
    /// If an arenas modal is open, its arena list is hidden before this one opens at modal level 2.
    /// The hidden list is not re-enabled here. PlayerModal does the filling. This method only
    /// aligns sprite sorting with the canvas layer and wires the close button.
    /// </summary>
    public void showPlayerModal(PlayerData playerData, PlayerModalType type)
    {
        if (GameObject.Find("ArenasModal(Clone)") != null)
        {
            GameObject.Find("ArenasModal(Clone)/BottomPanel/ScrollView/ArenasPanel").SetActive(false);

        }
        Util.DebugLog("Player: " + playerData.playerDataID + " was selected");
        var modal = displayModal(GetModalPrefab(playerModal), string.Empty, 2, false, false);

        modal.GetComponent<PlayerModal>().PlayerData = playerData;
        modal.GetComponent<PlayerModal>().FillPlayerModal(type);

        // GetComponentsInChildren with no argument skips inactive children. Sprites under objects
        // that are inactive at this point keep their old sorting layer.
        SpriteRenderer[] sr = modal.GetComponentsInChildren<SpriteRenderer>();

        string sortingLayerName = "Modal";
        // Maps the canvas text layer to its matching sprite layer: ModalText → Modal, ModalText2 →
        // Modal2, ModalText3 → Modal3. Any other name falls back to "Modal".
        switch (modal.GetComponent<Canvas>().sortingLayerName)
        {
            case "ModalText":
                sortingLayerName = "Modal";
                break;
            case "ModalText2":
                sortingLayerName = "Modal2";
                break;
            case "ModalText3":
                sortingLayerName = "Modal3";
                break;
        }

        foreach (SpriteRenderer spriteRenderer in sr)
        {
            spriteRenderer.sortingLayerName = sortingLayerName;
        }


        var CloseButton5 = modal.transform.Find("CloseButton").gameObject;
        // closeModal closes only this modal, so one underneath, such as the arenas modal, stays
        // open.
        CloseButton5.GetComponent<Button>().onClick.AddListener(() => { closeModal(); });

    }
    /// <summary>
    /// cashLevel picks the pack image and title and is handed to the ShopCashActions component on
    /// the buy button. CreditAmount is shown as the price and CashAmount as the reward.
    /// </summary>
    public void showCashModal(int cashLevel, int CreditAmount, int CashAmount)
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        var modal = displayModal(GetModalPrefab(cashModal), string.Empty, 1, false, false);
        modal.transform.Find("CardTemplate-Background/PackImage").GetComponent<PackImageController>().LoadCashImage(cashLevel);
        modal.transform.Find("CardTemplate-Background/PackTitle").GetComponent<Text>().text = Util.GetCashName(cashLevel).ToUpper();

        modal.transform.Find("CardTemplate-Background/PackModel-CashReward/PackModel-CashRewardText").GetComponent<Text>().text = Util.NumberFormatter(CashAmount);

        modal.transform.Find("CardTemplate-Background/BuyPack/Image").GetComponent<ShopCashActions>().cashLevel = cashLevel;
        // The listener added here only closes the modal. It is added alongside whatever
        // ShopCashActions does on the same object.
        modal.transform.Find("CardTemplate-Background/BuyPack/Image").GetComponent<Button>().onClick.AddListener(closeModal);

        modal.transform.Find("CardTemplate-Background/BuyPack/Image/BuyPackAmount").GetComponent<Text>().text = Util.NumberFormatter(CreditAmount);
    }
    /// <summary>
    /// The body is filled only when the first dm_PlayerDataID is above zero. The loop indexes all
    /// the dm_ arrays with the length of dm_PlayerDataID, so they must be at least that long. XP
    /// sent is summed over all entries and one line is written per club. xpMax and the player shown
    /// come from the last entry only.
    /// </summary>
    public void showDonationsMessage()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        var modal = displayModal(GetModalPrefab(donationsMessage), Translation.GetText("donation-received"), 1, false, false);
        modal.transform.Find("CardTemplate-Background/Donate-ReceivedText").GetComponent<Text>().text = Translation.GetText("donation-received");
        modal.transform.Find("CardTemplate-Background/Donate-FromText").GetComponent<Text>().text = Translation.GetText("donation-from");
        if (gm.gameData.donationMessageData.dm_PlayerDataID[0] > 0)
        {
            string donationMessagesString = string.Empty;
            int xpSent = 0;
            int playerDataID_dm = 0;
            int xpMax=0;
            for (int i = 0; i < gm.gameData.donationMessageData.dm_PlayerDataID.Length; i++)
            {

                // Example: two entries sending 20 and 30 XP, with the last one's max at 100, give
                // xpSent 50 and a bar at 0.5. The text reads "50 / 100".
                xpSent += gm.gameData.donationMessageData.dm_XPSent[i];
                xpMax = gm.gameData.donationMessageData.dm_XPMax[i];
                donationMessagesString += gm.gameData.donationMessageData.dm_ClubName[i] + " - " + gm.gameData.donationMessageData.dm_XPSent[i] + " " + Translation.GetText("string-xp") + "\n";
                playerDataID_dm = gm.gameData.donationMessageData.dm_PlayerDataID[i];
            }

            // IndexOf returns -1 when the donated-to player is not in the squad arrays. In that
            // case the card is left unfilled while the message and bar are still drawn.
            int indexofPlayer = Array.IndexOf(gm.gameData.playerDataIDs, playerDataID_dm);

            if (indexofPlayer >= 0)
            {
                modal.transform.Find("CardTemplate-Background/DonateCardTemplate").GetComponent<PlayerCard>().PlayerData = gm.gameData.playerData[indexofPlayer];
                modal.transform.Find("CardTemplate-Background/DonateCardTemplate").GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.DonationCard, false);
            }
            modal.transform.Find("CardTemplate-Background/Message").GetComponent<Text>().text = donationMessagesString;
            RectTransform panel = modal.transform.Find("CardTemplate-Background/DonationTemplateProgressBarLarge/CardTemplate-LevelOutterImage").GetComponent<RectTransform>();
            RectTransform innerBar = modal.transform.Find("CardTemplate-Background/DonationTemplateProgressBarLarge/CardTemplate-LevelOutterImage/ProgressBarInner").GetComponent<RectTransform>();
            // The inner bar width is a fraction of the outer image's rect width.
            float maxWidth = panel.GetComponent<RectTransform>().rect.width;

          
            float progress = 1f;
            progress = (float)xpSent / (float)xpMax;
            // Any ratio at or above 1 is drawn as 0.98, so 120 / 100 shows a bar at 98% of the
            // outer width.
            progress = progress >= 1 ? 0.98f : progress;                  
            innerBar.sizeDelta = new Vector2(maxWidth * progress, innerBar.sizeDelta.y);
            // The sprite renderer's size is set as well as the rect, so the drawn sprite matches
            // the new width.
            innerBar.GetComponent<SpriteRenderer>().size = new Vector2(maxWidth * progress, innerBar.GetComponent<SpriteRenderer>().size.y);
            modal.transform.Find("CardTemplate-Background/DonationTemplateProgressBarLarge/CardTemplate-LevelProgress").GetComponent<Text>().text=xpSent+" / "+xpMax;
        }
    }
    /// <summary>
    /// displayModal creates the modal synchronously. This lets the coroutine started next find
    /// RequestSquadList and the rules text by name straight away.
    /// </summary>
    public void showRequestPlayersModal()
    {

        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        var modal = displayModal(GetModalPrefab(requestPlayersModal), Translation.GetText("requests-request-header"), 1, false, false);

        StartCoroutine(DrawPlayersInRequestModal());

    }

    /// <summary>
    /// Reads arena level from club game points and writes the capacity rules text. It then gets a
    /// scroll content panel and places a card plus a click hitbox for each eligible squad player.
    /// Clicking a hitbox sends a request through Clan for that player. The coroutine pauses briefly
    /// between batches so large squads are built over several frames.
    /// </summary>
    private IEnumerator DrawPlayersInRequestModal()
    {
        PlayerData[] squadPlayers = gm.gameData.playerData;
        //find panel
        GameObject RequestSquadList = GameObject.Find("RequestSquadList");
        Vector2 pos = RequestSquadList.GetComponent<RectTransform>().position;

        //find total count of players to set height of the panel
        RectTransform RequestPlayersPanel = RequestSquadList.transform.GetComponent<RectTransform>();

        // Arena levels are treated as starting at 1, since the level minus one indexes arenaData.
        int ArenaLevel = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);

        GameObject.Find("RequestRules-Title").GetComponent<Text>().text = Translation.GetText("requests-capacity") + ": " + Util.GetArenaLevelName(ArenaLevel);
        // Config pack entries 2 and 3 give the XP figures for the two card levels named in the
        // rule text.
        GameObject.Find("RequestRules-Info").GetComponent<Text>().text = gm.configData.configPackData[2].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp") + " " + Translation.GetText("card-level-good") + " " + Translation.GetText("string-or") + " " + gm.configData.configPackData[3].arenaData[ArenaLevel - 1] + Translation.GetText("string-xp") + " " + Translation.GetText("card-level-superb");

        int rowCount = 0;
        int colCount = 0;

        int squadCount = 0;
        int cardPosX = 0;
        int cardPosY = 0;
        float panelWidth = RequestPlayersPanel.sizeDelta.x;

        Clan clan=GameObject.Find("Clan").GetComponent<Clan>();


        GameObject requestScrollView = GameObject.Find("PlayerDonationModal(Clone)/BottomPanel/ScrollView").gameObject;
        // Half the scroll view height is passed as the offset for the content panel. The scroll
        // area is then set up in its own coroutine while cards are placed.
        float offset = requestScrollView.GetComponent<RectTransform>().sizeDelta.y/2;
        GameObject activePanel = modalContentManager.GetModalContents(15, offset);
        StartCoroutine(SetupModalScrollArea(activePanel, requestScrollView, 15));
        for (int squadPlayer = 0; squadPlayer < squadPlayers.Length; squadPlayer++)     //loops through all squad player cards. 
        {
            // A player qualifies only when they are not a ruby card, are below the maximum level
            // for their rating, and have retired equal to "N".
            if (PlayerFunctions.GetPlayerCardType(squadPlayers[squadPlayer].rating, "N") != (int)CardType.Ruby && squadPlayers[squadPlayer].level != PlayerFunctions.GetMaximumLevel(squadPlayers[squadPlayer].rating) && squadPlayers[squadPlayer].retired=="N")    //we dont want ruby cards
            {
                
                // The hitbox lives under RequestSquadList while the card is parented to
                // activePanel. Both get the same anchored position below.
                GameObject hitclone = GenerateHitboxRow(RequestSquadList.transform, squadPlayer);
                // currentPlayer is declared inside the loop body, so each listener captures its
                // own ID rather than the last one.
                int currentPlayer = squadPlayers[squadPlayer].playerDataID;
                hitclone.GetComponent<Button>().onClick.AddListener(() => { clan.sendPlayerRequestMessage(currentPlayer.ToString()); });
                GameObject requestPlayerCardTemp = UnityEngine.Object.Instantiate(gm.DonationCardOringal);
                requestPlayerCardTemp.name = "request" + squadPlayers[squadPlayer].playerDataID.ToString();           //name template
                requestPlayerCardTemp.GetComponent<PlayerCard>().PlayerData = squadPlayers[squadPlayer];                //set player that relates to card

                requestPlayerCardTemp.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.DonationRequest, false);         //fills boost information card on this card

                RectTransform requestPlayerRect;
                RectTransform requestPlayerRectHitBox;

                // Every third placed card starts a new row 130 units lower and resets the column.
                // For example, the fourth card (squadCount 3) goes to row 1, y = -130, column 0.
                if (squadCount % 3 == 0 && squadCount > 0)                                              //if we are in groups of 3 then go to next row.
                {
                    rowCount = rowCount + 1;
                    cardPosY = -(130 * (rowCount));
                    colCount = 0;
                    requestPlayerRect = requestPlayerCardTemp.transform.GetComponent<RectTransform>();
                    requestPlayerRect.anchoredPosition = new Vector2(pos.x + (requestPlayerRect.rect.width / 2), cardPosY - (requestPlayerRect.rect.height / 2));

                    requestPlayerRectHitBox = hitclone.transform.GetComponent<RectTransform>();
                    requestPlayerRectHitBox.anchoredPosition = new Vector2(pos.x + (requestPlayerRect.rect.width / 2), cardPosY - (requestPlayerRect.rect.height / 2));
                }

                // Columns are a third of the panel width plus 10 apart. With panelWidth 600, x is
                // 0, 210 and 420. Half the card size is then added so the position refers to the
                // card centre.
                cardPosX = ((int)(panelWidth / 3) + 10) * colCount;                                                     //sets the x coord of card templates. 

                requestPlayerRect = requestPlayerCardTemp.transform.GetComponent<RectTransform>();

                // SetParent keeps the world position, so the anchored position is set again
                // straight after.
                requestPlayerRect.SetParent(activePanel.transform);
                requestPlayerRect.anchoredPosition = new Vector2(cardPosX + (requestPlayerRect.rect.width / 2), cardPosY - (requestPlayerRect.rect.height / 2));

                requestPlayerRectHitBox = hitclone.transform.GetComponent<RectTransform>();
                requestPlayerRectHitBox.anchoredPosition = new Vector2(cardPosX + (requestPlayerRect.rect.width / 2), cardPosY - (requestPlayerRect.rect.height / 2));

                requestPlayerCardTemp.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
                requestPlayerCardTemp.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage/ProgressBarInner").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
                requestPlayerCardTemp.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/CardTemplate-LevelOutterImage/ProgressBarInnerContainer").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
                requestPlayerCardTemp.transform.Find("CardTemplate-ProgressBar/CardTemplateProgressBar(Clone)/Image").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
                colCount = colCount + 1;
                squadCount = squadCount + 1;                //lets us know we are in a group of 3 and go to the next row

                // Counts squad indexes, not placed cards. The 0.1 second pause happens only when
                // the player at index 9, 19, 29… also passed the filter.
                if (squadPlayer % 10 == 9)    {
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }
        // Height covers the last row plus 200. With seven placed cards the last row is 2, cardPosY
        // is -260, and the height is 460. This resizes RequestSquadList, not activePanel.
        RequestPlayersPanel.sizeDelta = new Vector2(RequestPlayersPanel.sizeDelta.x, Math.Abs(cardPosY) + 200);
    }
}
