using Xunit;

// J01, the splash part: the splash shows only the title of this build's application id and asks
// for "GeneratedMenu" after 1.5 s, not before.
public class SplashTests
{
    [Fact]
    public void SplashShowsThisBuildsTitleAndAsksForTheMenuAfterASecondAndAHalf()
    {
        GameHost.Start(GameHost.FirstScene, 0.02f);

        string screen = GameHost.Run("show");
        Assert.Equal(Util.IsGameLevelOnePublished(), screen.Contains("Canvas/GameLevelOne"));
        Assert.Equal(Util.IsSoccerManagerPublished(), screen.Contains("Canvas/SoccerManager"));
        Assert.Equal(Util.IsRussiaPublished(), screen.Contains("Canvas/ClashFootball"));

        Assert.DoesNotContain("Loading scene GeneratedMenu", GameHost.Run("wait 1.4"));
        Assert.Contains("Loading scene GeneratedMenu", GameHost.Run("wait 0.2"));
    }
}
