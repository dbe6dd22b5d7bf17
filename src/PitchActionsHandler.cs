using UnityEngine;

/// <summary>
/// The user's actions as the match engine takes them ("MatchActions"): an order for the player
/// the user controls (shoot, dribble, pass, run, tackle), which his side carries out at the next
/// engine state, and the power card the user asked for.
/// </summary>
public class PitchActionsHandler : MonoBehaviour {
	public const int ACTION_SHOOT = 1;
	public const int ACTION_RUN = 2;
	public const int ACTION_PASS = 3;
	public const int ACTION_DIVE = 5;
	public const int ACTION_SLIDE_TACKLE = 6;

	/// <summary>The trigger state and id of the ability whose button was pressed last.</summary>
	public int requestedAbilityType;
	public int requestedAbilityID = -1;

	private SeController seController;

	private void Start() {
		seController = GameObject.Find("PitchHolder").GetComponent<SeController>();
	}

	/// <summary>
	/// Gives the player an order; the state in play ends now so that he acts at once.
	/// </summary>
	public void SetPlayerAction(cPlayer player, int actionType, v3d target, int targetPlayer) {
		player.playerInput = new cPlayerInput { actionType = actionType, targetLocation = target ?? player.getPosition(seController.GetLiveTime()), targetPlayerID = targetPlayer };
		cMatch match = seController.sm.match;
		match.stateHistory[match.historyLength - 1].interruptState = true;
	}

	/// <summary>
	/// Sends the keeper diving to target's side of the goal as the shot on its way reaches him;
	/// the state in play goes on.
	/// </summary>
	public void SetKeeperDive(cPlayer keeper, v3d target) {
		keeper.playerInput = new cPlayerInput { actionType = ACTION_DIVE, targetLocation = target };
	}

	/// <summary>
	/// Plays the requested card of the player the user controls, if he holds it.
	/// </summary>
	public bool PlayRequestedAbility() {
		cPlayer player = seController.GetcPlayerReference();
		for (int slot = 0; slot < player.abilities.Length; slot++) {
			if (player.abilities[slot] == requestedAbilityID) {
				return seController.GetAbilityObject(player.playerNum, slot).Play();
			}
		}
		return false;
	}

	/// <summary>
	/// A shot's card pressed in the shoot pause: it powers the shot about to be taken.
	/// </summary>
	public void SetShootAbilityUsed() {
		PlayRequestedAbility();
	}

	/// <summary>
	/// A pass to targetPlayer (playerNum) with the requested card.
	/// </summary>
	public void SetTargetPlayerAction(int targetPlayer, int abilityTriggerState) {
		requestedAbilityType = abilityTriggerState;
		PlayRequestedAbility();
		SetPlayerAction(seController.GetcPlayerReference(), ACTION_PASS, null, targetPlayer);
	}
}
