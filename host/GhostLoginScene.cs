// The ghost-login scene: GhostLogin clears the saved data and asks for "GeneratedMenu".
using UnityEngine;

public static class GhostLoginScene
{
    public const string Name = "GhostLogin";

    public static void Build()
    {
        Engine.Place<GhostLogin>("GhostLogin");
    }
}
