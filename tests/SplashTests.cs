using UnityEngine;
using Xunit;

// The start's splash: the splash shows only the title of this build's application id (set as
// APP_IDENTIFIER sets it) and asks for "GeneratedMenu" after 1.5 s, not before.
public class SplashTests
{
    [Fact]
    public void SplashShowsThisBuildsTitleAndAsksForTheMenuAfterASecondAndAHalf()
    {
        string identifier = Application.identifier;
        Application.identifier = "com.fenbero.arena";
        try
        {
            GameHost.Start(GameHost.FirstScene, 0.02f);
            string screen = GameHost.Run("show");
            Assert.Contains("Canvas/GameLevelOne", screen);
            Assert.DoesNotContain("Canvas/SoccerManager", screen);
            Assert.DoesNotContain("Canvas/ClashFootball", screen);

            Assert.DoesNotContain("Loading scene GeneratedMenu", GameHost.Run("wait 1.4"));
            Assert.Contains("Loading scene GeneratedMenu", GameHost.Run("wait 0.2"));
        }
        finally
        {
            Application.identifier = identifier;
        }
    }
}
