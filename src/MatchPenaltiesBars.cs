using System;
using UnityEngine;

/// <summary>
/// The penalty shoot-out header of the match screen: records each side's kicks and, when the
/// shoot-out cannot separate the sides, the coin flip (-1 none, 0 home, 1 away).
/// </summary>
public class MatchPenaltiesBars : MonoBehaviour {
	public int coinFlipWinner = -1;

	public bool WentToPenalties() {
		throw new NotImplementedException();
	}

	public int[] GetHomeAndAwayScore() {
		throw new NotImplementedException();
	}
}
