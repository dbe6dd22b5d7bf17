// Stand-in for the game's server: clubs (their members, roles and messages, requests for XP and
// donations, shared replays) and friends (requests, accepting, removing). A club lives in the
// data file's "clans"; each member's clanData is the club as the client reads it, written again
// on every change. Every change of a club is pushed to its members on the socket, the customer
// who made it included (StateCustomer).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

/// <summary>
/// Handles club and friend requests by editing JSON in the server's data, where clubs live in the
/// shared "clans" array. After membership, role and settings changes, Refresh rebuilds every
/// member's clanData and club fields from that array, so those copies are outputs and are never
/// edited on their own. New club messages come from AddMessage, whose ID is one more than the
/// highest across all clubs; Push then sends them to every current member and records the ID in
/// their SentActivities, which getclandata and refreshClanMessage clear. Leaving and kicking push
/// before removing the member, so that member still hears of it. Refusals return success 0 with an
/// error key.
/// </summary>
public static class ClanActions
{
    // ClanMessageData.messageType, as the client's Clan reads it.
    const int MessageText = 0, MessageJoin = 1, MessageLeave = 2, MessagePromote = 3, MessageDemote = 4,
        MessageKick = 5, MessageFriendly = 6, MessageRequest = 7, MessageFixture = 8;
    const int MaxMembers = 50;
    // A request for XP may be made again 7 hours after the last one.
    const int RequestWait = 25200;
    const int Manager = 2;

    [PostAction("getclandata")]
    static JToken GetClanData(Call call)
    {
        call.Account.SentActivities.Clear();
        JObject clan = ClanOf(call.Server, call.Account);
        if (clan != null)
        {
            Refresh(call.Server, clan);
        }
        return Reply(call);
    }

    /// <summary>
    /// A socket command: the client fetches the club again, having missed a message that the
    /// heartbeat's reply listed. No reply.
    /// </summary>
    [PostAction("refreshClanMessage")]
    static JToken RefreshClanMessage(Call call)
    {
        call.Account.SentActivities.Clear();
        return null;
    }

    /// <summary>
    /// The clubs whose name holds clanName, in country countryCode (0 any) asking at least
    /// requiredTrophies, by their members' trophies.
    /// </summary>
    [PostAction("searchclans")]
    static JToken SearchClans(Call call)
    {
        string name = (call["clanName"] ?? "").Trim();
        var found = Clans(call.Server).Where(c => ((string)c["clanName"]).IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0
            && (call.Int("countryCode") == 0 || (int)c["countryCode"] == call.Int("countryCode"))
            && (int)c["requiredTrophies"] >= call.Int("requiredTrophies"));
        return new JObject
        {
            ["Clans"] = new JArray(found.Select(c => new JObject
            {
                ["ClanID"] = c["clanID"],
                ["ClanName"] = c["clanName"],
                ["ClanBadgeID"] = c["badgeID"],
                ["NumMembers"] = c["members"].Count(),
                ["ClanPoints"] = Points(call.Server, c),
            }).OrderByDescending(c => (int)c["ClanPoints"])),
        };
    }

