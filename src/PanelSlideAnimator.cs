using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a panel of the end-of-match screen in from the side to where it was placed.
/// </summary>
public class PanelSlideAnimator : MonoBehaviour
{
    public float slideFrom = 800f;
    public float seconds = 0.4f;

    public void StartAnimation()
    {
        gameObject.SetActive(true);
        StartCoroutine(Slide());
    }

    IEnumerator Slide()
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector2 end = rect.anchoredPosition;
        Vector2 start = end + new Vector2(slideFrom, 0);
        for (float t = 0; t < 1f; t += Time.deltaTime / seconds)
        {
            rect.anchoredPosition = Vector2.Lerp(start, end, 1f - Mathf.Pow(1f - t, 3));
            yield return null;
        }
        rect.anchoredPosition = end;
    }
}
