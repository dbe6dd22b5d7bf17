using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message on a Text object (or a panel with a "TopToastText" child) that shows for a
/// few seconds and then hides itself.
/// </summary>
public class Toast : MonoBehaviour
{
    public float showSeconds = 2.5f;

    public void Show(string message)
    {
        GetComponent<Text>().text = message;
        ShowSelf();
    }

    public void ShowTop(string message)
    {
        transform.Find("TopToastText").GetComponent<Text>().text = message;
        ShowSelf();
    }

    /// <summary>Shows the text already set on the object.</summary>
    public void ShowSelf()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(HideAfterDelay());
    }

    IEnumerator HideAfterDelay()
    {
        yield return new WaitForSeconds(showSeconds);
        gameObject.SetActive(false);
    }
}
