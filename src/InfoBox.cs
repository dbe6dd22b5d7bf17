using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of an info box: its label and the action a press runs (see InfoBox.Press).
/// </summary>
public class InfoBoxButton
{
    public string label;
    public int action;

    public InfoBoxButton(string label, int action)
    {
        this.label = label;
        this.action = action;
    }
}

/// <summary>
/// The system message window over every screen (GeneralCanvas/InfoBox: Title, Text and
/// Buttons/Button1..3, each with a Text). Action codes: 0 closes, 1 tries the login again,
/// 2 quits the game, 6 starts the tutorial match.
/// </summary>
public static class InfoBox
{
    private static GameObject box;
    private static bool closeOnBack;

    public static void Show(string title, string text, InfoBoxButton[] buttons, bool closeOnBackButton = false, bool closeOnPress = true)
    {
        if (box == null)
        {
            box = GameObject.Find("GeneralCanvas").transform.Find("InfoBox").gameObject;
        }
        closeOnBack = closeOnBackButton;
        box.transform.Find("Title").GetComponent<Text>().text = title;
        box.transform.Find("Text").GetComponent<Text>().text = text;
        Transform buttonPanel = box.transform.Find("Buttons");
        for (int i = 0; i < 3; i++)
        {
            Transform buttonTransform = buttonPanel.Find("Button" + (i + 1));
            bool used = i < buttons.Length;
            buttonTransform.gameObject.SetActive(used);
            Button button = buttonTransform.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            if (used)
            {
                int action = buttons[i].action;
                buttonTransform.Find("Text").GetComponent<Text>().text = buttons[i].label;
                button.onClick.AddListener(() => {
                    if (closeOnPress || action == 0)
                    {
                        box.SetActive(false);
                    }
                    Press(action);
                });
            }
        }
        box.SetActive(true);
    }

    /// <summary>
    /// The back button's first stop: true while a box is open, which it closes when it was shown
    /// closable by the back button.
    /// </summary>
    public static bool CloseIfOpen()
    {
        if (box == null || !box.activeSelf)
        {
            return false;
        }
        if (closeOnBack)
        {
            box.SetActive(false);
        }
        return true;
    }

    static void Press(int action)
    {
        switch (action)
        {
            case 1:
                GameManager.instance.RestartApp();
                break;
            case 2:
                Application.Quit();
                break;
            case 6:
                GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().StartTutorialGame(0, 0);
                break;
        }
    }
}
