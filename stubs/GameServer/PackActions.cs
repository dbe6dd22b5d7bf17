// Stand-in for the game's server: packs (the four slots, the free pack, the goal pack and the
// shop's packs) and what they give, from the configuration's pack rows.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static class PackActions
{
    const int FreePackWait = 14400;
    const int GoalsForGoalPack = 20;

    /// <summary>
    /// Starts unlocking the pack in slot ps.
    /// </summary>
    [PostAction("packstart")]
    static JToken PackStart(Call call)
    {
        int slot = call.Int("ps");
        if ((int)call.Club["slot" + slot + "PackLevel"] > 0 && (int)call.Club["slot" + slot + "PackDate"] <= 0)
        {
            call.Club["slot" + slot + "PackDate"] = Account.Now;
        }
        string[] fields = { "playerRequestTime", "freePackDate", "goalPackLevel", "goalPackDate" };
        JObject reply = new JObject(fields.Select(f => new JProperty(f, call.Club[f])));
        for (int i = 1; i <= 4; i++)
        {
            foreach (string part in new[] { "Date", "Level", "Arena" })
            {
                reply["slot" + i + "Pack" + part] = call.Club["slot" + i + "Pack" + part];
            }
        }
        return reply;
    }

    /// <summary>
    /// Opens a pack of level pl: the slot ps's pack once unlocked (or early for ca credits), the
    /// free or goal pack when due, or a shop pack for its price in credits.
    /// </summary>
    [PostAction("buypack")]
    static JToken BuyPack(Call call)
    {
        int level = call.Int("pl");
        int slot = call.Int("ps");
        int credits = call.Int("ca");
        JObject club = call.Club;
        int now = Account.Now;
        if (slot > 0)
        {
            int date = (int)club["slot" + slot + "PackDate"];
            bool unlocked = date > 0 && now >= date + OpenTime(level);
            if ((int)club["slot" + slot + "PackLevel"] != level || !unlocked && (credits <= 0 || call.Account.Credits < credits))
            {
                return Failed();
            }
            call.Account.Credits -= unlocked ? 0 : credits;
            foreach (string part in new[] { "Date", "Level", "Arena" })
            {
                club["slot" + slot + "Pack" + part] = 0;
            }
        }
        else if (level == 1)
        {
            int date = (int)club["freePackDate"];
            if (now <= date + FreePackWait)
            {
                return Failed();
            }
            club["freePackDate"] = now > date + 2 * FreePackWait ? now - FreePackWait : now;
        }
        else if (level == 2)
        {
            if ((int)club["goalPackLevel"] < GoalsForGoalPack)
            {
                return Failed();
            }
            club["goalPackLevel"] = 0;
            club["goalPackDate"] = now;
        }
        else
        {
            int price = credits > 0 ? credits : (int)Row(call, level)["buyPackAmount"][System.Math.Max(call.Account.Arena, 1) - 1];
            if (call.Account.Credits < price)
            {
                return Failed();
            }
            call.Account.Credits -= price;
        }
        call.Game["packData"] = Open(call, level);
        return PackReply(call, level);
    }

    /// <summary>
    /// The reply the client reads after a pack is opened (success is the pack's level).
    /// </summary>
    public static JObject PackReply(Call call, int success)
    {
        JObject reply = new JObject { ["success"] = success };
        foreach (string field in new[] { "packData", "playerData", "playerDataIDs", "clubData", "clanData" })
        {
            reply[field] = call.Game[field];
        }
        return reply;
    }

    static JObject Failed()
    {
        return new JObject { ["success"] = 0 };
    }

    /// <summary>
    /// How long a slot's pack takes to unlock (the client's Util.GetPackOpenNowTime).
    /// </summary>
    static int OpenTime(int level)
    {
        int[] seconds = { 5, 86400, 10800, 28800, 43200, 43200, 86400 };
        return level >= 1 && level <= seconds.Length ? seconds[level - 1] : 86400;
    }

    static JObject Row(Call call, int level)
    {
        return (JObject)call.Server.Config["configPackData"][level - 1];
    }

    /// <summary>
    /// Gives the club a pack of the level: its cards (a new player, by the row's chance, and XP
    /// for squad players) and its cash, from the configuration row at the club's arena.
    /// </summary>
    public static JObject Open(Call call, int level)
    {
        JObject row = Row(call, level);
        int arena = System.Math.Max(call.Account.Arena, 1) - 1;
        int cash = call.Server.Random((int)row["packCashRewardsLower"][arena], (int)row["packCashRewardsHigher"][arena]);
        List<int> added = new List<int>();
        Dictionary<int, int> xp = new Dictionary<int, int>();
        for (int card = 0; card < (int)row["packCardRewardsTotal"][arena]; card++)
        {
            JObject newPlayer = null;
            if (card == 0 && call.Server.Random(1, 100) <= (int)row["chanceNewPlayer"][0])
            {
                List<JObject> unowned = NewPlayers(call, arena + 1);
                newPlayer = unowned.Count > 0 ? unowned[call.Server.Random(0, unowned.Count - 1)] : null;
            }
            if (newPlayer != null)
            {
                AddPlayer(call, newPlayer);
                added.Add((int)newPlayer["playerDataID"]);
            }
            else
            {
                JObject player = (JObject)call.Account.Players[call.Server.Random(0, call.Account.Players.Count - 1)];
                int gain = (int)call.Server.Data["rules"]["packCardXP"][level - 1];
                player["levelProgress"] = (int)player["levelProgress"] + gain;
                int id = (int)player["playerDataID"];
                xp[id] = xp.TryGetValue(id, out int sum) ? sum + gain : gain;
            }
        }
        call.Account.Cash += cash;
        return new JObject
        {
            ["rewardCount"] = added.Count + xp.Count + (cash > 0 ? 1 : 0),
            ["addedPlayers"] = new JArray(added),
            ["levelProgressPlayers"] = new JArray(xp.Keys),
            ["levelProgressPlayersCount"] = new JArray(xp.Values),
            ["CashBonus"] = cash,
            ["CreditBonus"] = 0,
        };
    }

    /// <summary>
    /// The data pack's players the club doesn't have, of its arena or below.
    /// </summary>
    public static List<JObject> NewPlayers(Call call, int arena)
    {
        return call.Game["allPlayerData"].Cast<JObject>()
            .Where(p => (int)p["arenaLevel"] <= arena && call.Account.Player((int)p["playerDataID"]) == null).ToList();
    }

    /// <summary>
    /// Adds a data pack player to the squad as a new level 1 card.
    /// </summary>
    public static void AddPlayer(Call call, JObject player)
    {
        JObject card = (JObject)player.DeepClone();
        card["level"] = 1;
        card["levelProgress"] = 0;
        card["newPlayer"] = 1;
        call.Account.AddPlayer(card);
    }
}
