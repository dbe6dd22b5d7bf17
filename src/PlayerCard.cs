using BRITEVEX.Player.PlayerAttributeFunctions;
using BRITEVEX.Player.PlayerFunctions;
using mygame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small player card (squad, line-up, shop, packs, modals): background by card type, name,
/// level, position, progress bar, the "new" badge and, when asked, the player's picture. A squad
/// or line-up card also holds the player's skills on its back, and a tap on it goes on with a
/// line-up swap or opens its drop-down; a tap on a shop card offers the player's cards for cash.
/// </summary>
public class PlayerCard : Player
{
    public void FillPlayerCard(PlayerCardType type, bool loadImage = true)
    {
        GameManager gm = GameManager.instance;
        int cardType = PlayerFunctions.GetPlayerCardType(PlayerData.rating, PlayerData.retired);
        transform.Find("CardTemplate-Background").GetComponent<CardImageController>().LoadCardTypeImage(cardType);
        transform.Find("CardTemplate-Name").GetComponent<Text>().text = gm.getPlayerName(PlayerData.playerDataID);
        transform.Find("CardTemplate-Level").GetComponent<Text>().text = Translation.GetText("card-level-num").Replace("{1}", PlayerData.level.ToString());
        transform.Find("CardTemplate-Position").GetComponent<Text>().text = Util.GetPlayerPositionName(Util.GetPlayerPosition(PlayerData.positionDescription));
        transform.Find("NewCard").gameObject.SetActive(PlayerData.newPlayer == 1 && type == PlayerCardType.SquadPlayer);
        AddPlayerProgressBar();
        if (loadImage)
        {
            gm.getPlayerImage(PlayerData.playerDataID, transform.Find("CardTemplate-Image").gameObject, false, false);
        }
        if (type == PlayerCardType.SquadPlayer || type == PlayerCardType.TacticsPlayer)
        {
            bool isKeeper = PlayerData.positionID == 1;
            Transform back = transform.Find(isKeeper ? "CardTemplateAttributesGKSquadReverse" : "CardTemplateAttributesOutfieldSquadReverse");
            PlayerAttributeFunctions.drawAttributes(isKeeper, PlayerAttributes.Instance().getGroupedPlayerAttributes(PlayerData), back.gameObject);
            // A card refilled with another player (a swap) keeps its stats side shown or hidden, on his side.
            Transform otherBack = transform.Find(isKeeper ? "CardTemplateAttributesOutfieldSquadReverse" : "CardTemplateAttributesGKSquadReverse");
            back.gameObject.SetActive(back.gameObject.activeSelf || otherBack.gameObject.activeSelf);
            otherBack.gameObject.SetActive(false);
            OnTap(OnSquadCardTapped);
        }
        if (type == PlayerCardType.ShopPlayer)
        {
            OnTap(() => ModalController.Instance().showShopPlayerModal(PlayerData, PlayerModalType.ShopPlayer));
        }
    }

    void OnTap(UnityEngine.Events.UnityAction action)
    {
        Button button = GetComponent<Button>();
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    void OnSquadCardTapped()
    {
        if (Tactics.swappingPlayerCard)
        {
            Tactics.SelectPlayerCard(gameObject);
            return;
        }
        // A new card is seen once it is tapped.
        if (PlayerData.newPlayer == 1)
        {
            PlayerData.newPlayer = 0;
            transform.Find("NewCard").gameObject.SetActive(false);
            GameManager.instance.SetNewPlayer(PlayerData.playerDataID);
        }
        GameObject.Find("MenuGlobals").GetComponent<PlayerDropDownController>().ShowDropDown(this);
    }

    public Color GetCardColour()
    {
        return Util.HexToColour(PlayerFunctions.GetPlayerCardColour(PlayerData.rating, PlayerData.retired));
    }
}
