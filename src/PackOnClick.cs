/*
 * Handles taps on the free pack (level 1) and the goal pack (level 2). If GameManager reports the
 * pack available, it buys it; otherwise it shows a translated toast about the wait or the goals
 * needed. Other levels and other pack states do nothing here, and OnClick is virtual so that
 * subclasses can replace this behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackOnClick : MonoBehaviour
{
    public int packLevel;
    public int packSlot;
    public int CreditAmount;
    public Sprite freePackBkgnd;
    public Sprite noPackBkgnd;
    private PackTextAnimator animator;

    private void Start()
    {
        animator = GameObject.Find("MainPacks").GetComponent<PackTextAnimator>();
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(() => {
            OnClick();
        });
    }

    protected virtual void OnClick()
    {
        var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        if (packLevel == 1)
        {
            if (gm.freePackState == PackState.PackAvailable)
            {
                gm.buyPack(packLevel, packSlot, CreditAmount);
            }
            else if (gm.freePackState == PackState.WaitForNextPack)
            {
                string str = Translation.GetText("string-freepack-time");
                // The {n} placeholders are filled with fixed numbers: 4 for the free-pack wait, 20
                // goals and 24 for the goal-pack wait.
                str = str.Replace("{n}", "4");
                gm.ShowToast(str, false);
            }
        }

        if (packLevel == 2)
        {
            if (gm.goalPackState == GoalPackState.GoalPackAvailable)
            {
                gm.buyPack(packLevel, packSlot, CreditAmount);
            }
            else if (gm.goalPackState == GoalPackState.NeedMoreGoals)
            {
                string str = Translation.GetText("string-goalpack-numbergoals");
                str = str.Replace("{n}", "20");
                gm.ShowToast(str, false);
            }
            else if (gm.goalPackState == GoalPackState.WaitForNextPack)
            {
                string str = Translation.GetText("string-goalpack-time");
                str = str.Replace("{n}", "24");
                gm.ShowToast(str, false);
            }
        }
    }
}
