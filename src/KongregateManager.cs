using UnityEngine;

/// <summary>The web-portal platform's sign-in (on "PlatformManager"); no build here uses it.</summary>
public class KongregateManager : MonoBehaviour
{
}
