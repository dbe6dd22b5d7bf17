/*
 * Handles the settings modal's buttons. The music and sound switches flip a stored 0/1 flag in
 * PlayerPrefs and relabel their button. The connect buttons relabel theirs from the sign-in
 * result. The redeem-code and club-name requests share Post, which on success takes the club data
 * from the reply, refreshes the top bar and club name and closes every modal; it shows a toast
 * whether the request succeeds or not.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The settings modal's actions (component on "Settings"): music and sound switches, the
/// Facebook and Play Games connections, the credits, redeeming a code and changing the club name.
/// </summary>
public class Settings : MonoBehaviour
{
    public void MusicEnabled(Button button)
    {
        int music = Toggle("Music", button.transform.Find("MusicEnabledText").GetComponentInChildren<Text>());
        // Music plays at half volume when on and is silent when off.
        GameObject.Find("MainScreen").transform.Find("Audio Source").GetComponent<AudioSource>().volume = music * 0.5f;
    }

    public void SfxEnabled(Button button)
    {
        Toggle("Sfx", button.transform.Find("SfxEnabledText").GetComponentInChildren<Text>());
    }

    int Toggle(string key, Text label)
    {
        // A stored 0 becomes 1 and any other value becomes 0, so a key never set reads as off and
        // turns on at the first press.
        int on = PlayerPrefs.GetInt(key) == 0 ? 1 : 0;
        PlayerPrefs.SetInt(key, on);
        label.text = Translation.GetText(on == 0 ? "settings-off" : "settings-on");
        return on;
    }

    public void FacebookConnectToggle(Button button)
    {
        Text connected = button.transform.Find("FacebookConnectedText").GetComponent<Text>();
        if (FB.IsLoggedIn)
        {
            FB.LogOut();
            connected.text = Translation.GetText("settings-disconnected");
        }
        else
        {
            // Only public_profile is asked for; the label follows FB.IsLoggedIn after the attempt,
            // whatever the result object holds.
            FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, result => {
                connected.text = Translation.GetText(FB.IsLoggedIn ? "settings-connected" : "settings-disconnected");
            });
        }
    }

    public void SocialUserConnectToggle(Button button)
    {
        // Each press asks to sign in again and relabels the button from the success flag.
        Social.localUser.Authenticate(success => {
            button.transform.Find("PlayServicesConnectedText").GetComponent<Text>().text = Translation.GetText(success ? "settings-connected" : "settings-disconnected");
        });
    }

    public void ShowCredits()
    {
        ModalController.Instance().ShowGenericModal(Translation.GetText("game-credits"), () => ModalController.Instance().closeModal(), "close", string.Empty);
    }

    public void ClaimRedeemCode(string code)
    {
        Post(new Dictionary<string, string>() { { "postaction", "redeemcode" }, { "code", code } }, "redeem-code-claimed", "redeem-code-invalid");
    }

    public void ChangeNameRequest(string clubName)
    {
        Post(new Dictionary<string, string>() { { "postaction", "changename" }, { "clubname", clubName } }, "name-changed", "sensitive-words");
    }

    /// <summary>
    /// Sends a settings request; a reply with success above 0 carries the club's new data, which
    /// is taken and drawn in the top bar and on the main screen.
    /// </summary>
    void Post(Dictionary<string, string> form, string doneText, string refusedText)
    {
        GameManager gm = GameManager.instance;
        gameObject.AddComponent<AjaxRequest>().Post(form, (UnityWebRequest response) => {
            GameData reply = JsonUtility.FromJson<GameData>(response.downloadHandler.text);
            // A success of 0 or less leaves the club data and screens unchanged and shows the
            // refused text, such as sensitive-words for a rejected club name.
            if (reply.success > 0)
            {
                gm.gameData.clubData = reply.clubData;
                GameObject.Find("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo/Info/Name").GetComponent<Text>().text = reply.clubData.clubName;
                GameObject.Find("TopBarCashText").GetComponent<Text>().text = Util.NumberFormatter(reply.clubData.cash);
                GameObject.Find("TopBarCoinsText").GetComponent<Text>().text = Util.NumberFormatter(reply.clubData.credits);
                // All modals close only after a success, so a refused name or code leaves the form
                // open.
                ModalController.Instance().closeAllModals();
            }
            gm.ShowToast(Translation.GetText(reply.success > 0 ? doneText : refusedText), true);
        });
    }
}
