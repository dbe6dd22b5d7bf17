// Stand-in for the game's server: the shop (cash and credit bundles, the special offer, kits,
// the transfer list, the data pack's edit slots) and the rewarded video.
using System.Linq;
using Newtonsoft.Json.Linq;

public static class ShopActions
{
    static JToken Rules(Call call, string name)
    {
        return call.Server.Data["rules"][name];
    }

    [PostAction("shopoffer")]
    static JToken ShopOffer(Call call)
    {
        call.Game["offerTime"] = Account.Now;
        return new JObject { ["success"] = 1, ["offerTime"] = call.Game["offerTime"] };
    }

    /// <summary>
    /// Buys cash bundle pl (1-3) with credits.
    /// </summary>
    [PostAction("buycash")]
    static JToken BuyCash(Call call)
    {
        int level = call.Int("pl");
        JToken bundle = Rules(call, "cashBundles").ElementAtOrDefault(level - 1);
        if (bundle == null || call.Account.Credits < (int)bundle["credits"])
        {
            return new JObject { ["success"] = 0 };
        }
        call.Account.Credits -= (int)bundle["credits"];
        call.Account.Cash += (int)bundle["cash"];
        return new JObject { ["success"] = level, ["clubData"] = call.Club };
    }

    /// <summary>
    /// A store purchase: a credit bundle (the sizes the shop shows) or a special offer (a pack
    /// with cash and credits). The store's receipt can't be checked here, so it is verified only
    /// when a test says so.
    /// </summary>
    [PostAction("buycredits")]
    static JToken BuyCredits(Call call)
    {
        string product = call["productid"] ?? "";
        JObject reply = new JObject { ["verified"] = false };
        foreach (string field in new[] { "productid", "localprice", "currencycode", "receipt" })
        {
            reply[field] = call[field];
        }
        int bundle = Rules(call, "creditProducts").Select(p => (string)p).ToList().IndexOf(product);
        JToken offer = Rules(call, "specialOffers")[product];
        if (!call.Server.PurchasesVerified || bundle < 0 && offer == null)
        {
            return reply;
        }
        reply["verified"] = true;
        reply["success"] = 1;
        if (offer != null)
        {
            int level = (int)offer["pack"];
            JObject pack = PackActions.Open(call, level);
            int cash = (int)Rules(call, "cashBundles")[(int)offer["cashLevel"] - 1]["cash"];
            int credits = (int)call.Game["shopCreditAmounts"][(int)offer["coinLevel"] - 1];
            call.Account.Cash += cash;
            call.Account.Credits += credits;
            pack["CashBonus"] = (int)pack["CashBonus"] + cash;
            pack["CreditBonus"] = credits;
            call.Game["packData"] = pack;
            call.Game["offerTime"] = Account.Now;
            reply["success"] = level;
        }
        else
        {
            call.Account.Credits += (int)call.Game["shopCreditAmounts"][bundle];
            call.Game["packData"] = new JObject { ["addedPlayers"] = new JArray(), ["levelProgressPlayers"] = new JArray() };
        }
        foreach (string field in new[] { "clubData", "packData", "playerData", "playerDataIDs", "offerTime" })
        {
            reply[field] = call.Game[field];
        }
        return reply;
    }

    /// <summary>
    /// The reward for watching a video: cash by arena, or in a match the extra trophies the
    /// match screen offered (matchreward).
    /// </summary>
    [PostAction("rewardvideo")]
    static JToken RewardVideo(Call call)
    {
        float.TryParse(call["matchreward"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float trophies);
        if (trophies != 0)
        {
            call.Club["gamePoints"] = (int)call.Club["gamePoints"] + (int)trophies;
        }
        else
        {
            call.Account.Cash += (int)Rules(call, "rewardVideoCash")[call.Account.Arena];
        }
        return new JObject { ["success"] = 1, ["clubData"] = call.Club };
    }

    [PostAction("buyDataPackSlot")]
    static JToken BuyDataPackSlot(Call call)
    {
        int price = (int)Rules(call, "dataPackSlotCredits");
        if (call.Account.Credits < price)
        {
            return new JObject { ["numPackEditSlots"] = 0 };
        }
        call.Account.Credits -= price;
        call.Game["numPackEditSlots"] = (int)call.Game["numPackEditSlots"] + 1;
        // The reply holds no credits: the client hears of them over the socket.
        call.Server.Push(call.Account.CustomerID, "creditsUpdate", call.Account.Credits.ToString());
        return new JObject { ["numPackEditSlots"] = call.Game["numPackEditSlots"] };
    }

    [PostAction("buyKit")]
    static JToken BuyKit(Call call)
    {
        int kitID = call.Int("kitid");
        JToken kit = call.Game["kitData"].FirstOrDefault(k => (int)k["KitID"] == kitID && (int)k["IsAvailableInShop"] == 1);
        JArray owned = (JArray)call.Game["clubKits"];
        if (kit == null || owned.Any(k => (int)k == kitID) || call.Account.Credits < (int)kit["CoinAmount"])
        {
            return new JObject { ["success"] = 0 };
        }
        call.Account.Credits -= (int)kit["CoinAmount"];
        owned.Add(kitID);
        return new JObject { ["success"] = 1, ["clubKits"] = owned, ["kitId"] = kitID, ["credits"] = call.Account.Credits };
    }

    [PostAction("getCredits")]
    static JToken GetCredits(Call call)
    {
        return new JObject { ["credits"] = call.Account.Credits };
    }

    /// <summary>
    /// The shop's transfer list: the same players until their time is up, then new ones.
    /// </summary>
    [PostAction("getTransferList")]
    static JToken GetTransferList(Call call)
    {
        return new JObject { ["PlayerData"] = TransferList(call) };
    }

    public static JArray TransferList(Call call)
    {
        JArray list = (JArray)call.Game["transferData"];
        if (list.Count > 0 && (int)list[0]["TransferTime"] > Account.Now)
        {
            return list;
        }
        int ends = Account.Now + (int)Rules(call, "transferListSeconds");
        JArray players = new JArray(call.Game["allPlayerData"].OrderBy(p => call.Server.Random(0, 1000)).Take(3)
            .Select(p => { JObject card = (JObject)p.DeepClone(); card["TransferTime"] = ends; return card; }));
        call.Game["transferData"] = players;
        return players;
    }
}
