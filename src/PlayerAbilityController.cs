using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BRITEVEX.Player;
using BRITEVEX.Player.PlayerFunctions;

/// <summary>
/// One ability in the player window: its icon, name and stats at the player's level, with the
/// gain of each stat shown when the player has the cards for his next level.
/// </summary>
public class PlayerAbilityController : MonoBehaviour
{
	public void fillAbility(int playerDataID, int abilityID, int level, int levelProgress, int rating, int positionID, string retired)
	{ throw new System.NotImplementedException(); }
}
