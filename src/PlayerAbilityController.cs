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
	{
		GameObject.Find("MenuGlobals").GetComponent<PlayerAbilityImageController>().LoadAbilityImage(abilityID, transform.Find("AbilityIcon"));
		transform.Find("AbilityName").GetComponent<Text>().text = GameManager.instance.configData.configPowerCards[abilityID].abilityName;

		List<AbilityStatData> stats = PlayerFunctions.GetAbilityStats(abilityID, level);
		List<AbilityStatData> nextStats = null;
		if (PlayerFunctions.IsUpgradeAvailable(level, rating, levelProgress, retired))
		{
			nextStats = PlayerFunctions.GetAbilityStats(abilityID, level + 1);
		}

		for (int i = 0; i < stats.Count; i++)
		{
			Transform row = transform.Find("AbilityInfo/AbilityAttr" + i);
			row.Find("AttrName").GetComponent<Text>().text = stats[i].name;
			row.Find("AttrCurr").GetComponent<Text>().text = stats[i].prefix + stats[i].value.ToString("F" + stats[i].numDP) + " " + stats[i].unit;
			string increase = string.Empty;
			if (nextStats != null && nextStats[i].value != stats[i].value)
			{
				increase = "+" + (Mathf.Round((nextStats[i].value - stats[i].value) * 10f) / 10f) + " " + stats[i].unit;
			}
			row.Find("AttrIncrease").GetComponent<Text>().text = increase;
		}
	}
}
