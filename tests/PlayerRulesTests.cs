using System;
using System.Linq;
using BRITEVEX.Player.PlayerFunctions;
using BRITEVEX.Player.PlayerVariables;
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

    // Skill generation as the player window and the upgrade scene use it: the skills come in the
    // groups of the player's position, and his next level's rating lowers none of them.
    [Fact]
    public void SkillsComeInThePositionsGroupsAndTheNextLevelLowersNone()
    {
        PlayerData keeper = new PlayerData { positionID = 1, rating = 67, levelRating = 62 };
        Assert.Equal(Enum.GetValues(typeof(GroupedGKAttributes)).Length, PlayerAttributes.Instance().getGroupedPlayerAttributes(keeper).Length);

        PlayerData forward = new PlayerData { positionID = 16384, positionDescription = 41, rating = 72, levelRating = 64 };
        int[] skills = PlayerAttributes.Instance().getGroupedPlayerAttributes(forward);
        Assert.Equal(Enum.GetValues(typeof(GroupedOutfieldAttributes)).Length, skills.Length);
        PlayerData nextLevel = (PlayerData)forward.Clone();
        nextLevel.levelRating++;
        int[] nextSkills = PlayerAttributes.Instance().getGroupedPlayerAttributes(forward, nextLevel);
        Assert.All(Enumerable.Range(0, skills.Length), i => Assert.True(nextSkills[i] >= skills[i]));
        Assert.True(nextSkills.Sum() > skills.Sum());
    }
}
