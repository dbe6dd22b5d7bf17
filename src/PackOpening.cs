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
	private GameManager gm;
	private bool initialPack;
	private int rewardsShown;

	void Start()
	{
		gm = GetComponent<GameManager>();
	}

	public void DrawPackOpeningScreen(int packLevel, bool initialPack = false)
	{
		if (screen != null)
		{
			Destroy(screen);
		}
		this.initialPack = initialPack;
		rewardsShown = 0;

		screen = Instantiate(packOpeningScreen, GameObject.Find("OverlayCanvas").transform, false);
		screen.name = "PackOpeningScreen";
		screen.GetComponent<OpenPackController>().initialPack = initialPack;
		screen.transform.Find("PackImage").GetComponent<PackImageController>().LoadPackImage(packLevel);
		screen.transform.Find("TapText").GetComponent<Text>().text = Translation.GetText("tap-to-open");
		screen.GetComponent<Button>().onClick.AddListener(ShowNextReward);

		GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);
	}

	// The first pack of a new club holds the squad it starts with.
	private int[] NewPlayers()
	{
		return initialPack ? gm.gameData.playerDataIDs : gm.gameData.packData.addedPlayers;
	}

	private void ShowNextReward()
	{
		if (!gm.packReady)
		{
			return;
		}
		if (reward != null)
		{
			Destroy(reward);
		}
		screen.transform.Find("PackImage").gameObject.SetActive(false);

		PackData pack = gm.gameData.packData;
		if (rewardsShown >= pack.rewardCount)
		{
			FinishPack();
			return;
		}

		Transform anchor = screen.transform.Find("RewardAnchor");
		int[] newPlayers = NewPlayers();
		int progressed = rewardsShown - newPlayers.Length;
		if (progressed < 0)
		{
			reward = ShowPlayer(newPlayers[rewardsShown], anchor, true);
		}
		else if (progressed < pack.levelProgressPlayers.Length)
		{
			reward = ShowPlayer(pack.levelProgressPlayers[progressed], anchor, false);
			GameObject cards = Instantiate(gm.OpenPackScreenLevelOutter, reward.transform, false);
			cards.transform.Find("AmountText").GetComponent<Text>().text = "+" + pack.levelProgressPlayersCount[progressed];
		}
		else if (progressed == pack.levelProgressPlayers.Length && pack.CashBonus > 0)
		{
			reward = Instantiate(gm.OpenPackScreenCashOutter, anchor, false);
			reward.transform.Find("AmountText").GetComponent<Text>().text = "+" + Util.NumberFormatter(pack.CashBonus);
		}
		else
		{
			reward = Instantiate(gm.OpenPackScreenCreditOutter, anchor, false);
			reward.transform.Find("AmountText").GetComponent<Text>().text = "+" + Util.NumberFormatter(pack.CreditBonus);
		}
		rewardsShown++;
		screen.transform.Find("TapText").GetComponent<Text>().text = rewardsShown + " / " + pack.rewardCount;
	}

	private GameObject ShowPlayer(int playerDataID, Transform anchor, bool newPlayer)
	{
		PlayerData player = gm.gameData.playerData[System.Array.IndexOf(gm.gameData.playerDataIDs, playerDataID)];
		GameObject card = Instantiate(gm.PlayerCard, anchor, false);
		card.name = "PackCard";
		card.GetComponent<PlayerCard>().PlayerData = player;
		card.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.PackPlayer, false);
		card.transform.Find("NewCard").gameObject.SetActive(newPlayer);
		gm.getPlayerImage(playerDataID, card.transform.Find("CardTemplate-Image").gameObject, true, false);
		return card;
	}

	// New players get their squad cards (the first pack's squad is drawn already), then the
	// squad screen is redrawn.
	private void FinishPack()
	{
		if (!initialPack)
		{
			foreach (int playerDataID in gm.gameData.packData.addedPlayers)
			{
				gm.addPlayerToSpawnedArray(playerDataID, true);
			}
		}
		gm.FinishOpeningPack();
		ReturnToMainMenu();
	}

	public void ReturnToMainMenu()
	{
		if (screen != null)
		{
			Destroy(screen);
		}
		GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);
	}
}
