using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using System.Linq;
#if !UNITY_WINRT_10_0
using Newtonsoft.Json;
#else
using Newtonsoft.Json.Serialization;
#endif
using BRITEVEX.Player.PlayerFunctions;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms.GameCenter;

public partial class GameManager : MonoBehaviour
{
	//** Player Card Spawn callback
	public void BuyPlayerCallback( UnityWebRequest response )
	{
		//quick fix to prevent multiplayer double purchasing on latest firmware
		GameObject.Find("BuyPlayerMulti").transform.Find("Image").GetComponent<Button>().interactable = true;
		// just in case...refresh the player non multi menu button too
		GameObject.Find("BuyPlayer").transform.Find("Image").GetComponent<Button>().interactable = true;

		//extract the data from the response
		string jsonResult = response.downloadHandler.text;
		gameData.success = JsonUtility.FromJson<GameData>( jsonResult ).success;

		if( gameData.success > 0 )
		{
			gameData.packData = JsonUtility.FromJson<GameData>( jsonResult ).packData;
			gameData.playerData = JsonUtility.FromJson<GameData>( jsonResult ).playerData;
			gameData.playerDataIDs = JsonUtility.FromJson<GameData>( jsonResult ).playerDataIDs;
			gameData.clubData = JsonUtility.FromJson<GameData>( jsonResult ).clubData;
			gameData.extraInfo = JsonUtility.FromJson<GameData>( jsonResult ).extraInfo;

			bool bNewPlayerCard;
			int playerDataID = gameData.success;

			if( gameData.packData.addedPlayers.Length > 0 )
			{
				bNewPlayerCard = true;
				// Unity Analytics
				Analytics.CustomEvent("InGamePurchase", new Dictionary<string, object>
				{
					{"Type", "NewPlayer"},
					{"PlayerDataId", playerDataID},
				});
				// Appsflyer
				AppsFlyer.trackRichEvent("InGamePurchase", new Dictionary<string, string>() {
					{ "Type", "NewPlayer" },
					{ "PlayerDataId", playerDataID.ToString() },
				}
				);

				packReady = false;
				specialOfferOpenPack = false;
				this.packOpening.DrawPackOpeningScreen(10);
				PlayClip(mac.Pack_Open);

				//draw the new player card
				this.buyPackCallback(response);

				int newCardID = Array.IndexOf( gameData.playerDataIDs, playerDataID );
				int newCardTargetXP = PlayerFunctions.GetLevelProgressTarget( gameData.playerData[ newCardID ].level, gameData.playerData[ newCardID ].rating );
				GameObject.Find( "PlayerCardShopModal" ).transform.Find( "CardTemplate-ProgressBar" ).Find( "CardTemplateProgressBar(Clone)" ).Find( "CardTemplate-LevelOutterImage" ).GetComponent<ProgressBarController>().startProgressBarTransition( gameData.playerData[ newCardID ].levelProgress - gameData.extraInfo, gameData.playerData[ newCardID ].levelProgress, newCardTargetXP, 1.0f );
				return;
			}
			else
			{
				bNewPlayerCard = false;
				ShowToast(Translation.GetText("buyplayer-increased-XP"));
					
				// Unity Analytics
				Analytics.CustomEvent("InGamePurchase", new Dictionary<string, object>
				{
					{"Type", "PlayerXP"},
					{"PlayerDataId", playerDataID},
				});

				// Appsflyer event
				AppsFlyer.trackRichEvent("InGamePurchase", new Dictionary<string, string>() {
					{ "Type", "NewPlayer" },
					{ "PlayerDataId", playerDataID.ToString() },
				}
				);

				//update new cash balance
				GameObject.Find( "TopBarCashText" ).GetComponent<Text>().text = Util.NumberFormatter( gameData.clubData.cash );
			}
					
			int indexInSquad = 0;

			toggleAllPlayerObjects(true);
			if( bNewPlayerCard )
			{
				indexInSquad = Array.IndexOf( gameData.playerDataIDs, playerDataID );

				addPlayerToSpawnedArray( playerDataID, true );
				syncSquadSpawnedList();
				CheckForUpgradablePlayers( gameData.playerData );
			}
			else
			{
				syncSquadSpawnedList();

				indexInSquad = Array.IndexOf( gameData.playerDataIDs, playerDataID );
				addPlayerToSpawnedArray( playerDataID, false );
			}
			
			//donate 50XP
			GameObject.Find("Clan").GetComponent<Clan>().updateDonationMessageXP(playerDataID);

			//fireworks and spawn particles
				int playerCardType = PlayerFunctions.GetPlayerCardType( gameData.playerData[ indexInSquad ].rating, "N" );
				if( playerCardType == 0 )
				{
					//bronze
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().Play();
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().startColor = new Color( 1.0f, 0.7f, 0.27f, 0.5f );
				}
				if( playerCardType == 1 )
				{
					//silver
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().Play();
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().startColor = new Color( 0.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f, 0.5f );
				}
				if( playerCardType == 2 )
				{
					//gold
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().Play();
					GameObject.Find( "ParticlesFireflies-BuyPlayer" ).GetComponent<ParticleSystem>().startColor = new Color( 255.0f / 255.0f, 0.0f / 255.0f, 255.0f / 255.0f, 0.5f );
				}

			//redraw xp bar
			int progressBarTargetXP = PlayerFunctions.GetLevelProgressTarget( gameData.playerData[ indexInSquad ].level, gameData.playerData[ indexInSquad ].rating );
			GameObject.Find( "PlayerCardShopModal" ).transform.Find( "CardTemplate-ProgressBar" ).Find( "CardTemplateProgressBar(Clone)" ).Find( "CardTemplate-LevelOutterImage" ).GetComponent<ProgressBarController>().startProgressBarTransition( gameData.playerData[ indexInSquad ].levelProgress - gameData.extraInfo, gameData.playerData[ indexInSquad ].levelProgress, progressBarTargetXP, 1.0f );

			//display the upgradable icon in the squad list
			CheckForUpgradablePlayers( gameData.playerData );
				
			//force a squad screen redraw on next activiation - in case of max squad size and discarded player bug
			redrawSquadScreen( true );
			drawTransferList(gameData.transferData);

			//clear the 'new players' notify message immediately on squad/shop screen
			if( bNewPlayerCard )
			{
				GameObject.Find( "squad" + gameData.playerData[ indexInSquad ].playerDataID ).transform.Find( "NewCard" ).gameObject.SetActive( true );
				GameObject.Find( "squad" + gameData.playerData[ indexInSquad ].playerDataID ).transform.Find( "CardTemplate-Level" ).gameObject.SetActive( false );
			}
		}
		else
		{
			//player not bought
		}
	}

