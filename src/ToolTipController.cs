using UnityEngine;

/// <summary>
/// The tooltip of the menu screens: ModalToolTipController's twin on the general canvas, with
/// the same create and show members.
/// </summary>
public class ToolTipController : ModalToolTipController
{
    private static ToolTipController screenToolTip;

    public static new ToolTipController Instance()
    {
        if (!screenToolTip)
        {
            screenToolTip = FindObjectOfType<ToolTipController>();
        }
        return screenToolTip;
    }
}
