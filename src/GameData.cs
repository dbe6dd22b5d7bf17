using System;

/// <summary>
/// The customer's game data: the gameData part of clubdataunity, and the reply of most requests
/// (each reply holds only the fields it changes). Dates are Unix seconds on the server's clock.
/// </summary>
[Serializable]
public class GameData
{
    // The result of a request; its meaning depends on the request (> 0 or >= 0 is success).
    public int success;
    public int serverTime;
    public int lastOnlineDateTS;
    public int isTestAccount;
    public int claimedDailyLoginToday;
    public int rewardOffersOn;
    public int offerTime;
    public int extraInfo;
    public int numSupportMsgs;
    public int numPackEditSlots;
    public string currencyCode;

    public ClubData clubData = new ClubData();
    public ClanData clanData = new ClanData();
    public TacticsData tacticsData = new TacticsData();
    public PackData packData = new PackData();
    public MPData mpData = new MPData();
    public SettingsData settingsData = new SettingsData();
    public DonationMessageData donationMessageData = new DonationMessageData();
    public FacebookIncentiveData facebookIncentiveData = new FacebookIncentiveData();
    public ShopPromotionsData shopPromotionsData = new ShopPromotionsData();
    public DirectFriendlyData activeDirectFriendlyRequest = new DirectFriendlyData();

    // playerDataIDs runs parallel to playerData.
    public PlayerData[] playerData = new PlayerData[0];
    public int[] playerDataIDs = new int[0];
    public PlayerData[] allPlayerData = new PlayerData[0];
    public PlayerData[] transferData = new PlayerData[0];
    public PlayerChangesData[] playerChangesData = new PlayerChangesData[0];

    public int dataPackID;
    public string dataPackName;
    public int dataPackVote;
    public int dataPackRating;
    public int dataPackChanged;
    public DataPackData[] dataPackData = new DataPackData[0];

    public KitData[] kitData = new KitData[0];
    public int[] clubKits = new int[0];
    public int[] selectedClubKits = new int[0];
    public int[] shopCreditAmounts = new int[0];
    public string[] shopPricesData = new string[0];
    public PackRewardData[] packRewardData = new PackRewardData[0];
    public int[] managerLevelUnlocksData = new int[0];

    public ServerAchievement[] achievementsData = new ServerAchievement[0];
    public ChallengeData[] challengeData = new ChallengeData[0];
    public TournamentTypeData[] tournamentList = new TournamentTypeData[0];
    public InfoData[] infoData = new InfoData[0];
    public FixtureData[] fixtureData = new FixtureData[0];
    public FixtureData[] tvFixtureData = new FixtureData[0];

    public FriendData[] friendsList = new FriendData[0];
    public FriendInviteData[] friendInviteData = new FriendInviteData[0];
    public ClanInviteData[] clanInviteData = new ClanInviteData[0];

    // Another club's profile, as the player profile modal shows it.
    public ClubData viewedProfileClubData = new ClubData();
    public PlayerData[] viewedProfileplayerData = new PlayerData[0];
    public TacticsData viewedProfileTacticsData = new TacticsData();
    public int[] viewedManagerLevelUnlocksData = new int[0];
}

[Serializable]
public class SettingsData
{
    // Percent of the match's trophies added for watching a video.
    public int VideoWinTrophyBonus;
    public int VideoLoseTrophyBonus;
    public int CrossPromoPopup;
}

/// <summary>
/// The XP donated to the customer's requested player, one entry per donating club.
/// </summary>
[Serializable]
public class DonationMessageData
{
    public int[] dm_PlayerDataID = new int[0];
    public int[] dm_XPSent = new int[0];
    public int[] dm_XPMax = new int[0];
    public string[] dm_ClubName = new string[0];
}

[Serializable]
public class FacebookIncentiveData
{
    public bool hasConnectedFacebook;
    public bool connectFreePackAvailable;
    public bool connectFreePackUnlocked;
    public bool connectFreePackClaimed;
}

[Serializable]
public class ShopPromotionsData
{
    public int[] shop_PromotionType = new int[0];
}
