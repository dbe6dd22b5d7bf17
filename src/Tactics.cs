using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The squad screen's line-up (component on "GameManager"): the formation of the pitch boxes,
/// and swapping two players, at least one of them in the line-up. The new line-up is saved
/// (saveLineup).
/// </summary>
public class Tactics : MonoBehaviour
{
	// True while the first card of a swap is chosen and the second is awaited.
	public static bool swappingPlayerCard = false;
	private static GameObject swapCard;

	private const int FORMATION_COUNT = 6;

	// Heights of the keeper, defence, midfield and attack on the pitch, and the gap between two
	// players of a line.
	private static readonly float[] lineHeights = { -150f, -60f, 20f, 100f };
	private const float PLAYER_GAP = 110f;

	/// <summary>
	/// Formations run 1 to 6 and wrap round. Places the line-up boxes by the formation's name
	/// (defenders-midfielders-forwards after the keeper) and saves a changed formation.
	/// </summary>
	public void changeFormation(int formationID)
	{
		GameManager gm = GetComponent<GameManager>();
		formationID = (formationID + FORMATION_COUNT - 1) % FORMATION_COUNT + 1;
		bool changed = formationID != gm.gameData.tacticsData.formationID;
		gm.gameData.tacticsData.formationID = formationID;

		string formationName = Util.getFormationName(formationID);
		Transform pitch = gm.tacticsImage;
		pitch.Find("FormationText").GetComponent<Text>().text = formationName;

		string[] lines = formationName.Split('-');
		pitch.Find("playerbox0").GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, lineHeights[0]);
		int box = 1;
		for (int line = 0; line < lines.Length; line++)
		{
			int players = int.Parse(lines[line]);
			for (int i = 0; i < players; i++, box++)
			{
				float x = (i - (players - 1) / 2f) * PLAYER_GAP;
				pitch.Find("playerbox" + box).GetComponent<RectTransform>().anchoredPosition = new Vector2(x, lineHeights[line + 1]);
			}
		}

		if (changed)
		{
			gm.SaveTactics();
		}
	}

	/// <summary>
	/// A tap on a squad or line-up card during a swap: the first card chosen wobbles and the
	/// swap list asks for the second; the second takes the first one's place and the first
	/// takes its. Two players outside the line-up change nothing.
	/// </summary>
	public static void SelectPlayerCard(GameObject card)
	{
		GameManager gm = GameManager.instance;
		if (!swappingPlayerCard)
		{
			swappingPlayerCard = true;
			swapCard = card;
			TogglePlayerCardWobble(card, true);
			gm.swapList.gameObject.SetActive(true);
			return;
		}

		GameObject first = swapCard;
		cancelPlayerSwap();
		PlayerData firstPlayer = first.GetComponent<PlayerCard>().PlayerData;
		PlayerData secondPlayer = card.GetComponent<PlayerCard>().PlayerData;
		int[] lineup = gm.gameData.tacticsData.lineup;
		int firstIndex = Array.IndexOf(lineup, firstPlayer.playerDataID);
		int secondIndex = Array.IndexOf(lineup, secondPlayer.playerDataID);
		if (first == card || (firstIndex < 0 && secondIndex < 0))
		{
			return;
		}

		if (firstIndex >= 0)
		{
			lineup[firstIndex] = secondPlayer.playerDataID;
		}
		if (secondIndex >= 0)
		{
			lineup[secondIndex] = firstPlayer.playerDataID;
		}
		// A player coming in from the squad list: the line-up card and the squad card stay where
		// they are and show each other's player.
		if (firstIndex < 0 || secondIndex < 0)
		{
			ShowPlayerOnCard(first, secondPlayer, firstIndex >= 0);
			ShowPlayerOnCard(card, firstPlayer, secondIndex >= 0);
		}

		gm.syncSquadSpawnedList();
		gm.redrawSquadScreen();
		gm.SaveTactics();
	}

	private static void ShowPlayerOnCard(GameObject card, PlayerData player, bool inLineup)
	{
		card.name = (inLineup ? "tactics" : "squad") + player.playerDataID;
		card.GetComponent<PlayerCard>().PlayerData = player;
		card.GetComponent<PlayerCard>().FillPlayerCard(inLineup ? PlayerCardType.TacticsPlayer : PlayerCardType.SquadPlayer, false);
	}

	public static void cancelPlayerSwap()
	{
		if (swapCard != null)
		{
			TogglePlayerCardWobble(swapCard, false);
		}
		swapCard = null;
		swappingPlayerCard = false;
		GameManager.instance.swapList.gameObject.SetActive(false);
	}

	// Wobbles a card to mark it: chosen for a swap, or breaking a tournament's rules.
	public static void TogglePlayerCardWobble(GameObject card, bool wobble)
	{
		card.GetComponent<Animator>().SetBool("Wobble", wobble);
	}
}
