using System;

/// <summary>
/// The state of the current or last match, kept by the match side and read by the menu
/// (end-of-match screen, rewards, rejoining).
/// </summary>
[Serializable]
public class MPData
{
    public bool isRejoining;
    public bool isTraining;
    public bool isInteractiveTutorial;
    public bool isFriendly;
    public bool isReplay;
    public bool isSpectating;
    public bool isChallenge;
    public bool isTournament;
    public int challengeID;
    // 0 failed, 1 no progress, 2 progress, 3 complete.
    public int challengeResult;
    public int replayArenaLevel;
    public int friendlyArenaLevel;

    public MPClubData homeClubData = new MPClubData();
    public MPClubData awayClubData = new MPClubData();
    public bool userIsHome;
    public int finalHomeScore;
    public int finalAwayScore;
    public MatchResult result;
    public MatchStats matchStats = new MatchStats();

    public int gamePointsWon;
    public int cashWon;
    public int creditsWon;
    public int packLevelWon;
    // The pack slot the won pack went to, 0 for none.
    public int packSlot;

    public MPClubData GetHomeClubData()
    {
        return homeClubData;
    }

    public MPClubData GetAwayClubData()
    {
        return awayClubData;
    }

    public MPClubData GetUserClubData()
    {
        return userIsHome ? homeClubData : awayClubData;
    }
}

/// <summary>
/// One side of a match.
/// </summary>
[Serializable]
public class MPClubData
{
    public string clubName;
    public int kitID;
    public int gamePoints;
    public int score;
    // The squad the side plays with: its cards and its line-up.
    public PlayerData[] playerData = new PlayerData[0];
    public TacticsData tacticsData = new TacticsData();
}

[Serializable]
public class MatchStats
{
    public float homePossession;
    public float awayPossession;
    public int homeShots;
    public int awayShots;
    public int homeShotsOnTarget;
    public int awayShotsOnTarget;
    public int homeWonTackle;
    public int awayWonTackle;
}

public enum MatchResult
{
    Win,
    Draw,
    Loss
}

public enum GameType
{
    Ladder
}
