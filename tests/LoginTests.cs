using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The start's login: the menu against the stand-in server, with the saved data in a file so that a
// second start finds it.
public class LoginTests : AgainstTheServer
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    public LoginTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
    }

    public override void Dispose()
    {
        base.Dispose();
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", null);
        File.Delete(prefs);
    }

    [Fact]
    public void AGuestIsMadeOnTheFirstStartAndAuthenticatedWithTheSameClubOnTheNext()
    {
        GameHost.Start("GeneratedMenu", 0.02f);
        GameHost.Run("wait 2");
        Account guest = server.Accounts.Single(a => a.PlatformUserID == PlayerPrefs.GetString("ASDFLKJASFD2321-O2000zk"));
        Assert.Equal(guest.CustomerID, GameManager.instance.gameData.clubData.customerID);
        Assert.Equal(guest.Players.Count, GameManager.instance.gameData.playerData.Length);

        // The session kept from the first start takes the authenticate branch.
        GameHost.Start("GeneratedMenu", 0.02f);
        Assert.True(PlayerPrefs.HasKey("ASDFLKJASFD2321-O1000zk"));
        GameHost.Run("wait 2");
        Assert.Equal(guest.CustomerID, GameManager.instance.gameData.clubData.customerID);
        Assert.Equal(4, server.Accounts.Count);

        // A session that the server no longer knows is dropped, and the guest logs in again to
        // the same club.
        lock (server.Sync)
        {
            guest.Session = null;
        }
        GameHost.Start("GeneratedMenu", 0.02f);
        GameHost.Run("wait 4");
        Assert.Equal(guest.CustomerID, GameManager.instance.gameData.clubData.customerID);
        Assert.Equal(4, server.Accounts.Count);
    }
}
