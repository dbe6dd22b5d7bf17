/*
 * Colours and fills a card's level bar and sets its "progress / target" text. fillProgressBar sets
 * the bar at once and startProgressBarTransition animates it, and both go through SetProgress.
 */
using System.Collections;
using BRITEVEX.Player.PlayerFunctions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A card's level progress bar (on "CardTemplate-LevelOutterImage"): the sibling
/// "CardTemplate-LevelProgress" is the fill, "xp" the "progress / target" text.
/// </summary>
public class ProgressBarController : MonoBehaviour
{
    public void fillProgressBar(int progress, int rating, int target, string retired, bool showText)
    {
        Image fill = transform.parent.Find("CardTemplate-LevelProgress").GetComponent<Image>();
        fill.color = Util.HexToColour(PlayerFunctions.GetPlayerCardColour(rating, retired));
        SetProgress(progress, target);
        transform.parent.Find("xp").gameObject.SetActive(showText);
    }

    public void startProgressBarTransition(int from, int to, int target, float seconds, bool hideTextAtEnd = false)
    {
        // Stopping first lets a new transition replace one that is still running, so two never
        // write to the bar at the same time.
        StopAllCoroutines();
        StartCoroutine(Transition(from, to, target, seconds, hideTextAtEnd));
    }

    IEnumerator Transition(int from, int to, int target, float seconds, bool hideTextAtEnd)
    {
        // t grows each frame by that frame's share of seconds, so the shown value moves from from
        // to to over about that long; the loop can end before t reaches 1, so the final value is
        // set once more after it.
        for (float t = 0; t < 1f; t += Time.deltaTime / seconds)
        {
            SetProgress(Mathf.RoundToInt(Mathf.Lerp(from, to, t)), target);
            yield return null;
        }
        SetProgress(to, target);
        if (hideTextAtEnd)
        {
            transform.parent.Find("xp").gameObject.SetActive(false);
        }
    }

    void SetProgress(int progress, int target)
    {
        // A target of 0 or less shows a full bar; otherwise the share is clamped, so 30 of 120
        // fills a quarter and 150 of 120 fills it all.
        transform.parent.Find("CardTemplate-LevelProgress").GetComponent<Image>().fillAmount = target > 0 ? Mathf.Clamp01((float)progress / target) : 1f;
        transform.parent.Find("xp").GetComponent<Text>().text = progress + " / " + target;
    }
}
