// Stand-in for the game's server: one customer's account, kept in memory. Game holds the
// customer's game data in the shape the client reads (the gameData of clubdataunity).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

public class Account
{
    public int CustomerID;
    public string PlatformUserID;
    public string PlatformUserName;
    public string Language = "English";
    public string Session;
    // Set by the socket's "online" command.
    public bool Online;
    public JObject Game;
    // The club's messages pushed since the customer last fetched the club: each heartbeat's
    // reply lists them, so that a client that lost a push fetches the club again.
    public readonly System.Collections.Generic.List<int> SentActivities = new System.Collections.Generic.List<int>();

    public JObject Club { get { return (JObject)Game["clubData"]; } }

    public int Credits
    {
        get { return (int)Club["credits"]; }
        set { Club["credits"] = value; }
    }

    public int Cash
    {
        get { return (int)Club["cash"]; }
        set { Club["cash"] = value; }
    }

    public JArray Players { get { return (JArray)Game["playerData"]; } }

    public JObject Player(int playerDataID)
    {
        return Players.Cast<JObject>().FirstOrDefault(p => (int)p["playerDataID"] == playerDataID);
    }

    /// <summary>
    /// Adds a card to the squad and keeps playerDataIDs and numPlayers in step with playerData.
    /// </summary>
    public void AddPlayer(JObject player)
    {
        Players.Add(player);
        SquadChanged();
    }

    public void RemovePlayer(int playerDataID)
    {
        Player(playerDataID).Remove();
        SquadChanged();
    }

    void SquadChanged()
    {
        Game["playerDataIDs"] = new JArray(Players.Select(p => (int)p["playerDataID"]));
        Club["numPlayers"] = Players.Count;
    }

    /// <summary>
    /// The arena the club plays in, from its trophies (the client's Util.GetArenaLevel).
    /// </summary>
    public int Arena
    {
        get
        {
            int points = (int)Club["gamePoints"];
            int[] floors = { 400, 800, 1100, 1400, 1700, 2000, 3000, 4000 };
            int level = floors.Count(f => points >= f);
            if (level > 0)
            {
                return level + 1;
            }
            return (int)Club["tutorialWins"] >= 2 ? 1 : 0;
        }
    }

    public static int Now
    {
        get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
    }
}
