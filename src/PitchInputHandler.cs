using UnityEngine;

/// <summary>
/// The user's gestures on the pitch ("PitchInput"): a tap on a team-mate's marker passes to him;
/// a drag from one of the user's players (seen through the pitch camera) sends him running, or
/// with the ball dribbles or plays it into space, or, the keeper facing a shot, sends him diving;
/// a swipe in the shooting view shoots; and the ability and tackle buttons. The tutorial allows
/// the gestures one by one.
/// </summary>
public class PitchInputHandler : MonoBehaviour {
	/// <summary>How near a drag must start to one of the user's players to move him (metres).</summary>
	private const float DRAG_PICK_DISTANCE = 6f;
	/// <summary>A drag from the ball holder longer than this plays the ball into space.</summary>
	private const float PASS_TO_SPACE_DISTANCE = 15f;
	private const float TUTORIAL_DELAY = 0.5f;
	private const int ACTION_LONG_BALL = 4;

	public bool allowTapToPass = true;
	public bool allowSwipeToShoot = true;
	public bool allowDragToMove = true;
	public bool allowPassToSpace = true;
	public bool allowPitchDribble = true;
	public bool showAbilityGlow;
	/// <summary>Input waits while a tutorial pointer or prompt has just been shown.</summary>
	public bool tutDelay;
	public bool tutTextDelay;

	private SeController seController;
	private PitchActionsHandler actions;
	private Camera pitchCamera;
	private PlayerPitchButton selectedButton;
	private cPlayer dragPlayer;
	private float tutDelayTime;

	private void Start() {
		seController = GameObject.Find("PitchHolder").GetComponent<SeController>();
		actions = GameObject.Find("MatchActions").GetComponent<PitchActionsHandler>();
		pitchCamera = GameObject.Find("PitchCamera").GetComponent<Camera>();
	}

	private void Update() {
		if (tutDelay) {
			tutDelayTime += Time.deltaTime;
			if (tutDelayTime > TUTORIAL_DELAY) {
				tutDelay = false;
				tutDelayTime = 0f;
			}
		}
		if (seController.sm == null || seController.matchEnded || seController.IsInShootPause() || seController.GetcPlayerReference() == null || tutDelay || tutTextDelay) {
			dragPlayer = null;
			return;
		}
		if (Input.GetMouseButtonDown(0)) {
			dragPlayer = UsersPlayerNear(ScreenToPitch(Input.mousePosition));
		}
		if (Input.GetMouseButtonUp(0) && dragPlayer != null) {
			DragEnded(dragPlayer, ScreenToPitch(Input.mousePosition));
			dragPlayer = null;
		}
	}

