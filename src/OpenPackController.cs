/*
 * Sets up a pack-opening panel: the close button starts hidden, and the two intro texts get
 * translated welcome strings for the initial pack or are hidden otherwise. ShowCloseBtn, when run
 * as a coroutine, reveals the close button after ten seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenPackController : MonoBehaviour {
    private Transform closeButton;

    public bool initialPack;

	// Use this for initialization
	void Start () {
        closeButton = transform.Find("CloseButton");
        closeButton.gameObject.SetActive(false);
        closeButton.GetComponent<Button>().onClick.AddListener(delegate { });

        if (initialPack)
        {
            this.transform.Find("IntiPackSetText").GetComponent<Text>().text = Translation.GetText("default-datapack-loaded");
            this.transform.Find("IntiPackTitle").GetComponent<Text>().text = Translation.GetText("welcome-open-pack");
        }
        else
        {
            this.transform.Find("IntiPackSetText").gameObject.SetActive(false);
            this.transform.Find("IntiPackTitle").gameObject.SetActive(false);
        }
	}

    private IEnumerator ShowCloseBtn()
    {
        yield return new WaitForSeconds(10.0f);
        closeButton.gameObject.SetActive(true);
    }
}
