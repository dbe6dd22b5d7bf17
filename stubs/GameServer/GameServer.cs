// Stand-in for the game's server, on 127.0.0.1: the HTTP form posts that the client's
// AjaxRequest sends (dispatched on "postaction") and the TCP socket that SocketClient keeps open
// (see SocketServer). It keeps one account per customer in memory, seeded from GameServer.json.
//
// Postactions are static methods marked [PostAction("name")] in any class of this program, each
// area in its own file (<Area>Actions.cs); they take a Call and return the reply (a JToken or a
// string), or null for none. Socket commands ("<cmd>" JSON) reach the same methods.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

[AttributeUsage(AttributeTargets.Method)]
public class PostActionAttribute : Attribute
{
    public string Name;
    // The login actions run without a session.
    public bool NoSession;

    public PostActionAttribute(string name)
    {
        Name = name;
    }
}

/// <summary>
/// One request: the form (or the socket command's fields), the customer it came from and the
/// server. A login action sets Session to start the customer's session.
/// </summary>
public class Call
{
    public GameServer Server;
    public Account Account;
    public Dictionary<string, string> Form;
    public string Session;

    public string this[string key]
    {
        get { return Form.TryGetValue(key, out string value) ? value : null; }
    }

    public int Int(string key)
    {
        int.TryParse(this[key], out int value);
        return value;
    }

    public JObject Game { get { return Account.Game; } }
    public JObject Club { get { return Account.Club; } }
}

public class GameServer
{
    public const int SocketPort = 1337;
    public const string Address = "127.0.0.1";

    public readonly object Sync = new object();
    public readonly List<Account> Accounts = new List<Account>();
    public JObject Config;
    public JObject Data;
    public int HttpPort;
    // The socket's loopback address, given in the login reply: another one of 127.0.0.0/8 lets
    // several servers run at once, since the client's port is fixed (Start picks one for tests).
    public string SocketAddress = Address;
    // The store's receipts can't be checked here: buycredits answers not verified unless a test
    // sets this.
    public bool PurchasesVerified;
    // The file that keeps the data, the accounts with it, across restarts; null keeps them in memory.
    public string SaveFile;

    readonly Dictionary<string, MethodInfo> actions = new Dictionary<string, MethodInfo>();
    HttpListener http;
    public SocketServer Socket;
    readonly Random random = new Random();

