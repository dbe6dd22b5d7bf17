// Stand-in for the game's server: achievements and the arenas' challenges.
using System.Linq;
using Newtonsoft.Json.Linq;

public static class AchievementActions
{
    [PostAction("achievementmade")]
    static JToken AchievementMade(Call call)
    {
        int type = call.Int("achievementtype");
        JArray made = (JArray)call.Game["achievementsData"];
        if (!made.Any(a => (int)a["achievementType"] == type))
        {
            made.Add(new JObject { ["achievementType"] = type, ["achieved"] = 1, ["claimed"] = 0 });
        }
        return new JObject { ["AchievementType"] = type, ["achievementsData"] = made };
    }

    /// <summary>
    /// Claims a made achievement's rewards (the catalogue's, as the client sends them).
    /// </summary>
    [PostAction("achievementclaimed")]
    static JToken AchievementClaimed(Call call)
    {
        int type = call.Int("achievementtype");
        JArray made = (JArray)call.Game["achievementsData"];
        JToken achievement = made.FirstOrDefault(a => (int)a["achievementType"] == type && (int)a["claimed"] == 0);
        if (achievement != null)
        {
            achievement["claimed"] = 1;
            call.Account.Credits += call.Int("credits");
            call.Club["managerPoints"] = (int)call.Club["managerPoints"] + call.Int("managerpoints");
        }
        return new JObject { ["AchievementType"] = type, ["achievementsData"] = made };
    }

    /// <summary>
    /// Claims challenge challengeID (6 an arena) once its progress reaches its row's target;
    /// the rewards grow with the arena. success is the challenge, or -1.
    /// </summary>
    [PostAction("challengeclaimed")]
    static JToken ChallengeClaimed(Call call)
    {
        int id = call.Int("challengeID");
        JToken challenge = call.Game["challengeData"].ElementAtOrDefault(id);
        JToken rewards = call.Server.Data["rules"]["challengeRewards"];
        int row = id % 6;
        int arena = id / 6 + 1;
        if (challenge == null || (int)challenge["completed"] == 1 || (int)challenge["progress"] < (int)rewards["progress"][row] || arena > call.Account.Arena)
        {
            return new JObject { ["success"] = -1 };
        }
        challenge["completed"] = 1;
        call.Account.Credits += (int)rewards["credits"][row] * arena;
        call.Club["managerPoints"] = (int)call.Club["managerPoints"] + (int)rewards["managerPoints"][row] * arena;
        return new JObject { ["success"] = id, ["challengeData"] = call.Game["challengeData"], ["clubData"] = call.Club };
    }
}
