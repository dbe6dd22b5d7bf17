/*
 * Acts as a diagnostic on pointer release: it logs how many GameObjects exist in total and how
 * many are active. Then, for Outline, Shadow and Animator components, it logs how many were found,
 * disables every enabled one and logs how many were enabled, and finally sets the target frame
 * rate to 60.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ObjectCounter : MonoBehaviour, IPointerUpHandler
{
	public void OnPointerUp (PointerEventData eventData)
	{
		// Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets, so this
		// count is at least the active count below.
		GameObject[] objs = Resources.FindObjectsOfTypeAll (typeof(GameObject)) as GameObject[];
		print ("GameObjects in scene: " + objs.Length);

		GameObject[] activeObjs = FindObjectsOfType<GameObject> ();
		print ("Active GameObjects in scene: " + activeObjs.Length);
		print ("-----------------------------------------------");

		#region Outline Count

		var outlines = FindObjectsOfType<Outline> ();

		print ("Outlines in scene: " + outlines.Length);
		int outlinesEnabled = 0;
		for (int i = 0; i < outlines.Length; i++) {
			if (outlines [i].enabled) {
				outlinesEnabled++;
				outlines [i].enabled = false;
			}
		}
		print ("Outline enabled in scene: " + outlinesEnabled);
		print ("-----------------------------------------------");
		#endregion

		#region Shadow Count

		// Outline derives from Shadow, so this also finds the Outlines disabled above; they add to
		// the total but not to the enabled count.
		var shadows = FindObjectsOfType <Shadow> ();

		print ("Shadows in scene: " + shadows.Length);
		int shadowsEnabled = 0;
		for (int i = 0; i < shadows.Length; i++) {
			if (shadows [i].enabled) {
				shadowsEnabled++;
				shadows [i].enabled = false;
			}
		}
		print ("Shadows enabled in scene: " + shadowsEnabled);
		print ("-----------------------------------------------");
		#endregion

		#region Animator Count

		var animators = FindObjectsOfType<Animator> ();

		print ("Animators in scene: " + animators.Length);
		int animatorsEnabled = 0;
		for (int i = 0; i < animators.Length; i++) {
			if (animators [i].enabled) {
				animatorsEnabled++;
				animators [i].enabled = false;
			}
		}
		print ("Animators enabled in scene: " + animatorsEnabled);

		Application.targetFrameRate = 60;

		#endregion
	}
}
