using UnityEngine;

/// <summary>
/// Fades the sprites of an overlay (which a CanvasGroup does not reach) together with its
/// canvas group; faded is the current amount, 0 hidden to 1 shown.
/// </summary>
public class FadeableLayer : MonoBehaviour
{
    public float faded = 1f;

    public void SetFadeAmount(float amount)
    {
        faded = amount;
        foreach (SpriteRenderer sprite in GetComponentsInChildren<SpriteRenderer>(true))
        {
            Color colour = sprite.color;
            colour.a = amount;
            sprite.color = colour;
        }
    }
}
