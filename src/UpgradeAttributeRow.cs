/*
 * Animates one integer player attribute row from a start value to an end value after an optional
 * delay. Each frame it shows the rounded value, tints the value box and the progress bar with the
 * colour PlayerAttributeFunctions gives for that value, and shows the integer gain still to come.
 * The bar width follows the unrounded value, so it grows smoothly while the number steps.
 * StartIncreaseTransition arms the animation, and SkipIncrease jumps to the end value on the next
 * frame without setting the Animator's "Grow" bool.
 */
using BRITEVEX.Player.PlayerAttributeFunctions;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeAttributeRow : MonoBehaviour {

    private int attrStart;
    private int attrEnd;
    private int currentRounded;
    private int attrDifference;
    private float t;
    private float delay;

    private Color attrColour;

    private float currentValue;
    /// <summary>
    /// Bar width per attribute point, set so that a value of 100 fills the bar's initial width. For
    /// example, a width of 200 gives a step of 2, so a value of 45 draws 90 units.
    /// </summary>
    private float progressBarStep;

    private Animator localAnimator;
    private SpriteRenderer progressBarImage;
    private SpriteRenderer attrBoxImage;
    private RectTransform progressBarRect;
    private Text attrText;
    private Text attrPlusText;

    private bool running;
    private bool skipped;

    /// <summary>
    /// Duration in seconds; at 60 fps, t reaches 1 in about 24 frames.
    /// </summary>
    private float increaseTime = 0.4f;

	// Use this for initialization
	void Start () {

        progressBarImage = transform.Find("ProgressBackground/ProgressCurrent").GetComponent<SpriteRenderer>();
        progressBarRect = transform.Find("ProgressBackground/ProgressCurrent").GetComponent<RectTransform>();
        attrBoxImage = transform.Find("PlayerModal-Attr").GetComponent<SpriteRenderer>();

        attrText = transform.Find("PlayerModal-Attr").GetComponentInChildren<Text>();
        attrPlusText = transform.Find("PlayerModal-AttrChange").GetComponent<Text>();
        localAnimator = GetComponent<Animator>();

        progressBarStep = progressBarRect.sizeDelta.x / 100f;
	}
	
	// Update is called once per frame
	void Update () {

        if (running)
        {
            // Frames spent counting down leave t untouched, and the clamp stops the delay going
            // negative.
            if (delay > 0f)
            {
                delay -= Time.deltaTime;
                if (delay < 0f)
                {
                    delay = 0f;
                }
            }
            else if (t < 1f || skipped)
            {

                t += Time.deltaTime / increaseTime;

                currentValue = Mathf.Lerp(attrStart, attrEnd, t);

                currentRounded = (int) Mathf.Round(currentValue);

                // The colour comes from the rounded value, so it changes only when the shown
                // number crosses a threshold.
                attrColour = PlayerAttributeFunctions.getAttributeDisplayColour(currentRounded);

                attrText.text = currentRounded.ToString();
                attrBoxImage.color = attrColour;

                // Integer gain left: start 40, end 50 and t 0.5 give 45 and "+ 5". Nothing is
                // shown once the rounded value reaches the end.
                attrDifference = attrEnd - currentRounded;
                if (attrDifference == 0)
                {
                    attrPlusText.text = string.Empty;
                }
                else
                {
                    attrPlusText.text = "+ " + attrDifference;
                }

                // Uses the unrounded value, so the bar moves smoothly between whole numbers; only
                // the width changes and the height is kept.
                progressBarImage.size = new Vector2(progressBarStep * currentValue, progressBarImage.size.y);
                progressBarImage.color = attrColour;

                // A skipped pass clears the flag without growing, and the next frame stops because
                // t is at least 1.
                if (skipped)
                {
                   skipped = false;
                }
                else
                {
                   localAnimator.SetBool("Grow", true);
                }
            }
            else
            {
                localAnimator.SetBool("Grow", false);
                running = false;
                t = 0f;
            }
        }
	}

    /// <summary>
    /// Values are whole attribute points; with progressBarStep they are read on a 0 to 100 scale
    /// against the bar.
    /// </summary>
    public void StartIncreaseTransition(int start, int end, float delaySecs)
    {
        attrStart = start;
        attrEnd = end;

        running = true;
        t = 0f;
        delay = delaySecs;
    }

    /// <summary>
    /// Works even when idle, jumping to the last transition's end value, or 0 if none was ever
    /// started.
    /// </summary>
    public void SkipIncrease()
    {
        delay = 0;
        t = 1f;
        running = true;
        skipped = true;
    }
    
}
