// Stand-in for the game's server: the squad (line-up, new cards, releasing a player) and the
// return from a match.
using System.Linq;
using Newtonsoft.Json.Linq;

public static class SquadActions
{
    [PostAction("saveLineup")]
    static JToken SaveLineup(Call call)
    {
        JObject tactics = JObject.Parse(call["tacticsdata"]);
        if (tactics["lineup"].Any(id => call.Account.Player((int)id) == null))
        {
            return new JObject { ["success"] = 0 };
        }
        call.Game["tacticsData"] = tactics;
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// The customer has seen the new card pid.
    /// </summary>
    [PostAction("setNewPlayer")]
    static JToken SetNewPlayer(Call call)
    {
        JObject player = call.Account.Player(call.Int("pid"));
        if (player != null)
        {
            player["newPlayer"] = 0;
        }
        return new JObject { ["success"] = player != null ? 1 : 0 };
    }

    /// <summary>
    /// Releases player pid for his value in cash; a bench player takes his place in the
    /// line-up. The reply is the whole game data, with success the released player's id.
    /// </summary>
    [PostAction("sellplayer")]
    static JToken SellPlayer(Call call)
    {
        int id = call.Int("pid");
        JObject player = call.Account.Player(id);
        JArray lineup = (JArray)call.Game["tacticsData"]["lineup"];
        int bench = call.Account.Players.Select(p => (int)p["playerDataID"]).FirstOrDefault(p => !lineup.Any(l => (int)l == p));
        if (player == null || bench == 0)
        {
            call.Game["success"] = 0;
            return call.Game;
        }
        foreach (JValue slot in lineup.Where(l => (int)l == id))
        {
            slot.Value = bench;
        }
        call.Account.Cash += (int)player["coinValue"];
        call.Account.RemovePlayer(id);
        call.Game["success"] = id;
        return call.Game;
    }

    [PostAction("matchEndData")]
    static JToken MatchEndData(Call call)
    {
        return new JObject(new[] { "clubData", "clanData", "challengeData", "donationMessageData", "activeDirectFriendlyRequest" }
            .Select(f => new JProperty(f, call.Game[f])));
    }
}
