using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The club ("clan") page and the friends area, a component on the scene object "Clan". It draws
/// the club screen in its three states (locked below manager level 2, not in a club, in a club),
/// sends the club and friend requests to the server and applies the club and friend messages that
/// SocketClient receives.
/// </summary>
public class Clan : MonoBehaviour
{
    public enum OptionButtons { leftButton, rightButton }

    /// <summary>
    /// Read by ScreenController to decide whether the club screen scrolls.
    /// </summary>
    public static bool inAClan;

    // Shared by the not-in-club and in-club states; each state parents them under its own screen.
    public GameObject searchPanel;
    public GameObject socialPanel;
    public Sprite[] clanHomeKits;

    public int currentClanTab;
    // Set by SocketClient before a refresh that it starts itself, so the list does not jump to the
    // newest message.
    public bool disableBounce;
    // When set, the friends area is opened to pick the friend of a direct friendly.
    public bool viewFriendlyPickerIntent;

    // Country code -> the suffix of its "cn-" text key. 0 and 999 both stand for international.
    public Dictionary<int, string> clanCountries = new Dictionary<int, string>
    {
        { 0, "international" }, { 999, "international" },
        { 32, "argentina" }, { 76, "brazil" }, { 250, "france" }, { 276, "germany" }, { 380, "italy" },
        { 528, "netherlands" }, { 620, "portugal" }, { 643, "russia" }, { 724, "spain" },
        { 792, "turkey" }, { 826, "united-kingdom" }, { 840, "united-states" }
    };
    public string[] clanTypes = { "club-type-open", "club-type-invite-only", "club-type-closed" };
    public List<string> clanTrophies = new List<string> { "0", "200", "400", "800", "1200", "1600", "2000", "3000", "4000", "5000" };

    public int searchClanCountryCode;
    public int createClanCountry = 999;
    public int createClanBadge = 1;
    public int createClanKit;
    public int settingsClanType;
    public int settingsClanTrophies;
    public int settingsClanCountryCode;
    public int settingsClanbadge;
    public int settingsClankit;

    /// <summary>
    /// The countries offered in the country lists, without the international codes.
    /// </summary>
    public IEnumerable<int> countryCodes
    {
        get { return clanCountries.Keys.Where(code => code != 0 && code != 999); }
    }

    public void AcceptClanInvite(int clanID)
    {
        throw new NotImplementedException();
    }

    public void RejectClanInvite(int clanID)
    {
        throw new NotImplementedException();
    }

    public void acceptFriendRequest(int customerID)
    {
        throw new NotImplementedException();
    }

    public void rejectFriendRequest(int customerID)
    {
        throw new NotImplementedException();
    }

    public void GetUsersClanData()
    {
        throw new NotImplementedException();
    }

    public void DrawSocialPage(GameObject parent)
    {
        throw new NotImplementedException();
    }

    public void SetupInClanScreens()
    {
        throw new NotImplementedException();
    }

    public void SetupNotInClanScreens()
    {
        throw new NotImplementedException();
    }

    public void LockedClanTabs(int tab)
    {
        throw new NotImplementedException();
    }

    public void SwitchNotInClanTabs(int tab)
    {
        throw new NotImplementedException();
    }

    public void ChangeClanTab(int tab)
    {
        throw new NotImplementedException();
    }

    public void CalculateClubScreenHeight(bool enteringClubScreen)
    {
        throw new NotImplementedException();
    }

    public bool CheckClanConditionsMet(int requiredTrophies, int clanType)
    {
        throw new NotImplementedException();
    }

    public void DrawClanLeaguePack(GameObject panel, int goals)
    {
        throw new NotImplementedException();
    }

    public void KickClanMember(int customerID, string clubName)
    {
        throw new NotImplementedException();
    }

    public void HostFriendlyGame(int arenaLevel, string message, int betAmount)
    {
        throw new NotImplementedException();
    }

    public void ShowFriendliesPicker()
    {
        throw new NotImplementedException();
    }

    public void FacebookStartup()
    {
        throw new NotImplementedException();
    }

    public void UpdateMsgNotificationImageForFacebook()
    {
        throw new NotImplementedException();
    }

    public void updateDonationMessageXP(int playerDataID, int xpSent = 0, int xpMax = 0)
    {
        throw new NotImplementedException();
    }

    public void ClanInviteDataHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void JoinClanDataHandler(string dataPush, bool stateCustomer, bool fromInvite = false)
    {
        throw new NotImplementedException();
    }

    public void LeaveClanDataHandler(string dataPush, bool stateCustomer)
    {
        throw new NotImplementedException();
    }

    public void FriendInviteDataHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void FriendAcceptDataHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void OnlineCustomersInClanHandler(string dataPush, bool stateCustomer)
    {
        throw new NotImplementedException();
    }

    public void PushedClanMessageHandler(string dataPush, bool roleChanged = false)
    {
        throw new NotImplementedException();
    }

    public void PushedClanKickMessageUpdatedHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void PushedClanFriendlyMessageDeletedHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void DeleteFriendlyMessageHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void DestroyMessageObject(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void ShareFixtureMessageHandler(string dataPush, bool stateCustomer)
    {
        throw new NotImplementedException();
    }

    public void SendPlayerRequestDataHandler(string dataPush, bool stateCustomer)
    {
        throw new NotImplementedException();
    }

    public void sendPlayerDonationCallBack(string dataPush, bool stateCustomer)
    {
        throw new NotImplementedException();
    }

    public void RewardFacebookInvitersDataHandler(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void FixtureViewedCallback(string dataPush)
    {
        throw new NotImplementedException();
    }

    public void addFriend(int customerID, Transform button, Transform buttonHitbox)
    {
        throw new NotImplementedException();
    }

    public void removeFriend(int customerID, Transform button, Transform buttonHitbox)
    {
        throw new NotImplementedException();
    }

    public void DemoteClanMember(int customerID, int clanRoleID, string clubName)
    {
        throw new NotImplementedException();
    }

    public void PromoteClanMember(int customerID, int clanRoleID, string clubName)
    {
        throw new NotImplementedException();
    }

    public void InviteClanMember(int clanID, int customerID)
    {
        throw new NotImplementedException();
    }

    public void sendPlayerRequestMessage(string playerDataID)
    {
        throw new NotImplementedException();
    }

    public void LeaveClan()
    {
        throw new NotImplementedException();
    }

    public void JoinClan(int clanID)
    {
        throw new NotImplementedException();
    }

    public string CycleClanType(OptionButtons button, bool create)
    {
        throw new NotImplementedException();
    }

    public string CycleClanTrophies(OptionButtons button, bool create, bool search)
    {
        throw new NotImplementedException();
    }

    public void ChangeClanSettings(string description)
    {
        throw new NotImplementedException();
    }
}