	private v3d ScreenToPitch(Vector3 screen) {
		v3d pitch = seController.worldToPitch(pitchCamera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, pitchCamera.transform.position.y)));
		pitch.vz = 0f;
		return pitch;
	}

	private cPlayer UsersPlayerNear(v3d point) {
		cPlayer nearest = null;
		float best = DRAG_PICK_DISTANCE;
		cTeam team = seController.GetcPlayerReference().team;
		foreach (cPlayer player in team.players.Values) {
			float dist = v3d.xyDistanceTo(player.getPosition(seController.GetLiveTime()), point);
			if (dist < best) {
				best = dist;
				nearest = player;
			}
		}
		return nearest;
	}

	private void DragEnded(cPlayer player, v3d target) {
		bool holder = seController.sm.match.ball.player == player;
		if (player.teamPos == 1) {
			TutorialUI tut = GameObject.Find("MatchActions").GetComponent<TutorialUI>();
			if (tut.keeperSaveHandVisible) {
				tut.HideKeeperDragPointer();
			}
		}
		if (seController.IsInSavePause()) {
			if (player.teamPos == 1) {
				actions.SetKeeperDive(player, target);
				seController.EndPause();
			}
		} else if (holder && allowPassToSpace && v3d.xyDistanceTo(player.getPosition(seController.GetLiveTime()), target) > PASS_TO_SPACE_DISTANCE) {
			actions.SetPlayerAction(player, ACTION_LONG_BALL, target, 0);
		} else if ((holder && allowPitchDribble) || (!holder && allowDragToMove)) {
			actions.SetPlayerAction(player, PitchActionsHandler.ACTION_RUN, target, 0);
		}
		ResetInputPhase();
	}

	/// <summary>
	/// A tap on the marker of one of the user's players: with the ball, a pass to him; else he
	/// is selected (a second tap lets him go).
	/// </summary>
	public void PlayerTapped(int playerNum) {
		if (tutDelay || tutTextDelay || seController.matchEnded) {
			return;
		}
		cPlayer controlled = seController.GetcPlayerReference();
		if (seController.IsInPossession() && playerNum != controlled.playerNum) {
			if (allowTapToPass) {
				actions.SetPlayerAction(controlled, PitchActionsHandler.ACTION_PASS, null, playerNum);
			}
			ResetInputPhase();
			return;
		}
		PlayerPitchButton button = GameObject.Find("PitchHolder/" + (seController.IsHome ? "Home" : "Away") + playerNum + "/Marker/PlayerButton").GetComponent<PlayerPitchButton>();
		if (selectedButton != null && selectedButton != button) {
			selectedButton.Deselected();
		}
		button.Selected();
		selectedButton = button.selected ? button : null;
	}

	/// <summary>
	/// Forgets a gesture in progress and the selected player.
	/// </summary>
	public void ResetInputPhase() {
		dragPlayer = null;
		if (selectedButton != null) {
			selectedButton.Deselected();
			selectedButton = null;
		}
	}

	/// <summary>
	/// Shows the shooting view (a shot's card pressed before the shoot pause), or puts it away.
	/// </summary>
	public void ShowShootAimer(bool show) {
		if (show) {
			seController.StartShootPause();
		} else {
			seController.EndPause();
		}
	}

	/// <summary>
	/// The shot from the shooting view: power, direction across the goal (metres from its centre,
	/// to the shooter's right), height and spin; the player shoots at that point of the goal.
	/// </summary>
	public void SwipeToShootLogic(SwingometerController.ShotInfo shotInfo, int tutorialPlayer) {
		if (!allowSwipeToShoot || !seController.IsInShootPause()) {
			return;
		}
		cPlayer shooter = seController.GetTutorialPlayer(tutorialPlayer);
		int direction = shooter.team.goalDirection;
		v3d target = new v3d(52f * direction, -shotInfo.direction * direction, shotInfo.height);
		actions.SetPlayerAction(shooter, PitchActionsHandler.ACTION_SHOOT, target, 0);
		seController.OppositionKeeperDives();
		seController.EndPause();
	}

	/// <summary>
	/// An ability button: the controlled player plays the requested card. A keeper's card sends
	/// the keeper out at the ball; a card pressed in the tackle pause goes with a tackle.
	/// </summary>
	public void AbilityButtonLogic(int abilityTriggerState, bool keeperAbility) {
		actions.requestedAbilityType = abilityTriggerState;
		actions.PlayRequestedAbility();
		cPlayer player = seController.GetcPlayerReference();
		if (keeperAbility && player.teamPos == 1) {
			actions.SetPlayerAction(player, PitchActionsHandler.ACTION_RUN, seController.sm.match.ball.getPosition(seController.GetLiveTime()), 0);
		} else if (seController.IsInTacklePause()) {
			TackleButtonLogic(0);
		}
	}

	/// <summary>
	/// A slide tackle on the ball carrier by the given tutorial player (0: the one the user
	/// controls).
	/// </summary>
	public void TackleButtonLogic(int tutorialPlayer) {
		actions.SetPlayerAction(seController.GetTutorialPlayer(tutorialPlayer), PitchActionsHandler.ACTION_SLIDE_TACKLE, null, 0);
		seController.EndPause();
	}

	/// <summary>
	/// A standing tackle: the player closes the carrier down where he will be in a second.
	/// </summary>
	public void StandingTackleButtonLogic(int tutorialPlayer) {
		cBall ball = seController.sm.match.ball;
		if (ball.player != null) {
			actions.SetPlayerAction(seController.GetTutorialPlayer(tutorialPlayer), PitchActionsHandler.ACTION_RUN, ball.player.getPosition(seController.GetLiveTime() + 1f), 0);
		}
		seController.EndPause();
	}

	/// <summary>
	/// The playerNum of the user's outfield player furthest forward.
	/// </summary>
	public int getForwardPlayer() {
		cTeam team = seController.GetcPlayerReference().team;
		cPlayer forward = null;
		foreach (cPlayer player in team.players.Values) {
			if (player.teamPos != 1 && (forward == null || v3d.pitchPos(team.goalDirection, player.startPosition, true).vx > v3d.pitchPos(team.goalDirection, forward.startPosition, true).vx)) {
				forward = player;
			}
		}
		return forward.playerNum;
	}
}
