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
}

[Serializable]
public class ClanMessageData
{
    public int clanMessageID;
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
