// Stand-in for the game's server: the menu's own requests (another club's profile, the club's
// fixtures, the news and player-changes dates, the daily login reward, the settings' name change
// and redeem code, the data packs, the chosen kits, the FAQ and the customer's support ticket).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static class MenuActions
{
    const int DailyLoginCredits = 20;

    static readonly JObject Faq = JObject.Parse(@"{
        'catTitle': ['Playing', 'Your club'],
        'catCnt': [2, 1],
        'title': ['How do I win trophies?', 'What are packs?', 'How do I change my club name?'],
        'answer': ['Win matches in your arena.', 'Packs hold player cards, cash and credits.', 'Open the settings and choose Change Name.']
    }");

    [PostAction("getprofile")]
    static JToken GetProfile(Call call)
    {
        Account club = call.Server.Accounts.FirstOrDefault(a => a.CustomerID == call.Int("customerid"));
        if (club == null)
        {
            return new JObject { ["success"] = 0 };
        }
        return new JObject
        {
            ["success"] = 1,
            ["viewedProfileClubData"] = club.Club,
            ["viewedProfileplayerData"] = club.Players,
            ["viewedProfileTacticsData"] = club.Game["tacticsData"],
            ["viewedManagerLevelUnlocksData"] = club.Game["managerLevelUnlocksData"],
        };
    }

    [PostAction("fixtureList")]
    static JToken FixtureList(Call call)
    {
        return new JObject { ["fixtureData"] = call.Game["fixtureData"] ?? new JArray() };
    }

    [PostAction("setInfoDate")]
    static JToken SetInfoDate(Call call)
    {
        call.Club["infoViewedDate"] = call.Int("infoViewedDate");
        return new JObject { ["success"] = 1 };
    }

    [PostAction("setViewedNewPlayerDate")]
    static JToken SetViewedNewPlayerDate(Call call)
    {
        call.Club["date"] = Account.Now;
        return new JObject { ["success"] = 1 };
    }

    /// <summary>Today's login reward, once.</summary>
    [PostAction("claimdailylogin")]
    static JToken ClaimDailyLogin(Call call)
    {
        if ((int?)call.Game["claimedDailyLoginToday"] == 1)
        {
            return new JObject { ["success"] = 0 };
        }
        call.Game["claimedDailyLoginToday"] = 1;
        call.Account.Credits += DailyLoginCredits;
        return new JObject { ["success"] = 1, ["clubData"] = call.Club };
    }

    [PostAction("changename")]
    static JToken ChangeName(Call call)
    {
        string name = (call["clubname"] ?? "").Trim();
        if (name.Length == 0)
        {
            return new JObject { ["success"] = 0 };
        }
        call.Club["clubName"] = name;
        call.Club["changeNameCounter"] = ((int?)call.Club["changeNameCounter"] ?? 0) + 1;
        return new JObject { ["success"] = 1, ["clubData"] = call.Club };
    }

    /// <summary>A code of the data's redeemCodes gives its credits, once an account.</summary>
    [PostAction("redeemcode")]
    static JToken RedeemCode(Call call)
    {
        string code = (call["code"] ?? "").Trim();
        JToken credits = call.Server.Data["rules"]["redeemCodes"][code];
        JArray redeemed = (JArray)(call.Game["redeemedCodes"] ?? (call.Game["redeemedCodes"] = new JArray()));
        if (credits == null || redeemed.Any(c => (string)c == code))
        {
            return new JObject { ["success"] = 0 };
        }
        redeemed.Add(code);
        call.Account.Credits += (int)credits;
        return new JObject { ["success"] = 1, ["clubData"] = call.Club };
    }

    // The data packs a club may choose: the new club's own, then the data's others.
    static IEnumerable<JToken> DataPacks(Call call)
    {
        return new[] { call.Server.Data["newClub"] }.Concat(call.Server.Data["dataPacks"]);
    }

    [PostAction("getdatapacks")]
    static JToken GetDataPacks(Call call)
    {
        return new JObject { ["dataPacks"] = new JArray(DataPacks(call).Select(p => new JObject { ["dataPackID"] = p["dataPackID"], ["dataPackName"] = p["dataPackName"] })) };
    }

    /// <summary>The club's pack becomes the one chosen; the reply is the club's pack fields, as its initial data holds them.</summary>
    [PostAction("setdatapack")]
    static JToken SetDataPack(Call call)
    {
        JToken pack = DataPacks(call).FirstOrDefault(p => (int)p["dataPackID"] == call.Int("datapackid"));
        if (pack == null)
        {
            return new JObject { ["success"] = 0 };
        }
        foreach (string field in new[] { "dataPackID", "dataPackName", "dataPackRating", "dataPackData" })
        {
            call.Game[field] = pack[field].DeepClone();
        }
        call.Game["dataPackVote"] = 0;
        call.Game["dataPackChanged"] = 1;
        JObject reply = new JObject { ["success"] = 1 };
        foreach (string field in new[] { "dataPackID", "dataPackName", "dataPackVote", "dataPackRating", "dataPackChanged", "numPackEditSlots", "dataPackData" })
        {
            reply[field] = call.Game[field];
        }
        return reply;
    }

    [PostAction("selectKits")]
    static JToken SelectKits(Call call)
    {
        call.Game["selectedClubKits"] = new JArray((call["kits"] ?? "").Split(',').Where(k => k.Length > 0).Select(int.Parse));
        return new JObject { ["success"] = 1 };
    }

    [PostAction("getfaq")]
    static JToken GetFaq(Call call)
    {
        return new JObject { ["faqData"] = Faq };
    }

    /// <summary>
    /// The customer's support ticket, opened on the first request; the support's messages in it
    /// are read now.
    /// </summary>
    [PostAction("requestsupport")]
    static JToken RequestSupport(Call call)
    {
        call.Game["numSupportMsgs"] = 0;
        return new JObject { ["ticketData"] = Ticket(call) };
    }

    [PostAction("sendsupportmessage")]
    static JToken SendSupportMessage(Call call)
    {
        JObject ticket = Ticket(call);
        string message = (call["message"] ?? "").Trim();
        if (message.Length > 0)
        {
            ((JArray)ticket["messages"]).Add(new JObject { ["isCust"] = true, ["message"] = message, ["timestamp"] = Account.Now });
            ticket["lastMessageTime"] = Account.Now;
        }
        return new JObject { ["ticketData"] = ticket };
    }

    static JObject Ticket(Call call)
    {
        return (JObject)(call.Game["ticketData"] ?? (call.Game["ticketData"] = new JObject
        {
            ["debug"] = 0,
            ["ticketID"] = call.Account.CustomerID,
            ["lastMessageTime"] = 0,
            ["status"] = 0,
            ["messages"] = new JArray(),
        }));
    }
}
