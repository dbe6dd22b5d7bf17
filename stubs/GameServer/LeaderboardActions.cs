// Stand-in for the game's server: the leaderboards (players, clubs and friends, by trophies),
// a club's own leaderboard and the TV replays.
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// Builds leaderboard replies from live account and club data: players ranked by gamePoints, clubs
/// ranked by the sum of their members' gamePoints through Info, and friends as the caller plus the
/// accounts in the caller's friendsList, while the TV list returns the stored tvFixtures as they
/// are.
/// </summary>
public static class LeaderboardActions
{
    /// <summary>
    /// {"Players": [...], "Clubs": [...], "Friends": [...]}, each ranked by trophies (GamePoints;
    /// a club's are its members').
    /// </summary>
    [PostAction("leaderboarddata")]
    static JToken LeaderboardData(Call call)
    {
        var ranked = call.Server.Accounts.OrderByDescending(a => (int)a.Club["gamePoints"]).ToList();
        return new JObject
        {
            ["Players"] = new JArray(ranked.Select(Row)),
            ["Clubs"] = new JArray(call.Server.Data["clans"].Select(c => Info(call, (JObject)c)).OrderByDescending(c => (int)c["ClanPoints"])
                .Select(c => new JObject { ["ClanID"] = c["ClanID"], ["Name"] = c["ClanName"], ["BadgeID"] = c["ClanBadgeID"], ["GamePoints"] = c["ClanPoints"], ["NumMembers"] = c["NumMembers"] })),
            ["Friends"] = new JArray(ranked.Where(a => a == call.Account || call.Game["friendsList"].Any(f => (int)f["CustomerID"] == a.CustomerID)).Select(Row)),
        };
    }

    static JObject Row(Account account)
    {
        return new JObject
        {
            ["CustomerID"] = account.CustomerID,
            ["Name"] = account.Club["clubName"],
            ["ClanName"] = account.Game["clanData"]["clanName"],
            ["BadgeID"] = account.Game["clanData"]["badgeID"],
            ["Level"] = account.Club["level"],
            ["GamePoints"] = account.Club["gamePoints"],
        };
    }

    /// <summary>
    /// One club's page: its details (InfoData) and its members (LeaderboardData) by trophies.
    /// </summary>
    [PostAction("clanleaderboarddata")]
    static JToken ClanLeaderboardData(Call call)
    {
        JObject clan = (JObject)call.Server.Data["clans"].FirstOrDefault(c => (int)c["clanID"] == call.Int("clanId"));
        if (clan == null)
        {
            return new JObject { ["ClanID"] = call.Int("clanId"), ["Error"] = "no such club" };
        }
        var members = clan["members"].Select(m => new { m, a = call.Server.Customer((int)m["customerID"]) }).OrderByDescending(x => (int)x.a.Club["gamePoints"]);
        return new JObject
        {
            ["ClanID"] = clan["clanID"],
            ["InfoData"] = Info(call, clan),
            ["LeaderboardData"] = new JArray(members.Select(x => new JObject
            {
                ["CustomerID"] = x.a.CustomerID,
                ["RoleID"] = x.m["roleID"],
                ["Name"] = x.a.Club["clubName"],
                ["PlatformUsername"] = x.a.PlatformUserName,
                ["Level"] = x.a.Club["level"],
                ["GamePoints"] = x.a.Club["gamePoints"],
                ["DonatedWeekly"] = x.m["donatedWeekly"],
                ["ClanJoinDate"] = x.m["joinDate"],
                ["GoalCount"] = x.m["goalCount"],
            })),
        };
    }

    static JObject Info(Call call, JObject clan)
    {
        var members = clan["members"].Select(m => call.Server.Customer((int)m["customerID"])).ToList();
        return new JObject
        {
            ["ClanID"] = clan["clanID"],
            ["ClanName"] = clan["clanName"],
            ["ClanDescription"] = clan["description"],
            ["ClanTag"] = clan["tag"],
            ["ClanPoints"] = members.Sum(a => (int)a.Club["gamePoints"]),
            ["ClanRequiredTrophies"] = clan["requiredTrophies"],
            ["ClanType"] = clan["clanType"],
            ["ClanBadgeID"] = clan["badgeID"],
            ["ClanHomeKitID"] = clan["homeKitID"],
            ["ClanCountryCode"] = clan["countryCode"],
            ["NumMembers"] = members.Count,
            ["TotalDonationsWeekly"] = clan["members"].Sum(m => (int)m["donatedWeekly"]),
            ["GoalCountTime"] = clan["goalCountTime"],
            ["GoalCountTotal"] = clan["members"].Sum(m => (int)m["goalCount"]),
        };
    }

    /// <summary>
    /// The replays the TV shows: the fixtures played in the last days.
    /// </summary>
    [PostAction("tvfixtureList")]
    static JToken TvFixtureList(Call call)
    {
        return new JObject { ["tvFixtureData"] = call.Server.Data["tvFixtures"] };
    }
}
