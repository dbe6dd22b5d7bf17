using System;

/// <summary>
/// A club (the customer's own, or another club's profile). Dates are Unix seconds on the
/// server's clock; a pack slot date of 0 or less means the slot has not started unlocking.
/// </summary>
[Serializable]
public class ClubData
{
    public int customerID;
    public int clubID;
    public string clubName;
    public int numericCountryCode;
    public int level;
    public int managerPoints;
    public int cash;
    public int credits;
    public int gamePoints;
    public int highestGamePoints;
    public int numPlayers;
    // When the customer last saw the player changes.
    public int date;
    public int infoViewedDate;
    public int messagesSinceLastLogin;
    public int changeNameCounter;
    public int newPlayerUpgrades;
    public int newPlayerCount;

    public int tutorialWins;
    public int tutorialStage;
    public int tutorialComplete;
    public int forceTutorial;

    public int clanID;
    public string clanName;
    public int clanBadgeID;
    // 1 assistant manager, 2 manager.
    public int clanRoleID;
    public int donatedTotal;

    // The room of a match still running, "" or "0" for none.
    public string roomID;
    public int tournamentID;
    public int tournamentTypeID;

    public int matchesPlayed;
    public int wins;
    public int winsThreeGoal;
    public int consecutiveWin;
    public int consecutiveWinsThreeGoal;
    public int cleanSheets;
    public int consecutiveCleanSheets;
    public int bestSeason;
    public int previousSeason;
    public int legendTrophies;
    public int tournamentsWon;
    public int tournamentsPlayed;

    public int playerRequestTime;
    public int freePackDate;
    public int goalPackDate;
    public int goalPackLevel;
    public int slot1PackDate;
    public int slot1PackLevel;
    public int slot1PackArena;
    public int slot2PackDate;
    public int slot2PackLevel;
    public int slot2PackArena;
    public int slot3PackDate;
    public int slot3PackLevel;
    public int slot3PackArena;
    public int slot4PackDate;
    public int slot4PackLevel;
    public int slot4PackArena;
}
