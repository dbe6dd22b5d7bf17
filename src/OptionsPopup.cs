/*
 * Shows a pop-up menu of labelled buttons at a sender object's position. ShowPopup clones the
 * OptionsPopup template under GeneralCanvas and adds one cloned button per OptionsButton. It names
 * the clone ClonedOptionsPopup so that ClosePopup can find and destroy it. Clicking the background
 * closes the pop-up, and opening another one first closes the current one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Pairs a button label with the action run when that button is clicked.
/// </summary>
public class OptionsButton
{
    public UnityEngine.Events.UnityAction action;
    public string text;

    public OptionsButton(UnityEngine.Events.UnityAction action,
                         string text)
    {
        this.action = action;
        this.text = text;
    }
}

public class OptionsPopup : MonoBehaviour
{
    public static void ShowConnectedUserPopup(GameObject sender, int cid)
    {
        var buttons = new List<OptionsButton>();
        buttons.Add(new OptionsButton(() =>
        {
            ModalController.Instance().ProfileHandler(cid);
        }, "View Profile"));

        buttons.Add(new OptionsButton(() =>
        {
            Debug.Log("Friendly clicked");
        }, "Friendly"));

        ShowPopup(sender, buttons);
    }

    public static void ClosePopup()
    {
        var container = GameObject.Find("GeneralCanvas").transform;

        // Only the first child with this name is found and destroyed.
        var popup = container.transform.Find("ClonedOptionsPopup");
        if (popup != null)
        {
            Destroy(popup.gameObject);
        }
    }

    private static void ShowPopup(GameObject sender, List<OptionsButton> buttons)
    {
        // Close any existing popups
        ClosePopup();

        var container = GameObject.Find("GeneralCanvas").transform;

        var popupAsset = container.transform.Find("OptionsPopup").gameObject;
        var popupObject = Instantiate(popupAsset, container);

        Transform popup = popupObject.transform;

        popupObject.name = "ClonedOptionsPopup";
        popupObject.SetActive(true);

        var body = popup.Find("Container");

        // set up buttons
        var buttonAsset = body.Find("Button").gameObject;

        foreach (var b in buttons)
        {
            var button = Instantiate(buttonAsset, body);
            // Each button object is named after its label, so two entries with the same text get
            // the same name.
            button.name = b.text;

            button.GetComponent<Button>().onClick.AddListener(b.action);

            var buttonText = button.transform.Find("Text");
            buttonText.GetComponent<Text>().text = b.text;
        }
        // The button template is taken from inside the new clone, so hiding it affects only this
        // copy and leaves the original template intact for later pop-ups.
        buttonAsset.SetActive(false);

        var background = popup.Find("Image").gameObject;

        // Close popup on background clicked
        if(background.GetComponent<EventTrigger>() == null)
        {
            EventTrigger trigger = background.AddComponent<EventTrigger>();
            var clickEvent = new EventTrigger.Entry();
            clickEvent.eventID = EventTriggerType.PointerClick;
            clickEvent.callback.AddListener((eventData) => { ClosePopup(); });
            trigger.triggers.Add(clickEvent);
        }

        popupObject.transform.position = sender.transform.position;
    }
}
