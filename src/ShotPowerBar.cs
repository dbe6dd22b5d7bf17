using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shooting view's power bar ("MatchCanvas/3DShootUI/ShotPowerBar"): the power of the swipe
/// in progress, 0 to 100.
/// </summary>
public class ShotPowerBar : MonoBehaviour {
	public void SetPower(int power, bool show) {
		transform.Find("Fill").GetComponent<Image>().fillAmount = power / 100f;
		transform.Find("PowerText").GetComponent<Text>().text = power.ToString();
		foreach (Transform part in transform) part.gameObject.SetActive(show);
	}
}
