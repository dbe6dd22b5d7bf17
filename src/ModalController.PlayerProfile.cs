/*
 * Fills a player profile modal for one viewed club: it decides which social and clan actions are
 * offered, then writes localized labels and stats, and in a second step lays out the club's lineup
 * cards on a formation pitch. The code works on two sibling trees. profileContent holds the
 * visible elements and profileHitboxes holds the clickable Button objects, which often share the
 * same child names. Each hitbox gets a RemoteButtonAnimator pointed at the visible element's
 * Animator, so presses animate the visual rather than the invisible hit area. Visibility decisions
 * compare the viewed ClubData with the local player's data in gm.gameData. Every element is
 * reached with Transform.Find by exact child name, so renaming a prefab child makes Find return
 * null and the following call throws a NullReferenceException.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ModalController : MonoBehaviour
{
    /// <summary>
    /// Draws everything except the lineup. playerData is read only for its length in the card
    /// collection count, and managerLevelUnlocks only feeds the attribute boost lookups. Click
    /// handlers are closures that capture clubData and the looked-up transforms, so they act on the
    /// club that was shown when the handler was added.
    /// </summary>
    private void DrawAllPlayerProfileText(Transform profileContent, Transform profileHitboxes, ClubData clubData,  PlayerData[] playerData, int[] managerLevelUnlocks)
    {
        // GameObject.Find returns null when no active object named "Clan" exists, and GetComponent
        // would then throw. The component found here is captured by the friend, promote, demote
        // and invite handlers below.
        Clan clan = GameObject.Find("Clan").GetComponent<Clan>();

        // The arena level is derived from the viewed club's game points, not the local player's,
        // and is used later to load the arena image.
        int arenaLevel = Util.GetArenaLevel(clubData.gamePoints);

        // Visible elements and their hit boxes are kept in pairs and toggled together, so a button
        // never shows without a click area or the reverse.
        Transform profileInviteButton = profileContent.Find("PlayerProfile-GameInviteButton");
        Transform profileInviteButtonHitbox = profileHitboxes.Find("PlayerProfile-GameInviteButton");

        Transform profileClanText = profileContent.Find("PlayerProfile-ClanNameBtn");
        Transform profileClanHitBox = profileHitboxes.Find("PlayerProfile-ClanButton");

        // This is the same "PlayerProfile-InviteBtn" child that the rank check, the friend match
        // and the clan branch toggle by name further down, so whichever of those runs last decides
        // its visibility.
        Transform askToJoin = profileContent.Find("PlayerProfile-InviteBtn");
        Transform askToJoinHitbox = profileHitboxes.Find("PlayerProfile-InviteBtn");

        Transform friendInviteButton = profileContent.Find("PlayerProfile-FriendRequestInvite");
        Transform friendInviteButtonHitbox = profileHitboxes.Find("PlayerProfile-FriendRequestBtn");

        Transform friendRemoveButton = profileContent.Find("PlayerProfile-FriendRequestRemove");
        Transform friendRemoveButtonHitBox = profileHitboxes.Find("PlayerProfile-FriendRemoveBtn");
        
        //if it's ourself we don't display the game invite button
        if (clubData.customerID != Int32.Parse(PlayerPrefs.GetString("ASDFLKJASFD2321-S01zk")))
        {
            //we check the game point difference, and only able to invite people in the same level
            float rankSpread = gm.gameData.clubData.gamePoints - clubData.gamePoints;
            // rankSpread is the local points minus the viewed points, and the window is inclusive
            // on both ends. For example, 2500 local against 1800 viewed gives 700 and the buttons
            // show, while against 1600 it gives 900 and they hide.
            if (rankSpread <= 800 && rankSpread >= -800)
            {
                // This turns on the ask-to-join object together with the game invite, but the clan
                // check below runs later and can turn it off again.
                profileContent.Find("PlayerProfile-InviteBtn").gameObject.SetActive(true);
                profileInviteButton.gameObject.SetActive(true);
                profileInviteButtonHitbox.gameObject.SetActive(true);
            }
            else
            {
                profileContent.Find("PlayerProfile-InviteBtn").gameObject.SetActive(false);
                profileInviteButton.gameObject.SetActive(false);
                profileInviteButtonHitbox.gameObject.SetActive(false);
            }

            //friend handling
            for (int i = 0; i < gm.gameData.friendsList.Length; i++)
            {
                // This runs once per friend entry until a match breaks the loop.
                if (gm.gameData.friendsList[i].CustomerID != clubData.customerID)
                {
                    // A non-matching entry shows the add-friend button. Because the loop keeps
                    // going, this is re-applied for every entry until a match is found.
                    friendInviteButton.gameObject.SetActive(true);
                    friendInviteButtonHitbox.gameObject.SetActive(true);
                    friendInviteButton.GetComponentInChildren<Text>().text = Translation.GetText("add-friend");

                    // Clearing first keeps exactly one addFriend handler when several non-matching
                    // entries run this block in turn. Without it, each entry would stack another
                    // listener and one click would send several requests.
                    friendInviteButtonHitbox.GetComponent<Button>().onClick.RemoveAllListeners();
                    friendInviteButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Both transforms are passed along so the clan component can update the
                        // same button pair after the request.
                        clan.addFriend(clubData.customerID, friendInviteButton, friendInviteButtonHitbox);
                    });
                    friendInviteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(friendInviteButton.GetComponent<Animator>());
                }
                else if (gm.gameData.friendsList[i].CustomerID == clubData.customerID)
                {
                    // A matching entry means the viewed club is already a friend, so add-friend is
                    // replaced by remove-friend.
                    friendInviteButton.gameObject.SetActive(false);
                    friendInviteButtonHitbox.gameObject.SetActive(false);

                    friendRemoveButton.gameObject.SetActive(true);
                    friendRemoveButtonHitBox.gameObject.SetActive(true);
                    friendRemoveButton.GetComponentInChildren<Text>().text = Translation.GetText("remove-friend");

                    friendRemoveButtonHitBox.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        clan.removeFriend(clubData.customerID, friendRemoveButton, friendRemoveButtonHitBox);
                    });
                    friendRemoveButtonHitBox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(friendRemoveButton.GetComponent<Animator>());

                    // For a friend, the game invite is shown whatever the rank spread, which
                    // overrides the ±800 decision made above.
                    profileContent.Find("PlayerProfile-InviteBtn").gameObject.SetActive(true);
                    profileInviteButton.gameObject.SetActive(true);
                    profileInviteButtonHitbox.gameObject.SetActive(true);
                    // Stopping here means no later entry can switch the buttons back to
                    // add-friend.
                    break;
                }
            }
            // With an empty list the loop body never runs, so the add-friend button has to be set
            // up directly here.
            if (gm.gameData.friendsList.Length == 0)
            {
                friendInviteButton.gameObject.SetActive(true);
                friendInviteButtonHitbox.gameObject.SetActive(true);
                friendInviteButton.GetComponentInChildren<Text>().text = Translation.GetText("add-friend");


                friendInviteButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                {
                    clan.addFriend(clubData.customerID, friendInviteButton, friendInviteButtonHitbox);
                });
                friendInviteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(friendInviteButton.GetComponent<Animator>());
          
            }
            //if the player is in the clan we don't display the join button
            if (clubData.clanID == gm.gameData.clanData.clanID)
            {

                // A club in the same clan cannot be invited to it, so the clan invite and its
                // hitbox are hidden.
                profileContent.Find("PlayerProfile-InviteBtn").gameObject.SetActive(false);
                profileHitboxes.Find("PlayerProfile-InviteBtn").gameObject.SetActive(false);
                //we then check if the current player is higher in rank than the inspection player
                if (clubData.clanRoleID < gm.gameData.clubData.clanRoleID)
                {
                    // This block is reached only when the local role ID is numerically higher than
                    // the viewed one. For example, a local role 2 can act on roles 1 and 0, but
                    // not on role 2 or higher.
                    Transform profileDemoteButton = profileContent.Find("PlayerProfile-DemoteBtn");
                    Transform profileDemoteButtonHitbox = profileHitboxes.Find("PlayerProfile-DemoteBtn");

                    Transform profilePromoteButton = profileContent.Find("PlayerProfile-PromoteBtn");
                    Transform profilePromoteButtonHitbox = profileHitboxes.Find("PlayerProfile-PromoteBtn");
                    //if we are an admin, we need to demote first to get the button back to users
                    if (clubData.clanRoleID > 0)
                    {
                        // A viewed role above 0 gets "demote". For example, role 1 is demoted, and
                        // only at role 0 does the same button become "remove".
                        profileDemoteButton.gameObject.SetActive(true);
                        profileDemoteButtonHitbox.gameObject.SetActive(true);
                        profileDemoteButton.GetComponentInChildren<Text>().text = Translation.GetText("club-demote");
                        profileDemoteButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            // The current role is sent so the clan component can step it down. The
                            // modal is closed right after the request.
                            clan.DemoteClanMember(clubData.customerID, clubData.clanRoleID, clubData.clubName);
                            closeModal();
                        });
                        profileDemoteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(profileDemoteButton.GetComponent<Animator>());
                    }
                    else
                    {
                        // At role 0 there is nothing left to demote, so the same button pair is
                        // relabeled and removes the member through this class's KickClanMember.
                        profileDemoteButton.gameObject.SetActive(true);
                        profileDemoteButtonHitbox.gameObject.SetActive(true);
                        profileDemoteButton.GetComponentInChildren<Text>().text = Translation.GetText("club-remove");
                        profileDemoteButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            KickClanMember(clubData.customerID, clubData.clubName);
                        });
                        profileDemoteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(profileDemoteButton.GetComponent<Animator>());
                    }

                    // Promote is offered in both the demote and the remove case, that is, to any
                    // member ranked below the local player.
                    profilePromoteButton.gameObject.SetActive(true);
                    profilePromoteButtonHitbox.gameObject.SetActive(true);
          
                    profilePromoteButton.GetComponentInChildren<Text>().text = Translation.GetText("club-promote");
                    profilePromoteButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        clan.PromoteClanMember(clubData.customerID, clubData.clanRoleID, clubData.clubName);
                    });
                    profilePromoteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(profilePromoteButton.GetComponent<Animator>());
                }

            }
            else
            //not in the clan, and the clan type is not closed so we enable the join button
            {
                // These resolve to the same objects as askToJoin and askToJoinHitbox above.
                Transform askToJoinButton = profileContent.Find("PlayerProfile-InviteBtn");
                Transform askToJoinButtonHitbox = profileHitboxes.Find("PlayerProfile-InviteBtn");

                // An invite needs the local player to be in a clan (clanID above 0) and that
                // clan's type not to be 2.
                if (gm.gameData.clanData.clanID > 0 && gm.gameData.clanData.clanType != 2)
                {
                    askToJoinButton.gameObject.SetActive(true);
                    askToJoinButtonHitbox.gameObject.SetActive(true);
                    askToJoinButtonHitbox.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        // Invites the viewed customer into the local player's clan, not into the
                        // viewed club's clan.
                        clan.InviteClanMember(gm.gameData.clanData.clanID, clubData.customerID);
                    });
                    askToJoinButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(askToJoinButton.GetComponent<Animator>());

                }
                else
                {
                    // When no invite is possible, the pair is hidden, which also undoes any
                    // enabling done by the rank check above.
                    askToJoinButton.gameObject.SetActive(false);
                    askToJoinButtonHitbox.gameObject.SetActive(false);
                }


            }
        }
        else
        {
            // Reached when the viewed customerID equals the integer parsed from the stored
            // PlayerPrefs value, and Int32.Parse throws if that stored text is not an integer. On
            // this path only the invite controls are switched off, and the friend and clan
            // controls are not touched.
            profileContent.Find("PlayerProfile-InviteBtn").gameObject.SetActive(false);
            profileInviteButton.gameObject.SetActive(false);
            profileInviteButtonHitbox.gameObject.SetActive(false);
        }

        // Uses the arena level computed from the viewed club's points.
        profileContent.Find("ArenaImage").GetComponent<ArenaImageController>().LoadArenaImage(arenaLevel);

        LoadClanBadge(clubData.clanBadgeID, profileContent.Find("PlayerProfile-ClubBadge"));

        // Shows the current game points, the same value the rank spread was computed from.
        profileContent.Find("PlayerProfile-Points").Find("PlayerProfile-PointsText").GetComponent<Text>().text = clubData.gamePoints.ToString();

        profileInviteButton.Find("PlayerProfile-GameInviteButtonText").GetComponent<Text>().text = Translation.GetText("friendly-match");

        //we display the nickname and customer ID here
        profileContent.Find("PlayerProfile-ClubNameBar").Find("PlayerProfile-ClubNameText").GetComponent<Text>().text = (clubData.clubName);
        // The ID is shown in uppercase hexadecimal between "#D" and "X". For example, customerID
        // 255 gives "ff", then "FF", and displays as "#DFFX".
        profileContent.Find("PlayerProfile-ClubNameBar").Find("PlayerProfile-CustomerID").GetComponent<Text>().text = "#D" + Convert.ToString(clubData.customerID, 16).ToUpper() + "X";

        profileClanText.Find("PlayerProfile-ClanNameText").GetComponent<Text>().text = clubData.clanName;

        // This handler is added even when the button is hidden. It closes every modal before
        // opening the friendly match modal for this customer.
        profileInviteButtonHitbox.GetComponent<Button>().onClick.AddListener(() => {
            closeAllModals();
            ShowFriendlyModal(true, clubData.customerID);
        });
        profileInviteButtonHitbox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(profileInviteButton.GetComponent<Animator>());

        // A clanID of 0 is treated as having no clan, so the clan name link is hidden. Any other
        // ID opens that clan's leaderboard.
        if (clubData.clanID != 0)
        {
            profileClanHitBox.GetComponent<Button>().onClick.AddListener(() => {
                ShowClanLeaderboardModal(clubData.clanID);
            });
            profileClanHitBox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(profileClanText.GetComponent<Animator>());

        }
        else
        {
            profileClanText.gameObject.SetActive(false);
            profileClanHitBox.gameObject.SetActive(false);
        }
       
        // The manager level drives the per-match use counts and the level badge below.
        int manLevel = clubData.level;

        GameObject oManagerLevelProfile = profileContent.Find("ManagerLevelProfille").gameObject;

        Transform attributeBoostPanel = oManagerLevelProfile.transform.Find("AttributeBoostPanel");
        Transform specialAbilitiesPanel = oManagerLevelProfile.transform.Find("SpecialAbilitiesPanel");
        Transform tacticalChangesPanel = oManagerLevelProfile.transform.Find("TacticalChangesPanel");

        // The four special ability tiers are laid out in the order Good, Superb, Elite, Legend,
        // matching the tier indexes 0 to 3 used further down.
        specialAbilitiesPanel.Find("SpecialAbilitiesHeading").GetComponentInChildren<Text>().text = Translation.GetText("special-abilities");        
        specialAbilitiesPanel.Find("GoodCard").Find("Text").GetComponent<Text>().text = Translation.GetText("card-level-good");
        specialAbilitiesPanel.Find("SuperbCard").Find("Text").GetComponent<Text>().text = Translation.GetText("card-level-superb");
        specialAbilitiesPanel.Find("EliteCard (1)").Find("Text").GetComponent<Text>().text = Translation.GetText("card-level-elite");
        specialAbilitiesPanel.Find("LegendCard").Find("Text").GetComponent<Text>().text = Translation.GetText("card-level-legend");

        specialAbilitiesPanel.Find("GoodCard").Find("Text (2)").GetComponent<Text>().text = Translation.GetText("special-per-match");
        specialAbilitiesPanel.Find("SuperbCard").Find("Text (2)").GetComponent<Text>().text = Translation.GetText("special-per-match");
        specialAbilitiesPanel.Find("EliteCard (1)").Find("Text (2)").GetComponent<Text>().text = Translation.GetText("special-per-match");
        specialAbilitiesPanel.Find("LegendCard").Find("Text (2)").GetComponent<Text>().text = Translation.GetText("special-per-match");

        attributeBoostPanel.Find("SpecialAbilitiesHeading").GetComponentInChildren<Text>().text = Translation.GetText("attributes-boost");
        tacticalChangesPanel.Find("TacticalChangesHeading").GetComponentInChildren<Text>().text = Translation.GetText("tactical-changes");
        tacticalChangesPanel.Find("EliteCard (1)").Find("Text (2)").GetComponent<Text>().text = Translation.GetText("special-per-match");

        // The use count is shown with an "x" prefix. For example, a result of 3 displays "x3".
        tacticalChangesPanel.Find("EliteCard (1)").Find("Text (1)").GetComponent<Text>().text = ("x" + Util.GetTacticalChangesUses(manLevel).ToString());

        // The first argument is the tier index: 0 for Good, 1 for Superb, 2 for Elite and 3 for
        // Legend.
        specialAbilitiesPanel.Find("GoodCard").Find("Text (1)").GetComponent<Text>().text = ("x" + Util.GetSpecialAbilitiesUses(0, manLevel).ToString());
        specialAbilitiesPanel.Find("SuperbCard").Find("Text (1)").GetComponent<Text>().text = "x" + (Util.GetSpecialAbilitiesUses(1, manLevel).ToString());
        specialAbilitiesPanel.Find("EliteCard (1)").Find("Text (1)").GetComponent<Text>().text = "x" + (Util.GetSpecialAbilitiesUses(2, manLevel).ToString());
        specialAbilitiesPanel.Find("LegendCard").Find("Text (1)").GetComponent<Text>().text = "x" + (Util.GetSpecialAbilitiesUses(3, manLevel).ToString());
        
        oManagerLevelProfile.transform.Find("ManagerLevelBarTitle").Find("ManagerLevelTitle").GetComponent<Text>().text = "" + Translation.GetText("manager-level");
        // Shows the raw manager level number inside the level image.
        oManagerLevelProfile.transform.Find("ManagerLevelImg").Find("ManagerLevelText").GetComponent<Text>().text = "" + manLevel.ToString();

        //lets check if we can unlock some manager boost level here
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-GoalkeeperOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedGKAttributes.Goalkeeping);
        // Each outfield attribute row gets its localized name here. The row names must match those
        // chosen in the loop below so the boost lands in the same row.
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-TacklingOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Tackling);
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-PassingOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Passing);
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-DribblingOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Dribbling);
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-ShootingOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Shooting);
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-StrengthOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Strength);
        attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find("PlayerModal-PaceOutter").Find("PlayerModal-Desc").GetComponent<Text>().text = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetAttributeString(GroupedOutfieldAttributes.Pace);

        // Holds the row name picked by the switch for the current iteration, and is read right
        // after the switch.
        string outterGroup = string.Empty;
        // There are seven groups: goalkeeping at index 0 and six outfield attributes at indexes 1
        // to 6. Each case sets both the boost and the row it is written to.
        for (int outGroup = 0; outGroup < 7; outGroup++)
        {
            int outterBoostLevel = 0;
            switch (outGroup)
            {
                case 0:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedGKAttributes.Goalkeeping, managerLevelUnlocks);
                    outterGroup = "PlayerModal-GoalkeeperOutter";
                    break;
                case 1:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Tackling, managerLevelUnlocks);
                    outterGroup = "PlayerModal-TacklingOutter";
                    break;
                case 2:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Passing, managerLevelUnlocks);
                    outterGroup = "PlayerModal-PassingOutter";
                    break;
                case 3:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Dribbling, managerLevelUnlocks);
                    outterGroup = "PlayerModal-DribblingOutter";
                    break;
                case 4:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Shooting, managerLevelUnlocks);
                    outterGroup = "PlayerModal-ShootingOutter";
                    break;
                case 5:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Strength, managerLevelUnlocks);
                    outterGroup = "PlayerModal-StrengthOutter";
                    break;
                case 6:
                    outterBoostLevel = BRITEVEX.Player.PlayerAttributeFunctions.PlayerAttributeFunctions.GetManagerLevelAttributeBoost(GroupedOutfieldAttributes.Pace, managerLevelUnlocks);
                    outterGroup = "PlayerModal-PaceOutter";
                    break;
                default:
                    break;
            }

            // A positive boost is shown with a plus sign, for example 3 becomes "+3". Zero or a
            // negative value shows "0".
            if (outterBoostLevel > 0)
            {
                attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find(outterGroup).Find("PlayerModal-AttrManagerBoost").GetComponent<Text>().text = ("+" + outterBoostLevel.ToString());
            }
            else
            {
                attributeBoostPanel.Find("ManagerPanelAttributesBoost").Find(outterGroup).Find("PlayerModal-AttrManagerBoost").GetComponent<Text>().text = "0";
            }
        }
     

        // Labels for the season record block are localized first, then the values are filled in
        // below.
        profileContent.Find("SeasonPanel").Find("WinsBarTitle").Find("WinsTitle").GetComponent<Text>().text = "" + Translation.GetText("profile-season-records");
        profileContent.Find("SeasonPanel").Find("BestSeason").Find("BestSeasonPointsTitle").GetComponent<Text>().text = "" + Translation.GetText("profile-best-season");
        profileContent.Find("SeasonPanel").Find("PreviousSeason").Find("PreviousSeasonPointsTitle").GetComponent<Text>().text = "" + Translation.GetText("profile-previous-season");
        profileContent.Find("SeasonPanel").Find("LegendTrophies").Find("LegendTrophiesTitle").GetComponent<Text>().text = "" + Translation.GetText("profile-season-trophies");

        // The visible info icon and its hitbox come from the two sibling trees by the same path.
        Transform infoTrans = profileContent.Find("SeasonPanel").Find("InfoButton").transform;
        Transform infoHitBoxTrans = profileHitboxes.Find("SeasonPanel").Find("InfoButton").transform;

        // The tooltip is created once per call and captured by the click handler, which shows that
        // same instance anchored at the info icon.
        GameObject positionInfoToolTip = ModalToolTipController.Instance().CreateToolTip(Translation.GetText("profile-season-info"), infoTrans);

        infoHitBoxTrans.GetComponent<Button>().onClick.AddListener(() =>
        {
            ModalToolTipController.Instance().ShowToolTip(positionInfoToolTip, infoTrans);
        });
        infoHitBoxTrans.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(infoTrans.GetComponent<Animator>());

        // A best season of 0 or less counts as having no season record, so all three values show
        // "-" and the GrayImage is left as it is.
        if (clubData.bestSeason > 0)
        {
            // With a record present, the GrayImage overlay is turned off and the real numbers are
            // shown.
            profileContent.Find("SeasonPanel").Find("GrayImage").gameObject.SetActive(false);
            profileContent.Find("SeasonPanel").Find("BestSeason").Find("BestSeasonPoints").GetComponent<Text>().text = clubData.bestSeason.ToString();
            profileContent.Find("SeasonPanel").Find("PreviousSeason").Find("PreviousSeasonPoints").GetComponent<Text>().text = clubData.previousSeason.ToString();
            profileContent.Find("SeasonPanel").Find("LegendTrophies").Find("LegendTrophies").GetComponent<Text>().text = clubData.legendTrophies.ToString();
        }
        else
        {
            profileContent.Find("SeasonPanel").Find("BestSeason").Find("BestSeasonPoints").GetComponent<Text>().text = "-";
            profileContent.Find("SeasonPanel").Find("PreviousSeason").Find("PreviousSeasonPoints").GetComponent<Text>().text = "-";
            profileContent.Find("SeasonPanel").Find("LegendTrophies").Find("LegendTrophies").GetComponent<Text>().text = "-";
        }

       
        //we fill the values here
        profileContent.Find("PlayerProfile-WinsBar").Find("PlayerProfile-WinsTitle").GetComponent<Text>().text = "" + Translation.GetText("wins");
        // Each stat bar is filled as a localized title plus the viewed club's value.
        profileContent.Find("PlayerProfile-WinsBar").Find("PlayerProfile-WinsText").GetComponent<Text>().text = "" + clubData.wins.ToString();

        profileContent.Find("PlayerProfile-StatsArenaBar").Find("PlayerProfile-StatsArenaText").GetComponent<Text>().text = "" + Translation.GetText("stats-arena");

        // Transform.Find accepts a slash-separated path, so this reaches a grandchild in one call.
        profileContent.Find("PlayerProfile-TournamentsArenaBar/PlayerProfile-StatsTournamentsText").GetComponent<Text>().text = "" + Translation.GetText("tournament");

        profileContent.Find("PlayerProfile-TournamentsWins/PlayerProfile-TournamentsWinsTitle").GetComponent<Text>().text = "" + Translation.GetText("fixture-win");
        profileContent.Find("PlayerProfile-TournamentsWins/PlayerProfile-TournamentsWinsText").GetComponent<Text>().text = "" + clubData.tournamentsWon.ToString();

        profileContent.Find("PlayerProfile-TournamentsPlayed/PlayerProfile-TournamentsPlayedTitle").GetComponent<Text>().text = "" + Translation.GetText("tournaments");
        profileContent.Find("PlayerProfile-TournamentsPlayed/PlayerProfile-TournamentsPlayedText").GetComponent<Text>().text = "" + clubData.tournamentsPlayed.ToString();

        profileContent.Find("PlayerProfile-LineUpBar").Find("PlayerProfile-LineUpText").GetComponent<Text>().text = "" + Translation.GetText("squadscreen-tactics");

        profileContent.Find("PlayerProfile-HighestTrophiesBar").Find("PlayerProfile-HighestTrophiesTitle").GetComponent<Text>().text = "" + Translation.GetText("highest-trophies");
        profileContent.Find("PlayerProfile-HighestTrophiesBar").Find("PlayerProfile-HighestTrophiesText").GetComponent<Text>().text = "" + clubData.highestGamePoints.ToString();

        profileContent.Find("PlayerProfile-MatchesPlayedBar").Find("PlayerProfile-MatchesPlayedTitle").GetComponent<Text>().text = "" + Translation.GetText("card-collection");
        // Shows owned cards against all cards in the game. For example, 42 owned of 120 displays
        // "42 / 120".
        profileContent.Find("PlayerProfile-MatchesPlayedBar").Find("PlayerProfile-MatchesPlayedText").GetComponent<Text>().text = "" + playerData.Length.ToString() + " / " + gm.gameData.allPlayerData.Length.ToString();

        profileContent.Find("PlayerProfile-ThreeGoalBar").Find("PlayerProfile-ThreeGoalTitle").GetComponent<Text>().text = "" + Translation.GetText("three-goal-wins");
        profileContent.Find("PlayerProfile-ThreeGoalBar").Find("PlayerProfile-ThreeGoalText").GetComponent<Text>().text = "" + clubData.winsThreeGoal.ToString();

        profileContent.Find("PlayerProfile-ConsecutiveWinsBar").Find("PlayerProfile-ConsecutiveWinsTitle").GetComponent<Text>().text = "" + Translation.GetText("consecutive-wins");
        profileContent.Find("PlayerProfile-ConsecutiveWinsBar").Find("PlayerProfile-ConsecutiveWinsText").GetComponent<Text>().text = "" + clubData.consecutiveWin.ToString();

        // This bar shows the localized total-donations label and the donatedTotal value.
        profileContent.Find("PlayerProfile-ConsecutiveThreeWinsBar").Find("PlayerProfile-ConsecutiveThreeWinsTitle").GetComponent<Text>().text = "" + Translation.GetText("profile-total-donations");
        profileContent.Find("PlayerProfile-ConsecutiveThreeWinsBar").Find("PlayerProfile-ConsecutiveThreeWinsText").GetComponent<Text>().text = "" + clubData.donatedTotal.ToString();
    }

    /// <summary>
    /// Places a card for each lineup member in the first five slots onto the pitch template for the
    /// club's formation. Bench positions and players that are not in the lineup are skipped.
    /// </summary>
    private void DrawPlayerProfileLineup(Transform profileContent, Transform profileHitboxes, PlayerData[] playerData, TacticsData tacticsData)
    {
        //lineup
        GameObject lineUpBar = profileContent.Find("PlayerProfile-LineUpBar").gameObject;
        RectTransform lineupRect = lineUpBar.transform.GetComponent<RectTransform>();

        GameObject tacticTemplate = profileContent.transform.Find("TacticsPitchTemplate").gameObject;

        // The child name is built from the formation ID, so formationID 3 activates "Formation3".
        // A missing child makes Find return null and this line throw.
        tacticTemplate.transform.Find("Formation" + tacticsData.formationID).gameObject.SetActive(true);

        string tacticsSortingLayerName = "Modal";

        for (int j = 0; j < playerData.Length; j++)
        {
            // Finds where this player's ID sits in the lineup array, with -1 meaning absent. For
            // example, with lineup [7, 3, 9, 12, 5, 8], player 9 is at index 2 and player 8 at
            // index 5.
            int lineupPosition = Array.IndexOf(tacticsData.lineup, playerData[j].playerDataID);
            // Only indexes 0 to 4 are drawn, so index 2 goes to box2, while index 5 and -1 are
            // skipped.
            if (lineupPosition >= 0 && lineupPosition < 5)
            {
                // A fresh card is made from the modal prefab for each placed player.
                GameObject tacticPlayer = (GameObject)Instantiate(GetModalPrefab(tacticCardOriginal));
                // The card is display-only here, so clicks on it are ignored.
                tacticPlayer.GetComponent<Button>().interactable = false;
                // Passing false keeps the card's local layout values, so it takes its place inside
                // the box rather than keeping its world position.
                tacticPlayer.transform.SetParent(tacticTemplate.transform.Find("Formation" + tacticsData.formationID).Find("box" + lineupPosition), false);

                RectTransform tacticPlayerRect = tacticPlayer.transform.GetComponent<RectTransform>();
                // Shifts the card by half its width to the right and half its height down from its
                // anchor.
                tacticPlayerRect.anchoredPosition = new Vector2(tacticPlayerRect.rect.width / 2, -tacticPlayerRect.rect.height / 2);

                // The data is assigned before FillPlayerCard so the card is drawn from this
                // player.
                tacticPlayer.GetComponent<PlayerCard>().PlayerData = playerData[j];
                tacticPlayer.transform.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.MultiplayerLineup, false);
             
                // This records the sorting layer of the background of the most recently placed
                // card.
                tacticsSortingLayerName = tacticPlayer.transform.Find("CardTemplate-Background").GetComponent<SpriteRenderer>().sortingLayerName;
            }
        }
    }

    private void DrawPlayerProfilePowerCards(Transform profileContent, TacticsData tacticsData)
    {
    }
}
