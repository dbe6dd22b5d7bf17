/*
 * Animates a floating-point attribute display from a start value to an end value after an optional
 * delay, updating the current-value text with a prefix, unit and fixed decimals, plus a "+" text
 * showing the gain still to come. StartIncreaseTransition arms the animation, and Update advances
 * it each frame while the Animator's "Grow" bool stays true. SkipIncrease jumps to the end value
 * on the next frame without setting Grow. After the last step, a further frame clears running,
 * Grow and t.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeAbilityBox : MonoBehaviour {

    private float attrStart;
    private float attrEnd;
    private int attrDP;
    private float currentRounded;
    private float attrDifference;
    private float t;
    private float delay;

    private Color attrColour;

    private float currentValue;

    private Animator localAnimator;
    private Text attrText;
    private Text attrPlusText;

    private bool running;
    private bool skipped;

    /// <summary>
    /// Duration in seconds: t rises by deltaTime / 0.4, so at 60 fps it reaches 1 after about 24
    /// frames.
    /// </summary>
    private float increaseTime = 0.4f;
    private string attrUnit = string.Empty;
    private string attrPrefix = string.Empty;

	// Use this for initialization
	void Start () {

        attrText = transform.Find("AttrCurr").GetComponentInChildren<Text>();
        attrPlusText = transform.Find("AttrIncrease").GetComponent<Text>();
        localAnimator = GetComponent<Animator>();

	}
	
	// Update is called once per frame
	void Update () {

        if (running)
        {
            // Frames spent counting down do not advance t; the clamp keeps the delay from going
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

                // Rounded to attrDP decimals before formatting, so 7.46 shows as "7.46" with dp 2.
                currentRounded = Mathf.Round(currentValue * Mathf.Pow(10f, attrDP)) / Mathf.Pow(10f, attrDP);

                attrText.text = attrPrefix + currentRounded.ToString("F" + attrDP) + " " + attrUnit;

		        // The remaining gain is rounded to one decimal, whatever attrDP is: start 5, end
		        // 7.4 and t 0.5 give current 6.2 and "+1.2".
		        attrDifference = Mathf.Round((attrEnd - currentValue) * 10f) / 10f;

                if (attrDifference == 0f)
                {
                    attrPlusText.text = string.Empty;
                }
                else
                {
                    attrPlusText.text = "+" + attrDifference + " " + attrUnit;
                }


                // A skipped pass clears the flag without growing, and the next frame then takes
                // the stop branch because t is at least 1.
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
                running = false;
                localAnimator.SetBool("Grow", false);
                t = 0f;
            }
        }
	}

    /// <summary>
    /// dp sets both the rounding and the "F" format. The skipped flag is left as it is, so a
    /// pending skip still applies.
    /// </summary>
    public void StartIncreaseTransition(float start, float end, string units, string prefix, int dp, float delaySecs)
    {
        attrStart = start;
        attrEnd = end;
        attrUnit = units;
        attrPrefix = prefix;
        attrDP = dp;

        running = true;
        t = 0f;
        delay = delaySecs;
    }

    /// <summary>
    /// May be called when nothing is running; the box then jumps to the attrEnd of the last
    /// transition, or to 0 if none was ever started.
    /// </summary>
    public void SkipIncrease()
    {
        delay = 0;
        t = 1f;
        running = true;
        skipped = true;
    }
}
