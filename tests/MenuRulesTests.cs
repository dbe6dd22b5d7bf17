using UnityEngine;
using Xunit;

// The rules the main menu rests on: the arena of a trophy count and the manager level points the
// top bar's badge counts.
public class MenuRulesTests
{
    static GameManager Club(int tutorialWins, int level, params int[] unlocks)
    {
        GameHost.Reset(0.02f);
        GameManager gm = Engine.Place<GameManager>("GameManager");
        gm.gameData = new GameData();
        gm.gameData.clubData.tutorialWins = tutorialWins;
        gm.gameData.clubData.level = level;
        gm.gameData.managerLevelUnlocksData = unlocks;
        return gm;
    }

    [Fact]
    public void ArenaLevelsFollowTheTrophiesAndTheTrainingArenaLastsTheTutorial()
    {
        Club(1, 1);
        Assert.Equal(0, Util.GetArenaLevel(399));
        Assert.Equal(2, Util.GetArenaLevel(400));
        Assert.Equal(3, Util.GetArenaLevel(1099));
        Assert.Equal(9, Util.GetArenaLevel(4000));
        Club(2, 1);
        Assert.Equal(1, Util.GetArenaLevel(399));
    }

    [Fact]
    public void ManagerLevelPointsAreTwoALevelLessThoseSpent()
    {
        Assert.Equal(1, Club(2, 1).GetAvailableManagerLevelPoints());
        Assert.Equal(2, Club(2, 4, 3, 0, 2).GetAvailableManagerLevelPoints());
    }
}
