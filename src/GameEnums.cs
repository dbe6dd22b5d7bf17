/// <summary>
/// The states of the main screen's packs and timers, and the kinds of cards and modals.
/// </summary>
public enum GoalPackState
{
    NotYetAvailable,
    NeedMoreGoals,
    WaitForNextPack,
    GoalPackAvailable
}

public enum PackState
{
    NotYetAvailable,
    PackAvailable,
    WaitForNextPack
}

public enum LeaguePackState
{
    CollectPack,
    ClaimPack,
    CountDownPack
}

public enum PlayerModalType
{
    Normal,
    SquadPlayer,
    ShopPlayer,
    ChallengesPlayerModal
}

public enum PlayerCardType
{
    Normal,
    PackPlayer,
    ShopPlayer,
    TacticsPlayer,
    SquadPlayer,
    SmallCardTemplate,
    MultiplayerLineup,
    SummaryCard,
    DonationCard,
    DonationRequest
}

public enum PlatformType
{
    Android,
    Amazon,
    IOS,
    Steam
}

/// <summary>
/// The layer a modal opens on (ModalController.displayModal's modalLayer).
/// </summary>
public static class ModalSounds
{
    public const int menu = 1;
}

/// <summary>
/// The rewarded video's state, kept across scenes: the button that asked for the video.
/// </summary>
public static class UnityRewardAdsState
{
    public static string activeButton;
    public static bool adMobRewardBasedEventHandlersSet;
}
