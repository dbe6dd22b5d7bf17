/*
 * Keeps one power card per player shirt ID under this transform and shows one card at a time by
 * switching CanvasGroup alpha. AddAbility registers abilities and builds the card, SetInitialCard
 * and ShowCard pick the visible card, and UpdateCardRechargeFill drives its cooldown timers from
 * recharge values. Update ticks every registered ability each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class MatchCardCycler : MonoBehaviour {
	public GameObject powerCardPrefab;
	public GameObject powerCardPrefabTwo;
	/// <summary>
	/// All four dictionaries are keyed by shirt ID and filled together by AddAbility.
	/// </summary>
	private Dictionary<int, GameObject> cardObjects = new Dictionary<int, GameObject>();
	private Dictionary<int, CanvasGroup> cardCGs = new Dictionary<int, CanvasGroup>();
	private Dictionary<int, AbilityObjectTimer> timerObjects = new Dictionary<int, AbilityObjectTimer> ();
	private Dictionary<int, PlayerAbility[]> abilityObjects = new Dictionary<int, PlayerAbility[]>();

	private int currentDisplayedCardIndex = 0;
	private PlayerAbility[] currentAbilities = null;

	private SeController seController;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Abilities of every registered player are ticked, not just those of the shown card.
		foreach (int key in abilityObjects.Keys){
			PlayerAbility[] currentAbilities = abilityObjects [key];

			for (int i = 0; i < currentAbilities.Length; i++) {
				currentAbilities [i].UpdateAbility ();
			}
		}
	}

	/// <summary>
	/// Shows the card directly. ShowCard then returns false because the ID was just stored, so
	/// currentAbilities is filled later by UpdateCardRechargeFill.
	/// </summary>
	public void SetInitialCard(int playerShirtID){
		cardCGs [playerShirtID].alpha=1f;
		currentDisplayedCardIndex = playerShirtID;
		ShowCard (playerShirtID);
	}

	/// <summary>
	/// Dictionary.Add throws on a shirt ID that is already registered.
	/// </summary>
	public void AddAbility(PlayerAbility[] newAbilities, int playerShirtID){
		abilityObjects.Add (playerShirtID, newAbilities);
		cardObjects.Add (playerShirtID, GenerateNewPlayerCard(newAbilities));
		timerObjects.Add (playerShirtID, cardObjects [playerShirtID].GetComponent<AbilityObjectTimer> ());
		cardCGs.Add (playerShirtID, cardObjects [playerShirtID].GetComponent<CanvasGroup>());
	}

	/// <summary>
	/// One ability uses powerCardPrefab with its name, level, icons and rarity colour. Any other
	/// count uses powerCardPrefabTwo and reads only the first two abilities, so an empty array
	/// throws. Every card starts hidden.
	/// </summary>
	private GameObject GenerateNewPlayerCard(PlayerAbility[] abilities){
		int i = 0;
		AbilityState[] abilityStates = new AbilityState[abilities.Length];
		i = 0;
		while (i < abilities.Length) {
			abilityStates [i] = abilities[i].GetCurrentState ();
			i++;
		}

		GameObject cardPrefab;
		if (abilityStates.Length == 1) {
			cardPrefab = Instantiate (powerCardPrefab, this.transform, false);

			Transform backPanel = cardPrefab.transform.Find ("BackgroundPanel");

			backPanel.Find("NamePanel").Find("NameText").GetComponent<Text> ().text = abilityStates [0].name;

			string powerCardLevelText = Translation.GetText ("card-level-num");
			powerCardLevelText = powerCardLevelText.Replace ("{1}", abilityStates [0].level.ToString ());
			backPanel.Find("LevelPanel").Find("LevelText").GetComponent<Text> ().text = powerCardLevelText;

			//load in player ability icon
			PlayerAbilityImageController pAbilityControl = GameObject.Find ("MenuGlobals").GetComponent<PlayerAbilityImageController> ();

			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, backPanel.Find ("AbilityIcon"));
			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, cardPrefab.transform.Find ("CooldownGreyLayer1"));
			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, cardPrefab.transform.Find ("CooldownGreyTimer1"));

			int rarity = abilityStates[0].rarity;
			Color newColour = Color.white;
			// Rarities 0, 1 and 2 pick fixed colours. Any other value leaves the panel white.
			switch (rarity) {
			case 0:
				ColorUtility.TryParseHtmlString ("#FFD62CFF", out newColour);
				break;
			case 1:
				ColorUtility.TryParseHtmlString ("#00DFFFFF", out newColour);
				break;
			case 2:
				ColorUtility.TryParseHtmlString ("#B100FFFF", out newColour);
				break;
			}
			backPanel.GetComponent<Image> ().color = newColour;
		} else {
			cardPrefab = Instantiate (powerCardPrefabTwo, this.transform, false);
			Transform cardTransform = cardPrefab.transform;

			Transform backPanel = cardTransform.Find ("BackgroundPanel");

			string powerCardLevelText = Translation.GetText ("card-level-num");
			powerCardLevelText = powerCardLevelText.Replace ("{1}", abilityStates [0].level.ToString ());
			backPanel.Find("LevelPanel").Find("LevelText").GetComponent<Text> ().text = powerCardLevelText;

			//load in player ability icon
			PlayerAbilityImageController pAbilityControl = GameObject.Find ("MenuGlobals").GetComponent<PlayerAbilityImageController> ();

			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, backPanel.Find ("AbilityIcon1"));
			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, cardPrefab.transform.Find ("CooldownGreyLayer1"));
			pAbilityControl.LoadAbilityImage (abilityStates [0].abilityID, cardPrefab.transform.Find ("CooldownGreyTimer1"));

			pAbilityControl.LoadAbilityImage (abilityStates [1].abilityID, backPanel.Find ("AbilityIcon2"));
			pAbilityControl.LoadAbilityImage (abilityStates [1].abilityID, cardPrefab.transform.Find ("CooldownGreyLayer2"));
			pAbilityControl.LoadAbilityImage (abilityStates [1].abilityID, cardPrefab.transform.Find ("CooldownGreyTimer2"));
		}

		cardPrefab.GetComponent<CanvasGroup> ().alpha = 0f;
		return cardPrefab;
	}

	/// <summary>
	/// Returns false and changes nothing if the ID is already shown or if either ID is
	/// unregistered.
	/// </summary>
	public bool ShowCard(int playerShirtID){
		if (playerShirtID == currentDisplayedCardIndex) {
			return false;
		}

		if (cardObjects.ContainsKey (playerShirtID) && cardObjects.ContainsKey (currentDisplayedCardIndex)) {
			cardCGs [playerShirtID].alpha = 1f;
			cardCGs [currentDisplayedCardIndex].alpha = 0f;
			currentDisplayedCardIndex = playerShirtID;
			currentAbilities = abilityObjects [currentDisplayedCardIndex];
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Acts only when the player's homeAway side matches seController.IsHome.
	/// </summary>
	public void UpdateCardRechargeFill(cPlayer currentPlayer){
		if (currentAbilities == null) {
			// currentDisplayedCardIndex must be registered, because this lookup sits outside the
			// try.
			currentAbilities = abilityObjects [currentDisplayedCardIndex];
		}
		// Exceptions thrown inside, such as a missing key for currentPlayer.playerNum, are
		// discarded and end the call silently.
		try {
			if (currentAbilities != null) {
				if (seController == null) {
					seController = GameObject.Find ("PitchHolder").GetComponent<SeController> ();
				}
				if (seController != null) {
					if ((currentPlayer.team.homeAway == "home" && seController.IsHome) || (currentPlayer.team.homeAway == "away" && !seController.IsHome)) {
						for (int i = 0; i < currentPlayer.abilitiesRecharge.Length; i++) {
							// A recharge of 0.5 or more starts the slot's timer if it is idle. A
							// recharge of exactly 0 ends a running timer early.
							if (currentPlayer.abilitiesRecharge[i] >= 0.5f) {
								if (!timerObjects [currentPlayer.playerNum].IsCounting (i)) {
									cardObjects [currentPlayer.playerNum].GetComponent<AbilityObjectTimer> ().StartTimer (i);
								}

								// Greys the card once the player's first ability object has no
								// uses left.
								if (seController.GetAbilityObject (currentPlayer.playerNum, 0).GetUses () == 0) {
									cardObjects [currentPlayer.playerNum].GetComponent<AbilityObjectTimer> ().SetGreyedOut ();
								}
							}
							if (currentPlayer.abilitiesRecharge [i] == 0 && timerObjects [currentPlayer.playerNum].IsCounting (i)) {
								cardObjects [currentPlayer.playerNum].GetComponent<AbilityObjectTimer> ().ForceFinish (i);
							}
						}
					}
				}
			}
		} catch (Exception) {
		}
	}

	/// <summary>
	/// Null until ShowCard switches cards or UpdateCardRechargeFill fills it.
	/// </summary>
	public PlayerAbility[] GetCurrentAbilities(){
		return currentAbilities;
	}
}
