/*
 * Draws the daily login tab and wires its claim button to post a claim; a successful reply
 * replaces the club data, marks today claimed and redraws the tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// The daily login tab of the activity modal: today's reward is claimed once a day with
/// "claimdailylogin"; the reply's club data gives the new credits.
/// </summary>
public class DailyLogin
{
    private readonly GameObject modal;

    public DailyLogin(GameObject activityModal)
    {
        modal = activityModal;
    }

    public void DrawDailyLoginContent()
    {
        GameManager gm = GameManager.instance;
        Transform content = modal.transform.Find("BottomPanel/DailyLoginContent");
        bool claimed = gm.gameData.claimedDailyLoginToday != 0;
        content.Find("Text").GetComponent<Text>().text = Translation.GetText(claimed ? "daily-login-claimed" : "daily-login-reward");
        Button claim = content.Find("ClaimButton").GetComponent<Button>();
        claim.gameObject.SetActive(!claimed);
        claim.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("claim");
        // Cleared first because a successful claim redraws this same button; otherwise each redraw
        // would add another handler.
        claim.onClick.RemoveAllListeners();
        claim.onClick.AddListener(() => {
            // Hidden before posting so a second tap cannot send another claim; after a failed
            // reply it stays hidden until the tab is redrawn.
            claim.gameObject.SetActive(false);
            gm.gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() { { "postaction", "claimdailylogin" } }, (UnityWebRequest response) => {
                GameData reply = JsonUtility.FromJson<GameData>(response.downloadHandler.text);
                if (reply.success > 0)
                {
                    // The gain is taken before the club data is replaced, e.g. 150 returned minus
                    // 100 held gives 50.
                    int credits = reply.clubData.credits - gm.gameData.clubData.credits;
                    gm.gameData.clubData = reply.clubData;
                    gm.gameData.claimedDailyLoginToday = 1;
                    gm.UpdateCreditsBalanceFeedback(reply.clubData.credits, credits, null);
                    gm.UpdateInfoBlob();
                    if (modal != null)
                    {
                        DrawDailyLoginContent();
                    }
                }
            });
        });
    }
}
