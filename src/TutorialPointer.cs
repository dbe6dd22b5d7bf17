using UnityEngine;

/// <summary>
/// The tutorial's hand on the pitch ("TutorialPitchPointer"): it points at a spot, follows one of
/// the user's players (followingPlayer, a tutorial player above 0), or shows a drag from one spot
/// to another, over and over while it is shown.
/// </summary>
public class TutorialPointer : MonoBehaviour {
	private const float DRAG_SECONDS = 1f;

	public int followingPlayer;

	private bool shown;
	private bool dragging;
	private Vector3 dragStart;
	private Vector3 dragEnd;
	private float dragTime;

	private void Update() {
		if (!shown) {
			return;
		}
		if (followingPlayer > 0) {
			SeController seController = GameObject.Find("PitchHolder").GetComponent<SeController>();
			transform.localPosition = seController.pitchToWorld(seController.GetTutorialPlayerPos(followingPlayer), 0.93f);
		}
		if (dragging) {
			dragTime = (dragTime + Time.deltaTime) % DRAG_SECONDS;
			transform.Find("TargetLocation/Origin").localPosition = Vector3.Lerp(Vector3.zero, dragEnd - dragStart, dragTime / DRAG_SECONDS);
		}
	}

	public void BeingShown() {
		shown = true;
		dragging = false;
	}

	public void BeingHidden() {
		shown = false;
		dragging = false;
	}

	/// <summary>
	/// The hand moves from start to end (points of the pitch's world) and starts again.
	/// </summary>
	public void SetupDrag(Vector3 start, Vector3 end) {
		dragStart = start;
		dragEnd = end;
		dragTime = 0f;
		dragging = true;
	}
}
