using UnityEngine;
using Xunit;

// The reset: the ghost-login scene clears the saved data and asks for the menu.
public class GhostLoginTests
{
    [Fact]
    public void GhostLoginClearsPlayerPrefsAndAsksForTheMenu()
    {
        GameHost.Reset(0.02f);
        PlayerPrefs.SetString("ASDFLKJASFD2321-S01zk", "42");

        string log = GameHost.Load("GhostLogin");

        Assert.False(PlayerPrefs.HasKey("ASDFLKJASFD2321-S01zk"));
        Assert.Contains("Loading scene GeneratedMenu", log);
    }
}
