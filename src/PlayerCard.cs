using BRITEVEX.Player.PlayerFunctions;
using mygame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A small player card (squad, line-up, shop, packs, modals): background by card type, name,
/// level, position, progress bar, the "new" badge and, when asked, the player's picture.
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
        transform.Find("CardTemplate-Position").GetComponent<Text>().text = Util.GetPlayerPositionName(Util.GetPlayerPosition(PlayerData.positionID));
        transform.Find("NewCard").gameObject.SetActive(PlayerData.newPlayer == 1 && type == PlayerCardType.SquadPlayer);
        AddPlayerProgressBar();
        if (loadImage)
        {
            gm.getPlayerImage(PlayerData.playerDataID, transform.Find("CardTemplate-Image").gameObject, false, false);
        }
    }

    public Color GetCardColour()
    {
        return Util.HexToColour(PlayerFunctions.GetPlayerCardColour(PlayerData.rating, PlayerData.retired));
    }
}
