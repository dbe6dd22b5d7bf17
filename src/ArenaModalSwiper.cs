using UnityEngine;

/// <summary>
/// On the arenas modal: a sideways swipe shows the next or the previous arena.
/// </summary>
public class ArenaModalSwiper : MonoBehaviour
{
    public int ArenaLevel;
    public float swipeDistance = 100f;

    private float pressX;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            pressX = Input.mousePosition.x;
        }
        if (Input.GetMouseButtonUp(0))
        {
            float moved = Input.mousePosition.x - pressX;
            if (Mathf.Abs(moved) > swipeDistance)
            {
                ModalController.Instance().DrawArenaModalContent(gameObject, moved < 0 ? ArenaLevel + 1 : ArenaLevel - 1);
            }
        }
    }
}
