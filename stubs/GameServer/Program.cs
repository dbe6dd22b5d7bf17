// Stand-in for the game's server: the console program. It serves the client on 127.0.0.1 (HTTP
// on GAME_SERVER_PORT, 8580 by default, and the socket on 1337), keeps its data in the file that
// GAME_SERVER_SAVE names (in memory when unset) and reads commands that push socket messages to
// a connected customer.
using System;
using System.IO;
using System.Linq;

public static class Program
{
    public const int DefaultPort = 8580;

    public static int Main(string[] args)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int p) ? p : DefaultPort;
        string saveFile = Environment.GetEnvironmentVariable("GAME_SERVER_SAVE");
        GameServer server = new GameServer(File.Exists(saveFile) ? saveFile : null) { SaveFile = saveFile };
        server.Start(port);
        Console.WriteLine("Stand-in for the game's server: HTTP on http://" + GameServer.Address + ":" + port + "/, socket on " + GameServer.Address + ":" + GameServer.SocketPort);
        Console.WriteLine("Commands: credits CUSTOMERID AMOUNT | push CUSTOMERID ACTION JSON | quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (words.Length == 3 && words[0] == "credits")
                {
                    Console.WriteLine(server.GiveCredits(int.Parse(words[1]), int.Parse(words[2])) ? "sent" : "not connected");
                }
                else if (words.Length == 4 && words[0] == "push")
                {
                    Console.WriteLine(server.Push(int.Parse(words[1]), words[2], words[3]) ? "sent" : "not connected");
                }
                else if (words.Length > 0)
                {
                    Console.WriteLine("unknown command: " + line);
                }
            }
            catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonException || e is NullReferenceException)
            {
                Console.WriteLine("bad command: " + e.Message);
            }
        }
        server.Stop();
        return 0;
    }
}
