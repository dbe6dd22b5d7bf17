using System.Collections;
using System.Collections.Generic;
using BRITEVEX.Player.PlayerVariables;
using UnityEngine;
using UnityEngine.UI;

namespace BRITEVEX.Player.PlayerFunctions {
	/// <summary>
	/// The rules of a player card: its type by rating, its levels, what an upgrade costs and
	/// gives, its abilities' stats; the card's texts; and the card actions (buy, release,
	/// upgrade), which go to the server through GameManager.
	/// </summary>
	public static class PlayerFunctions {

		// Downloaded player images by URL ("-big" appended for the large ones), kept for the session.
		public static Dictionary<string, UnityEngine.Object> playerTextures = new Dictionary<string, UnityEngine.Object>();
		public static Dictionary<string, UnityEngine.Object> playerSprites = new Dictionary<string, UnityEngine.Object>();

		// The lowest rating of each card type above Good: Superb, Elite, Legend, Ruby.
		private static readonly int[] cardTypeRatings = { 75, 82, 88, 94 };

		// Card types start at a later step of the level tables below, so the rarer the card the
		// fewer its levels: Good 10, Superb 8, Elite 5, Legend and Ruby 4.
		private static readonly int[] cardTypeFirstStep = { 0, 2, 5, 6, 6 };

		// Per step (one level up): cards needed, cash it costs and manager points it gives.
		private static readonly int[] levelProgressTargets = { 2, 4, 10, 20, 50, 100, 200, 400, 800 };
		private static readonly int[] levelUpgradeCosts = { 5, 20, 50, 150, 400, 1000, 2000, 4000, 8000 };
		private static readonly int[] levelUpgradeXP = { 4, 5, 6, 10, 25, 50, 100, 200, 400 };

		private static readonly string[] cardTypeNames = { "card-level-good", "card-level-superb", "card-level-elite", "card-level-legend", "card-level-ruby" };
		private static readonly string[] cardTypeColours = { "FFB345", "00FFFF", "FF00FF", "FFD62C", "E0115F" };

		//--------  Card type: 0 Good, 1 Superb, 2 Elite, 3 Legend, 4 Ruby (CardType); a retired player is a Legend

		public static int GetPlayerCardType(int rating, string retired) {
			if (retired == "Y") {
				return (int)CardType.Legend;
			}
			int cardType = 0;
			while (cardType < cardTypeRatings.Length && rating >= cardTypeRatings[cardType]) {
				cardType++;
			}
			return cardType;
		}

		public static string GetPlayerCardName(int rating, string retired) {
			return Translation.GetText(cardTypeNames[GetPlayerCardType(rating, retired)]);
		}

		public static string GetPlayerCardColour(int rating, string retired) {
			return cardTypeColours[GetPlayerCardType(rating, retired)];
		}

		public static int GetNumberOfPlayerAbilities(int cardType) {
			return cardType < (int)CardType.Gold ? 1 : 2;
		}

		//--------  Levels

		public static int GetMaximumLevel(int rating) {
			return levelProgressTargets.Length + 1 - cardTypeFirstStep[GetPlayerCardType(rating, "N")];
		}

		// The table step that takes a card from level to level + 1; the last step at the maximum level.
		private static int GetLevelStep(int level, int rating) {
			int step = cardTypeFirstStep[GetPlayerCardType(rating, "N")] + level - 1;
			return Mathf.Clamp(step, 0, levelProgressTargets.Length - 1);
		}

		public static int GetLevelProgressTarget(int level, int rating) {
			return levelProgressTargets[GetLevelStep(level, rating)];
		}

		public static int GetLevelUpgradeCost(int level, int rating) {
			return levelUpgradeCosts[GetLevelStep(level, rating)];
		}

		public static int GetLevelUpgradeXPGained(int level, int rating) {
			return levelUpgradeXP[GetLevelStep(level, rating)];
		}

		// Whether the player has the cards for his next level; the cash is checked apart.
		public static bool IsUpgradeAvailable(int level, int rating, int levelProgress, string retired) {
			return level < GetMaximumLevel(rating) && levelProgress >= GetLevelProgressTarget(level, rating);
		}

		//--------  Position description (play style) texts

		public static string GetPlayerDescriptionName(int positionDescription) {
			return Translation.GetText("playstyle-" + positionDescription);
		}

		public static string GetPlayerDescriptionInfo(int positionDescription) {
			return Translation.GetText("playstyle-info-" + positionDescription);
		}

		//--------  Ability stats at a level: its effect and how long it lasts

		public static List<AbilityStatData> GetAbilityStats(int abilityID, int level) {
			ConfigPowerCardData ability = GameManager.instance.configData.configPowerCards[abilityID];
			float effect = ability.effects[0].amount[level - 1];
			List<AbilityStatData> stats = new List<AbilityStatData>();
			stats.Add(new AbilityStatData(0, abilityID, AbilityCatalogue.GetEffectName(abilityID), effect < 0 ? "-" : "+", Mathf.Abs(effect), "%", 0));
			stats.Add(new AbilityStatData(1, 0, Translation.GetText("ability-duration"), string.Empty, ability.powerCardDuration[level - 1], "s", 1));
			return stats;
		}

		//--------  Card actions

		public static void BuyPlayer(PlayerData playerData, bool multiBuy) {
			GameManager.instance.BuyPlayer(playerData.playerDataID, multiBuy);
		}

		public static void ReleasePlayer(PlayerData playerData) {
			ModalController.Instance().closeAllModals();
			GameManager.instance.ReleasePlayer(playerData.playerDataID);
		}

		// Opens the upgrade scene, which sends the upgrade; without the cash for it the player is
		// sent to the shop instead, as the other purchases do.
		public static void UpgradePlayer(PlayerData playerData) {
			ModalController.Instance().closeAllModals();
			if (GameManager.instance.gameData.clubData.cash < GetLevelUpgradeCost(playerData.level, playerData.rating)) {
				ModalController.Instance().showNoCreditsModal(Translation.GetText("not-enough-cash"), Translation.GetText("youre-out-of-cash-message"), Translation.GetText("go-to-shop"));
				return;
			}
			GameManager.instance.GetComponent<UpgradePlayer>().DrawPlayerUpgradeScreen(playerData);
		}

		//--------  Player image download: sets the image on go and keeps it for the session

		public static IEnumerator UpdateDPImage(string url, GameObject go, int attempt, bool isBigImg, bool cache) {
			WWW www = new WWW(url);
			yield return www;

			if (!string.IsNullOrEmpty(www.error)) {
				// Two more tries, then the image keeps its placeholder.
				if (attempt < 2) {
					yield return UpdateDPImage(url, go, attempt + 1, isBigImg, cache);
				}
				yield break;
			}

			Texture2D texture = www.texture;
			if (cache) {
				playerTextures[isBigImg ? url + "-big" : url] = texture;
			}
			if (go != null) {
				Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
				if (go.GetComponent<Image>() != null) {
					go.GetComponent<Image>().sprite = sprite;
				} else {
					go.GetComponent<SpriteRenderer>().sprite = sprite;
				}
			}
		}
	}
}
