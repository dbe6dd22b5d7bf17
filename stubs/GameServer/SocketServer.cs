// Stand-in for the game's socket server: TCP on 127.0.0.1:1337 with SocketClient's framing.
// In: "<H>" + clan id (heartbeat), "<sid>" + session id, "<cmd>" + a JSON object of strings (a
// postaction), "<END>" (leaving); nothing separates them. Out: one JSON document in UTF-8 ending
// in "<END>" per send, always with "MessageObj". The sends wait in line on the connection's own
// thread, so that a push doesn't hold up its caller (a reply, or a test's frames while the client
// has yet to read the last send). A heartbeat is answered with the ids of the club messages
// pushed since the customer last fetched the club ("SentActivities"), if any.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class SocketConnection
{
    public int CustomerID;
    public int Heartbeats;
    // The sends waiting in line, or on their way.
    public int Unsent;
    public int ClanID;
    public TcpClient Client;
    public string Pending = "";
    public readonly BlockingCollection<byte[]> Outbox = new BlockingCollection<byte[]>();
}

public class SocketServer
{
    static readonly string[] Marks = { "<H>", "<sid>", "<cmd>", "<END>" };

    public readonly List<SocketConnection> Connections = new List<SocketConnection>();
    readonly GameServer server;
    readonly TcpListener listener;

    public SocketServer(GameServer server)
    {
        this.server = server;
        listener = new TcpListener(IPAddress.Parse(server.SocketAddress), GameServer.SocketPort);
        if (OperatingSystem.IsLinux())
        {
            // SO_REUSEADDR alone: a new server may take the port while the last one's closed
            // connections linger, but not while another server listens on it.
            listener.Server.SetRawSocketOption(1, 2, BitConverter.GetBytes(1));
        }
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
        lock (Connections)
        {
            Connections.ForEach(c => c.Client.Close());
        }
    }

    void Accept()
    {
        while (true)
        {
            SocketConnection connection;
            try
            {
                connection = new SocketConnection { Client = listener.AcceptTcpClient() };
            }
            catch (SocketException)
            {
                return;
            }
            lock (Connections)
            {
                Connections.Add(connection);
            }
            new Thread(() => Read(connection)) { IsBackground = true }.Start();
            new Thread(() => Write(connection)) { IsBackground = true }.Start();
        }
    }

    void Read(SocketConnection connection)
    {
        byte[] buffer = new byte[4096];
        try
        {
            int count;
            while ((count = connection.Client.GetStream().Read(buffer, 0, buffer.Length)) > 0)
            {
                connection.Pending += Encoding.UTF8.GetString(buffer, 0, count);
                string frame;
                while ((frame = NextFrame(connection)) != null)
                {
                    Handle(connection, frame);
                }
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
        }
        lock (Connections)
        {
            Connections.Remove(connection);
        }
        connection.Outbox.CompleteAdding();
        connection.Client.Close();
    }

    // Sends the connection's messages in turn.
    static void Write(SocketConnection connection)
    {
        try
        {
            foreach (byte[] bytes in connection.Outbox.GetConsumingEnumerable())
            {
                connection.Client.GetStream().Write(bytes, 0, bytes.Length);
                Interlocked.Decrement(ref connection.Unsent);
            }
        }
        catch (Exception e) when (e is System.IO.IOException || e is ObjectDisposedException || e is InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// Takes the first whole frame off the pending text: one that another mark follows, or the
    /// last one once it is whole (a command once its JSON parses; the others come in one send).
    /// </summary>
    static string NextFrame(SocketConnection connection)
    {
        string text = connection.Pending;
        int start = Marks.Select(m => text.IndexOf(m, StringComparison.Ordinal)).Where(i => i >= 0).DefaultIfEmpty(-1).Min();
        if (start < 0)
        {
            return null;
        }
        string mark = Marks.First(m => string.CompareOrdinal(text, start, m, 0, m.Length) == 0);
        int next = Marks.Select(m => text.IndexOf(m, start + mark.Length, StringComparison.Ordinal)).Where(i => i >= 0).DefaultIfEmpty(-1).Min();
        if (next < 0)
        {
            next = text.Length;
            if (mark == "<cmd>")
            {
                try
                {
                    JObject.Parse(text.Substring(start + mark.Length));
                }
                catch (JsonException)
                {
                    return null;
                }
            }
        }
        connection.Pending = text.Substring(next);
        return text.Substring(start, next - start);
    }

    void Handle(SocketConnection connection, string frame)
    {
        if (frame.StartsWith("<H>"))
        {
            int.TryParse(frame.Substring(3), out connection.ClanID);
            connection.Heartbeats++;
            JArray sent;
            lock (server.Sync)
            {
                sent = new JArray(server.Customer(connection.CustomerID)?.SentActivities ?? new List<int>());
            }
            if (sent.Count > 0)
            {
                Send(connection, new JObject { ["MessageObj"] = new JArray(), ["SentActivities"] = sent });
            }
        }
        else if (frame.StartsWith("<sid>"))
        {
            Account account;
            lock (server.Sync)
            {
                account = server.Accounts.FirstOrDefault(a => a.Session == frame.Substring(5));
            }
            connection.CustomerID = account?.CustomerID ?? 0;
            JObject reply = new JObject { ["Action"] = "", ["Instruction"] = "<sid>", ["Success"] = account != null };
            Send(connection, new JObject { ["MessageObj"] = new JArray(reply) });
            // A club in a tournament gets its tree at login: the client reads it only from a reply or a push.
            if (account?.Game["tournamentData"] != null)
            {
                server.Push(account.CustomerID, "tournamentData", account.Game["tournamentData"].ToString());
            }
        }
        else if (frame.StartsWith("<cmd>"))
        {
            Dictionary<string, string> form = JObject.Parse(frame.Substring(5)).Properties().ToDictionary(p => p.Name, p => (string)p.Value);
            Call call = new Call { Server = server, Form = form };
            lock (server.Sync)
            {
                call.Account = server.Customer(connection.CustomerID);
            }
            JToken reply = server.Dispatch(call);
            if (reply != null && reply["MessageObj"] != null)
            {
                Send(connection, (JObject)reply);
            }
        }
        else
        {
            connection.Client.Close();
        }
    }

    public bool Send(int customerID, JObject message)
    {
        SocketConnection connection;
        lock (Connections)
        {
            connection = Connections.LastOrDefault(c => c.CustomerID == customerID && customerID != 0);
        }
        return connection != null && Send(connection, message);
    }

    static bool Send(SocketConnection connection, JObject message)
    {
        string text = JsonConvert.SerializeObject(message);
        Interlocked.Increment(ref connection.Unsent);
        try
        {
            connection.Outbox.Add(Encoding.UTF8.GetBytes(text + "<END>"));
        }
        catch (InvalidOperationException)
        {
            Interlocked.Decrement(ref connection.Unsent);
            return false;
        }
        return true;
    }
}