    public GameServer(string dataFile = null)
    {
        Data = JObject.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "GameServer.json")));
        Config = (JObject)Data["configData"];
        // Replays and fixtures are dated relative to the start: FixtureTime -3600 was played an hour ago.
        foreach (JToken fixture in Data["tvFixtures"].Concat(Data["customers"].SelectMany(c => c["gameData"]["fixtureData"] ?? new JArray())).Where(f => (int)f["FixtureTime"] <= 0))
        {
            fixture["FixtureTime"] = Account.Now + (int)fixture["FixtureTime"];
        }
        // So is the start of a club's week of goals: -86400 began a day ago.
        foreach (JToken clan in Data["clans"].Where(c => c["goalCountTime"].Type == JTokenType.Integer))
        {
            clan["goalCountTime"] = DateTimeOffset.FromUnixTimeSeconds(Account.Now + (int)clan["goalCountTime"]).UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        foreach (JObject customer in Data["customers"])
        {
            NewAccount((string)customer["PlatformUserID"], (string)customer["PlatformUserName"], (JObject)customer["gameData"]).Session = (string)customer["Session"];
        }
        foreach (MethodInfo method in typeof(GameServer).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            PostActionAttribute action = method.GetCustomAttribute<PostActionAttribute>();
            if (action != null)
            {
                actions.Add(action.Name, method);
            }
        }
    }

    /// <summary>
    /// Serves on the HTTP port given, or on a free one (as tests do) with the socket on a loopback
    /// address that no other server uses.
    /// </summary>
    public void Start(int httpPort = 0)
    {
        bool anyPort = httpPort == 0;
        if (anyPort)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            httpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        HttpPort = httpPort;
        http = new HttpListener();
        http.Prefixes.Add("http://" + Address + ":" + httpPort + "/");
        http.Start();
        while (Socket == null)
        {
            if (anyPort)
            {
                SocketAddress = "127.0." + Random(1, 254) + ".1";
            }
            try
            {
                Socket = new SocketServer(this);
            }
            catch (SocketException) when (anyPort)
            {
            }
        }
        new Thread(ServeHttp) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        http.Close();
        Socket.Stop();
        // A save that has begun ends before the server stops, and none begins after.
        lock (Sync)
        {
            SaveFile = null;
        }
    }

    public int Random(int min, int max)
    {
        lock (random)
        {
            return random.Next(min, max + 1);
        }
    }

    /// <summary>
    /// Opens an account with the new club of the data file, changed by the given game data.
    /// </summary>
    public Account NewAccount(string platformUserID, string platformUserName, JObject gameData = null)
    {
        Account account = new Account
        {
            CustomerID = Accounts.Count == 0 ? 1 : Accounts.Max(a => a.CustomerID) + 1,
            PlatformUserID = platformUserID,
            PlatformUserName = platformUserName ?? platformUserID,
            Game = (JObject)Data["newClub"].DeepClone(),
        };
        if (gameData != null)
        {
            account.Game.Merge(gameData, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
        }
        account.Club["customerID"] = account.CustomerID;
        account.Club["clubID"] = account.CustomerID;
        account.Game["playerDataIDs"] = new JArray(account.Players.Select(p => (int)p["playerDataID"]));
        account.Club["numPlayers"] = account.Players.Count;
        Accounts.Add(account);
        return account;
    }

    public Account Customer(int customerID)
    {
        return Accounts.FirstOrDefault(a => a.CustomerID == customerID);
    }

    /// <summary>
    /// Sends a message to the customer's socket, if connected: the action that SocketClient
    /// handles and its DataPush (JSON text, or a bare number for creditsUpdate).
    /// </summary>
    public bool Push(int customerID, string action, string dataPush, bool stateCustomer = false)
    {
        JObject message = new JObject
        {
            ["Action"] = action,
            ["DataPush"] = JToken.Parse(dataPush),
            ["StateCustomer"] = stateCustomer,
        };
        return Socket.Send(customerID, new JObject { ["MessageObj"] = new JArray(message) });
    }

    /// <summary>
    /// Gives the customer credits from outside the game and tells the client the new total.
    /// </summary>
    public bool GiveCredits(int customerID, int credits)
    {
        Account account = Customer(customerID);
        lock (Sync)
        {
            account.Credits += credits;
            Save();
        }
        return Push(customerID, "creditsUpdate", account.Credits.ToString());
    }

    /// <summary>
    /// Runs a postaction for the customer (null before login) and gives its reply, or null.
    /// </summary>
    public JToken Dispatch(Call call)
    {
        string name = call["postaction"] ?? "";
        lock (Sync)
        {
            if (!actions.TryGetValue(name, out MethodInfo method))
            {
                Console.WriteLine("unknown postaction " + name);
                return new JObject { ["success"] = -1, ["Error"] = "unknown postaction " + name };
            }
            if (call.Account == null && !method.GetCustomAttribute<PostActionAttribute>().NoSession)
            {
                return new JObject { ["success"] = -1, ["Error"] = "no session" };
            }
            object reply = method.Invoke(null, new object[] { call });
            Save();
            return reply is string text ? JToken.Parse(text) : (JToken)reply;
        }
    }

    /// <summary>
    /// Writes the data, with the accounts as its customers, to SaveFile: the next start begins
    /// from there.
    /// </summary>
    void Save()
    {
        if (SaveFile == null)
        {
            return;
        }
        Data["customers"] = new JArray(Accounts.Select(a => new JObject
        {
            ["PlatformUserID"] = a.PlatformUserID,
            ["PlatformUserName"] = a.PlatformUserName,
            ["Session"] = a.Session,
            ["gameData"] = a.Game.DeepClone(),
        }));
        File.WriteAllText(SaveFile, Data.ToString());
    }

    void ServeHttp()
    {
        while (http.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = http.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                Answer(context);
            }
            catch (Exception) when (!http.IsListening)
            {
                // Stopped while answering: the response went with the listener.
                return;
            }
            catch (Exception e)
            {
                Console.WriteLine("request failed: " + e);
                context.Response.StatusCode = 500;
                context.Response.Close();
            }
        }
    }

    // The images that the data's "img/..." addresses name: missing art, a blank 1x1 PNG.
    static readonly byte[] BlankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

    /// <summary>
    /// This server's address for the images that the data names "img/...".
    /// </summary>
    public void ImageAddresses(JContainer data)
    {
        foreach (JValue value in data.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.String && ((string)v).StartsWith("img/")))
        {
            value.Value = "http://" + Address + ":" + HttpPort + "/" + value;
        }
    }

    void Answer(HttpListenerContext context)
    {
        if (context.Request.HttpMethod == "GET" && context.Request.Url.AbsolutePath.StartsWith("/img/"))
        {
            context.Response.ContentType = "image/png";
            context.Response.OutputStream.Write(BlankImage, 0, BlankImage.Length);
            context.Response.Close();
            return;
        }
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        Dictionary<string, string> form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split('=', 2);
            form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
        }
        // The session starts at login as a cookie; the client sends it back in the form.
        Call call = new Call { Server = this, Form = form };
        lock (Sync)
        {
            call.Account = call["session"] == null ? null : Accounts.FirstOrDefault(a => a.Session == call["session"]);
        }
        JToken reply = Dispatch(call);
        Console.WriteLine((call.Account?.CustomerID ?? 0) + " " + call["postaction"]);
        if (call.Session != null)
        {
            context.Response.Headers.Add("Set-Cookie", "session=" + call.Session + "; Path=/");
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply == null ? "" : reply.ToString(Newtonsoft.Json.Formatting.None));
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
