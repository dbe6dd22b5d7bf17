using System;
using System.Collections.Generic;

/// <summary>
/// The customer's club (clan): clanID 0 means not in one. goalCountTime is Unix seconds.
/// </summary>
[Serializable]
public class ClanData
{
    public int clanID;
    public string clanName;
    public string description;
    public int badgeID;
    public int homeKitID;
    public int clanType;
    public int countryCode;
    public int requiredTrophies;
    public int goalCount;
    public int goalCountTotal;
    public int goalCountClaimed;
    public int goalCountTime;
    public ClanMemberData[] clanMembers = new ClanMemberData[0];
    public List<ClanMessageData> clanMessages = new List<ClanMessageData>();
}

[Serializable]
public class ClanMemberData
{
    public int customerID;
    public string clubName;
    public int gamePoints;
    // 2 manager, 1 assistant manager, 0 coach.
    public int roleID;
}

/// <summary>
/// One entry of the club's message list. messageType says which of the other fields it uses:
/// 0 text, 1 joined, 2 left, 3 promoted, 4 demoted, 5 kicked (target*, roleID), 6 a friendly to
/// join (roomID, betAmount), 7 a request for XP (playerDataID, xpSent, xpMax), 8 a shared replay
/// (fixtureID, roomID, views). messageDate is Unix seconds.
/// </summary>
[Serializable]
public class ClanMessageData
{
    public int clanMessageID;
    public int messageType;
    public int customerID;
    public int clubID;
    public string clubName;
    public string message;
    public int messageDate;
    public int targetCustomerID;
    public string targetClubName;
    public int roleID;
    public int playerDataID;
    public int xpSent;
    public int xpMax;
    public string fixtureID;
    public string roomID;
    public int betAmount;
    public int views;
}

/// <summary>
/// An invitation to join a club. Date is Unix seconds.
/// </summary>
[Serializable]
public class ClanInviteData
{
    public int ClanID;
    public string ClanName;
    public string SenderClubName;
    public int Date;
}

/// <summary>
/// A friend request. Date is Unix seconds.
/// </summary>
[Serializable]
public class FriendInviteData
{
    public int SenderCustomerID;
    public string SenderClubName;
    public int Date;
}

[Serializable]
public class FriendData
{
    public int CustomerID;
    public string ClubName;
    public int GamePoints;
}

/// <summary>
/// A direct friendly match request from another customer, waiting in a Photon room.
/// </summary>
[Serializable]
public class DirectFriendlyData
{
    public int customerID;
    public int clubID;
    public string clubName;
    public int gamePoints;
    public int betAmount;
    public string roomID;
}
