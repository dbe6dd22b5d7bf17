using UnityEngine;

/// <summary>The club badges by badge id (on "MenuGlobals").</summary>
public class ClanImageController : MonoBehaviour
{
    public Sprite[] clanBadges;

    public void LoadClanBadge(int badgeID, Transform target)
    {
        Util.SetSprite(target, clanBadges[badgeID]);
    }
}
