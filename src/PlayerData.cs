using System;

/// <summary>
/// A player card: one of the club's squad, a transfer-list player, or one of the data pack's
/// players. rating is the card's potential, levelRating its current rating.
/// </summary>
[Serializable]
public class PlayerData
{
    public int playerDataID;
    public string playerName;
    public int rating;
    public int levelRating;
    public int level;
    public int levelProgress;
    // "Y" for a retired (legend) card, "N" otherwise.
    public string retired;
    // 1 is the keeper.
    public int positionID;
    public int positionDescription;
    public string countryDataID;
    public int arenaLevel;
    public int coinValue;
    // 1 until the customer has looked at a new card.
    public int newPlayer;
    public int[] abilities = new int[0];
    // When a transfer-list player leaves the list (Unix seconds).
    public int TransferTime;

    public int attrAge;
    public int attrNumVotes;
    public string attrStr;

    public float weight;
    public float height;
    public int skinColour;
    public int facialHair;
    public int hairColour;
    public int hairstyle;

    public object Clone()
    {
        return MemberwiseClone();
    }
}

/// <summary>
/// The reply to getTransferList.
/// </summary>
[Serializable]
public class PlayerDataArray
{
    public PlayerData[] PlayerData = new PlayerData[0];
}

/// <summary>
/// A data pack's own data for one player.
/// </summary>
[Serializable]
public class PlayerDataPackData
{
}

/// <summary>
/// A change to the cards since the customer last looked (ChangeType 1 new player, 2 card
/// change, 3 legacy upgrade).
/// </summary>
[Serializable]
public class PlayerChangesData
{
    public int ViewedDate;
    public int ChangeType;
    public int PlayerDataID;
    public int IsUpgrade;
}

/// <summary>
/// The club's line-up: lineup[i] is the playerDataID in pitch box i.
/// </summary>
[Serializable]
public class TacticsData
{
    public int formationID;
    public int[] lineup = new int[0];
}
