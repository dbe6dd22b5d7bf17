using UnityEngine;

/// <summary>
/// Shares the link that opens the player's club in the game (on "MenuGlobals"): it is copied to
/// the clipboard for the player to paste; DeepLinking opens it.
/// </summary>
public class ShareController : MonoBehaviour
{
    public const string ClanLinkPrefix = "http://www.game.example/club?clan=";

    public void ShareClanLink()
    {
        GUIUtility.systemCopyBuffer = ClanLinkPrefix + GameManager.instance.gameData.clanData.clanID;
        GameManager.instance.ShowToast(Translation.GetText("link-copied"), true);
    }
}
