/*
 * Forwards clicks on this button and on its child "3DCollider" button to the
 * AbilityButtonController on "AbilityButtons".
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchAbilityButton : MonoBehaviour {
	private PitchActionsHandler pitchActionsHandler;
	private PitchInputHandler pitchInputHandler;
	/// <summary>
	/// Passed to AbilityIconClicked. Both listeners read it at click time, so a value set after
	/// Start still applies.
	/// </summary>
	public int buttonID;

	private void Start () {
		pitchActionsHandler = GameObject.Find ("MatchActions").GetComponent<PitchActionsHandler> ();
		pitchInputHandler = GameObject.Find ("PitchInput").GetComponent<PitchInputHandler> ();

		GetComponent<Button> ().onClick.AddListener (delegate {
			GameObject.Find ("AbilityButtons").GetComponent<AbilityButtonController>().AbilityIconClicked(buttonID);
		});

		transform.Find ("3DCollider").GetComponent<Button>().onClick.AddListener (delegate {
			GameObject.Find ("AbilityButtons").GetComponent<AbilityButtonController>().AbilityIconClicked(buttonID);
		});
	}
}
