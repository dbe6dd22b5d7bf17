// Stand-in for the game's server: being online, and direct friendly matches between friends
// (the request waits in a Photon room; the server passes it on through the socket).
using System.Linq;
using Newtonsoft.Json.Linq;

public static class FriendlyActions
{
    /// <summary>
    /// A socket command: the customer comes online (status 1) or leaves (0). Each gets the list
    /// of the friends and club members who are online ({"OnlineCustomers": [ids]}): the customer
    /// in the reply, and those online, who hear of the change, in a push.
    /// </summary>
    [PostAction("online")]
    static JToken Online(Call call)
    {
        call.Account.Online = call["status"] == "1";
        foreach (Account other in Contacts(call.Server, call.Account).Where(a => a.Online))
        {
            call.Server.Push(other.CustomerID, "online", OnlineContacts(call.Server, other).ToString());
        }
        return OnlineList(call, "online");
    }

    /// <summary>
    /// A socket command: the customer's friends; the reply says which of them are online.
    /// </summary>
    [PostAction("friendList")]
    static JToken FriendList(Call call)
    {
        return OnlineList(call, "friendList");
    }

    static JToken OnlineList(Call call, string action)
    {
        JObject message = new JObject { ["Action"] = action, ["DataPush"] = OnlineContacts(call.Server, call.Account), ["StateCustomer"] = true };
        return new JObject { ["MessageObj"] = new JArray(message) };
    }

    static JObject OnlineContacts(GameServer server, Account account)
    {
        return new JObject { ["OnlineCustomers"] = new JArray(Contacts(server, account).Where(a => a.Online).Select(a => a.CustomerID)) };
    }

    static System.Collections.Generic.IEnumerable<Account> Contacts(GameServer server, Account account)
    {
        int clan = (int)account.Game["clanData"]["clanID"];
        return server.Accounts.Where(a => a != account && (clan > 0 && (int)a.Game["clanData"]["clanID"] == clan
            || account.Game["friendsList"].Any(f => (int)f["CustomerID"] == a.CustomerID)));
    }

    /// <summary>
    /// Asks customer requestedCid to a friendly in room roomID, for betAmount credits.
    /// </summary>
    [PostAction("directFriendly")]
    static JToken DirectFriendly(Call call)
    {
        Account friend = call.Server.Customer(call.Int("requestedCid"));
        if (friend == null)
        {
            return new JObject { ["success"] = 0 };
        }
        JObject request = new JObject
        {
            ["customerID"] = call.Account.CustomerID,
            ["clubID"] = call.Club["clubID"],
            ["clubName"] = call.Club["clubName"],
            ["gamePoints"] = call.Club["gamePoints"],
            ["betAmount"] = call.Int("betAmount"),
            ["roomID"] = call["roomID"],
        };
        friend.Game["activeDirectFriendlyRequest"] = request;
        call.Server.Push(friend.CustomerID, "directFriendly", request.ToString());
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// The asking customer withdraws the request to requestedCid.
    /// </summary>
    [PostAction("cancelDirectFriendly")]
    static JToken CancelDirectFriendly(Call call)
    {
        Account friend = call.Server.Customer(call.Int("requestedCid"));
        if (friend != null && (int)friend.Game["activeDirectFriendlyRequest"]["customerID"] == call.Account.CustomerID)
        {
            friend.Game["activeDirectFriendlyRequest"] = new JObject { ["customerID"] = 0 };
            call.Server.Push(friend.CustomerID, "cancelDirectFriendly", new JObject { ["requesterCid"] = call.Account.CustomerID }.ToString());
        }
        return new JObject { ["success"] = 1 };
    }

    /// <summary>
    /// The asked customer turns down requesterCid's request.
    /// </summary>
    [PostAction("rejectDirectFriendly")]
    static JToken RejectDirectFriendly(Call call)
    {
        int requester = call.Int("requesterCid");
        call.Game["activeDirectFriendlyRequest"] = new JObject { ["customerID"] = 0 };
        call.Server.Push(requester, "rejectDirectFriendly", new JObject { ["requestedCid"] = call.Account.CustomerID }.ToString());
        return new JObject { ["success"] = 1 };
    }
}
