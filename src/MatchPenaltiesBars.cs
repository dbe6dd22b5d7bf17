using UnityEngine;

/// <summary>
/// The penalty shoot-out header of the match screen ("MatchCanvas/PenaltiesHeader"): each side's
/// kicks in a shoot-out, and the coin flip (-1 none, 0 home, 1 away) when a shoot-out cannot
/// separate the sides. The match engine plays no shoot-out, so a match ends on its score and the
/// header stays empty.
/// </summary>
public class MatchPenaltiesBars : MonoBehaviour {
	public int coinFlipWinner = -1;

	private int[] penaltiesScored = new int[2];
	private int penaltiesTaken;

	public bool WentToPenalties() {
		return penaltiesTaken > 0;
	}

	/// <summary>
	/// The shoot-out's goals: home, then away.
	/// </summary>
	public int[] GetHomeAndAwayScore() {
		return new[] { penaltiesScored[0], penaltiesScored[1] };
	}
}