	public void ShowBannedWordToast( bool modal )
	{
		ShowToast(Translation.GetText("sensitive-words"), modal);
	}

	public void ShowToast( string message, bool modal = false )
	{
		GameObject toastPar;
		if( modal )
		{
			toastPar = GameObject.Find( "ModalGeneralCanvas" ).transform.Find( "ToastText").gameObject;
		}
		else
		{
			toastPar = GameObject.Find( "GeneralCanvas" ).transform.Find( "ToastText" ).gameObject;
		}

		toastPar.GetComponent<Toast>().Show( message );
    }
	public void ShowTopToast(string message, string type)
	{
		GameObject toastPar;		

		toastPar = GameObject.Find( "GeneralCanvas" ).transform.Find( "TopToastPanel" ).gameObject;
		
		toastPar.GetComponent<Toast>().ShowTop( message );

		if (type == "donation")
		{
			toastPar.transform.Find ("TopToastImage").gameObject.SetActive (false);
			toastPar.transform.Find ("TopToastImageDonation").gameObject.SetActive (true);
		}
		//achievement
		else if (type == "achievement")
		{
			toastPar.transform.Find ("TopToastImage").gameObject.SetActive (true);
			toastPar.transform.Find ("TopToastImageDonation").gameObject.SetActive (false);
		}

    }