    [PostAction("createclan")]
    static JToken CreateClan(Call call)
    {
        string name = (call["clanName"] ?? "").Trim();
        string refusal = CanEnter(call);
        if (refusal == null && name == "")
        {
            refusal = "club-name-required";
        }
        if (refusal == null && Clans(call.Server).Any(c => string.Equals((string)c["clanName"], name, StringComparison.OrdinalIgnoreCase)))
        {
            refusal = "club-name-taken";
        }
        if (refusal != null)
        {
            return Refuse(refusal);
        }
        JObject clan = new JObject
        {
            ["clanID"] = Clans(call.Server).Select(c => (int)c["clanID"]).DefaultIfEmpty(0).Max() + 1,
            ["clanName"] = name,
            ["tag"] = new string(name.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => char.ToUpperInvariant(w[0])).ToArray()),
            ["description"] = call["description"] ?? "",
            ["badgeID"] = call.Int("badgeID"),
            ["homeKitID"] = call.Int("homeKitID"),
            ["clanType"] = call.Int("clanType"),
            ["countryCode"] = call.Int("countryCode"),
            ["requiredTrophies"] = call.Int("requiredTrophies"),
            ["goalCountTime"] = Date(Account.Now),
            ["members"] = new JArray(),
            ["messages"] = new JArray(),
        };
        Clans(call.Server).Add(clan);
        AddMember(call, clan, Manager);
        return Reply(call);
    }

    /// <summary>
    /// Joins an open club that has room and whose required trophies the customer has.
    /// </summary>
    [PostAction("joinclan")]
    static JToken JoinClan(Call call)
    {
        JObject clan = Clan(call.Server, call.Int("clanId"));
        string refusal = CanEnter(call) ?? CanJoin(call, clan);
        if (refusal == null && (int)clan["clanType"] != 0)
        {
            refusal = "string-league-locked";
        }
        if (refusal == null && (int)call.Club["gamePoints"] < (int)clan["requiredTrophies"])
        {
            refusal = "string-not-enough-trophies";
        }
        if (refusal != null)
        {
            return Refuse(refusal);
        }
        Push(call, clan, "joinClan", AddMember(call, clan, 0));
        return Reply(call);
    }

    /// <summary>
    /// An invite lets the customer into a club of any type and whatever the trophies.
    /// </summary>
    [PostAction("acceptclaninvite")]
    static JToken AcceptClanInvite(Call call)
    {
        JObject clan = Clan(call.Server, call.Int("clanId"));
        JToken invite = call.Game["clanInviteData"].FirstOrDefault(i => (int)i["ClanID"] == call.Int("clanId"));
        string refusal = invite == null ? "club-invite-expired" : CanEnter(call) ?? CanJoin(call, clan);
        if (refusal != null)
        {
            return Refuse(refusal);
        }
        invite.Remove();
        Push(call, clan, "acceptClanInvite", AddMember(call, clan, 0));
        return Reply(call);
    }

    [PostAction("rejectclaninvite")]
    static JToken RejectClanInvite(Call call)
    {
        foreach (JToken invite in call.Game["clanInviteData"].Where(i => (int)i["ClanID"] == call.Int("clanId")).ToList())
        {
            invite.Remove();
        }
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// A manager who leaves hands the club to the member with the highest role and trophies; the
    /// last member to leave closes it.
    /// </summary>
    [PostAction("leaveclan")]
    static JToken LeaveClan(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        if (clan == null)
        {
            return Refuse("club-not-member");
        }
        Push(call, clan, "leaveClan", AddMessage(call, clan, MessageLeave, new JObject()));
        bool wasManager = (int)Member(clan, call.Account.CustomerID)["roleID"] == Manager;
        RemoveMember(call.Server, clan, call.Account);
        JObject heir = clan["members"].Cast<JObject>().OrderByDescending(m => (int)m["roleID"])
            .ThenByDescending(m => (int)call.Server.Customer((int)m["customerID"]).Club["gamePoints"]).FirstOrDefault();
        if (heir == null)
        {
            clan.Remove();
        }
        else
        {
            if (wasManager)
            {
                heir["roleID"] = Manager;
            }
            Refresh(call.Server, clan);
        }
        return Reply(call);
    }

    [PostAction("kickclanmember")]
    static JToken KickClanMember(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        JObject target = clan == null ? null : Member(clan, call.Int("customerId"));
        if (target == null || Role(clan, call.Account) <= (int)target["roleID"])
        {
            return Refuse("club-not-allowed");
        }
        Account kicked = call.Server.Customer((int)target["customerID"]);
        Push(call, clan, "kickClanMember", AddMessage(call, clan, MessageKick, Target(kicked, 0)));
        RemoveMember(call.Server, clan, kicked);
        Refresh(call.Server, clan);
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// A member may be raised to a role below the customer's own, so only the manager makes
    /// assistant managers.
    /// </summary>
    [PostAction("promoteclanmember")]
    static JToken PromoteClanMember(Call call)
    {
        return ChangeRole(call, 1, MessagePromote, "promoteClanMember");
    }

    [PostAction("demoteclanmember")]
    static JToken DemoteClanMember(Call call)
    {
        return ChangeRole(call, -1, MessageDemote, "demoteClanMember");
    }

    static JToken ChangeRole(Call call, int step, int messageType, string action)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        JObject target = clan == null ? null : Member(clan, call.Int("customerId"));
        int role = target == null ? -1 : (int)target["roleID"] + step;
        if (target == null || role < 0 || Role(clan, call.Account) <= Math.Max(role, (int)target["roleID"]))
        {
            return Refuse("club-not-allowed");
        }
        target["roleID"] = role;
        Push(call, clan, action, AddMessage(call, clan, messageType, Target(call.Server.Customer((int)target["customerID"]), role)));
        Refresh(call.Server, clan);
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// Invites a customer outside any club to the customer's own club, unless it is closed.
    /// </summary>
    [PostAction("inviteclanmember")]
    static JToken InviteClanMember(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        Account invited = call.Server.Customer(call.Int("customerId"));
        if (clan == null || (int)clan["clanID"] != call.Int("clanId") || (int)clan["clanType"] == 2 || invited == null || ClanOf(call.Server, invited) != null)
        {
            return Refuse("club-not-allowed");
        }
        JObject invite = new JObject
        {
            ["ClanID"] = clan["clanID"],
            ["ClanName"] = clan["clanName"],
            ["SenderClubName"] = call.Club["clubName"],
            ["Date"] = Account.Now,
        };
        Replace((JArray)invited.Game["clanInviteData"], "ClanID", invite);
        call.Server.Push(invited.CustomerID, "clanInvite", invite.ToString());
        return new JObject { ["success"] = 1 };
    }

    [PostAction("changeclansettings")]
    static JToken ChangeClanSettings(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        if (clan == null || Role(clan, call.Account) < 1)
        {
            return Refuse("club-not-allowed");
        }
        foreach (string field in new[] { "clanType", "requiredTrophies", "countryCode", "badgeID", "homeKitID" })
        {
            clan[field] = call.Int(field);
        }
        clan["description"] = call["description"] ?? "";
        Refresh(call.Server, clan);
        return Reply(call);
    }

    [PostAction("sendclanmessage")]
    static JToken SendClanMessage(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        string text = (call["clanMessage"] ?? "").Trim();
        if (clan == null || text == "")
        {
            return Refuse("club-not-member");
        }
        JObject message = AddMessage(call, clan, MessageText, new JObject { ["message"] = text });
        Push(call, clan, "sendClanMessage", message);
        return message;
    }

    /// <summary>
    /// A friendly the customer hosts in room roomID, for the club's members to join.
    /// </summary>
    [PostAction("createfriendlymessage")]
    static JToken CreateFriendlyMessage(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        if (clan == null)
        {
            return Refuse("club-not-member");
        }
        JObject friendly = new JObject { ["message"] = call["clanMessage"], ["roomID"] = call["roomID"], ["betAmount"] = call.Int("betAmount") };
        Push(call, clan, "createFriendlyMessage", AddMessage(call, clan, MessageFriendly, friendly));
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// Asks the club for XP for one of the customer's cards, once every 7 hours; the reply has the
    /// new request time.
    /// </summary>
    [PostAction("sendplayerrequest")]
    static JToken SendPlayerRequest(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        if (clan == null || call.Account.Player(call.Int("playerDataID")) == null)
        {
            return Refuse("club-not-member");
        }
        if ((int)call.Club["playerRequestTime"] + RequestWait > Account.Now)
        {
            return Refuse("requests-not-ready");
        }
        call.Club["playerRequestTime"] = Account.Now;
        JObject request = new JObject
        {
            ["playerDataID"] = call.Int("playerDataID"),
            ["xpSent"] = 0,
            // The configuration's third pack row: the XP a request collects, by arena.
            ["xpMax"] = ArenaValue(call, 2),
        };
        Push(call, clan, "sendPlayerRequestMessage", AddMessage(call, clan, MessageRequest, request));
        return new JObject { ["success"] = 1, ["playerRequestTime"] = Account.Now };
    }

    /// <summary>
    /// Gives XP to another member's request from a card of the same player: the requester's card
    /// gains it and hears of it at its next visit.
    /// </summary>
    [PostAction("sendplayerdonation")]
    static JToken SendPlayerDonation(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        JObject request = clan?["messages"].Cast<JObject>().FirstOrDefault(m => (int)m["clanMessageID"] == call.Int("clanMessageID") && (int)m["messageType"] == MessageRequest);
        if (request == null || (int)request["customerID"] == call.Account.CustomerID || (int)request["xpSent"] >= (int)request["xpMax"]
            || call.Account.Player((int)request["playerDataID"]) == null)
        {
            return Refuse("donation-not-possible");
        }
        // The configuration's fifth pack row: the XP one donation gives, by arena.
        int xp = Math.Min(ArenaValue(call, 4), (int)request["xpMax"] - (int)request["xpSent"]);
        request["xpSent"] = (int)request["xpSent"] + xp;
        Account requester = call.Server.Customer((int)request["customerID"]);
        JObject card = requester.Player((int)request["playerDataID"]);
        if (card != null)
        {
            card["levelProgress"] = (int)card["levelProgress"] + xp;
        }
        JObject donations = (JObject)requester.Game["donationMessageData"];
        if ((int)donations["dm_PlayerDataID"][0] <= 0)
        {
            foreach (JProperty list in donations.Properties())
            {
                ((JArray)list.Value).Clear();
            }
        }
        ((JArray)donations["dm_PlayerDataID"]).Add(request["playerDataID"]);
        ((JArray)donations["dm_XPSent"]).Add(xp);
        ((JArray)donations["dm_XPMax"]).Add(request["xpMax"]);
        ((JArray)donations["dm_ClubName"]).Add(call.Club["clubName"]);
        JObject donor = Member(clan, call.Account.CustomerID);
        donor["donatedWeekly"] = (int)donor["donatedWeekly"] + 1;
        call.Club["donatedTotal"] = (int)call.Club["donatedTotal"] + 1;
        Push(call, clan, "sendPlayerDonation", request);
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// A socket command: shares a replay with the customer's club.
    /// </summary>
    [PostAction("sharefixture")]
    static JToken ShareFixture(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        JToken fixture = call.Server.Data["tvFixtures"].Concat(call.Game["fixtureData"])
            .FirstOrDefault(f => (string)f["ParsedFixtureID"] == call["fixtureID"]);
        if (clan == null || fixture == null)
        {
            return null;
        }
        JObject share = new JObject
        {
            ["message"] = call["clanMessage"],
            ["fixtureID"] = call["fixtureID"],
            ["roomID"] = fixture["RoomID"],
            ["views"] = 0,
        };
        Push(call, clan, "sharefixture", AddMessage(call, clan, MessageFixture, share));
        return null;
    }

    [PostAction("replayviewed")]
    static JToken ReplayViewed(Call call)
    {
        JObject clan = ClanOf(call.Server, call.Account);
        JObject share = clan?["messages"].Cast<JObject>().FirstOrDefault(m => (int)m["clanMessageID"] == call.Int("clanMessageID"));
        if (share == null)
        {
            return Refuse("club-not-member");
        }
        share["views"] = (int)share["views"] + 1;
        Push(call, clan, "replayViewed", new JObject { ["clanMessageID"] = share["clanMessageID"], ["views"] = share["views"] });
        return new JObject { ["success"] = 1 };
    }

    [PostAction("friendrequest")]
    static JToken FriendRequest(Call call)
    {
        Account other = call.Server.Customer(call.Int("customerId"));
        if (other == null || other == call.Account || IsFriend(call.Account, other.CustomerID))
        {
            return Refuse("friend-not-possible");
        }
        JObject invite = new JObject
        {
            ["SenderCustomerID"] = call.Account.CustomerID,
            ["SenderClubName"] = call.Club["clubName"],
            ["Date"] = Account.Now,
        };
        Replace((JArray)other.Game["friendInviteData"], "SenderCustomerID", invite);
        call.Server.Push(other.CustomerID, "friendRequest", invite.ToString());
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// Both become friends; the one who asked hears of it, and the reply is the new friend.
    /// </summary>
    [PostAction("acceptfriendrequest")]
    static JToken AcceptFriendRequest(Call call)
    {
        JToken invite = call.Game["friendInviteData"].FirstOrDefault(i => (int)i["SenderCustomerID"] == call.Int("customerId"));
        Account sender = call.Server.Customer(call.Int("customerId"));
        if (invite == null || sender == null)
        {
            return Refuse("friend-not-possible");
        }
        invite.Remove();
        if (!IsFriend(call.Account, sender.CustomerID))
        {
            ((JArray)call.Game["friendsList"]).Add(Friend(sender));
            ((JArray)sender.Game["friendsList"]).Add(Friend(call.Account));
        }
        call.Server.Push(sender.CustomerID, "acceptFriendRequest", Friend(call.Account).ToString());
        return Friend(sender);
    }

    [PostAction("rejectfriendrequest")]
    static JToken RejectFriendRequest(Call call)
    {
        foreach (JToken invite in call.Game["friendInviteData"].Where(i => (int)i["SenderCustomerID"] == call.Int("customerId")).ToList())
        {
            invite.Remove();
        }
        return new JObject { ["success"] = 1 };
    }

    [PostAction("removefriend")]
    static JToken RemoveFriend(Call call)
    {
        Account other = call.Server.Customer(call.Int("customerId"));
        if (other == null || !IsFriend(call.Account, other.CustomerID))
        {
            return Refuse("friend-not-possible");
        }
        call.Game["friendsList"].Where(f => (int)f["CustomerID"] == other.CustomerID).ToList().ForEach(f => f.Remove());
        other.Game["friendsList"].Where(f => (int)f["CustomerID"] == call.Account.CustomerID).ToList().ForEach(f => f.Remove());
        return new JObject { ["success"] = 1 };
    }

    static JArray Clans(GameServer server)
    {
        return (JArray)server.Data["clans"];
    }

    static JObject Clan(GameServer server, int clanID)
    {
        return (JObject)Clans(server).FirstOrDefault(c => (int)c["clanID"] == clanID);
    }

    static JObject ClanOf(GameServer server, Account account)
    {
        return (JObject)Clans(server).FirstOrDefault(c => Member((JObject)c, account.CustomerID) != null);
    }

    static JObject Member(JObject clan, int customerID)
    {
        return (JObject)clan["members"].FirstOrDefault(m => (int)m["customerID"] == customerID);
    }

    static int Role(JObject clan, Account account)
    {
        return (int)Member(clan, account.CustomerID)["roleID"];
    }

    static int Points(GameServer server, JToken clan)
    {
        return clan["members"].Sum(m => (int)server.Customer((int)m["customerID"]).Club["gamePoints"]);
    }

    /// <summary>
    /// Why the customer can't enter a club at all: already in one, or below manager level 2.
    /// </summary>
    static string CanEnter(Call call)
    {
        if (ClanOf(call.Server, call.Account) != null)
        {
            return "club-already-member";
        }
        return (int)call.Club["level"] < 2 ? "club-locked" : null;
    }

    static string CanJoin(Call call, JObject clan)
    {
        if (clan == null)
        {
            return "no such club";
        }
        return clan["members"].Count() >= MaxMembers ? "string-league-full" : null;
    }

    /// <summary>
    /// Adds the customer to the club with the role and gives the message that tells the club.
    /// </summary>
    static JObject AddMember(Call call, JObject clan, int roleID)
    {
        ((JArray)clan["members"]).Add(new JObject
        {
            ["customerID"] = call.Account.CustomerID,
            ["roleID"] = roleID,
            ["joinDate"] = Date(Account.Now),
            ["donatedWeekly"] = 0,
            ["goalCount"] = 0,
        });
        JObject message = AddMessage(call, clan, MessageJoin, new JObject());
        Refresh(call.Server, clan);
        return message;
    }

    static void RemoveMember(GameServer server, JObject clan, Account account)
    {
        Member(clan, account.CustomerID).Remove();
        account.Game["clanData"] = server.Data["newClub"]["clanData"].DeepClone();
        account.Club["clanID"] = 0;
        account.Club["clanName"] = "";
        account.Club["clanBadgeID"] = 0;
        account.Club["clanRoleID"] = 0;
    }

    static JObject AddMessage(Call call, JObject clan, int messageType, JObject fields)
    {
        JObject message = new JObject
        {
            ["clanMessageID"] = Clans(call.Server).SelectMany(c => c["messages"]).Select(m => (int)m["clanMessageID"]).DefaultIfEmpty(0).Max() + 1,
            ["messageType"] = messageType,
            ["customerID"] = call.Account.CustomerID,
            ["clubID"] = call.Club["clubID"],
            ["clubName"] = call.Club["clubName"],
            ["messageDate"] = Account.Now,
        };
        message.Merge(fields);
        ((JArray)clan["messages"]).Add(message);
        return message;
    }

    static JObject Target(Account account, int roleID)
    {
        return new JObject { ["targetCustomerID"] = account.CustomerID, ["targetClubName"] = account.Club["clubName"], ["roleID"] = roleID };
    }

    /// <summary>
    /// Writes the club, as the client reads it, into every member's data.
    /// </summary>
    static void Refresh(GameServer server, JObject clan)
    {
        var members = clan["members"].Cast<JObject>().Select(m => new { m, a = server.Customer((int)m["customerID"]) })
            .OrderByDescending(x => (int)x.a.Club["gamePoints"]).ToList();
        foreach (var member in members)
        {
            member.a.Game["clanData"] = new JObject
            {
                ["clanID"] = clan["clanID"],
                ["clanName"] = clan["clanName"],
                ["description"] = clan["description"],
                ["badgeID"] = clan["badgeID"],
                ["homeKitID"] = clan["homeKitID"],
                ["clanType"] = clan["clanType"],
                ["countryCode"] = clan["countryCode"],
                ["requiredTrophies"] = clan["requiredTrophies"],
                ["goalCount"] = member.m["goalCount"],
                ["goalCountTotal"] = clan["members"].Sum(m => (int)m["goalCount"]),
                ["goalCountClaimed"] = 0,
                ["goalCountTime"] = (int)DateTimeOffset.Parse((string)clan["goalCountTime"] + "Z").ToUnixTimeSeconds(),
                ["clanMembers"] = new JArray(members.Select(x => new JObject
                {
                    ["customerID"] = x.a.CustomerID,
                    ["clubName"] = x.a.Club["clubName"],
                    ["gamePoints"] = x.a.Club["gamePoints"],
                    ["roleID"] = x.m["roleID"],
                })),
                ["clanMessages"] = clan["messages"].DeepClone(),
            };
            member.a.Club["clanID"] = clan["clanID"];
            member.a.Club["clanName"] = clan["clanName"];
            member.a.Club["clanBadgeID"] = clan["badgeID"];
            member.a.Club["clanRoleID"] = member.m["roleID"];
        }
    }

    /// <summary>
    /// Tells every member of the club; the customer who made the change reads StateCustomer.
    /// </summary>
    static void Push(Call call, JObject clan, string action, JObject data)
    {
        foreach (int customerID in clan["members"].Select(m => (int)m["customerID"]).ToList())
        {
            call.Server.Push(customerID, action, data.ToString(), customerID == call.Account.CustomerID);
            if (data["clanMessageID"] != null)
            {
                call.Server.Customer(customerID).SentActivities.Add((int)data["clanMessageID"]);
            }
        }
    }

    static JObject Reply(Call call)
    {
        return new JObject { ["success"] = 1, ["clanData"] = call.Game["clanData"], ["clanRoleID"] = call.Club["clanRoleID"] };
    }

    static JObject Refuse(string key)
    {
        return new JObject { ["success"] = 0, ["Error"] = key };
    }

    static int ArenaValue(Call call, int row)
    {
        return (int)call.Server.Config["configPackData"][row]["arenaData"][Math.Max(call.Account.Arena, 1) - 1];
    }

    static bool IsFriend(Account account, int customerID)
    {
        return account.Game["friendsList"].Any(f => (int)f["CustomerID"] == customerID);
    }

    static JObject Friend(Account account)
    {
        return new JObject { ["CustomerID"] = account.CustomerID, ["ClubName"] = account.Club["clubName"], ["GamePoints"] = account.Club["gamePoints"] };
    }

    static void Replace(JArray list, string key, JObject item)
    {
        list.Where(i => (int)i[key] == (int)item[key]).ToList().ForEach(i => i.Remove());
        list.Add(item);
    }

    static string Date(int unixTime)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTime).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
