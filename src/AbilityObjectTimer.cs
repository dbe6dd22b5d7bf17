using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cooldowns on a power card: for each of its abilities (slot i) a grey timer layer
/// ("CooldownGreyTimer" + (i + 1)) that empties while the ability recharges, and the grey layer
/// ("CooldownGreyLayer1") that stays once no use is left.
/// </summary>
public class AbilityObjectTimer : MonoBehaviour {
	private const int MAX_ABILITIES = 2;

	private float[] timeLeft = new float[MAX_ABILITIES];
	private float[] duration = new float[MAX_ABILITIES];

	private void Update() {
		for (int i = 0; i < MAX_ABILITIES; i++) {
			if (timeLeft[i] > 0f) {
				timeLeft[i] = Mathf.Max(0f, timeLeft[i] - Time.deltaTime);
				ShowTimer(i);
			}
		}
	}

	public bool IsCounting(int slot) {
		return timeLeft[slot] > 0f;
	}

	/// <summary>
	/// Starts the slot's timer for as long as the match engine takes to recharge an ability.
	/// </summary>
	public void StartTimer(int slot) {
		duration[slot] = GameObject.Find("PitchHolder").GetComponent<SeController>().sm.abilityRecharge;
		timeLeft[slot] = duration[slot];
		ShowTimer(slot);
	}

	public void ForceFinish(int slot) {
		timeLeft[slot] = 0f;
		ShowTimer(slot);
	}

	public void SetGreyedOut() {
		transform.Find("CooldownGreyLayer1").GetComponent<Image>().fillAmount = 1f;
	}

	private void ShowTimer(int slot) {
		Transform timer = transform.Find("CooldownGreyTimer" + (slot + 1));
		timer.gameObject.SetActive(timeLeft[slot] > 0f);
		timer.GetComponent<Image>().fillAmount = duration[slot] > 0f ? timeLeft[slot] / duration[slot] : 0f;
	}
}
