/*
 * Drives the four on-screen ability buttons for the player currently being drawn. Start caches
 * each button's UI parts from the child objects, and AddPlayersAbilities stores each player's
 * abilities by shirt ID. ShowPlayersAbilityButtons then decides from SeController's match state
 * which charged abilities go into which slots. Update watches recharge values and redraws when the
 * current player's charge state changes, and AbilityIconClicked sends a press to PitchInputHandler
 * or PitchActionsHandler by trigger state. seController is only looked up inside
 * ShowPlayersAbilityButtons, so GenerateFakeAbility and clicks depend on a redraw having run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilityButtonController : MonoBehaviour {
	private int selectedButton = -1;

	/// <summary>
	/// Slot index of the last clicked button, or -1. While it matches a slot, ShowAbility hides
	/// that slot instead of drawing it. It is cleared when the drawn player changes, when
	/// shootingDone is true at a redraw, or when the fake ability is drawn.
	/// </summary>
	private int buttonUsed = -1;

	/// <summary>
	/// Shirt ID passed to the last redraw that got past the hide checks; a different ID clears
	/// buttonUsed.
	/// </summary>
	private int lastPlayerDrawn = -1;

	public int currentPlayerID;

	/// <summary>
	/// Slots 0 and 1 are the bottom row and slots 2 and 3 the top row; children 1 to 4 map to slots
	/// 0 to 3.
	/// </summary>
	private const int TOTAL_BUTTONS = 4;

	private const int BUTTON_BOTTOM_LEFT = 0;

	private const int BUTTON_BOTTOM_RIGHT = 1;

	private const int BUTTON_TOP_LEFT = 2;

	private const int BUTTON_TOP_RIGHT = 3;

	/// <summary>
	/// Set by a click and passed to HideAbility as "used", so the hidden slot plays its Use trigger
	/// once before the flag drops back to false.
	/// </summary>
	private bool justUsedButton;

	private PlayerAbilityImageController abilityImageController;

	private RectTransform backgroundImage;

	/// <summary>
	/// Set false when a click opens the shoot aimer; while false, redraws keep buttonUsed so the
	/// used slot stays hidden.
	/// </summary>
	public bool shootingDone = true;

	private bool[] attackingSlots = new bool [2];

	private bool[] defensiveSlots = new bool [2];

	private RectTransform[] buttonsTransforms = new RectTransform[TOTAL_BUTTONS];

	private SpriteRenderer[] abilityImages = new SpriteRenderer[TOTAL_BUTTONS];

	private Text[] abilityText = new Text[TOTAL_BUTTONS];

	private CanvasGroup[] canvasGroups = new CanvasGroup[TOTAL_BUTTONS];

	private GameObject[] abilityBtns = new GameObject[TOTAL_BUTTONS];

	private CanvasGroup[] highlights = new CanvasGroup[TOTAL_BUTTONS];

	private GameObject[] highLightGOs = new GameObject[TOTAL_BUTTONS];

	private BoxCollider2D[] colliders2D = new BoxCollider2D[TOTAL_BUTTONS];

	private BoxCollider[] colliders = new BoxCollider[TOTAL_BUTTONS];

	private Animator[] animators = new Animator[TOTAL_BUTTONS];

	private SeController seController;

	/// <summary>
	/// Ability order in each array must match the index order of that player's
	/// cPlayer.abilitiesRecharge, because both Update and the redraw read recharge by the same
	/// index.
	/// </summary>
	private Dictionary<int, PlayerAbility[]> abilityObjects = new Dictionary<int, PlayerAbility[]>();

	/// <summary>
	/// Last seen charged flag for each ability, parallel to abilityObjects; Update compares it with
	/// the recharge values to decide when to redraw.
	/// </summary>
	private Dictionary<int, bool[]> usable = new Dictionary<int, bool[]>();

	private PitchActionsHandler actions;

	private PitchInputHandler pitchInputHandler;

	private SpriteRenderer[] keyboardButtons = new SpriteRenderer[TOTAL_BUTTONS];

	private Text[] abilityUsageBubbles = new Text[TOTAL_BUTTONS];

	/// <summary>
	/// Ability drawn in each slot, or null when the slot is empty; clicks and MoveAbility read it,
	/// so clicking an empty slot does nothing.
	/// </summary>
	private AbilityState[] buttonStates = new AbilityState[TOTAL_BUTTONS];

	public bool disabledInTutorial;

	public bool hideButtons;

	public bool spectatorHide;

	public bool shootAbilityUsed;

	/// <summary>
	/// One-redraw flag set after a trigger 5 or 11 click so the next redraw leaves those abilities
	/// out; it is cleared at the end of that redraw.
	/// </summary>
	private bool hideGoalkeeperAbility;

	/// <summary>
	/// While true, HideAllAbilities does nothing, so redraws leave the single fake button on screen
	/// until it is clicked.
	/// </summary>
	public bool fakeAbilityShown;

	private PlayerAbility fakeAbility;

	private void Start()
	{
		abilityImageController = GameObject.Find("MenuGlobals").GetComponent<PlayerAbilityImageController>();
		actions = GameObject.Find("MatchActions").GetComponent<PitchActionsHandler>();
		pitchInputHandler = GameObject.Find("PitchInput").GetComponent<PitchInputHandler>();
		// Child 0 is the background, so the buttons sit at children 1 to 4, which is why j runs
		// one ahead of i.
		backgroundImage = transform.GetChild(0).GetComponent<RectTransform>();
		int i = 0;
		for (int j = 1; i < TOTAL_BUTTONS; i++, j++)
		{
			buttonsTransforms[i] = transform.GetChild(j).GetComponent<RectTransform>();
			abilityImages[i] = transform.GetChild(j).Find("AbilityIcon").GetComponent<SpriteRenderer>();
			abilityText[i] = transform.GetChild(j).Find("AbilityText").GetComponent<Text>();
			abilityBtns[i] = transform.GetChild(j).gameObject;
			highLightGOs[i] = transform.GetChild(j).Find("SelectedHighlight").gameObject;
			colliders2D[i] = transform.GetChild(j).GetComponent<BoxCollider2D>();
			colliders[i] = transform.GetChild(j).Find("3DCollider").GetComponent<BoxCollider>();
			animators[i] = transform.GetChild(j).GetComponent<Animator>();
			keyboardButtons[i] = transform.GetChild(j).Find("KeyboardButtonImage").GetComponent<SpriteRenderer>();
			abilityUsageBubbles[i] = transform.GetChild(j).Find("AbilityUses").GetComponent<Text>();
			// A MatchHand setting of 1 mirrors each button across the anchor by negating its x
			// position.
			if (PlayerPrefs.GetInt("MatchHand") == 1)
			{
				buttonsTransforms[i].anchoredPosition = new Vector2(buttonsTransforms[i].anchoredPosition.x * -1f, buttonsTransforms[i].anchoredPosition.y);
			}
		}
		HideAllHighlights();
	}

	private void Update()
	{
		foreach (int key in abilityObjects.Keys) {
			for (int i = 0; i < abilityObjects[key].Length; i++) {
				cPlayer currentPlayer = abilityObjects[key][i].GetCurrentPlayer();
				// Players whose recharge array length doesn't match their ability count are
				// skipped, as in the redraw.
				if (currentPlayer != null && currentPlayer.abilitiesRecharge.Length == abilityObjects[key].Length) {
					bool isCharged = currentPlayer.abilitiesRecharge[i] == 0f;
					// usable is only refreshed for the current player, so other players' flags
					// keep their old values until they become current. Example: recharge drops to
					// 0 while usable is false, so isCharged is true, the buttons are redrawn, and
					// the flag becomes true.
					if (usable[key][i] != isCharged && currentPlayerID == key) {
						ShowPlayersAbilityButtons(key);
						usable[key][i] = isCharged;
					}
				}
			}
		}
		// z clicks slot 2 (top left) and x clicks slot 3 (top right).
		if (Input.GetKeyDown("z")) {
			AbilityIconClicked(2);
		}
		if (Input.GetKeyDown("x")) {
			AbilityIconClicked(3);
		}
	}

	public void AddPlayersAbilities(PlayerAbility[] newAbilities, int playerShirtID) {
		// Dictionary.Add throws on a shirt ID that is already registered. The new usable flags
		// start false, so any ability that is already charged triggers a redraw on the first
		// Update for that player.
		abilityObjects.Add(playerShirtID, newAbilities);
		usable.Add(playerShirtID, new bool[newAbilities.Length]);
	}

	public void ClearButtonUsed() {
		buttonUsed = -1;
	}

	public void ShowPlayersAbilityButtons(int playerShirtID) {
		if (seController == null) {
			seController = GameObject.Find("PitchHolder").GetComponent<SeController>();
		}
		// The hide path also skips the slot drawing and leaves currentPlayerID unchanged, but the
		// one-redraw flags below are still cleared.
		if (hideButtons || disabledInTutorial || fakeAbilityShown || spectatorHide || seController.matchEnded || seController.penaltiesStarted) {
			HideAllAbilities();
		} else if (abilityObjects.Count != 0 || abilityObjects.ContainsKey(playerShirtID)) {
			if (lastPlayerDrawn != playerShirtID) {
				ClearButtonUsed();
			}
			lastPlayerDrawn = playerShirtID;
			HideAllAbilities();
			// Every case below sets only showTop, so eligible abilities fill slots 2 and 3 in
			// order. A slot is used up even when its ability is still recharging. Example: if A is
			// recharging and B is charged, slot 2 stays empty and B is drawn in slot 3.
			int bottomSlot = 0;
			int topSlot = 2;
			if (abilityObjects.ContainsKey(playerShirtID)) {
				PlayerAbility[] abilities = abilityObjects[playerShirtID];
				for (int i = 0; i < abilities.Length; i++) {
					AbilityState currentState = abilities[i].GetCurrentState();
					cPlayer currentPlayer = abilities[i].GetCurrentPlayer();
					if (currentPlayer != null && currentPlayer.abilitiesRecharge.Length == abilities.Length) {
						int abilityTriggerState = AbilityCatalogue.GetAbilityTriggerState(currentState.abilityID);
						bool showBottom = false;
						bool showTop = false;
						// Trigger states 12 and 13 are never shown, and any state not listed here
						// is always shown.
						switch (abilityTriggerState) {
							case 1:
								// A shot ability needs possession, a ball not just kicked, and a
								// position in the opposition half outside the opposition area. No
								// shot ability may have been used since the last redraw. During a
								// tackle pause it also needs a shoot pause.
								if (!seController.BallJustKicked() && seController.IsInPossession()) {
									if (!seController.IsInTacklePause() || seController.IsInShootPause()) {
										if (seController.IsInOppositionHalf() && !shootAbilityUsed && !seController.InOppArea()) {
											showTop = true;
										}
									}
								}
								break;
							case 2:
								if (seController.IsInPossession() && !seController.IsInTacklePause() && !seController.IsInShootPause() && !GameManager.instance.gameData.mpData.isInteractiveTutorial) {
									showTop = true;
								}
								break;
							case 3:
								if (!seController.IsInPossession() && seController.IsInTacklePause()) {
									showTop = true;
								}
								break;
							case 4:
								if (seController.IsInPossession() && !seController.IsInShootPause() && !seController.IsFreeBall()) {
									showTop = true;
								}
								break;
							case 5:
							case 11:
								if (!seController.IsInPossession() && !seController.IsFreeBall() && !hideGoalkeeperAbility) {
									showTop = true;
								}
								break;
							case 6:
								if (!seController.IsInPossession() && !seController.IsInTacklePause() && !seController.IsFreeBall()) {
									showTop = true;
								}
								break;
							case 7:
								if (seController.IsInPossession() && !seController.IsInTacklePause() && !seController.IsInShootPause()) {
									showTop = true;
								}
								break;
							case 8:
								if (!seController.IsFreeBall() && !seController.IsInPossession() && !seController.IsInTacklePause()) {
									showTop = true;
								}
								break;
							case 9:
								if (seController.IsInTacklePause()) {
									showTop = true;
								}
								break;
							case 10:
								if (seController.IsInPossession() && !seController.IsInTacklePause() && !seController.IsInShootPause() && !GameManager.instance.gameData.mpData.isInteractiveTutorial) {
									showTop = true;
								}
								break;
							case 12:
								break;
							case 13:
								break;
							default:
								showTop = true;
								break;
						}
						if (showBottom) {
							if (currentPlayer.abilitiesRecharge[i] == 0f) {
								ShowAbility(currentState, bottomSlot);
							}
							bottomSlot++;
						}
						if (showTop) {
							if (currentPlayer.abilitiesRecharge[i] == 0f) {
								ShowAbility(currentState, topSlot);
							}
							topSlot++;
						}
					}
				}
				// Only reached for a registered shirt ID, so RedrawPlayerAbilities and Update keep
				// following the last player that actually had abilities.
				currentPlayerID = playerShirtID;
				if (shootingDone) {
					buttonUsed = -1;
				}
			}
		}
		// Both flags last for exactly one call, so only the redraw straight after the click
		// honours them.
		if (shootAbilityUsed) {
			shootAbilityUsed = false;
		}
		if (hideGoalkeeperAbility) {
			hideGoalkeeperAbility = false;
		}
	}

	public void RedrawPlayerAbilities() {
		ShowPlayersAbilityButtons(currentPlayerID);
	}

	private void ShowAbility(AbilityState abilityState, int buttonLocation) {
		// The slot that was just clicked is hidden with keepState true, so buttonStates still
		// holds its ability.
		if (buttonUsed == buttonLocation) {
			HideAbility(buttonLocation, justUsedButton, true);
		}
		else {
			abilityImageController.LoadAbilityImage(abilityState.abilityID, abilityImages[buttonLocation].transform);
			keyboardButtons[buttonLocation].enabled = false;
			GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
			ConfigPowerCardData[] configPowerCards = gameManager.configData.configPowerCards;
			// The display name is looked up in configPowerCards using the ability ID as the index.
			abilityText[buttonLocation].text = configPowerCards[abilityState.abilityID].abilityName;
			buttonStates[buttonLocation] = abilityState;
			abilityUsageBubbles[buttonLocation].text = abilityState.uses.ToString();
			animators[buttonLocation].SetBool("Show", true);
			abilityBtns[buttonLocation].SetActive(true);
			// Top slots sit at y -245.1, or at -209.1 during a tackle pause; bottom slots sit at
			// 240.4 whatever the pause state.
			float yPosition = -245.1f;
			if (seController.IsInTacklePause()) {
				yPosition = -209.1f;
			}
			if (buttonLocation == BUTTON_BOTTOM_LEFT || buttonLocation == BUTTON_BOTTOM_RIGHT) {
				yPosition = 240.4f;
			}
			buttonsTransforms[buttonLocation].anchoredPosition = new Vector2(buttonsTransforms[buttonLocation].anchoredPosition.x, yPosition);
			// The background follows the top-left slot, so it appears and hides together with slot
			// 2.
			if (buttonLocation == BUTTON_TOP_LEFT) {
				backgroundImage.anchoredPosition = new Vector2(backgroundImage.anchoredPosition.x, yPosition);
			}
			colliders2D[buttonLocation].enabled = true;
			colliders[buttonLocation].enabled = true;
		}
	}

	private void HideAbility(int buttonLocation, bool used = false, bool keepState = false) {
		// Moves the button to y -500 and turns off both colliders below, so the slot can't be
		// clicked.
		buttonsTransforms[buttonLocation].anchoredPosition = new Vector2(buttonsTransforms[buttonLocation].anchoredPosition.x, -500f);
		if (buttonLocation == BUTTON_TOP_LEFT) {
			backgroundImage.anchoredPosition = new Vector2(backgroundImage.anchoredPosition.x, -500f);
		}
		// A used slot plays the Use trigger and keeps its Show bool, while a plain hide clears
		// Show instead.
		if (used) {
			animators[buttonLocation].SetTrigger("Use");
			justUsedButton = false;
		}
		else {
			animators[buttonLocation].SetBool("Show", false);
		}
		colliders2D[buttonLocation].enabled = false;
		colliders[buttonLocation].enabled = false;
		if (!keepState) {
			buttonStates[buttonLocation] = null;
		}
	}

	private void ShowHighlighted(int boxToHighlight) {
		highLightGOs[boxToHighlight].SetActive(true);
		selectedButton = boxToHighlight;
	}

	private void HideHighlighted(int boxToHighlight) {
		highLightGOs[boxToHighlight].SetActive(false);
		selectedButton = -1;
	}

	public void HideAllHighlights() {
		for (int i = 0; i < highLightGOs.Length; i++) {
			HideHighlighted(i);
		}
		selectedButton = -1;
	}

	public void HideAllAbilities() {
		if (!fakeAbilityShown) {
			for (int i = 0; i < TOTAL_BUTTONS; i++) {
				HideAbility(i);
			}
		}
	}

	public bool MoveAbility(int buttonTo, int buttonFrom) {
		// Returns false, changing nothing, when the source slot is empty. If the target is the
		// buttonUsed slot, ShowAbility hides it rather than drawing it, yet the source is still
		// cleared.
		if (buttonStates[buttonFrom] != null) {
			ShowAbility(buttonStates[buttonFrom], buttonTo);
		}
		else {
			return false;
		}
		HideAbility(buttonFrom);
		return true;
	}

	public void AbilityIconClicked(int buttonIDClicked) {
		// The flag is cleared before the redraw so that HideAllAbilities works again and the
		// player's real buttons replace the fake one. A tutorial message is then sent through
		// PhotonMultiplayer.
		if (fakeAbilityShown) {
			fakeAbilityShown = false;
			ShowPlayersAbilityButtons(lastPlayerDrawn);
			PhotonMultiplayer photonMultiplayer = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
			photonMultiplayer.SendTutorialAbilityPressedMessage();
		}
		else if (buttonStates[buttonIDClicked] != null) {
			int abilityTriggerState = AbilityCatalogue.GetAbilityTriggerState(buttonStates[buttonIDClicked].abilityID);
			// The requested type and ID are stored on the actions handler before the
			// trigger-specific call below runs.
			actions.requestedAbilityType = abilityTriggerState;
			actions.requestedAbilityID = buttonStates[buttonIDClicked].abilityID;
			switch (abilityTriggerState) {
				case 1:
					// The aimer only opens outside a shoot pause when a shot is currently valid.
					// Inside a shoot pause the ability is recorded with SetShootAbilityUsed
					// instead.
					if (!seController.IsInShootPause() && seController.IsShootingValidCurrently()) {
						pitchInputHandler.ShowShootAimer(true);
						shootingDone = false;
					}
					if (AbilityCatalogue.IsPowerShot(buttonStates[buttonIDClicked].abilityID)) {
						seController.ShowEffectOnShootingArrow(0);
					}
					float accuracy = AbilityCatalogue.IsAccurateShot(buttonStates[buttonIDClicked].abilityID);
					if (accuracy > 0f) {
						seController.ShowAccurateShotHappening(accuracy);
						seController.ShowEffectOnShootingArrow(1);
					}
					if (seController.IsInShootPause()) {
						actions.SetShootAbilityUsed();
					}
					shootAbilityUsed = true;
					break;
				case 5:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, true);
					hideGoalkeeperAbility = true;
					break;
				case 11:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, true);
					float reflexes = AbilityCatalogue.IsKeeperReflexes(buttonStates[buttonIDClicked].abilityID);
					if (reflexes > 0f) {
						seController.ShowKeeperReflexes(reflexes);
					}
					hideGoalkeeperAbility = true;
					break;
				case 8:
					if (!seController.IsInShootPause() && !seController.IsInPossession()) {
						pitchInputHandler.TackleButtonLogic(0);
					}
					break;
				case 2:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					break;
				case 10:
					// When playerOnBall is 1, the ability targets the forward player through the
					// actions handler instead of the input handler.
					if (seController.sm.match.playerOnBall == 1)
					{
						actions.SetTargetPlayerAction(pitchInputHandler.getForwardPlayer(), abilityTriggerState);
					}
					else
					{
						pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					}
					break;
				case 7:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					break;
				case 6:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					pitchInputHandler.StandingTackleButtonLogic(0);
					break;
				case 3:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					break;
				case 9:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					break;
				case 4:
					pitchInputHandler.AbilityButtonLogic(abilityTriggerState, false);
					break;
			}
			// Marks the slot so the next redraw hides it with the Use animation. In a shoot pause
			// that redraw happens at once.
			buttonUsed = buttonIDClicked;
			justUsedButton = true;
			if (seController.IsInShootPause()) {
				ShowPlayersAbilityButtons(lastPlayerDrawn);
			}
		}
	}

	public void ShowFakeAbility() {
		DrawFakeAbility();
		fakeAbilityShown = true;
	}

	/// <summary>
	/// Must run before ShowFakeAbility, which draws fakeAbility, and after a redraw has set
	/// seController.
	/// </summary>
	public void GenerateFakeAbility(int abilityID) {
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		ConfigPowerCardData[] configPowerCards = gameManager.configData.configPowerCards;
		fakeAbility = new PlayerAbility(abilityID, configPowerCards[abilityID], 0, 0, seController.GetcPlayerReference(), 1, 1);
	}

	private void DrawFakeAbility() {
		// Runs while fakeAbilityShown is still false, because ShowFakeAbility sets the flag
		// afterwards, so the real buttons are actually cleared. buttonUsed is reset so slot 2
		// isn't suppressed.
		HideAllAbilities();
		int topSlot = 2;
		buttonUsed = -1;
		AbilityState currentState = fakeAbility.GetCurrentState();
		ShowAbility(currentState, topSlot);
	}

	public PlayerAbility GetAbilityForPlayer(int shirtID, int slotID) {
		// An unknown shirt ID throws a KeyNotFoundException, and a slot index outside the array
		// throws an IndexOutOfRangeException.
		return abilityObjects[shirtID][slotID];
	}

	public int GetAbilityCountForPlayer(int shirtID) {
		return abilityObjects[shirtID].Length;
	}
}
