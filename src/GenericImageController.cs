/*
 * Sets this object's sprite to images[spriteKey], using the UI Image when one exists and the
 * SpriteRenderer otherwise. A child named Shadow gets the same sprite so it matches.
 */
using UnityEngine;

public class GenericImageController : MonoBehaviour {
    public Sprite[] images;

    public void LoadImage(int spriteKey) {
        if (GetComponent<UnityEngine.UI.Image>() != null) {
            GetComponent<UnityEngine.UI.Image>().sprite = images[spriteKey];
        } else {
            GetComponent<SpriteRenderer>().sprite = images[spriteKey];
        }

        // if child has a shadow, we need to update it as well
        if (transform.Find("Shadow") != null) {
            // The shadow picks its component type on its own, so it may differ from its parent's.
            if (transform.Find("Shadow").GetComponent<UnityEngine.UI.Image>() != null) {
                transform.Find("Shadow").GetComponent<UnityEngine.UI.Image>().sprite = images[spriteKey];
            } else {
                transform.Find("Shadow").GetComponent<SpriteRenderer>().sprite = images[spriteKey];
            }
        }
    }
}
