using UnityEngine;

/// <summary>
/// Opens what a link that started the game points at: a club link (see ShareController) shows
/// that club.
/// </summary>
public static class DeepLinking
{
    public static void HandleDeepLinks()
    {
        string url = Application.absoluteURL;
        if (!string.IsNullOrEmpty(url) && url.StartsWith(ShareController.ClanLinkPrefix))
        {
            ModalController.Instance().ShowClanLeaderboardModal(int.Parse(url.Substring(ShareController.ClanLinkPrefix.Length)));
        }
    }
}