    public void AchievementAchieved(Achievement.type achievementType)
	{
		Boolean achieved = false;
		foreach(ServerAchievement sa in gameData.achievementsData)
		{
			if (sa.achievementType == (int)achievementType)
			{
				achieved = true;
				break;
			}
        }

        if (!achieved) //first time made for this type
		{
			AjaxRequest ajaxRequestScript = gameObject.AddComponent<AjaxRequest>();
			var dict = new Dictionary< string, string >();
			dict.Add( "postaction", "achievementmade" );
			dict.Add( "achievementtype", ((int)achievementType).ToString() );
			ajaxRequestScript.Post( dict, AchievementAchievedCallback );
        }
	}

	public void AchievementAchievedCallback( UnityWebRequest response )
	{
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse( response.downloadHandler.text );
		Achievement.type achievementType = (Achievement.type)data[ "AchievementType" ].AsInt;
		GameData gd = JsonUtility.FromJson<GameData>( response.downloadHandler.text );
		if (gd != null && gd.achievementsData != null)
		{
			gameData.achievementsData = gd.achievementsData;
		}

		ShowTopToast( Translation.GetText("completed") + " " + Achievement.GetAchievementName(achievementType), "achievement" );
		checkUnClaimedAchievements();
		Analytics.CustomEvent("AchievementAchieved", new Dictionary<string, object>
		{
		    {"Achievement", Achievement.GetAchievementName(achievementType)}
		});
	}

	public void AchievementClaimed(GameObject greenButton, Achievement achievement)
	{
		greenButton.GetComponent<Button>().onClick.RemoveAllListeners();
		AjaxRequest ajaxRequestScript = gameObject.AddComponent<AjaxRequest>();
		var dict = new Dictionary< string, string >();
		dict.Add( "postaction", "achievementclaimed" );
		dict.Add( "achievementtype", ((int)achievement.AchievementType).ToString() );
		dict.Add( "credits", achievement.CreditsReward.ToString() );
		dict.Add( "managerpoints", achievement.ManagerPointsReward.ToString() );
		ajaxRequestScript.Post( dict, AchievementClaimedCallback );
	}

