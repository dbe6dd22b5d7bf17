using UnityEngine;

/// <summary>A card that can be dragged onto another to swap them, while dragging is enabled.</summary>
public class SwappableController : MonoBehaviour
{
    public bool draggingEnabled = true;
}
