using BRITEVEX.Player.PlayerFunctions;
using Xunit;

// The card rules that the squad, the player window, the upgrade and the stand-in server share:
// a card's type by rating, its levels, and what the next level needs and costs.
public class PlayerRulesTests
{
    [Fact]
    public void CardTypeRisesWithRatingAndARetiredPlayerIsALegend()
    {
        Assert.Equal((int)CardType.Bronze, PlayerFunctions.GetPlayerCardType(74, "N"));
        Assert.Equal((int)CardType.Silver, PlayerFunctions.GetPlayerCardType(75, "N"));
        Assert.Equal((int)CardType.Gold, PlayerFunctions.GetPlayerCardType(87, "N"));
        Assert.Equal((int)CardType.Legend, PlayerFunctions.GetPlayerCardType(88, "N"));
        Assert.Equal((int)CardType.Ruby, PlayerFunctions.GetPlayerCardType(99, "N"));
        Assert.Equal((int)CardType.Legend, PlayerFunctions.GetPlayerCardType(70, "Y"));
    }

    [Fact]
    public void RarerCardsHaveFewerAndDearerLevelsAndTheLastLevelOffersNoUpgrade()
    {
        Assert.Equal(10, PlayerFunctions.GetMaximumLevel(70));
        Assert.Equal(8, PlayerFunctions.GetMaximumLevel(80));
        Assert.Equal(5, PlayerFunctions.GetMaximumLevel(85));

        // A Superb card's first level costs what a Good card's third does.
        Assert.Equal(PlayerFunctions.GetLevelUpgradeCost(3, 70), PlayerFunctions.GetLevelUpgradeCost(1, 80));
        Assert.Equal(PlayerFunctions.GetLevelProgressTarget(3, 70), PlayerFunctions.GetLevelProgressTarget(1, 80));
        Assert.True(PlayerFunctions.GetLevelUpgradeCost(2, 70) > PlayerFunctions.GetLevelUpgradeCost(1, 70));

        int target = PlayerFunctions.GetLevelProgressTarget(1, 70);
        Assert.True(PlayerFunctions.IsUpgradeAvailable(1, 70, target, "N"));
        Assert.False(PlayerFunctions.IsUpgradeAvailable(1, 70, target - 1, "N"));
        Assert.False(PlayerFunctions.IsUpgradeAvailable(10, 70, 100000, "N"));
        // The bar of a player at his last level still has a target to show.
        Assert.True(PlayerFunctions.GetLevelProgressTarget(10, 70) > 0);
    }
}
