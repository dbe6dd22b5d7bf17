/*
 * Drives the menu as a seeded club against the server, checking that a credit bundle adds credits
 * only when paid and verified, that the video button raises cash, and that the top bar shows the
 * server's figures.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The credit bundles through the store stand-in and the rewarded video, tapped in the menu of a
// club that has finished its tutorial (the shop and the video buttons show only then).
public class StoreAndAdTests : AgainstTheServer
{
    const string TopBar = "OverlayCanvas/TopBar2(Clone)/TopBarLayer2";
    readonly Account club;

    public StoreAndAdTests()
    {
        // Single throws unless exactly one seeded account has this ID.
        club = server.Accounts.Single(a => a.PlatformUserID == "seed-harbour");
        GameHost.Reset(0.02f);
        // Stored before the menu loads, so the club's ID is already in place when the scene
        // starts.
        PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", club.PlatformUserID);
        GameHost.Load("GeneratedMenu");
        GameHost.Run("wait 2");
    }

    [Fact]
    public void ACreditBundleIsAnsweredNotPaidAndOnlyAPaidOneVerifiedByTheServerAddsItsCredits()
    {
        string bundle = "tap GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CoinsBuySection/credits_fistful";
        int credits = club.Credits;
        // No payment is queued yet, so the store answers unpaid and the credits stay unchanged.
        Assert.Contains("credits_fistful was not paid", GameHost.Run(bundle));
        GameHost.Run("wait 1");
        Assert.Equal(credits, club.Credits);
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(credits) + "\"", GameHost.Run("show " + TopBar));

        StandInStore.PayNextPurchase("test-purchase-token");
        // Credits are expected only when a paid purchase is also verified by the server.
        server.PurchasesVerified = true;
        GameHost.Run(bundle);
        GameHost.Run("wait 3");
        // The first shop amount is what this bundle is expected to add.
        Assert.Equal(credits + GameManager.instance.gameData.shopCreditAmounts[0], club.Credits);
        Assert.Contains("TopBarCoinsText: \"" + Util.NumberFormatter(club.Credits) + "\"", GameHost.Run("show " + TopBar));
    }

    [Fact]
    public void TheWatchVideoButtonPlaysTheAdAndTheServersRewardReachesTheCash()
    {
        int cash = club.Cash;
        GameHost.Run("tap GameCanvas/ScreenScroller/MainScreen/Vid-FacebookButtons/WatchButtonMainScreen");
        GameHost.Run("wait 3");
        // Only an increase is checked, not its size.
        Assert.True(club.Cash > cash);
        Assert.Contains("TopBarCashText: \"" + Util.NumberFormatter(club.Cash) + "\"", GameHost.Run("show " + TopBar));
    }
}
