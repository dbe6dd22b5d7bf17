using UnityEngine;

/// <summary>
/// Turns drags on the menu into screen moves (on "TouchInput"): a mostly horizontal drag slides
/// between the five screens, a vertical one scrolls the current screen; the release lets
/// ScreenController snap. Swiping can be switched off, wholly or only sideways.
/// </summary>
public class MobileInput : MonoBehaviour
{
    public float dragThreshold = 10f;

    private bool swipeEnabled = true;
    private bool horizontalSwipeEnabled = true;
    private bool pressed;
    private int dragAxis; // 0 undecided, 1 horizontal, 2 vertical
    private Vector3 pressPosition;
    private Vector3 lastPosition;
    private ScreenController screens;

    public void SetSwipeState(bool enabled)
    {
        swipeEnabled = enabled;
    }

    public void SetHorizontalSwipeState(bool enabled)
    {
        horizontalSwipeEnabled = enabled;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressed = swipeEnabled;
            dragAxis = 0;
            pressPosition = lastPosition = Input.mousePosition;
        }
        if (!pressed)
        {
            return;
        }
        if (screens == null)
        {
            screens = GameObject.Find("ScreenScroller").GetComponent<ScreenController>();
        }
        Vector3 position = Input.mousePosition;
        if (dragAxis == 0)
        {
            Vector3 moved = position - pressPosition;
            if (Mathf.Abs(moved.x) > dragThreshold || Mathf.Abs(moved.y) > dragThreshold)
            {
                dragAxis = Mathf.Abs(moved.x) > Mathf.Abs(moved.y) && horizontalSwipeEnabled ? 1 : 2;
                screens.beingMoved = true;
                screens.transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }
        if (dragAxis == 1)
        {
            screens.SlideScreenHorizontally(lastPosition.x - position.x);
        }
        else if (dragAxis == 2)
        {
            screens.SlideScreenVertically(lastPosition.y - position.y);
        }
        lastPosition = position;
        if (!Input.GetMouseButton(0))
        {
            pressed = false;
            if (dragAxis == 1)
            {
                screens.ScreenReleased();
            }
            else if (dragAxis == 2)
            {
                screens.ScreenReleasedVertical();
            }
        }
    }
}
