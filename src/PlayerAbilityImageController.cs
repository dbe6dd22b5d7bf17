using UnityEngine;

/// <summary>
/// The icons of the special abilities and of their stats, from the sprites under "Abilities/"
/// (on "MenuGlobals").
/// </summary>
public class PlayerAbilityImageController : MonoBehaviour
{
    public void LoadAbilityImage(int abilityID, Transform target)
    {
        Util.SetSprite(target, Resources.Load<Sprite>("Abilities/Ability" + abilityID));
    }

    public void LoadAbilityStatImage(int statType, Transform target)
    {
        Util.SetSprite(target, Resources.Load<Sprite>("Abilities/Stat" + statType));
    }

    public void LoadAbilityCustomStatImage(int abilityID, Transform target)
    {
        Util.SetSprite(target, Resources.Load<Sprite>("Abilities/CustomStat" + abilityID));
    }
}
