// Stand-in for the game's server: the end of a match. In the game the multiplayer service tells
// the server a match's result; the client's own matchEndData carries no fields. With Photon
// offline here, matchResult is the plainest stand-in for that message: the match's room
// (PhotonMultiplayer) posts the result at full time, and the server keeps the club's record and
// gives the rewards, which the end screen shows and matchEndData then brings back to the menu.
using Newtonsoft.Json.Linq;

public static class MatchActions
{
    const int TrophiesForWin = 30;
    const int TrophiesForLoss = 20;
    const int CashForWin = 100;
    // A won ladder match puts a pack of this level (bronze) in the first empty slot.
    const int PackForWin = 3;

    /// <summary>
    /// The result of the customer's match of gameType (ladder, friendly, tutorial) in room
    /// roomID: userScore to opponentScore, with the challenge (challengeID, -1 for none) or the
    /// friendly's bet (betAmount credits) it was for. The reply is what the customer won.
    /// </summary>
    [PostAction("matchResult")]
    static JToken MatchResult(Call call)
    {
        JObject club = call.Club;
        JObject won = new JObject { ["success"] = 1, ["gamePointsWon"] = 0, ["cashWon"] = 0, ["creditsWon"] = 0, ["packLevelWon"] = 0, ["packSlot"] = 0, ["challengeResult"] = 0 };
        int difference = call.Int("userScore") - call.Int("opponentScore");
        string gameType = call["gameType"];
        if (gameType == "tutorial")
        {
            club["tutorialWins"] = (int)club["tutorialWins"] + 1;
            club["tutorialComplete"] = 1;
            return won;
        }
        club["matchesPlayed"] = (int)club["matchesPlayed"] + 1;
        if (gameType == "friendly")
        {
            int bet = System.Math.Min(call.Int("betAmount"), call.Account.Credits);
            int credits = System.Math.Sign(difference) * bet;
            call.Account.Credits += credits;
            won["creditsWon"] = credits;
            return won;
        }
        int challengeID = call.Int("challengeID");
        if (challengeID >= 0)
        {
            won["challengeResult"] = Challenge(call, challengeID, difference);
            return won;
        }
        club["goalPackLevel"] = (int)club["goalPackLevel"] + System.Math.Max(call.Int("userScore"), 0);
        if (difference > 0)
        {
            club["wins"] = (int)club["wins"] + 1;
            club["tutorialWins"] = (int)club["tutorialWins"] + 1;
            int arena = System.Math.Max(call.Account.Arena, 1);
            won["gamePointsWon"] = TrophiesForWin;
            won["cashWon"] = CashForWin * arena;
            call.Account.Cash += CashForWin * arena;
            for (int slot = 1; slot <= 4; slot++)
            {
                if ((int)club["slot" + slot + "PackLevel"] == 0)
                {
                    club["slot" + slot + "PackLevel"] = PackForWin;
                    club["slot" + slot + "PackArena"] = arena;
                    club["slot" + slot + "PackDate"] = 0;
                    won["packLevelWon"] = PackForWin;
                    won["packSlot"] = slot;
                    break;
                }
            }
        }
        else if (difference < 0)
        {
            won["gamePointsWon"] = -System.Math.Min(TrophiesForLoss, (int)club["gamePoints"]);
        }
        club["gamePoints"] = (int)club["gamePoints"] + (int)won["gamePointsWon"];
        club["highestGamePoints"] = System.Math.Max((int)club["highestGamePoints"], (int)club["gamePoints"]);
        return won;
    }

    /// <summary>
    /// A challenge's match: a win is progress (3 once it reaches the challenge's target), a draw
    /// none (1), a loss a failure (0). Each result is added to the challenge's form.
    /// </summary>
    static int Challenge(Call call, int challengeID, int difference)
    {
        JObject challenge = (JObject)call.Game["challengeData"][challengeID];
        challenge["form"] = (string)challenge["form"] + (difference > 0 ? "W" : difference < 0 ? "L" : "D");
        if (difference < 0)
        {
            return 0;
        }
        if (difference == 0)
        {
            return 1;
        }
        challenge["progress"] = (int)challenge["progress"] + 1;
        int target = (int)call.Server.Data["rules"]["challengeRewards"]["progress"][challengeID % 6];
        return (int)challenge["progress"] >= target ? 3 : 2;
    }
}
