namespace BRITEVEX.Player.PlayerVariables {
	/// <summary>
	/// The card types as PlayerFunctions.GetPlayerCardType numbers them.
	/// </summary>
	public enum CardType {
		Bronze,
		Silver,
		Gold,
		Legend,
		Ruby
	}
}
