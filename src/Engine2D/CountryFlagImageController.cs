using UnityEngine;

namespace Engine2D
{
    /// <summary>A player's country flag, from the sprite "Flags/&lt;country id&gt;" (on "MenuGlobals").</summary>
    public class CountryFlagImageController : MonoBehaviour
    {
        public void LoadFlagImage(string countryDataID, Transform target)
        {
            Util.SetSprite(target, Resources.Load<Sprite>("Flags/" + countryDataID));
        }
    }
}
