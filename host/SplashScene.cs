// The splash scene: the title of each build under "Canvas", and SplashController, which shows the
// title of this build (Application.identifier) and asks for "GeneratedMenu" after 1.5 s.
using UnityEngine;

public static class SplashScene
{
    public const string Name = "Splash";

    public static void Build()
    {
        foreach (string title in new[] { "GameLevelOne", "SoccerManager", "ClashFootball", "ParticleFlash" })
            GameObject.Find("Canvas/" + title);
        Engine.Place<SplashController>("Splash");
    }
}
