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
	{ throw new System.NotImplementedException(); }

	/// <summary>
	/// A tap on a squad or line-up card during a swap: the first card chosen wobbles and the
	/// swap list asks for the second; the second takes the first one's place and the first
	/// takes its. Two players outside the line-up change nothing.
	/// </summary>
	public static void SelectPlayerCard(GameObject card)
	{ throw new System.NotImplementedException(); }

	private static void ShowPlayerOnCard(GameObject card, PlayerData player, bool inLineup)
	{ throw new System.NotImplementedException(); }

	public static void cancelPlayerSwap()
	{ throw new System.NotImplementedException(); }

	// Wobbles a card to mark it: chosen for a swap, or breaking a tournament's rules.
	public static void TogglePlayerCardWobble(GameObject card, bool wobble)
	{
		card.GetComponent<Animator>().SetBool("Wobble", wobble);
	}
}
