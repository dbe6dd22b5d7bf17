/*
 * Shows one of the assigned challenge sprites on a UI Image, or on a SpriteRenderer when there is
 * no Image.
 */
using UnityEngine;

public class ChallengeImageController : MonoBehaviour {
    public Sprite[] challengeImages;

    public void LoadChallengeImage(int index) {
        // The index is one-based: passing 1 selects challengeImages[0].
        int i = index - 1;
        if (GetComponent<UnityEngine.UI.Image>() == null) {
            GetComponent<SpriteRenderer>().sprite = challengeImages[i];
        } else {
            GetComponent<UnityEngine.UI.Image>().sprite = challengeImages[i];
        }
    }
}
