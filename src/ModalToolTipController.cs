/*
 * Builds tooltips by cloning a child template named TextToolTip, then shows one at a time as a
 * clone placed under this object and positioned at a button. Callers reach the shared controller
 * through Instance, which finds it in the scene on first use and caches it. Showing sets a visible
 * flag that Update checks, so the next left mouse press destroys the current tooltip and records
 * the time. ShowToolTip ignores any request made within 0.25 seconds of that hide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ModalToolTipController : MonoBehaviour
{
	private GameObject currentToolTip;
	/// <summary>
	/// Time.time of the last click-triggered hide; it starts at 0, so a show in the first 0.25 s of
	/// Time.time is ignored too.
	/// </summary>
	private float lastHide;
	private bool isVisible;

	//this class is the singleton class of ModalToolTip
	private static ModalToolTipController toolTip;

	void Awake(){
	}

	/// <summary>
	/// Searches the scene only while the cache is empty or its object destroyed; if none is found
	/// it logs an error and returns null.
	/// </summary>
	public static ModalToolTipController Instance() {
		if (!toolTip) {
			toolTip = FindObjectOfType(typeof(ModalToolTipController)) as ModalToolTipController;
			if (!toolTip) {
				Debug.LogError ("There needs to be one active ToolTip script on a GameObject in your scene.");
			}

		}

		return toolTip;
	}

	void Update(){
		if (isVisible && Input.GetMouseButtonDown (0)) {
			lastHide = Time.time;
			Hide ();
		}
	}

	/// <summary>
	/// Returns an inactive copy under parent with the TTPanel text set, meant to be passed to
	/// ShowToolTip as a template.
	/// </summary>
	public GameObject CreateToolTip(string text, Transform parent) {
		GameObject toolTip = (GameObject)Instantiate(transform.Find("TextToolTip").gameObject, parent, false);
		toolTip.SetActive (false);
		toolTip.name = "NewToolTip";
		toolTip.transform.Find ("TTPanel").GetComponentInChildren<Text> ().text = text;
		return toolTip;
	}

	/// <summary>
	/// For custom content, it sets the root and TTPanel to the given width, keeps their current
	/// heights, and destroys the template's Text so the caller can add its own children.
	/// </summary>
	public GameObject CreateToolTip(Transform parent, int width) {
		GameObject toolTip = (GameObject)Instantiate(transform.Find("TextToolTip").gameObject, parent, false);
		toolTip.SetActive (false);
		toolTip.name = "NewToolTip";
		RectTransform tTPanel = toolTip.GetComponent<RectTransform>();
		RectTransform vLayoutGroup = toolTip.transform.Find ("TTPanel").GetComponent<RectTransform>();
		tTPanel.sizeDelta = new Vector2(width, tTPanel.rect.height);
		vLayoutGroup.sizeDelta = new Vector2(width, vLayoutGroup.rect.height);
		Destroy (toolTip.transform.Find ("TTPanel").GetComponentInChildren<Text> ().gameObject);
		return toolTip;
	}

	public void ShowToolTip(GameObject toolTip, Transform buttonTrans)
	{
		bool below = true;
		ShowToolTip (toolTip, buttonTrans, below);
	}

	public void ShowToolTip(GameObject toolTip, Transform buttonTrans, bool below) 
	{
		float timeDif = Time.time - lastHide;
		if (timeDif < 0.25f) {
			return;
		}
		// A fresh clone is shown, so the passed tooltip stays reusable.
		currentToolTip = (GameObject)Instantiate(toolTip, transform, false);
		currentToolTip.gameObject.SetActive (true);
		currentToolTip.GetComponent<CanvasGroup> ().alpha = 1f;
		isVisible = true;
		PositionToolTip(buttonTrans, below);
	}

	public void Hide()
	{
		Destroy (currentToolTip);
		isVisible = false;
	}

	private void PositionToolTip(Transform buttonTrans, bool below) {
		float buttonHeight = buttonTrans.GetComponent<RectTransform> ().rect.height;
		Vector3 pos = buttonTrans.position;
		// Place the toolTip on the button
		RectTransform rt = currentToolTip.GetComponent<RectTransform> ();
		rt.position = pos;
		// match the anchor height with the button
		rt.sizeDelta = new Vector2 (rt.sizeDelta.x, buttonHeight);
		Debug.Log ("lower left: offsetMin.x = " + rt.offsetMin.x + " offsetMin.y = " + rt.offsetMin.y);
		Debug.Log ("upper right: offsetMax.x = " + rt.offsetMax.x + " offsetMax.y = " + rt.offsetMax.y);


		// get the half screen width from the parent container
		RectTransform overlayScreen = GetComponentInParent<RectTransform>();
		float screenWidth = overlayScreen.rect.width * 0.5f;
		Debug.Log ("overlayScreen screenWidth = " + screenWidth);

		// is the left anchor position outside of the visible area?
		// If so reposition it, so it is inside visible area
		float leftPos = Mathf.Abs(rt.offsetMin.x) - screenWidth;
		if (leftPos > 0) {
			Debug.Log ("Taking " + leftPos + " from the leftPos");
			rt.localPosition = new Vector3 (rt.localPosition.x + leftPos, rt.localPosition.y, rt.localPosition.z);
		}

		// is the right anchor position outside of the visible area?
		// If so reposition it, so it is inside visible area
		float rightPos = Mathf.Abs(rt.offsetMax.x) - screenWidth;
		if (rightPos > 0) {
			Debug.Log ("Taking " + rightPos + " from the rightPos");
			rt.localPosition = new Vector3 (rt.localPosition.x - rightPos, rt.localPosition.y, rt.localPosition.z);
		}

		if (below) {
			RectTransform text = rt.Find ("TTPanel").GetComponent<RectTransform> ();
			// The panel sits one button height plus 3 down, so a height of 40 gives y = -43.
			Vector2 pos2 = new Vector2 (0f, -(buttonHeight + 3));
			text.anchoredPosition = pos2;

		} else {
			RectTransform text = rt.Find ("TTPanel").GetComponent<RectTransform> ();
			VerticalLayoutGroup vLayoutGroup = text.GetComponent<VerticalLayoutGroup> ();
			// Above the button, the offset is the panel's height plus 3. With padding 10+10 and
			// two children of 20 with spacing 5, that is 65, so y = 68. Every child needs a
			// LayoutElement.
			float height = vLayoutGroup.padding.top + vLayoutGroup.padding.bottom;
			height += (text.childCount - 1)*vLayoutGroup.spacing;

			foreach (Transform panel in rt.Find ("TTPanel")) {
				height += panel.GetComponent<LayoutElement> ().preferredHeight;
			}
			Vector2 pos2 = new Vector2 (0f, height + 3);
			text.anchoredPosition = pos2;
		}
	}
}
