using UnityEngine;

/// <summary>The options drop-down of a squad card (on "MenuGlobals"), hidden when the screen changes.</summary>
public class PlayerDropDownController : MonoBehaviour
{
    public GameObject dropDown;

    public void HideDropDown()
    {
        if (dropDown != null)
        {
            dropDown.SetActive(false);
        }
    }
}
