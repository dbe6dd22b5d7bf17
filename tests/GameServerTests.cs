using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Xunit;

// The stand-in server's rules that the jobs rest on: its socket framing as SocketClient reads it,
// and the bookkeeping of a purchase.
public class GameServerTests : IDisposable
{
    readonly GameServer server = new GameServer();
    readonly HttpClient http = new HttpClient();

    public GameServerTests()
    {
        server.Start();
    }

    public void Dispose()
    {
        server.Stop();
    }

    JObject Post(params string[] fields)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            form[fields[i]] = fields[i + 1];
        }
        HttpResponseMessage reply = http.PostAsync("http://127.0.0.1:" + server.HttpPort + "/", new FormUrlEncodedContent(form)).Result;
        return JObject.Parse(reply.Content.ReadAsStringAsync().Result);
    }

    // SocketClient's reading: 4096-byte reads, 0.1 s apart, until the text ends with <END>.
    static string ReadMessage(Socket socket)
    {
        byte[] buffer = new byte[4096];
        string text = "";
        while (!text.EndsWith("<END>"))
        {
            text += Encoding.ASCII.GetString(buffer, 0, socket.Receive(buffer));
            Thread.Sleep(100);
        }
        return text.Substring(0, text.Length - 5);
    }

    [Fact]
    public async Task SocketAnswersTheSessionAndSendsEachPushAlone()
    {
        JObject login = Post("postaction", "getguest", "platformid", "Guest SOCKET");
        using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.Connect((string)login["SocketAddress"], 1337);
        // The heartbeat and the session id arrive joined, as the client sends them at connect.
        socket.Send(Encoding.UTF8.GetBytes("<H>0<sid>" + login["SessionID"]));

        JToken answer = JObject.Parse(ReadMessage(socket))["MessageObj"][0];
        Assert.Equal("<sid>", (string)answer["Instruction"]);
        Assert.True((bool)answer["Success"]);

        int customer = (int)login["CustomerData"]["CustomerID"];
        Task<bool> pushes = Task.Run(() =>
            server.GiveCredits(customer, 50) && server.Push(customer, "directFriendly", "{\"customerID\":2,\"roomID\":\"r1\"}"));
        JToken credits = JObject.Parse(ReadMessage(socket))["MessageObj"][0];
        JToken friendly = JObject.Parse(ReadMessage(socket))["MessageObj"][0];
        Assert.Equal("creditsUpdate", (string)credits["Action"]);
        Assert.Equal(150, (int)credits["DataPush"]);
        Assert.Equal("r1", (string)friendly["DataPush"]["roomID"]);
        Assert.True(await pushes);
    }

    [Fact]
    public void BuyingAPackSpendsItsPriceAndAddsWhatItHolds()
    {
        JObject login = Post("postaction", "getguest", "platformid", "Guest SHOP");
        string session = (string)login["SessionID"];
        JToken game = Post("postaction", "clubdataunity", "session", session)["gameData"];
        JObject club = (JObject)game["clubData"];

        JObject bought = Post("postaction", "buypack", "pl", "3", "ps", "0", "ca", "0", "session", session);
        JObject pack = (JObject)bought["packData"];
        Assert.Equal(3, (int)bought["success"]);
        Assert.Equal((int)club["credits"] - 20, (int)bought["clubData"]["credits"]);
        Assert.Equal((int)club["cash"] + (int)pack["CashBonus"], (int)bought["clubData"]["cash"]);
        // A silver pack holds 3 cards: new players, or cards (XP) for squad players.
        int xp = pack["levelProgressPlayersCount"].Sum(x => (int)x);
        Assert.Equal(3, pack["addedPlayers"].Count() + xp / (int)server.Data["rules"]["packCardXP"][2]);
        Assert.Equal(xp, bought["playerData"].Sum(p => (int)p["levelProgress"]) - game["playerData"].Sum(p => (int)p["levelProgress"]));

        // Without the credits nothing is spent or given.
        for (int i = 0; i < 4; i++)
        {
            Post("postaction", "buypack", "pl", "3", "ps", "0", "ca", "0", "session", session);
        }
        JObject refused = Post("postaction", "buypack", "pl", "3", "ps", "0", "ca", "0", "session", session);
        Assert.Equal(0, (int)refused["success"]);
        Assert.Equal(0, server.Accounts.Find(a => a.PlatformUserID == "Guest SHOP").Credits);
    }
}
