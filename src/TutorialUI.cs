/*
 * Runs an in-match tutorial. Start builds a fixed, ordered list of prompt entries, and a shared
 * index (textIndexShown) walks through them one at a time. Other objects call PerformUIAction with
 * numbered action codes, which switch pitch input permissions, controller UI, pointer hands and
 * the prompt itself. Update moves to the next prompt when the mouse button is released on a
 * closable prompt. It waits out a half-second delay after each text change, and for entries that
 * require a response it waits until an action code has arrived. Start must run first, because
 * every other method relies on the scene objects it finds by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
	/// <summary>
	/// One prompt entry. It holds the prompt's anchored position, main text and sub text, two flags
	/// that control how Update treats a release, and an arrow code for ShowArrow.
	/// </summary>
	private class TutorialText
	{
		/// <summary>
		/// The y value is divided by GameManager.instance.thinRatio when ShowTutorialText places
		/// the prompt; the x value is used as given.
		/// </summary>
		public Vector2 position;

		public string text;

		public string subText;

		/// <summary>
		/// When true, a release in Update shows the next entry. When false, a release only clears
		/// closableText, so the prompt stays until an action code moves it on.
		/// </summary>
		public bool moveToNextOnPress;

		/// <summary>
		/// When true, Update ignores releases until responseReceived is true. PerformUIAction sets
		/// responseReceived at the end of every call.
		/// </summary>
		public bool responseRequired;

		/// <summary>
		/// Takes one of the private arrow codes NO_ARROW to GK_COMMIT_ARROW. Code 4 shows the pitch
		/// pointer on tutorial player 0 rather than a UI arrow.
		/// </summary>
		public int arrowToShow;

		/// <summary>
		/// The defaults give an entry with no sub text that neither advances on a press nor waits
		/// for a response, and shows no arrow.
		/// </summary>
		public TutorialText(Vector2 pos, string txt, string subtxt = "", bool moveToNext = false, bool waitForResponse = false, int arrow = 0)
		{
			position = pos;
			text = txt;
			subText = subtxt;
			moveToNextOnPress = moveToNext;
			responseRequired = waitForResponse;
			arrowToShow = arrow;
		}
	}

	private Animator bottomBarAnimator;

	private CanvasGroup matchTimerCG;

	/// <summary>
	/// The target zone circle. ShowPitchTargetArea reparents it under PitchHolder and scales it.
	/// </summary>
	private GameObject circleInstance;

	private GameObject pitchPointerInstance;

	/// <summary>
	/// Index 0 is the click-hit marker and index 1 is the hand. Both are enabled or disabled
	/// together, so the pointer is hidden without deactivating its object or its TutorialPointer.
	/// </summary>
	private SpriteRenderer[] pointerSprites;

	private GameObject promptInstance;

	/// <summary>
	/// Seconds after each text change during which Update ignores releases and
	/// pitchInput.tutTextDelay stays true.
	/// </summary>
	private float textDelayLength = 0.5f;

	/// <summary>
	/// Makes the first ShowPitchPointer call skip the animator's "Reset" trigger; every later call
	/// fires it before the Click or Drag trigger.
	/// </summary>
	private bool firstTime = true;

	private Transform tutorialArrows;

	private PlayerDetailsCircleController[] controllers;

	/// <summary>
	/// While true, a mouse-button release in Update may advance or close the current prompt.
	/// PerformUIAction sets it for codes 7 and 22, and Update clears it for entries that do not
	/// advance on a press.
	/// </summary>
	public bool closableText;

	public bool responseReceived;

	public bool pitchPointerVisible;

	/// <summary>
	/// True from ShowNextTutorialText until Update has counted past textDelayLength; currentTime
	/// holds the elapsed seconds.
	/// </summary>
	private bool textDelay;

	private float currentTime;

	/// <summary>
	/// Action codes for PerformUIAction. Its switch uses the same numbers as literals, so a value
	/// changed here must also be changed in the matching case.
	/// </summary>
	public const int TUTORIAL_SHOW_PLAYER_CARD = 0;

	public const int TUTORIAL_SHOW_PLAYER_ABILITY = 1;

	public const int TUTORIAL_SHOW_PITCH_CIRCLE = 2;

	public const int TUTORIAL_HIDE_PITCH_CIRCLE = 3;

	public const int TUTORIAL_SHOW_MATCH_CONTROLS = 4;

	public const int TUTORIAL_HIDE_MATCH_CONTROLS = 5;

	public const int TUTORIAL_HIDE_TEXT_PROMPT = 6;

	public const int TUTORIAL_SHOW_WELCOME_MESSAGE = 7;

	public const int TUTORIAL_DISABLE_PITCH_INPUT = 8;

	public const int TUTORIAL_ALLOW_TAP_TO_PASS = 9;

	public const int TUTORIAL_ALLOW_DRAG_TO_MOVE = 10;

	public const int TUTORIAL_ALLOW_SWIPE_TO_SHOOT = 11;

	public const int TUTORIAL_ALLOW_FULL_SELECTION = 12;

	public const int TUTORIAL_SHOW_SHOOT_BUTTON = 13;

	public const int TUTORIAL_HIDE_SHOOT_BUTTON = 14;

	public const int TUTORIAL_SHOW_SHOOT_POINTER = 15;

	public const int TUTORIAL_HIDE_PLAYER_INFO = 17;

	public const int TUTORIAL_SHOW_PLAYER_NAME = 18;

	public const int TUTORIAL_SHOW_PLAYER_LEVEL = 19;

	public const int TUTORIAL_HIDE_MATCH_TIMER = 20;

	public const int TUTORIAL_SHOW_MATCH_TIMER = 21;

	public const int TUTORIAL_SHOW_CLOSABLE_MESSAGE = 22;

	public const int TUTORIAL_SHOW_PLAYER_ICONS = 23;

	public const int TUTORIAL_SHOW_NEXT_TEXT = 24;

	public const int TUTORIAL_HIDE_ABILITY_GLOW = 25;

	public const int TUTORIAL_SHOW_ABILITY_GLOW = 26;

	public const int TUTORIAL_ALLOW_SHOW_ALL_BUTTONS = 27;

	public const int TUTORIAL_ONLY_SHOW_SHOOT_AND_PASS = 28;

	public const int TUTORIAL_ALLOW_PASS_TO_SPACE = 29;

	public const int TUTORIAL_ALLOW_DRIBBLE = 30;

	public const int TUTORIAL_DISABLE_ABILITY_BUTTONS = 31;

	public const int TUTORIAL_ENABLE_ABILITY_BUTTONS = 32;

	public const int TUTORIAL_PAUSE_SHOOT_METER = 33;

	public const int TUTORIAL_RESET_SHOOT_METER = 34;

	public const int TUTORIAL_PAUSE_TACKLE_BAR = 35;

	public const int TUTORIAL_RESET_TACKLE_BAR = 36;

	public const int TUTORIAL_DISABLE_TAP_TO_PASS = 37;

	public const int TUTORIAL_SHOOT_START_SWINGING = 38;

	public const int TUTORIAL_SHOOT_ENABLE_BUTTON = 39;

	public const int TUTORIAL_SHOOT_START_COUNTDOWN = 40;

	public const int TUTORIAL_SHOW_TACKLE_BAR_VALUES = 41;

	public const int TUTORIAL_START_TACKLE_BAR_MOVING = 42;

	public const int TUTORIAL_SHOW_TACKLE_BAR_WITH_ABILITY = 43;

	public const int TUTORIAL_TACKLE_BAR_MODE = 44;

	public const int TUTORIAL_SHOW_SHOOT_KEEPER = 45;

	public const int TUTORIAL_SHOOT_TEXT_SHOWN = 46;

	public const int TUTORIAL_HIDE_POINTER = 47;

	public const int TUTORIAL_SHOW_PLAYER_FITNESS = 48;

	public const int TUTORIAL_GK_TEXT_SHOWN = 49;

	public const int TUTORIAL_BALL_HIDDEN = 50;

	public const int TUTORIAL_BALL_SHOWN = 51;

	/// <summary>
	/// Values for the pointerAnim parameter of ShowPitchPointer. 0 fires "Click" and 1 fires
	/// "Drag"; any other value falls back to "Click".
	/// </summary>
	public const int POINTER_CLICK = 0;

	public const int POINTER_DRAG = 1;

	[HideInInspector]
	public bool shootPointerHandVisible;

	[HideInInspector]
	public bool keeperSaveHandVisible;

	/// <summary>
	/// One-shot guards for codes 38, 40, 39, 41 and 42. Each makes its controller call run at most
	/// once for the life of this component.
	/// </summary>
	private bool startedSwinging;

	private bool startedShotTimer;

	private bool enabledShootButton;

	private bool shownTackleBars;

	private bool startTackleBars;

	private bool shownAbility;

	/// <summary>
	/// Arrow codes stored in TutorialText.arrowToShow and switched on in ShowArrow.
	/// </summary>
	private const int NO_ARROW = 0;

	private const int PLAYER_ARROW = 1;

	private const int ABILITIES_ARROW = 2;

	private const int BAR_ARROW = 3;

	private const int TACKLE_FINGER = 4;

	private const int FITNESS_ARROW = 5;

	private const int GK_COMMIT_ARROW = 6;

	/// <summary>
	/// Counts how many times code 49 has arrived. Only the first arrival shows the keeper drag
	/// hand.
	/// </summary>
	private int keeperTextsShown;

	/// <summary>
	/// The tutorial script in display order. Both branches in Start add exactly two opening
	/// entries, so the list always has 26 entries and a given index names the same step either way.
	/// </summary>
	private List<TutorialText> tutorialText = new List<TutorialText>();

	private PhotonMultiplayer mp;

	private PitchInputHandler pitchInput;

	/// <summary>
	/// Index of the prompt shown last. ShowNextTutorialText shows index + 1, and ShowTutorialText
	/// reads the list without a range check, so callers must keep the index between 0 and 25.
	/// </summary>
	private int textIndexShown;

	/// <summary>
	/// Moves the index without showing anything. Stage 1 sets it to 15, so the next
	/// ShowNextTutorialText shows entry 16 (goalkeeping-1). Any other stage leaves the index
	/// unchanged.
	/// </summary>
	public void SetStage(int stage)
	{
		switch (stage)
		{
		case 1:
			textIndexShown = 15;
			break;
		}
	}

	/// <summary>
	/// Finds and caches scene objects by name and path, then hides the target circle, the pitch
	/// pointer and the arrow container. A missing object makes Find or GetComponent return null and
	/// fails at that step.
	/// </summary>
	private void Start()
	{
		bottomBarAnimator = GameObject.Find("MatchCanvas").transform.Find("HomeMatchSlots").GetComponent<Animator>();
		circleInstance = GameObject.Find("TutorialTargetZone").gameObject;
		circleInstance.SetActive(false);
		pitchPointerInstance = GameObject.Find("TutorialPitchPointer").gameObject;
		pointerSprites = new SpriteRenderer[2];
		pointerSprites[0] = pitchPointerInstance.transform.Find("TargetLocation/ClickHit").GetComponent<SpriteRenderer>();
		pointerSprites[1] = pitchPointerInstance.transform.Find("TargetLocation/Origin/HandPointer").GetComponent<SpriteRenderer>();
		HidePitchPointer();
		promptInstance = GameObject.Find("MatchCanvas").transform.Find("HomeMatchSlots").Find("TutorialPrompt").gameObject;
		tutorialArrows = GameObject.Find("MatchCanvas").transform.Find("TutorialArrows");
		tutorialArrows.gameObject.SetActive(false);
		mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
		pitchInput = GameObject.Find("PitchInput").GetComponent<PitchInputHandler>();
		matchTimerCG = GameObject.Find("MatchCanvas").transform.Find("MatchHeader").Find("TimePanel").Find("Time")
			.GetComponent<CanvasGroup>();
		// Only the second entry depends on this check: welcome-2 is used for a club with more than
		// 100 highest game points, and new-shooting-2 otherwise.
		if (GameManager.instance.gameData.clubData.highestGamePoints > 100)
		{
			tutorialText.Add(new TutorialText(new Vector2(0f, 306f), Translation.GetText("tutorial-new-shooting"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
			tutorialText.Add(new TutorialText(new Vector2(0f, 306f), Translation.GetText("tutorial-welcome-2"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
		}
		else
		{
			tutorialText.Add(new TutorialText(new Vector2(0f, 306f), Translation.GetText("tutorial-new-shooting"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
			tutorialText.Add(new TutorialText(new Vector2(0f, 306f), Translation.GetText("tutorial-new-shooting-2"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
		}
		tutorialText.Add(new TutorialText(new Vector2(0f, 306f), Translation.GetText("tutorial-dribbling-1"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
		// Entries without moveToNext only close on a release. An action code such as 24 or 22 has
		// to show the next entry.
		tutorialText.Add(new TutorialText(new Vector2(-64.1f, 443.5f), Translation.GetText("tutorial-dribbling-2")));
		tutorialText.Add(new TutorialText(new Vector2(-70.5f, 104.9f), Translation.GetText("tutorial-passing-1")));
		tutorialText.Add(new TutorialText(new Vector2(-70.5f, 104.9f), Translation.GetText("tutorial-passing-2")));
		tutorialText.Add(new TutorialText(new Vector2(-80f, 461f), Translation.GetText("tutorial-shooting-1")));
		tutorialText.Add(new TutorialText(new Vector2(-80f, 461f), Translation.GetText("tutorial-shooting-2"), Translation.GetText("tutorial-shooting-2-sub")));
		tutorialText.Add(new TutorialText(new Vector2(0f, 148.5f), Translation.GetText("tutorial-shooting-3"), Translation.GetText("tutorial-shooting-3-sub")));
		// Entry 9 waits for an action code before a release can close it. Because moveToNext is
		// false, the release then only clears closableText.
		tutorialText.Add(new TutorialText(new Vector2(0f, 136.44f), Translation.GetText("tutorial-shooting-4"), Translation.GetText("tutorial-shooting-4-sub"), moveToNext: false, waitForResponse: true));
		tutorialText.Add(new TutorialText(new Vector2(0f, 148.5f), Translation.GetText("tutorial-abilities-1"), Translation.GetText("tutorial-touch-continue"), moveToNext: true, waitForResponse: false, 1));
		tutorialText.Add(new TutorialText(new Vector2(0f, 148.5f), Translation.GetText("tutorial-abilities-1-1"), Translation.GetText("tutorial-abilities-1-1-sub"), moveToNext: true, waitForResponse: false, 5));
		tutorialText.Add(new TutorialText(new Vector2(0f, 148.5f), Translation.GetText("tutorial-abilities-2"), Translation.GetText("tutorial-touch-continue"), moveToNext: true, waitForResponse: false, 2));
		tutorialText.Add(new TutorialText(new Vector2(18f, 62.2f), Translation.GetText("tutorial-abilities-3"), Translation.GetText("tutorial-touch-continue")));
		tutorialText.Add(new TutorialText(new Vector2(0f, 84f), Translation.GetText("tutorial-shooting-5"), Translation.GetText("tutorial-shooting-3")));
		tutorialText.Add(new TutorialText(new Vector2(0f, 510.17f), Translation.GetText("tutorial-shooting-6"), Translation.GetText("tutorial-shooting-5-sub"), moveToNext: false, waitForResponse: true));
		tutorialText.Add(new TutorialText(new Vector2(64.2f, 237f), Translation.GetText("tutorial-goalkeeping-1"), Translation.GetText("tutorial-goalkeeping-1-sub")));
		tutorialText.Add(new TutorialText(new Vector2(64.2f, 62.2f), Translation.GetText("tutorial-goalkeeping-2"), Translation.GetText("tutorial-goalkeeping-2-sub")));
		// Entry 18 also waits for a response, and it shows the goalkeeper commit arrow (code 6).
		tutorialText.Add(new TutorialText(new Vector2(64.2f, 255f), Translation.GetText("tutorial-goalkeeping-3"), Translation.GetText("tutorial-goalkeeping-3-sub"), moveToNext: false, waitForResponse: true, 6));
		// Entries 19 and 25 have empty text and sit at y -500 before thinRatio scaling.
		tutorialText.Add(new TutorialText(new Vector2(0f, -500f), string.Empty));
		tutorialText.Add(new TutorialText(new Vector2(64.3f, 187.9f), Translation.GetText("tutorial-tackling-1"), Translation.GetText("tutorial-touch-continue"), moveToNext: true));
		// Entry 21 uses code 4, which puts the pitch pointer on tutorial player 0 instead of
		// showing a UI arrow.
		tutorialText.Add(new TutorialText(new Vector2(64.3f, 237.2f), Translation.GetText("tutorial-tackling-2"), string.Empty, moveToNext: false, waitForResponse: false, 4));
		// Entries 22 to 24 both advance on a press and require a response. A release moves on only
		// after some PerformUIAction call has set responseReceived.
		tutorialText.Add(new TutorialText(new Vector2(0f, 185.3f), Translation.GetText("tutorial-challenge-3"), Translation.GetText("tutorial-touch-continue"), moveToNext: true, waitForResponse: true));
		tutorialText.Add(new TutorialText(new Vector2(0f, 185.3f), Translation.GetText("tutorial-challenge-5"), Translation.GetText("tutorial-touch-continue"), moveToNext: true, waitForResponse: true));
		tutorialText.Add(new TutorialText(new Vector2(0f, 185.3f), Translation.GetText("tutorial-challenge-4"), Translation.GetText("tutorial-touch-continue"), moveToNext: true, waitForResponse: true));
		tutorialText.Add(new TutorialText(new Vector2(0f, -500f), string.Empty));
	}

	/// <summary>
	/// Runs every frame. During a text delay it only counts time; otherwise it handles releases on
	/// closable prompts.
	/// </summary>
	private void Update()
	{
		if (textDelay)
		{
			currentTime += Time.deltaTime;
			// Example: with a 0.5 s delay and frames of about 0.2 s, the third frame reaches 0.6 s
			// and clears both delay flags. Releases during those frames are dropped, not queued,
			// because of the else below.
			if (currentTime > textDelayLength)
			{
				textDelay = false;
				pitchInput.tutTextDelay = false;
				currentTime = 0f;
			}
		}
		else if (closableText && Input.GetMouseButtonUp(0) && ((tutorialText[textIndexShown].responseRequired && responseReceived) || !tutorialText[textIndexShown].responseRequired))
		{
			if (tutorialText[textIndexShown].moveToNextOnPress)
			{
				// Keeps closableText true so the next entry can also be closed by a release.
				closableText = true;
				ShowNextTutorialText();
				// The continue message is sent after the local text has changed, and only for
				// releases that advance.
				mp.SendTutorialContinueMessage();
			}
			else
			{
				// Further releases are ignored until an action code sets closableText again.
				closableText = false;
			}
		}
	}

	/// <summary>
	/// Applies one tutorial action code. It looks up SeController on PitchHolder on every call.
	/// Codes with no case, including 16 and out-of-range values, and code 35 change nothing except
	/// responseReceived.
	/// </summary>
	public void PerformUIAction(int action)
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		switch (action)
		{
		// Code 24 shows the next entry but leaves closableText as it was. Code 22 below does the
		// same and also makes the prompt closable.
		case 24:
			ShowNextTutorialText();
			break;
		case 0:
			ShowMatchPlayerCard();
			break;
		case 1:
			ShowMatchPlayerAbility();
			break;
		case 4:
			ShowMatchControlButtons();
			break;
		case 3:
			HidePitchTargetArea();
			break;
		case 6:
			HideTutorialText();
			break;
		// Code 7 restarts the script at entry 0 whatever the current index, makes it closable, and
		// puts the tactics button into tutorial mode.
		case 7:
			ShowTutorialText(0);
			closableText = true;
			component.SetTacticsButtonTutorialMode();
			break;
		case 22:
			ShowNextTutorialText();
			closableText = true;
			break;
		// Code 8 turns off all five pitch input permissions. Codes 9 to 12, 29, 30 and 37 each
		// turn one on or off, and code 12 turns all five on. Every one of these calls
		// ResetInputPhase after the change.
		case 8:
			pitchInput.allowTapToPass = false;
			pitchInput.allowSwipeToShoot = false;
			pitchInput.allowDragToMove = false;
			pitchInput.allowPassToSpace = false;
			pitchInput.allowPitchDribble = false;
			pitchInput.ResetInputPhase();
			break;
		case 9:
			pitchInput.allowTapToPass = true;
			pitchInput.ResetInputPhase();
			break;
		case 37:
			pitchInput.allowTapToPass = false;
			pitchInput.ResetInputPhase();
			break;
		case 10:
			pitchInput.allowDragToMove = true;
			pitchInput.ResetInputPhase();
			break;
		case 11:
			pitchInput.allowSwipeToShoot = true;
			pitchInput.ResetInputPhase();
			break;
		case 29:
			pitchInput.allowPassToSpace = true;
			pitchInput.ResetInputPhase();
			break;
		case 30:
			pitchInput.allowPitchDribble = true;
			pitchInput.ResetInputPhase();
			break;
		case 12:
			pitchInput.allowTapToPass = true;
			pitchInput.allowSwipeToShoot = true;
			pitchInput.allowDragToMove = true;
			pitchInput.allowPassToSpace = true;
			pitchInput.allowPitchDribble = true;
			pitchInput.ResetInputPhase();
			break;
		case 13:
			component.tutorialShootHide = false;
			break;
		case 14:
			component.tutorialShootHide = true;
			break;
		case 15:
			ShowShootingDragPointer();
			break;
		// Codes 17, 18, 19, 23 and 48 share one pattern: fetch the details controllers for sides 0
		// and 1, skip null slots, and call one method on each. The controllers field is left
		// holding the array for side 1.
		case 17:
			for (int l = 0; l < 2; l++)
			{
				controllers = component.GetDetailsControllers(l);
				for (int m = 0; m < controllers.Length; m++)
				{
					if (controllers[m] != null)
					{
						controllers[m].HideNameAndLevel();
					}
				}
			}
			break;
		case 18:
			for (int n = 0; n < 2; n++)
			{
				controllers = component.GetDetailsControllers(n);
				for (int o = 0; o < controllers.Length; o++)
				{
					if (controllers[o] != null)
					{
						controllers[o].ShowPlayerName();
					}
				}
			}
			break;
		case 19:
			for (int i = 0; i < 2; i++)
			{
				controllers = component.GetDetailsControllers(i);
				for (int j = 0; j < controllers.Length; j++)
				{
					if (controllers[j] != null)
					{
						controllers[j].ShowPlayerLevel();
					}
				}
			}
			break;
		case 23:
			for (int g = 0; g < 2; g++)
			{
				controllers = component.GetDetailsControllers(g);
				for (int h = 0; h < controllers.Length; h++)
				{
					if (controllers[h] != null)
					{
						controllers[h].ShowPlayerAbility();
					}
				}
			}
			break;
		case 48:
			for (int k = 0; k < 2; k++)
			{
				controllers = component.GetDetailsControllers(k);
				for (int p = 0; p < controllers.Length; p++)
				{
					if (controllers[p] != null)
					{
						controllers[p].ShowPlayerFitness();
					}
				}
			}
			break;
		case 20:
			HideMatchTimer();
			break;
		case 21:
			ShowMatchTimer();
			break;
		case 25:
			pitchInput.showAbilityGlow = false;
			break;
		case 26:
			pitchInput.showAbilityGlow = true;
			break;
		case 28:
			component.tutorialTackleButtonsHidden = true;
			break;
		case 27:
			component.tutorialTackleButtonsHidden = false;
			break;
		case 31:
			component.SetAbilityButtonVisibility(vis: false);
			break;
		case 32:
			component.SetAbilityButtonVisibility(vis: true);
			break;
		// Code 33 puts the shooting bar into tutorial mode and hides the swingometer keeper; code
		// 34 only leaves tutorial mode, and code 45 shows the keeper again.
		case 33:
			component.SetShootingBarTutorialMode(tutorial: true);
			component.HideSwingometerKeeper();
			break;
		case 34:
			component.SetShootingBarTutorialMode(tutorial: false);
			break;
		// Codes 38, 40, 39, 41 and 42 ignore repeats. The guard flags are never reset, so a second
		// round of the same step in this component's lifetime does nothing.
		case 38:
			if (!startedSwinging)
			{
				component.UnpauseSwingometer();
				startedSwinging = true;
			}
			break;
		case 40:
			if (!startedShotTimer)
			{
				component.StartShootButtonCountdown();
				startedShotTimer = true;
			}
			break;
		case 39:
			if (!enabledShootButton)
			{
				component.EnableShootButton();
				enabledShootButton = true;
			}
			break;
		case 44:
			component.SetTacklingToTutorialMode(tutorial: true);
			break;
		case 35:
			break;
		case 36:
			component.SetTacklingToTutorialMode(tutorial: false);
			break;
		case 41:
			if (!shownTackleBars)
			{
				component.BounceTacklingBarValues();
				shownTackleBars = true;
			}
			break;
		case 42:
			if (!startTackleBars)
			{
				component.StartTacklingBarsMoving();
				startTackleBars = true;
			}
			break;
		// Calls the TutorialUI on the object named MatchActions, which need not be this instance,
		// and asks it to show fake ability 9.
		case 43:
		{
			TutorialUI matchActionsTutorial = GameObject.Find("MatchActions").GetComponent<TutorialUI>();
			matchActionsTutorial.ShowFakeAbility(9);
			break;
		}
		case 45:
			component.ShowSwingometerKeeper();
			break;
		case 46:
			component.SetShootTextFlag();
			break;
		case 47:
			HidePitchPointer();
			break;
		// Only the first code 49 shows the keeper drag hand; later ones just increase the count.
		case 49:
			if (keeperTextsShown == 0)
			{
				ShowKeeperDragPointer();
			}
			keeperTextsShown++;
			break;
		case 50:
			component.forceHideBall = true;
			break;
		case 51:
			component.forceHideBall = false;
			break;
		}
		// Set after every code, so an entry that requires a response can be closed by the next
		// release once any action has arrived.
		responseReceived = true;
	}

	private void ShowMatchPlayerCard()
	{
		bottomBarAnimator.SetTrigger("ShowPlayerCard");
	}

	/// <summary>
	/// Hides the card by firing the animator's "Tutorial" trigger, not a matching "Hide" trigger.
	/// </summary>
	public void HideMatchPlayerCard()
	{
		bottomBarAnimator.SetTrigger("Tutorial");
	}

	private void ShowMatchPlayerAbility()
	{
		bottomBarAnimator.SetTrigger("ShowPlayerAbility");
	}

	private void ShowMatchControlButtons()
	{
	}

	public void HideMatchControlButtons()
	{
	}

	/// <summary>
	/// Sends the continue message without moving the local prompt.
	/// </summary>
	public void InformThatPlayerSelected()
	{
		mp.SendTutorialContinueMessage();
	}

	/// <summary>
	/// Starts the input delay and blocks pitch input through tutTextDelay until Update clears it.
	/// Example: with index 3 it shows entry 4.
	/// </summary>
	public void ShowNextTutorialText()
	{
		textDelay = true;
		pitchInput.tutTextDelay = true;
		ShowTutorialText(textIndexShown + 1);
	}

	/// <summary>
	/// Sets the index before filling the prompt, so later Update checks read the new entry.
	/// Example: entry 0 at y 306 with a thinRatio of 1.2 is anchored at y 255. The arrow is updated
	/// before the "Show" trigger fires.
	/// </summary>
	private void ShowTutorialText(int step)
	{
		textIndexShown = step;
		TutorialText tutorialText = this.tutorialText[step];
		promptInstance.transform.Find("TutorialPromptText").GetComponent<Text>().text = tutorialText.text;
		promptInstance.transform.Find("TutorialPromptSubText").GetComponent<Text>().text = tutorialText.subText;
		promptInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(tutorialText.position.x, tutorialText.position.y / GameManager.instance.thinRatio);
		ShowArrow(tutorialText.arrowToShow);
		promptInstance.GetComponent<Animator>().SetTrigger("Show");
	}

	/// <summary>
	/// Only fires the "Hide" animation; the index and closableText stay as they were.
	/// </summary>
	public void HideTutorialText()
	{
		promptInstance.GetComponent<Animator>().SetTrigger("Hide");
	}

	/// <summary>
	/// Converts the pitch point to a local position under PitchHolder with pitchToWorld and an
	/// argument of 0.93. The scale is radius / 20, so the default 20 gives 1 and a radius of 30
	/// gives 1.5.
	/// </summary>
	public void ShowPitchTargetArea(Vector2 pitchLocation, float radius = 20f)
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform parent = GameObject.Find("PitchHolder").transform;
		v3d pitchPos = new v3d(pitchLocation.x, pitchLocation.y, 0f);
		circleInstance.transform.SetParent(parent);
		circleInstance.transform.localPosition = component.pitchToWorld(pitchPos, 0.93f);
		float num = radius / 20f;
		circleInstance.transform.localScale = new Vector3(num, num, num);
		circleInstance.SetActive(true);
	}

	private void HidePitchTargetArea()
	{
		circleInstance.SetActive(false);
	}

	/// <summary>
	/// Hides the pointer first, then moves it under PitchHolder, re-enables both sprites and fires
	/// the animation trigger. It also sets pitchInput.tutDelay and resets followingPlayer to 0, so
	/// callers that follow a player must set followingPlayer afterwards.
	/// </summary>
	public void ShowPitchPointer(Vector2 pitchLocation, int pointerAnim = 0)
	{
		HidePitchPointer();
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform parent = GameObject.Find("PitchHolder").transform;
		v3d pitchPos = new v3d(pitchLocation.x, pitchLocation.y, 0f);
		pitchPointerInstance.transform.SetParent(parent);
		pitchPointerInstance.transform.localPosition = component.pitchToWorld(pitchPos, 0.93f);
		for (int i = 0; i < pointerSprites.Length; i++)
		{
			pointerSprites[i].enabled = true;
		}
		string text = string.Empty;
		switch (pointerAnim)
		{
		case 0:
			text = "Click";
			break;
		case 1:
			text = "Drag";
			break;
		default:
			text = "Click";
			break;
		}
		if (firstTime)
		{
			firstTime = false;
		}
		else
		{
			pitchPointerInstance.GetComponent<Animator>().SetTrigger("Reset");
		}
		pitchPointerInstance.GetComponent<Animator>().SetTrigger(text);
		pitchInput.tutDelay = true;
		pitchPointerInstance.GetComponent<TutorialPointer>().BeingShown();
		pitchPointerInstance.GetComponent<TutorialPointer>().followingPlayer = 0;
		pitchPointerVisible = true;
	}

	/// <summary>
	/// Hides the pitch pointer, then activates the shoot-button hand supplied by SeController. It
	/// enables the hand's sprites through the same child paths used for the pitch pointer.
	/// </summary>
	public void ShowShootPointerHand()
	{
		HidePitchPointer();
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform shootButtonHandReference = component.GetShootButtonHandReference();
		shootButtonHandReference.gameObject.SetActive(value: true);
		shootButtonHandReference.GetComponent<Animator>().SetTrigger("Click");
		shootButtonHandReference.Find("TargetLocation/ClickHit").GetComponent<SpriteRenderer>().enabled = true;
		shootButtonHandReference.Find("TargetLocation/Origin/HandPointer").GetComponent<SpriteRenderer>().enabled = true;
		shootPointerHandVisible = true;
	}

	/// <summary>
	/// Deactivates the hand object rather than disabling its sprites.
	/// </summary>
	public void HideShootPointerHand()
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform shootButtonHandReference = component.GetShootButtonHandReference();
		shootButtonHandReference.gameObject.SetActive(value: false);
		shootPointerHandVisible = false;
	}

	/// <summary>
	/// Shares shootPointerHandVisible with the click hand, so calling either hide method clears the
	/// flag even if the other hand is still shown.
	/// </summary>
	public void ShowShootingDragPointer()
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform shootSwipeHandReference = component.GetShootSwipeHandReference();
		shootSwipeHandReference.gameObject.SetActive(value: true);
		shootPointerHandVisible = true;
	}

	public void HideShootingDragPointer()
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform shootSwipeHandReference = component.GetShootSwipeHandReference();
		shootSwipeHandReference.gameObject.SetActive(value: false);
		shootPointerHandVisible = false;
	}

	/// <summary>
	/// Activates the goalkeeper swipe hand from SeController and records it in
	/// keeperSaveHandVisible; HideKeeperDragPointer undoes both.
	/// </summary>
	public void ShowKeeperDragPointer()
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform gKSwipeHandReference = component.GetGKSwipeHandReference();
		gKSwipeHandReference.gameObject.SetActive(value: true);
		keeperSaveHandVisible = true;
	}

	public void HideKeeperDragPointer()
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		Transform gKSwipeHandReference = component.GetGKSwipeHandReference();
		gKSwipeHandReference.gameObject.SetActive(value: false);
		keeperSaveHandVisible = false;
	}

	/// <summary>
	/// Shows the pointer at the start point, using the "Drag" animation by default, then converts
	/// both endpoints with the same pitchToWorld call and hands them to SetupDrag.
	/// </summary>
	public void ShowPitchDrag(Vector2 startLocation, Vector2 endLocation, int pointerAnim = 1)
	{
		ShowPitchPointer(startLocation, pointerAnim);
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		v3d pitchPos = new v3d(startLocation.x, startLocation.y, 0f);
		v3d pitchPos2 = new v3d(endLocation.x, endLocation.y, 0f);
		pitchPointerInstance.GetComponent<TutorialPointer>().SetupDrag(component.pitchToWorld(pitchPos, 0.93f), component.pitchToWorld(pitchPos2, 0.93f));
	}

	/// <summary>
	/// Places the pointer at the player's current pitch position. followingPlayer is set after
	/// ShowPitchPointer has reset it to 0.
	/// </summary>
	public void ShowPitchPointerOnPlayer(int playerToFollow, int pointerAnim = 0)
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		v3d tutorialPlayerPos = component.GetTutorialPlayerPos(playerToFollow);
		ShowPitchPointer(new Vector2(tutorialPlayerPos.vx, tutorialPlayerPos.vy), pointerAnim);
		pitchPointerInstance.GetComponent<TutorialPointer>().followingPlayer = playerToFollow;
	}

	/// <summary>
	/// Only forwards the ability id to SeController.ShowFakeAbilityButton.
	/// </summary>
	public void ShowFakeAbility(int abilityID)
	{
		SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
		component.ShowFakeAbilityButton(abilityID);
	}

	/// <summary>
	/// Leaves the pointer object active and parented. It tells TutorialPointer it is hidden and
	/// disables both sprites.
	/// </summary>
	public void HidePitchPointer()
	{
		pitchPointerInstance.GetComponent<TutorialPointer>().BeingHidden();
		for (int i = 0; i < pointerSprites.Length; i++)
		{
			pointerSprites[i].enabled = false;
		}
		pitchPointerVisible = false;
	}

	private IEnumerator DelayAfterShowingNewMessage()
	{
		yield return new WaitForSeconds(3f);
	}

	/// <summary>
	/// Fades the timer through alpha only; the object stays active.
	/// </summary>
	private void HideMatchTimer()
	{
		matchTimerCG.alpha = 0f;
	}

	private void ShowMatchTimer()
	{
		matchTimerCG.alpha = 1f;
	}

	/// <summary>
	/// First deactivates all six arrow children, so at most one arrow is shown. Code 0 also hides
	/// the container, and any unlisted code leaves every arrow off.
	/// </summary>
	private void ShowArrow(int arrow)
	{
		tutorialArrows.Find("PlayerArrow").gameObject.SetActive(value: false);
		tutorialArrows.Find("AbilityArrow").gameObject.SetActive(value: false);
		tutorialArrows.Find("ChallengeArrow").gameObject.SetActive(value: false);
		tutorialArrows.Find("TacklePointer").gameObject.SetActive(value: false);
		tutorialArrows.Find("FitnessArrow").gameObject.SetActive(value: false);
		tutorialArrows.Find("GKCommitArrow").gameObject.SetActive(value: false);
		Vector2 anchoredPosition = default(Vector2);
		switch (arrow)
		{
		case 0:
			tutorialArrows.gameObject.SetActive(value: false);
			break;
		case 1:
			tutorialArrows.gameObject.SetActive(value: true);
			tutorialArrows.Find("PlayerArrow").gameObject.SetActive(value: true);
			anchoredPosition = tutorialArrows.Find("PlayerArrow").GetComponent<RectTransform>().anchoredPosition;
			// Each shown arrow's y is divided by thinRatio, in the same way as the prompt
			// position.
			tutorialArrows.Find("PlayerArrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / GameManager.instance.thinRatio);
			break;
		case 2:
			tutorialArrows.gameObject.SetActive(value: true);
			tutorialArrows.Find("AbilityArrow").gameObject.SetActive(value: true);
			anchoredPosition = tutorialArrows.Find("AbilityArrow").GetComponent<RectTransform>().anchoredPosition;
			tutorialArrows.Find("AbilityArrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / GameManager.instance.thinRatio);
			break;
		case 3:
			tutorialArrows.gameObject.SetActive(value: true);
			tutorialArrows.Find("ChallengeArrow").gameObject.SetActive(value: true);
			anchoredPosition = tutorialArrows.Find("ChallengeArrow").GetComponent<RectTransform>().anchoredPosition;
			tutorialArrows.Find("ChallengeArrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / GameManager.instance.thinRatio);
			break;
		// Code 4 shows no UI arrow. It points the pitch pointer, with the Click animation, at
		// tutorial player 0's current position.
		case 4:
		{
			SeController component = GameObject.Find("PitchHolder").GetComponent<SeController>();
			v3d tutorialPlayerPos = component.GetTutorialPlayerPos(0);
			Vector2 pitchLocation = new Vector2(tutorialPlayerPos.vx, tutorialPlayerPos.vy);
			ShowPitchPointer(pitchLocation);
			break;
		}
		case 5:
			tutorialArrows.gameObject.SetActive(value: true);
			tutorialArrows.Find("FitnessArrow").gameObject.SetActive(value: true);
			anchoredPosition = tutorialArrows.Find("FitnessArrow").GetComponent<RectTransform>().anchoredPosition;
			tutorialArrows.Find("FitnessArrow").GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPosition.x, anchoredPosition.y / GameManager.instance.thinRatio);
			break;
		// The goalkeeper commit arrow is shown at its current position with no thinRatio scaling.
		case 6:
			tutorialArrows.gameObject.SetActive(value: true);
			tutorialArrows.Find("GKCommitArrow").gameObject.SetActive(value: true);
			break;
		}
	}

	/// <summary>
	/// Passes true to GameManager's EndTutorialStageContinue.
	/// </summary>
	public void SkipTutorial()
	{
		GameManager.instance.EndTutorialStageContinue(true);
	}
}
