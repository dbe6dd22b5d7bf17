// Stand-in for the game's server: entering a tournament (the client's Tournaments).
using System.Linq;
using Newtonsoft.Json.Linq;

public static class RulesActions
{
    /// <summary>
    /// Enters the club, with the line-up it sends, in tournament type ttid (numbered from 1 in
    /// tournamentList) once its arena has reached the type's: a draw of eight clubs, the club
    /// first and the other customers' clubs after it, kept for the socket's login to send again.
    /// The tournament's id ends in its arena level.
    /// </summary>
    [PostAction("jointournament")]
    static JToken JoinTournament(Call call)
    {
        int type = call.Int("ttid");
        JToken tournament = call.Game["tournamentList"].ElementAtOrDefault(type - 1);
        if (tournament == null || (int)call.Club["tournamentID"] > 0 || call.Account.Arena < (int)tournament["ArenaLevel"])
        {
            return new JObject { ["success"] = 0 };
        }
        call.Game["tacticsData"] = JObject.Parse(call["tacticsdata"]);
        call.Club["tournamentID"] = (call.Account.CustomerID * 100 + type) * 10 + (int)tournament["ArenaLevel"];
        call.Club["tournamentTypeID"] = type;
        call.Club["tournamentsPlayed"] = (int)call.Club["tournamentsPlayed"] + 1;

        JArray clubs = new JArray(call.Club["clubName"]);
        foreach (Account other in call.Server.Accounts.Where(a => a != call.Account).Take(7))
        {
            clubs.Add(other.Club["clubName"]);
        }
        while (clubs.Count < 8)
        {
            clubs.Add("Club " + clubs.Count);
        }
        JObject tree = new JObject { ["tournamentID"] = call.Club["tournamentID"], ["clubs"] = clubs, ["winners"] = new JArray() };
        call.Game["tournamentData"] = tree;
        return new JObject { ["success"] = 1, ["clubData"] = call.Club, ["tournamentData"] = tree };
    }
}
