using UnityEngine;

/// <summary>
/// Sits on the "DonateCardMessage" part of a player request card in the club message list. Clan
/// fills it when it draws the card; ScreenController counts the cards with canDonate set to show
/// the off-screen donation arrows.
/// </summary>
public class DonateCardData : MonoBehaviour
{
    public int clanMessageID;
    public int playerDataID;
    // True while this player can still give XP to the request: not their own request, they own
    // the requested player, and the request is not full yet.
    public bool canDonate;
}