	public void AchievementClaimedCallback( UnityWebRequest response )
	{
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse( response.downloadHandler.text );
		Achievement.type achievementType = (Achievement.type)data[ "AchievementType" ].AsInt;
		GameData gd = JsonUtility.FromJson<GameData>( response.downloadHandler.text );
		if (gd != null && gd.achievementsData != null)
		{
			gameData.achievementsData = gd.achievementsData;
		}

		Achievements finalAchievements = new Achievements();
		Achievement claimedAchievement = finalAchievements.List[achievementType];

		GameObject visualRow = GameObject.Find("VisualRow" + (int)achievementType);
		GameObject hitboxRow = GameObject.Find("HitboxRow" + (int)achievementType);

		//sets all achievement values to after reward of this claimed only.
		ServerAchievement[] achievementsOrg = gameData.achievementsData;
		Achievements claimedOnlyAcievements = new Achievements();
		for (int i = 0; i < achievementsOrg.Length; i++)
        {
			ServerAchievement sa = achievementsOrg[i];
			Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].achievementType = " + sa.achievementType);
			Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].achieved = " + sa.achieved);
			Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].claimed = " + sa.claimed);

			claimedOnlyAcievements.SetAchieved((Achievement.type)sa.achievementType, Convert.ToBoolean(sa.achieved));
			claimedOnlyAcievements.SetClaimed((Achievement.type)sa.achievementType, Convert.ToBoolean(sa.claimed));
		}

		int ParentReward = 0;
		Boolean previousClaimed = false;


		//initialized well
		bool showReward = true;
		String showRewardMsg = String.Empty;
		bool newlyDisplayedRowFound = false;
		int achNum = 1;

		foreach (KeyValuePair<Achievement.type, Achievement> a in claimedOnlyAcievements.List) {

			if (ParentReward != a.Value.ParentReward)
			{
				ParentReward = a.Value.ParentReward;
				previousClaimed = false;
			}

			//closed in fact
			showReward = false;
			showRewardMsg = String.Empty;
						
			//only one child?
			if(a.Value.ChildrenNumber == 1)
            {
				showReward = true;
				showRewardMsg = " only child ";
            }
			else if (a.Value.Claimed == true && a.Value.ParentOrder == a.Value.ChildrenNumber)
            {
				//if claimed and last one
				showReward = true;
				showRewardMsg = " claimed and last one ";
            }
			else if(a.Value.Claimed == false && a.Value.ParentOrder == 1)
            {
				//not claimed and first one
				showReward = true;
				showRewardMsg = " not claimed and first one ";
			}
			else if(a.Value.ChildrenNumber > 1 && a.Value.ParentOrder > 1)
            {
				//more than one child and not first child
				showRewardMsg = " more than one child and not first child. ";
				if (previousClaimed == true && a.Value.Claimed == false)
				{
					//last one claimed and this one not calimed
					showReward = true;
					showRewardMsg = showRewardMsg + " last one claimed and this one not calimed ";
				}
            }

			int Num = (int)a.Value.AchievementType;
			Util.DebugLog("Start ShowAchievements Num[" + Num.ToString() + "].showReward = " + showReward + " " + showRewardMsg);

            GameObject visRow = GameObject.Find("AchievementsRows(Clone)").transform.Find("VisualRow" + Num.ToString()).gameObject;
            GameObject hitRow = GameObject.Find("OverlayCanvas/ModalPanel(Clone)/AchievementsModal/BottomPanel/AcievementScrollView/ModalHitboxes").transform.Find("HitboxRow" + Num.ToString()).gameObject;

            if (a.Value.ChildrenNumber == 1)
            {
                visRow.transform.Find("StarGold1").gameObject.SetActive(false);
                visRow.transform.Find("StarWhite1").gameObject.SetActive(false);
                visRow.transform.Find("StarGold2").gameObject.SetActive(a.Value.Claimed);
                visRow.transform.Find("StarWhite2").gameObject.SetActive(!a.Value.Claimed);
                visRow.transform.Find("StarGold3").gameObject.SetActive(false);
                visRow.transform.Find("StarWhite3").gameObject.SetActive(false);
            }
            else
            {
                switch (a.Value.ParentOrder)
                {
                    case 1:
                        visRow.transform.Find("StarGold1").gameObject.SetActive(a.Value.Claimed);
                        visRow.transform.Find("StarWhite1").gameObject.SetActive(!a.Value.Claimed);
                        visRow.transform.Find("StarGold2").gameObject.SetActive(false);
                        visRow.transform.Find("StarWhite2").gameObject.SetActive(true);
                        visRow.transform.Find("StarGold3").gameObject.SetActive(false);
                        visRow.transform.Find("StarWhite3").gameObject.SetActive(true);
                        break;
                    case 2:
                        visRow.transform.Find("StarGold1").gameObject.SetActive(true);
                        visRow.transform.Find("StarWhite1").gameObject.SetActive(false);
                        visRow.transform.Find("StarGold2").gameObject.SetActive(a.Value.Claimed);
                        visRow.transform.Find("StarWhite2").gameObject.SetActive(!a.Value.Claimed);
                        visRow.transform.Find("StarGold3").gameObject.SetActive(false);
                        visRow.transform.Find("StarWhite3").gameObject.SetActive(true);
                        break;
                    case 3:
                        visRow.transform.Find("StarGold1").gameObject.SetActive(true);
                        visRow.transform.Find("StarWhite1").gameObject.SetActive(false);
                        visRow.transform.Find("StarGold2").gameObject.SetActive(true);
                        visRow.transform.Find("StarWhite2").gameObject.SetActive(false);
                        visRow.transform.Find("StarGold3").gameObject.SetActive(a.Value.Claimed);
                        visRow.transform.Find("StarWhite3").gameObject.SetActive(!a.Value.Claimed);
                        break;
                    default:
                        break;
                }
            }

            Util.DebugLog("ShowAchievements Num[" + Num.ToString() + "].showReward = " + showReward + " " + showRewardMsg);

            //hide a row or show the row(first time show it as new)
            if (showReward == false)
            {
                visRow.SetActive(false);
                hitRow.SetActive(false);
            }
            else//<--show it
            {
                //check if this is a new visual show(first time to be shown) to show boink animation
                if (visRow.activeSelf == false)
                {
                    Util.DebugLog("newly displayed ROW!!!");

                    newlyDisplayedRowFound = true;

                    visRow.SetActive(true);
                    hitRow.SetActive(true);
                    visRow.GetComponent<Animator>().SetTrigger("startbounce");
                    visualRow = visRow;
                    hitboxRow = hitRow;

                    Transform rewardsPanel = visRow.transform.Find("RewardsPanel");
                    rewardsPanel.Find("CreditsTextToast").GetComponent<Text>().text = "+" + claimedAchievement.CreditsReward.ToString();
                    rewardsPanel.Find("LevelTextToast").GetComponent<Text>().text = "+" + claimedAchievement.ManagerPointsReward.ToString();
                }
            }

            //<--if claimed set claimed to allow the next row to claim

            if (a.Value.Achieved)
            //if a achieved and claimed
            {
                if (a.Value.Claimed)
                {
                    previousClaimed = true;
                }
                else
                {
                    previousClaimed = false;
                }
            }
            else
            {
                previousClaimed = false;
            }

            achNum++;
        }

        //all rows are claimed? then no new shown row(to play bump) so last claimed row should play bump.Only if we found and existing row.
        if (newlyDisplayedRowFound == false && visualRow != null)
        {
            Transform rewardsPanel = visualRow.transform.Find("RewardsPanel");
            rewardsPanel.Find("GreenButton").gameObject.SetActive(false);
            rewardsPanel.Find("tick").gameObject.SetActive(true);

            Transform rewardsHitboLastUsed = hitboxRow.transform.Find("GreenButton");
            rewardsHitboLastUsed.gameObject.SetActive(false);

            visualRow.GetComponent<Animator>().SetTrigger("startbounce");
            rewardsPanel.Find("CreditsTextToast").GetComponent<Text>().text = "+" + claimedAchievement.CreditsReward.ToString();
            rewardsPanel.Find("LevelTextToast").GetComponent<Text>().text = "+" + claimedAchievement.ManagerPointsReward.ToString();
        }

		gameData.clubData.credits = gameData.clubData.credits + claimedAchievement.CreditsReward;
		gameData.clubData.managerPoints = gameData.clubData.managerPoints + claimedAchievement.ManagerPointsReward;

		StartCoroutine( fireAcievementIcons( claimedAchievement, visualRow ) );

		checkUnClaimedAchievements();
		Analytics.CustomEvent("AchievementClaimed", new Dictionary<string, object>
		{
			{"Achievement", Achievement.GetAchievementName(achievementType)}
		});
	}
	IEnumerator fireAcievementIcons( Achievement achievement, GameObject rowPanel )
	{
		yield return new WaitForSeconds( 0.5f );
			
		PlayClip(mac.Upgrade_03);

		//update new credit balance
		int balance = gameData.clubData.credits;
		int newCredits = achievement.CreditsReward;
		GameObject eventSource = rowPanel;

		Util.updateIntTextAnimationCoins( balance - newCredits, balance, 2.0f, GameObject.Find( "TopBarCoinsText" ) );

        Transform rewardsPanel = eventSource.transform.Find("RewardsPanel");
        if (rewardsPanel)
        {
            GameObject credtsPar = rewardsPanel.Find("CreditsTextToast").gameObject;
            credtsPar.GetComponent<Toast>().ShowSelf();
        }
        
        //update new manager level / points balance
        int points = gameData.clubData.managerPoints;
        int newPoints = achievement.ManagerPointsReward;
        int pointsNextLevel = Util.GetNextManagerLevelXP( gameData.clubData.level );

        if (points >= pointsNextLevel)
        {
            gameData.clubData.level++;
            points -= pointsNextLevel;
        }

        GameObject.Find( "TopBarLevelPanel" ).GetComponent<ManagerPointsController>().StartManagerPointsTransition( points, gameData.clubData.level, 5.0f );
			
		//special rewards
	    if (rewardsPanel && rewardsPanel.Find("LevelTextToast"))
	    {
	        GameObject levelPar = rewardsPanel.Find("LevelTextToast").gameObject;
	        levelPar.GetComponent<Toast>().ShowSelf();
	    }
    }

	public void MatchRewardsAnimation()
	{
		if( gameData.mpData.cashWon > 0 )
		{
			GameObject cash = GameObject.Find( "ArenaImageTemplate" );
			UpdateCashBalanceFeedback( gameData.clubData.cash - gameData.mpData.cashWon, gameData.clubData.cash, cash );
			gameData.mpData.cashWon = 0;
			// Rate Us modal
			if(gameData.clubData.matchesPlayed >= 10 && !arenaJustChangedLevel)
            {
				ModalController.Instance().ShowRateAppModal();
			}
		}

		if( gameData.mpData.creditsWon > 0 )
		{
			GameObject credits = GameObject.Find( "ArenaImageTemplate" );
			UpdateCreditsBalanceFeedback( gameData.clubData.credits, gameData.mpData.creditsWon, credits );
			gameData.mpData.creditsWon = 0;
		}

		if( ( goalsJustScored > 0 ) && ( previousGoalPackState == GoalPackState.NeedMoreGoals ) && !gameData.mpData.isTraining && !gameData.mpData.isFriendly )
		{
			ShowGoalPackAnimation( goalsJustScored );
		}
		else
		{
			pauseGoalPackCountdown = false;
			CheckMatchDayAchievements();
			if (arenaJustChangedLevel)
			{
				ModalController.Instance().ShowArenasModal(Util.GetArenaLevel(gameData.clubData.gamePoints));
			}
		}

		if( gameData.mpData.packSlot > 0 )
		{
			pauseDrawPackSlots = false;
			drawPackSlots( gameData.mpData.packSlot );
			ShowSlotPackWonAnimation();
		}
		else
		{
			pauseDrawPackSlots = false;
			drawPackSlots( 0 );
		}
	}

    IEnumerator ShowArenasModalAfterDelay(float delaySecs)
    {
		yield return new WaitForSeconds(delaySecs);
		ModalController.Instance().ShowArenasModal(Util.GetArenaLevel(gameData.clubData.gamePoints));
	}
		
	public void ResetSupportNotificationCount()
	{
		gameData.numSupportMsgs = 0;
		UpdateSupportNotificationImage( GameObject.Find( "MainScreen/MainContents/UserInfo" ).transform );

		//assume settings screen is open
		GameObject settingsToRedraw = GameObject.Find( "SettingsPanel" );
		if( settingsToRedraw != null )
		{
			UpdateSupportNotificationImage( settingsToRedraw.transform );
		}
		//or the help screen is open
		GameObject helpToRedraw = GameObject.Find( "HelpScreen(Clone)" );
		if( helpToRedraw != null )
		{
			UpdateSupportNotificationImage( helpToRedraw.transform.Find( "TopPanel" ) );
		}
	}

	public void UpdateSupportNotificationImage( Transform parent )
	{
		Transform supportNotification = parent.Find( "SupportNotificationImage" );
		if( gameData.numSupportMsgs > 0 )
		{
			supportNotification.gameObject.SetActive( true );
			supportNotification.GetComponentInChildren<Text>().text = gameData.numSupportMsgs.ToString();
		}
		else
		{
			supportNotification.gameObject.SetActive( false );
		}
	}

	private void UpdateShopSpecialOfferdNotificationImg(bool validOffer)
    {
		GameObject navBar = GameObject.Find("NavigationBarSlide");

			GameObject specialOfferNotification = navBar.transform.Find("NavImageLayer").transform.Find("ShopImage").transform.Find("ShopNotificationImage").gameObject;
			specialOfferNotification.GetComponentInChildren<Text>().text = Translation.GetText("shop-offer-title");
			specialOfferNotification.SetActive(validOffer);
	}

	public void ShowJoinClubSpeechBubbleIfRequired()
    {
		if (gameData.clanData.clanID == 0 && gameData.clubData.level >= 2)
		{
			//need to track if we've shown speech balloon yet (logic obfuscated as code is comitted)
			int numTimesShown = PlayerPrefs.GetInt("ASDFLKJASFD2321-O6000zk", 0);

			//show if below magic number 15, pop 5 extra times after initial 3
			if (numTimesShown <= 15 && (numTimesShown < 3 || numTimesShown % 5 == 0))
			{
				GameObject navBar = GameObject.Find("NavigationBarSlide");
				GameObject clubImageNotification = navBar.transform.Find("NavImageLayer").transform.Find("ClubImage").transform.Find("JoinNotificationImage").gameObject;
				clubImageNotification.GetComponentInChildren<Text>().text = Translation.GetText("achievement-description-1");
				clubImageNotification.SetActive(true);

				PlayerPrefs.SetInt("ASDFLKJASFD2321-O6000zk", numTimesShown + 1);
			}
		}
	}

    private void UpdateSquadNotificationImg()
    {
		GameObject navBar = GameObject.Find( "NavigationBarSlide" );
		GameObject squadImageNotification = navBar.transform.Find( "NavImageLayer" ).transform.Find( "SquadImage" ).transform.Find( "NewPlayerNotificationImage" ).gameObject;

		//activate notification image if we have new players waiting in our squad screen
		squadImageNotification.GetComponentInChildren<Text>().text = "0";
		int totalNotifications = gameData.clubData.newPlayerCount + gameData.clubData.newPlayerUpgrades;
		squadImageNotification.GetComponentInChildren<Text>().text = totalNotifications.ToString();
		if( totalNotifications > 0 )
		{
			squadImageNotification.SetActive( true );
		}
		else
		{
			squadImageNotification.SetActive( false );
		}
	}

	public void ToggleNavBarSlideEnabled( bool enabled )
	{
		float alphaSetting = enabled ? 1.0f : 0.5f;
		GameObject.Find ( "OverlayCanvas" ).transform.Find( "NavigationBarSlide" ).GetComponent<CanvasGroup>().alpha = alphaSetting;
		GameObject.Find ( "OverlayCanvas" ).transform.Find( "NavigationBarSlide" ).GetComponent<CanvasGroup>().interactable = enabled;
		GameObject.Find( "TouchInput" ).GetComponent<MobileInput>().SetHorizontalSwipeState( enabled );
	}

	public void SetClubBadge( GameObject imageObjectToSet, int badgeId )
	{
		ClanImageController clanController = GameObject.Find( "MenuGlobals" ).GetComponent<ClanImageController>();
		if( badgeId < clanController.clanBadges.Length )
		{
			clanController.LoadClanBadge( badgeId, imageObjectToSet.transform );
		}
	}

	public int GetMPArenaLevel()
	{
		int currentMatchArenaLevel = 0;
		if ( gameData.mpData.isTraining || gameData.mpData.isInteractiveTutorial )
		{
			currentMatchArenaLevel = 0;
		}
		else if ( gameData.mpData.isReplay )
		{
			currentMatchArenaLevel = gameData.mpData.replayArenaLevel;
		}
		else if ( gameData.mpData.isFriendly )
		{
			currentMatchArenaLevel = gameData.mpData.friendlyArenaLevel;
		}
		else if( gameData.mpData.isChallenge )
		{
			currentMatchArenaLevel = Util.GetChallengeArenaLevel( gameData.mpData.challengeID );
		}
		else if( gameData.mpData.isTournament )
		{
			currentMatchArenaLevel = Tournaments.instance.TournamentType.ArenaLevel;
			//if for some reason the tourament arena level(done above) is 0 use the tournament id.
			if (currentMatchArenaLevel <= 0)
			{
				currentMatchArenaLevel = gameData.clubData.tournamentID % 10;
				//in case it's 0 all the time.
				if (currentMatchArenaLevel == 0)
					currentMatchArenaLevel++;
			}

		}
		else //normal league match
		{
			MPClubData mpClubData = gameData.mpData.GetHomeClubData();
			if( mpClubData != null )
			{
				currentMatchArenaLevel = Util.GetArenaLevel( mpClubData.gamePoints );
			}
			else
			{
				currentMatchArenaLevel = Util.GetArenaLevel( gameData.clubData.gamePoints );
			}
		}

		return currentMatchArenaLevel;
	}

	public void SetOverlayFrameForMatch()
	{
		if( GameObject.Find( "FrameImageLeft" ) != null )
		{
			GameObject.Find("FrameImageLeft").GetComponent<Animator>().SetBool( "SlideOut", true );
			GameObject.Find("FrameImageRight").GetComponent<Animator>().SetBool( "SlideOut", true );
			GameObject.Find("FrameImageLeft").GetComponent<Animator>().SetBool( "SlideIn", false );
			GameObject.Find("FrameImageRight").GetComponent<Animator>().SetBool( "SlideIn", false );
		}
	}

	public void ResetOverlayFrame( bool instant = false )
	{
		if( GameObject.Find( "FrameImageLeft" ) != null )
		{
			GameObject.Find("FrameImageLeft").GetComponent<Animator>().SetBool( "SlideOut", false );
			GameObject.Find("FrameImageRight").GetComponent<Animator>().SetBool( "SlideOut", false );
			if( instant )
			{
				GameObject.Find("FrameImageLeft").GetComponent<Animator>().SetTrigger( "Reset" );
				GameObject.Find("FrameImageRight").GetComponent<Animator>().SetTrigger( "Reset" );
			}
			else
			{
				GameObject.Find("FrameImageLeft").GetComponent<Animator>().SetBool( "SlideIn", true );
				GameObject.Find("FrameImageRight").GetComponent<Animator>().SetBool( "SlideIn", true );
			}
		}
	}

	public void UpdateCredits(int newCreditsTotal)
    {
		//get balance before change for anim
		int balance = gameData.clubData.credits;
		gameData.clubData.credits = newCreditsTotal;

		//get difference for anim
		int creditIncrease = newCreditsTotal - balance;
		//update new cash balance
		GameObject coins = GameObject.Find("CoinsBuySection");
			UpdateCreditsBalanceFeedback(gameData.clubData.credits, creditIncrease, coins);
    }

	public void GetCredits()
    {
		AjaxRequest ajaxRequestScript = gameObject.AddComponent<AjaxRequest>();
		var dict = new Dictionary<string, string>();
		dict.Add("postaction", "getCredits");
		ajaxRequestScript.Post(dict, GetCreditsCallBack);
	}
	public void GetCreditsCallBack(UnityWebRequest response)
    {
		Util.DebugLog( "GetCreditsCallBack" );
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse( response.downloadHandler.text );
		int newCreditsTotal = data["credits"].AsInt;
		//update previous total
		int previousCreditsTotal = gameData.clubData.credits;
		gameData.clubData.credits = newCreditsTotal;
		Util.DebugLog( "GetCreditsCallBack newCreditsTotal = " + newCreditsTotal + " previousCreditsTotal = " + previousCreditsTotal );
		//get difference for anim
		int creditIncrease = newCreditsTotal - previousCreditsTotal;
		Util.DebugLog( "GetCreditsCallBack creditIncrease = " + creditIncrease );
		if (creditIncrease > 0 )
        {
			//update new cash balance
			GameObject credits = GameObject.Find("CoinsBuySection");
			UpdateCreditsBalanceFeedback(gameData.clubData.credits, creditIncrease, credits);
		}			
	}

	private void UnlockKit( int kitID )
	{
		Transform parentPlease = GameObject.Find( "KitBuySlot" + kitID ).transform;
		// replace the locked image with the unlocked one
		parentPlease.Find( "LockedImage" ).gameObject.SetActive( false );
		parentPlease.Find( "Unlocked" ).gameObject.SetActive( true );
		parentPlease.Find( "Text" ).gameObject.SetActive( false );
		parentPlease.Find( "CoinImage" ).gameObject.SetActive( false );
		//stop the button callback.
		parentPlease.GetComponent<Button>().interactable = false;
		parentPlease.GetComponent<Button>().onClick.RemoveAllListeners();
	}
}
