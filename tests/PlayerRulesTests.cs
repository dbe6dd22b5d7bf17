using System;
using System.Linq;
using Xunit;

// The card rules that the player window and the upgrade rest on.
public class PlayerRulesTests
{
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
