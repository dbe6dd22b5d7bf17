using UnityEngine;

/// <summary>
/// The shooting view's aim ("MatchCanvas/3DShootUI/Swingometer"): an arrow swinging from post to
/// post; the shoot button shoots where it points. A power or an accurate shot's card shows its
/// effect on the arrow.
/// </summary>
public class SwingometerController : MonoBehaviour {
	/// <summary>
	/// A shot as the user aims it: power 0 to 1, direction (metres across the goal from its
	/// centre, to the shooter's right), height (metres) and the swipe's spin.
	/// </summary>
	public class ShotInfo {
		public float power;
		public float direction;
		public float height;
		public float spinX;
		public float spinY;
	}

	private const float MAX_ANGLE = 40f;
	private const float SWINGS_PER_SECOND = 0.8f;
	/// <summary>The arrow at its widest aims this far from the goal's centre (metres).</summary>
	private const float MAX_DIRECTION = 3.5f;
	private const float SHOT_HEIGHT = 1f;

	private float currentAngle;
	private float swingDirection = 1f;
	private bool paused;

	private void Update() {
		if (!paused) {
			currentAngle += swingDirection * MAX_ANGLE * 4f * SWINGS_PER_SECOND * Time.deltaTime;
			if (Mathf.Abs(currentAngle) > MAX_ANGLE) {
				currentAngle = Mathf.Clamp(currentAngle, -MAX_ANGLE, MAX_ANGLE);
				swingDirection = -swingDirection;
			}
			transform.Find("Arrow").localEulerAngles = new Vector3(0f, 0f, -currentAngle);
		}
	}

	public void SetPaused(bool pause) {
		paused = pause;
		transform.Find("PowerEffect").gameObject.SetActive(false);
		transform.Find("AccurateEffect").gameObject.SetActive(false);
	}

	/// <summary>
	/// 0 the power shot's effect, 1 the accurate shot's.
	/// </summary>
	public void ShowEffect(int effect) {
		transform.Find(effect == 0 ? "PowerEffect" : "AccurateEffect").gameObject.SetActive(true);
	}

	public ShotInfo GetShotInfo() {
		ShotInfo shotInfo = new ShotInfo();
		shotInfo.power = 1f;
		shotInfo.direction = currentAngle / MAX_ANGLE * MAX_DIRECTION;
		shotInfo.height = SHOT_HEIGHT;
		return shotInfo;
	}
}
