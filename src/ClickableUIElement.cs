using UnityEngine;

/// <summary>Marks a modal's body as a UI element that takes its own clicks.</summary>
public class ClickableUIElement : MonoBehaviour
{
}
