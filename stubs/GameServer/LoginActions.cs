// Stand-in for the game's server: logging in and the customer's data.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public static class LoginActions
{
    /// <summary>
    /// A guest: the account of the guest id the device made, opened on its first visit.
    /// </summary>
    [PostAction("getguest", NoSession = true)]
    static JToken GetGuest(Call call)
    {
        return Login(call, call["platformid"]);
    }

    /// <summary>
    /// A customer signed in to a platform (or a ghost login): the account of the platform id,
    /// or of the sign-in code when there is none.
    /// </summary>
    [PostAction("getuser", NoSession = true)]
    static JToken GetUser(Call call)
    {
        string id = new[] { "platformid", "gauthcode", "icode", "steamId", "facebookuserid", "kongregateCode", "amazonCode" }
            .Select(k => call[k]).FirstOrDefault(v => !string.IsNullOrEmpty(v));
        return Login(call, id);
    }

    /// <summary>
    /// A customer coming back: the account of the session the client kept, or of its platform
    /// id. An unknown customer gets no CustomerData, and the client starts again.
    /// </summary>
    [PostAction("authenticate", NoSession = true)]
    static JToken Authenticate(Call call)
    {
        if (call.Account == null && !string.IsNullOrEmpty(call["platformid"]))
        {
            call.Account = call.Server.Accounts.FirstOrDefault(a => a.PlatformUserID == call["platformid"]);
        }
        if (call.Account == null)
        {
            return new JObject { ["SocketAddress"] = call.Server.SocketAddress };
        }
        return Reply(call);
    }

    static JToken Login(Call call, string platformUserID)
    {
        if (string.IsNullOrEmpty(platformUserID))
        {
            return new JObject { ["SocketAddress"] = call.Server.SocketAddress };
        }
        call.Account = call.Server.Accounts.FirstOrDefault(a => a.PlatformUserID == platformUserID)
            ?? call.Server.NewAccount(platformUserID, call["platformuser"]);
        call.Account.Language = call["lang"] ?? call.Account.Language;
        return Reply(call);
    }

    static JToken Reply(Call call)
    {
        Account account = call.Account;
        account.Session = account.Session ?? Guid.NewGuid().ToString("N");
        call.Session = account.Session;
        return new JObject
        {
            ["SocketAddress"] = call.Server.SocketAddress,
            ["SessionID"] = account.Session,
            ["CustomerData"] = new JObject
            {
                ["CustomerID"] = account.CustomerID.ToString(),
                ["PlatformUserID"] = account.PlatformUserID,
                ["PlatformUserName"] = account.PlatformUserName,
                ["Language"] = account.Language,
                ["Registered"] = "1",
                ["FacebookID"] = "",
            },
        };
    }

    /// <summary>
    /// The configuration and the customer's whole game data, with the server's clock. The manager
    /// points earned since the last load raise the level as the client raised it then.
    /// </summary>
    [PostAction("clubdataunity")]
    static JToken ClubDataUnity(Call call)
    {
        JToken xpNextLevel = call.Server.Config["configManagerLevel"]["xpNextLevel"];
        int level;
        while ((level = (int)call.Club["level"]) < xpNextLevel.Count() && (int)call.Club["managerPoints"] >= (int)xpNextLevel[level])
        {
            call.Club["managerPoints"] = (int)call.Club["managerPoints"] - (int)xpNextLevel[level];
            call.Club["level"] = level + 1;
        }
        call.Game["serverTime"] = Account.Now;
        call.Server.ImageAddresses(call.Game);
        ShopActions.TransferList(call);
        return new JObject { ["configData"] = call.Server.Config, ["gameData"] = call.Game };
    }

    [PostAction("setLastOnlineDate")]
    static JToken SetLastOnlineDate(Call call)
    {
        call.Game["lastOnlineDateTS"] = Account.Now;
        call.Club["messagesSinceLastLogin"] = 0;
        return new JObject { ["success"] = 1 };
    }
}
