using UnityEngine;

/// <summary>The animator of the main screen's free and goal pack labels ("MainPacks").</summary>
public class PackTextAnimator : MonoBehaviour
{
}
