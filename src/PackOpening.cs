using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pack opening screen (component on "GameManager"). The pack shows while the server
/// answers (GameManager.packReady); each tap then shows the next reward of
/// gameData.packData: the new players, the players who got more cards, the cash and the
/// credits. The tap after the last reward puts the new players in the squad and returns to the
/// menu.
/// </summary>
public class PackOpening : MonoBehaviour
{
	// The screen: OpenPackController on it, a Button over it, PackImage (PackImageController),
	// TapText and RewardAnchor.
	public GameObject packOpeningScreen;

	private GameObject screen;
	private GameObject reward;
	private bool initialPack;
	private int rewardsShown;

	public void DrawPackOpeningScreen(int packLevel, bool initialPack = false)
	{ throw new System.NotImplementedException(); }

	// The first pack of a new club holds the squad it starts with.
	private int[] NewPlayers()
	{ throw new System.NotImplementedException(); }

	private void ShowNextReward()
	{ throw new System.NotImplementedException(); }

	private GameObject ShowPlayer(int playerDataID, Transform anchor, bool newPlayer)
	{ throw new System.NotImplementedException(); }

	// New players get their squad cards (the first pack's squad is drawn already), then the
	// squad screen is redrawn.
	private void FinishPack()
	{ throw new System.NotImplementedException(); }

	public void ReturnToMainMenu()
	{ throw new System.NotImplementedException(); }
}
