using UnityEngine;

/// <summary>
/// Holds the prefabs of the match and its rewards: the flying trophies, cash, credits and manager
/// points that GameManager instantiates over the top bar or the end-of-match screen, and the
/// details and the marker that the match view puts on each player.
/// </summary>
public class MatchPrefabController : MonoBehaviour {
	public GameObject TrophysFlying;
	public GameObject CashFlying;
	public GameObject CoinsFlying;
	public GameObject ManagerPointsFlying;
	public GameObject PlayerDetails;
	public GameObject PlayerMarker;
}
