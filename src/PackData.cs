using System;

/// <summary>
/// What a bought or opened pack gave: the new players, the players who gained XP (with the XP
/// each gained) and the cash and credit bonuses.
/// </summary>
[Serializable]
public class PackData
{
    public int rewardCount;
    public int addedPlayersNum;
    public int[] addedPlayers = new int[0];
    public int levelProgressPlayersNum;
    public int[] levelProgressPlayers = new int[0];
    public int[] levelProgressPlayersCount = new int[0];
    public int CashBonus;
    public int CreditBonus;
}

/// <summary>
/// The rewards of a custom pack (pack levels with no configPackData row).
/// </summary>
[Serializable]
public class PackRewardData
{
    public int PackLevel;
    public int Cash;
    public int Credits;
    public int GoodXP;
    public int SuperbXP;
    public int UltimateXP;
}

/// <summary>
/// The reply to packstart: the club's pack timers and slots.
/// </summary>
[Serializable]
public class PackSlotDataDownload
{
    public int playerRequestTime;
    public int freePackDate;
    public int goalPackLevel;
    public int goalPackDate;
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

/// <summary>
/// The reply to buyDataPackSlot.
/// </summary>
[Serializable]
public class BuyDataPackSlotResponse
{
    public int numPackEditSlots;
}

/// <summary>
/// The shop's special offer for an arena, built by Util.GetShopPromotionData.
/// </summary>
public class ShopPromo
{
    public int arenaToShow;
    // When the customer first saw the offer (Unix seconds), 0 if never.
    public int promoStart;
    public int packRarity;
    public int coinLevel;
    public int cashLevel;
    public int pricePoint;
    public int valueStar;
    public bool showStar;
}

/// <summary>
/// A kit; TextColour is a hex colour.
/// </summary>
[Serializable]
public class KitData
{
    public int KitID;
    public int CoinAmount;
    public int IsAvailableInShop;
    public string TextColour;
}
