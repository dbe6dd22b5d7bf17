using UnityEngine;

/// <summary>
/// The match view on "PitchHolder": the rest of SeController, beside the members the engine's
/// sides call (SeController.cs).
/// </summary>
public partial class SeController {
	/// <summary>
	/// Per side (0 home, 1 away), each player's details by playerNum; entry 0 is unused.
	/// </summary>
	private PlayerDetailsCircleController[][] detailsControllers = { new PlayerDetailsCircleController[0], new PlayerDetailsCircleController[0] };

	public PlayerDetailsCircleController[] GetDetailsControllers(int side) {
		return detailsControllers[side];
	}
}
