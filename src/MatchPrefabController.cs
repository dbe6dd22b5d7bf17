using UnityEngine;

/// <summary>
/// Holds the flying-reward prefabs (trophies, cash, credits, manager points) that GameManager
/// instantiates over the top bar or the end-of-match screen. It has no behaviour of its own.
/// </summary>
public class MatchPrefabController : MonoBehaviour {
	public GameObject TrophysFlying;
	public GameObject CashFlying;
	public GameObject CoinsFlying;
	public GameObject ManagerPointsFlying;
}
