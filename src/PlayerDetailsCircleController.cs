using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The details shown around one player on the pitch: name, level, ability and fitness, each
/// shown or hidden on its own (the tutorial brings them in one by one), and a toast naming a
/// power card as it is played.
/// </summary>
public class PlayerDetailsCircleController : MonoBehaviour {
	private const float TOAST_SECONDS = 2f;

	private GameObject playerName;
	private GameObject playerLevel;
	private GameObject playerAbility;
	private GameObject playerFitness;
	private GameObject abilityToast;
	private float toastTimeLeft;

	private void Awake() {
		playerName = transform.Find("PlayerName").gameObject;
		playerLevel = transform.Find("PlayerLevel").gameObject;
		playerAbility = transform.Find("PlayerAbility").gameObject;
		playerFitness = transform.Find("PlayerFitness").gameObject;
		abilityToast = transform.Find("AbilityToast").gameObject;
		abilityToast.SetActive(false);
	}

	private void Update() {
		if (abilityToast.activeSelf) {
			toastTimeLeft -= Time.deltaTime;
			if (toastTimeLeft <= 0f) {
				abilityToast.SetActive(false);
			}
		}
	}

	public void HideNameAndLevel() {
		playerName.SetActive(false);
		playerLevel.SetActive(false);
	}

	public void ShowPlayerName() {
		playerName.SetActive(true);
	}

	public void ShowPlayerLevel() {
		playerLevel.SetActive(true);
	}

	public void ShowPlayerAbility() {
		playerAbility.SetActive(true);
	}

	public void ShowPlayerFitness() {
		playerFitness.SetActive(true);
	}

	public void showAbilityToast(string abilityName) {
		abilityToast.GetComponent<Text>().text = abilityName;
		abilityToast.SetActive(true);
		toastTimeLeft = TOAST_SECONDS;
	}
}
