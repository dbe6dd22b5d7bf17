/*
 * Swings the first child's arrow sprite back and forth around the z axis between -maxAngle and
 * +maxAngle while swinging is set. StartSwinging and StopSwinging switch the motion and the
 * arrow's visibility and reset the angle to zero.
 */
using UnityEngine;

public class OppositionSwingometer : MonoBehaviour
{
	private SpriteRenderer arrowImage;

	private const int SWING_LEFT = 1;
	private const int SWING_RIGHT = 2;

	private bool swinging = false;
	private float currentAngle = 0f;
	private float thisFrameAngleDiff;
	private int swingingDirection = SWING_LEFT;
	private float degreesPerSecond = 0f;

	private float maxAngle = 37.2f;
	private float swingsPerSecond = 0.9f;

	// Use this for initialization
	void Start ()
	{
		arrowImage = transform.GetChild (0).GetComponent <SpriteRenderer> ();
		arrowImage.enabled = false;
	}

	void Update ()
	{
		if (swinging) {
			// One full cycle covers 4 × maxAngle degrees (0 to -max, back through 0 to +max, back
			// to 0), so 37.2 × 4 × 0.9 ≈ 133.9 degrees per second gives 0.9 cycles per second.
			degreesPerSecond = maxAngle * 4f * swingsPerSecond;
			thisFrameAngleDiff = Time.deltaTime * degreesPerSecond;
			if (swingingDirection == SWING_LEFT) {
				currentAngle -= thisFrameAngleDiff;
				// Direction flips only after the limit is passed, so the angle can overshoot by up
				// to one frame's step.
				if (currentAngle < -maxAngle) {
					swingingDirection = SWING_RIGHT;
				}
			} else {
				currentAngle += thisFrameAngleDiff;
				if (currentAngle > maxAngle) {
					swingingDirection = SWING_LEFT;
				}
			}
			transform.localEulerAngles = new Vector3 (0f, 0f, currentAngle);
		}
	}

	public void StartSwinging ()
	{
		arrowImage.enabled = true;
		swinging = true;
		// swingingDirection is not reset, so a restarted swing continues in the direction it last
		// had.
		currentAngle = 0f;
		arrowImage.enabled = true;
	}

	public void StopSwinging ()
	{
		arrowImage.enabled = false;
		swinging = false;
		currentAngle = 0f;
	}

	public void HideSwingArrow ()
	{
		arrowImage.enabled = false;
	}

	public void SetupColour (Color arrowColour)
	{
		arrowImage.color = arrowColour;
	}
}
