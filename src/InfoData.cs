using System;

/// <summary>
/// A news item of the activity modal (BoxType 1-2 video, 3 update, 4 text). InfoDate is Unix
/// seconds.
/// </summary>
[Serializable]
public class InfoData
{
    public int BoxType;
    public int InfoDate;
    public string Category;
    public string InfoTitle;
    public string InfoMessage;
    public string ImageURL;
    public string VideoImageURL;
    public string LinkURL;
}

/// <summary>
/// A played match, in the fixture list and the TV replay list. FixtureTime is Unix seconds;
/// the player ids are comma separated.
/// </summary>
[Serializable]
public class FixtureData
{
    public long ParsedFixtureID;
    public string RoomID;
    public int FixtureTime;
    public int ArenaLevel;
    public int HomeClubID;
    public int HomeScore;
    public int AwayScore;
    public string HomeManagerName;
    public string AwayManagerName;
    public string HomeClanName;
    public string AwayClanName;
    public int HomeGamePoints;
    public int AwayGamePoints;
    public int HomeBadgeID;
    public int AwayBadgeID;
    public int HomeFormationID;
    public int AwayFormationID;
    public int HomeKitID;
    public int AwayKitID;
    public string HomePlayerDataIDs;
    public string AwayPlayerDataIDs;
}

/// <summary>
/// The customer's state of one achievement (achievementType is an Achievement.type; achieved
/// and claimed are 0 or 1).
/// </summary>
[Serializable]
public class ServerAchievement
{
    public int achievementType;
    public int achieved;
    public int claimed;
}

/// <summary>
/// The customer's state of one challenge, 6 per arena; form holds one character per match
/// played in it.
/// </summary>
[Serializable]
public class ChallengeData
{
    public int completed;
    public int progress;
    public string form;
}

/// <summary>
/// A tournament type and its squad rules (0 or "" for any; a negative maximum for no limit).
/// </summary>
[Serializable]
public class TournamentTypeData
{
    public int ArenaLevel;
    public int ruleArenaLevel;
    public string ruleCountry;
    public int ruleCardType;
    public int rulePosition;
    public int ruleMaxLegend;
    public int ruleMaxElite;
    public int ruleMaxSuperb;
    public int ruleMaxStandard;
}
