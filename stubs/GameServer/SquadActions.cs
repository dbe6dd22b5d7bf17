// Stand-in for the game's server: the squad (line-up, new cards, releasing a player) and the
// return from a match.
using System.Linq;
using BRITEVEX.Player.PlayerFunctions;
using BRITEVEX.Player.PlayerVariables;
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
    /// Releases player pid for his value in cash; a player in the line-up stays (the client
    /// redraws the line-up with the cards it has). The reply is the whole game data, with
    /// success the released player's id.
    /// </summary>
    [PostAction("sellplayer")]
    static JToken SellPlayer(Call call)
    {
        int id = call.Int("pid");
        JObject player = call.Account.Player(id);
        if (player == null || call.Game["tacticsData"]["lineup"].Any(l => (int)l == id))
        {
            call.Game["success"] = 0;
            return call.Game;
        }
        call.Account.Cash += (int)player["coinValue"];
        call.Account.RemovePlayer(id);
        call.Game["success"] = id;
        return call.Game;
    }

    /// <summary>
    /// Raises player pid a level when he has the cards for it and the club the cash; the club
    /// gains the level's manager points.
    /// </summary>
    [PostAction("upgradeplayer")]
    static JToken UpgradePlayer(Call call)
    {
        JObject player = call.Account.Player(call.Int("pid"));
        int success = 0;
        if (player != null)
        {
            int level = (int)player["level"];
            int rating = (int)player["rating"];
            int cost = PlayerFunctions.GetLevelUpgradeCost(level, rating);
            if (PlayerFunctions.IsUpgradeAvailable(level, rating, (int)player["levelProgress"], (string)player["retired"]) && call.Account.Cash >= cost)
            {
                call.Account.Cash -= cost;
                player["levelProgress"] = (int)player["levelProgress"] - PlayerFunctions.GetLevelProgressTarget(level, rating);
                player["level"] = level + 1;
                player["levelRating"] = (int)player["levelRating"] + 1;
                call.Club["managerPoints"] = (int)call.Club["managerPoints"] + PlayerFunctions.GetLevelUpgradeXPGained(level, rating);
                success = 1;
            }
        }
        return new JObject { ["success"] = success, ["clubData"] = call.Club, ["playerData"] = call.Game["playerData"], ["playerDataIDs"] = call.Game["playerDataIDs"] };
    }

    /// <summary>
    /// Buys cards of player pid for cash: 25 for his value, or (multiBuy) 250 for nine times it,
    /// ten times both for a Good card. A player the club hasn't got joins the squad. success is
    /// the player's id and extraInfo the cards added.
    /// </summary>
    [PostAction("buyplayer")]
    static JToken BuyPlayer(Call call)
    {
        int id = call.Int("pid");
        JObject offered = (JObject)call.Game["allPlayerData"].FirstOrDefault(p => (int)p["playerDataID"] == id);
        if (offered == null)
        {
            return new JObject { ["success"] = 0 };
        }
        bool multi = call["multiBuy"] == "True";
        int cards = multi ? 250 : 25;
        int price = multi ? (int)offered["coinValue"] * 9 : (int)offered["coinValue"];
        if (multi && PlayerFunctions.GetPlayerCardType((int)offered["rating"], "N") == (int)CardType.Bronze)
        {
            cards *= 10;
            price *= 10;
        }
        if (call.Account.Cash < price)
        {
            return new JObject { ["success"] = 0 };
        }
        call.Account.Cash -= price;
        JArray added = new JArray();
        if (call.Account.Player(id) == null)
        {
            PackActions.AddPlayer(call, offered);
            added.Add(id);
        }
        JObject player = call.Account.Player(id);
        player["levelProgress"] = (int)player["levelProgress"] + cards;
        call.Game["packData"] = new JObject { ["addedPlayers"] = added, ["levelProgressPlayers"] = new JArray(), ["levelProgressPlayersCount"] = new JArray() };
        call.Game["extraInfo"] = cards;
        JObject reply = PackActions.PackReply(call, id);
        reply["extraInfo"] = cards;
        return reply;
    }

    [PostAction("matchEndData")]
    static JToken MatchEndData(Call call)
    {
        return new JObject(new[] { "clubData", "clanData", "challengeData", "donationMessageData", "activeDirectFriendlyRequest" }
            .Select(f => new JProperty(f, call.Game[f])));
    }
}
