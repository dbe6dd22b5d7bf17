/// <summary>
/// One power card of a player in the match: its state (level, rarity, uses left), the player who
/// holds it, and playing it, which the player's side does at its next engine state.
/// </summary>
public class PlayerAbility {
	private AbilityState state;
	private ConfigPowerCardData abilityData;
	private cPlayer player;
	/// <summary>The card's index among the player's abilities (and abilitiesRecharge).</summary>
	private int slot;

	public PlayerAbility(int abilityID, ConfigPowerCardData abilityData, int rarity, int slot, cPlayer player, int level, int uses) {
		this.abilityData = abilityData;
		this.player = player;
		this.slot = slot;
		state = new AbilityState();
		state.abilityID = abilityID;
		state.name = abilityData.abilityName;
		state.rarity = rarity;
		state.level = level;
		state.uses = uses;
	}

	public cPlayer GetCurrentPlayer() {
		return player;
	}

	public AbilityState GetCurrentState() {
		return state;
	}

	public int GetUses() {
		return state.uses;
	}

	/// <summary>
	/// Keeps the card's record of who holds it and where he stands (a world point of the pitch,
	/// y up) up to date, so that a card played now acts where its player is.
	/// </summary>
	public void UpdateAbility() {
		if (player == null) {
			return;
		}
		state.playerID = player.playerNum;
		state.playerIndex = player.teamPos;
		state.playedAtX = player.startPosition.vx;
		state.playedAtY = player.startPosition.vz;
		state.playedAtZ = player.startPosition.vy;
	}

	/// <summary>
	/// Plays the card if it has a use left and has recharged; the engine ends the state in play so
	/// that the card acts at once.
	/// </summary>
	public bool Play() {
		if (state.uses <= 0 || player.abilitiesRecharge[slot] > 0f) {
			return false;
		}
		state.uses--;
		UpdateAbility();
		player.team.playAbility(state, abilityData);
		return true;
	}
}
