/*
 * Runs the GameManager's per-frame work and downloads the initial club data. Update runs every
 * queued main-thread action, advances the loading bar, and handles the back key. About every half
 * second it also refreshes the tutorial hands and the countdown timers. The download starts in
 * GetInitialDataNowAuthenticated, and GetInitialDataCallback then replaces configData and
 * gameData. The callback also sets the server clock offset that runAllTimers adds, may start a
 * match rejoin, draws the screens and opens the socket client. startAllTimers and stopAllTimers
 * only set the flags that runAllTimers checks, so timers advance only while those flags are true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public partial class GameManager : MonoBehaviour
{
	void Update()
	{
		if (!inMatch)
		{		
		//Update goal pack bar
			UpdateGoalPackProgress ();
		}

		// The queue is emptied completely each frame, so every queued action runs inside Update,
		// on Unity's main thread, where scene objects may be touched. An action that enqueues
		// another also has that one run this frame.
		while(executeOnMainThread.Count > 0)
		{
			executeOnMainThread.Dequeue().Invoke();
		}

		// Elapsed frame time builds up until it passes 0.5 seconds. runAllTimers reads the total
		// before it is reset to 0, so each countdown is reduced by the real elapsed time, for
		// example 0.52 s rather than 0.5.
		if (timeSinceLastTimerUpdate > 0.5f)
		{
			// The three tutorial hand flags are copied onto the active state of their hand
			// objects, and only while MainScreen exists.
			if (tutorialMode && GameObject.Find ("MainScreen") != null)
			{
				if (tutorialHandPack)
					GameObject.Find ("MainScreen").transform.Find ("TutorialHand-Pack").gameObject.SetActive (true);
				else
					GameObject.Find ("MainScreen").transform.Find ("TutorialHand-Pack").gameObject.SetActive (false);

				if (tutorialHandSquad)
					GameObject.Find ("MainScreen").transform.Find ("TutorialHand-Squad").gameObject.SetActive (true);
				else
					GameObject.Find ("MainScreen").transform.Find ("TutorialHand-Squad").gameObject.SetActive (false);

				if (tutorialHandPlayer)
					GameObject.Find ("SquadScreen").transform.Find ("ScrollView").Find ("Viewport").Find ("Content").Find ("Parent-TutorialHand-Player").Find ("TutorialHand-Player").gameObject.SetActive (true);
				else
					GameObject.Find ("SquadScreen").transform.Find ("ScrollView").Find ("Viewport").Find ("Content").Find ("Parent-TutorialHand-Player").Find ("TutorialHand-Player").gameObject.SetActive (false);
			}

			runAllTimers();
			timeSinceLastTimerUpdate = 0;
		}
		else
		{
			timeSinceLastTimerUpdate += Time.deltaTime;
		}

		// On Android, Unity reports the hardware back button as KeyCode.Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			HandleBackButton();
		}

		if (updateAmountAnimationCoins)
		{
			updateIntTextFieldCoins();	
		}
		if(updateAmountAnimation){
			updateIntTextField();
		}

		// The bar only moves while not rejoining a match and while an init screen is present. The
		// chunk width is computed once, on the first frame, for example fullWidth 800 over
		// barTotal 4 gives 200.
		if (doLoadingScreen)
		{
			if (!gameData.mpData.isRejoining)
			{
				if (GameObject.Find("InitScreen") || GameObject.Find("TempInitScreen"))
				{
					if (loadingInProgress)
					{
						if (progressChunkWidth == 0)
						{
							progressChunkWidth = fullWidth / barTotal;
						}
						moveProgressBar();

						// Both flags are cleared in the same step, so hideSplashScreen is started
						// only once.
						if (loadingBarFinished == true)
						{
							loadingInProgress = false;
							StartCoroutine(hideSplashScreen());
							doLoadingScreen = false;
						}
					}
				}
			}
		}

		// IAP initialisation and the first screen draw can finish in either order, so this is
		// checked every frame. shopPricesDrawn then limits the drawing to a single time.
		if (shopPricesDrawn == false && iapManager != null && iapManager.IsInitialised == true)
		{
			if (initialScreensDrawn)
			{
				Util.DebugLog("Drawing shop prices for mobile");
				shopPricesDrawn = true;
				iapManager.DrawShopPrices();
			}
		}


	}

	/// <summary>
	/// Each press does one step, in priority order: it closes an open info box, otherwise closes
	/// the modals, and only when neither was open does it ask about exiting.
	/// </summary>
	void HandleBackButton()
	{
		bool infoWindowOpen = InfoBox.CloseIfOpen();
		if (!infoWindowOpen)
		{
			bool closedAModal = ModalController.Instance().closeAllModals();
			if (!closedAModal)
			{
				ShowExitPrompt();
			}
		}
	}

	void ShowExitPrompt()
    {
		Util.DebugLog("###GameManager.ShowExitPrompt()");

		// The numbers 0 and 2 are the button ids passed to InfoBox, which decides what each one
		// does.
		InfoBoxButton[] buttons = new InfoBoxButton[] {
			new InfoBoxButton(Translation.GetText("j-cancel"), 0),
			new InfoBoxButton(Translation.GetText("exit-yes"), 2)
		};
		InfoBox.Show(Translation.GetText("exit-question"), string.Empty, buttons, true, true);
	}

	/// <summary>
	/// The timers are stopped before the scene change begins, so no countdown updates run while the
	/// match scene loads.
	/// </summary>
	public void LoadMatchScene(){
		stopAllTimers();
		StartCoroutine (ChangeScene("Match"));
	}
	/// <summary>
	/// While scene activation is disallowed, Unity holds the load's progress at 0.9. The loop waits
	/// for that point and then lets the scene activate.
	/// </summary>
	IEnumerator ChangeScene(string sceneName)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
		async.allowSceneActivation = false;

		while (async.progress < 0.9f)
		{
			yield return null;
		}
		async.allowSceneActivation = true;
	}

	//Start, stop and run timers methods

	public void startAllTimers()
	{
		transferTimerStart = true;
		freePackStart = true;
		goalPackStart = true;
		slotPackStart = true;
		requestPlayerStart = true;
		leaguePackStart = true;
	}

	public void stopAllTimers()
	{
		transferTimerStart = false;
		freePackStart = false;
		goalPackStart = false;
		slotPackStart = false;
		requestPlayerStart = false;
		leaguePackStart = false;
	}

	/// <summary>
	/// currentTime is the whole seconds since epochStart plus serverTimeDifference, which gives the
	/// server's clock. Each countdown has its own controller that starts at 1 and is reduced by the
	/// elapsed time on each call. Example: 1 minus 0.52 gives 0.48, then minus 0.51 gives -0.03,
	/// which triggers an update, so each countdown refreshes about once per second.
	/// </summary>
	public void runAllTimers()
	{
		currentDateTime = DateTime.UtcNow;
		int currentTime = (int)currentDateTime.Subtract(epochStart).TotalSeconds + serverTimeDifference;

		// This countdown and the next four wait until the club has at least two tutorial wins.
		if (transferTimerStart && gameData.clubData.tutorialWins >= 2)
		{
			transferSecController -= timeSinceLastTimerUpdate;
			if (transferSecController <= 0)
			{
				updateTransferCountDown(currentTime);
				transferSecController = 1;
			}
		}

		if (leaguePackStart && gameData.clubData.tutorialWins >= 2)
		{
			leaguePackSecController -= timeSinceLastTimerUpdate;
			if (leaguePackSecController <= 0)
			{
				updateLeaguePackCountDown(currentTime);
				leaguePackSecController = 1;
			}
		}

		if (requestPlayerStart && gameData.clubData.tutorialWins >= 2)
		{
			requestPlayerSecController -= timeSinceLastTimerUpdate;
			if (requestPlayerSecController <= 0)
			{
				updateRequestPlayerCountDown(currentTime);
				requestPlayerSecController = 1;
			}
		}

		if (freePackStart && gameData.clubData.tutorialWins >= 2)
		{
			freepackSecController -= timeSinceLastTimerUpdate;
			if (freepackSecController <= 0)
			{
				updateFreePackCountDown(currentTime);
				freepackSecController = 1;
			}
		}

		if (goalPackStart && gameData.clubData.tutorialWins >= 2)
		{
			goalpackSecController -= timeSinceLastTimerUpdate;
			if (goalpackSecController <= 0)
			{
				updateGoalPackCountDown(currentTime);
				goalpackSecController = 1;
			}
		}

		// The slot pack countdown is the only one that runs regardless of tutorial wins.
		if (slotPackStart)
		{
			slotpackSecController -= timeSinceLastTimerUpdate;
			if (slotpackSecController <= 0)
			{
				updateslotPackCountDown(currentTime);
				slotpackSecController = 1;
			}
		}
	}

	//Get Initial data (Formerly GameReset)
	public void GetInitialDataNowAuthenticated()
	{
		startProgressBarTransition(10, 50, 100, 1);

		Util.DebugLog("###GameManager.GetInitialDataNowAuthenticated()");
		GetInitialData();
	}

	/// <summary>
	/// Push notification startup is skipped after a match has just finished. Each call adds a new
	/// AjaxRequest component that posts the clubdataunity action and reports back to
	/// GetInitialDataCallback.
	/// </summary>
	void GetInitialData()
    {
		if (!matchJustFinished)
		{
			GameObject notificationManager = GameObject.Find("NotificationManager");
			if (notificationManager != null)
			{
				notificationManager.GetComponent<PushNotifications>().Startup();
			}
		}
		Util.DebugLog ("###GameManager.GetInitialData()");

		AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
		Dictionary<string, string> POSTdata = new Dictionary<string, string>();
		POSTdata.Add("postaction", "clubdataunity");
		ajax.Post(POSTdata, new AjaxRequestWWWCallback(GetInitialDataCallback));
	}

	//Callback for initial data download
	public void GetInitialDataCallback(UnityWebRequest response)
	{
		// The JSON response replaces configData and gameData as whole objects. Anything read from
		// them before this point is replaced.
		Util.DebugLog ("###GameManager.GetInitialDataCallback()");
		string results = response.downloadHandler.text;

		InitialDataDownload jsonResults = JsonUtility.FromJson<InitialDataDownload>(results);
		configData = jsonResults.configData;
		gameData = jsonResults.gameData;

		// configPowerCards is filled locally after parsing, so whatever value came from the server
		// is overwritten.
		configData.configPowerCards = AbilityCatalogue.SetupAbilityConfig();

		//save this out ready for future authentications
		int currentTime = (int)DateTime.UtcNow.Subtract(epochStart).TotalSeconds;
		// This is the server time minus the local time. For example, a server time of 1000 and a
		// local time of 990 give 10, which runAllTimers adds to its local reading.
		serverTimeDifference = gameData.serverTime - currentTime;

		// configTok is kept in PlayerPrefs under a fixed key, so later authentications can read
		// it.
		PlayerPrefs.SetString("ASDFLKJASFD2321-O4000zk", configData.configTok);

		//check for rejoining matches when we re-join the game

		initScreen = GameObject.Find ("InitScreen");

		// A rejoin is tried only for a non-empty room id other than "0", and not straight after a
		// match.
		if (!String.IsNullOrEmpty(gameData.clubData.roomID) && gameData.clubData.roomID != "0" && !matchJustFinished)
		{	
			Util.DebugLog("Attempting rejoin of " + gameData.clubData.roomID + ", matchJustFinished = " + matchJustFinished);

			PhotonMultiplayer photonMultiplayer = GameObject.Find ("Multiplayer").GetComponent<PhotonMultiplayer>();

			authenticationAttempts = 0;

			GameType gameType = GameType.Ladder;

			// Only non-tournament rooms are rejoined, always as the Ladder game type. The call
			// receives the opposite of rejoiningMatchAfterDisconnection, read before this method
			// clears the flag.
			if (gameData.clubData.tournamentID == 0)
			{
				photonMultiplayer.AttemptReJoinGame(!rejoiningMatchAfterDisconnection, gameType);
			}
		}

		if (gameData.clubData.tournamentTypeID > 0)
		{
			Tournaments.instance.SetTournamentType(gameData.clubData.tournamentTypeID);
		}

		rejoiningMatchAfterDisconnection = false;

		drawInitialScreens ();

		// The flag is cleared after the screens are drawn, so the next data fetch runs the
		// notification startup and the rejoin check again.
		if (matchJustFinished)
		{
			matchJustFinished = false;

		}
        
        //Connect with Websockets for chats and other server updates
		GameObject.Find("SocketClient").GetComponent<SocketClient>().InitialiseSocket(this, clan, 10);

		// Deep links are handled only after the tutorial, the same two-win threshold the timers
		// use.
		if (gameData.clubData.tutorialWins >= 2)
			DeepLinking.HandleDeepLinks();

	}
	IEnumerator HideAfterDelay(int messageID, float secondsDelay)
	{
		Util.DebugLog("------------HideAfterDelay");
		yield return new WaitForSeconds(secondsDelay);
		Util.DebugLog("------------HideAfterDelay");
	}

	/// <summary>
	/// Hides the features that are locked in tutorial mode and labels them with the arena level
	/// that unlocks them. The tutorial progress bar is set to tutorialWins divided by 2, capped at
	/// 0.96 once it reaches 1. For example, 1 win gives half the parent width, and 2 or more wins
	/// give 96%. Both the RectTransform width and the SpriteRenderer size are set so they stay in
	/// step.
	/// </summary>
	public void drawTutorialScreens()
	{
		//hide free pack and goal pack in tutorial mode
		GameObject eggButtons = GameObject.Find ("MainPacks");
		eggButtons.transform.Find ("FreePack").gameObject.SetActive (false);
		eggButtons.transform.Find ("GoalPack").gameObject.SetActive (false);

		//hide the facebook buttons
		GameObject.Find ("MainScreen").transform.Find ("Vid-FacebookButtons").gameObject.SetActive (false);

		GameObject.Find ("AchievementsButton").SetActive (false);
		GameObject.Find ("LeaderboardsButton").SetActive (false);
		GameObject.Find ("UpdatesButton").SetActive (false);
		GameObject.Find ("TVScreenButton").SetActive (false);
		GameObject.Find ("TrophyPanel").SetActive (false);
		GameObject.Find ("TournamentsButton").SetActive (false);
		GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/Panel").transform.Find ("FriendliesButton").gameObject.SetActive (false);


		GameObject tutPanel = GameObject.Find ("TutorialPanel");
		if (tutPanel != null)
		{
			tutPanel.transform.Find ("TutorialProgressText").GetComponent<Text> ().text = Translation.GetText ("tutorial-title");
			tutPanel.transform.Find ("TutorialMultiplayerText").GetComponent<Text> ().text = Translation.GetText ("tutorial-info");

			RectTransform thisRectTransform = tutPanel.transform.Find ("TutorialProgressBar").GetComponent<RectTransform> ();
			RectTransform barRectTransform = tutPanel.transform.Find ("TutorialProgressBar").Find ("Tutorial-ProgressInner").GetComponent<RectTransform> ();
			float barParentWidth = thisRectTransform.GetComponent<RectTransform> ().rect.width;
			float barCurrentValue = 1;

			//2 games is now the max as we hid the extra one
			barCurrentValue = gameData.clubData.tutorialWins / 2f;
			barCurrentValue = barCurrentValue >= 1 ? 0.96f : barCurrentValue;
			barRectTransform.sizeDelta = new Vector2 (barParentWidth * barCurrentValue, barRectTransform.sizeDelta.y);
			barRectTransform.GetComponent<SpriteRenderer>().size = new Vector2(barParentWidth * barCurrentValue, barRectTransform.GetComponent<SpriteRenderer>().size.y);

			tutPanel.transform.Find("TutorialProgressBar").Find("Tutorial-ProgressText").GetComponent<Text>().text = gameData.clubData.tutorialWins + " / " + 2;
		}

		GameObject.Find ("PlayerCardsSection").SetActive (false);
		GameObject.Find ("CardPacksSection").SetActive (false);    
		GameObject.Find ("CoinsBuySection").SetActive (false);
		GameObject.Find ("CashBuySection").SetActive (false);
		GameObject.Find ("KitBuySection").SetActive (false);

		GameObject.Find ("ShopUnlocksText").GetComponent<Text> ().text = Translation.GetText ("unlocks-shop");
		GameObject.Find ("ShopUnlocksText1").GetComponent<Text> ().text = Util.GetArenaLevelName (1);


		// The challenge screen shows its empty panel with the unlock text, and the tournaments
		// list and its tabs are hidden.
		GameObject.Find ("ScreenScroller/ChallengeScreen").transform.Find ("BottomPanel").gameObject.SetActive (true);
		GameObject.Find ("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView").transform.Find ("NoChallengePanel").gameObject.SetActive (true);
		GameObject.Find ("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView/NoChallengePanel").transform.Find ("ChallengeUnlocksText").GetComponent<Text> ().text = Translation.GetText ("unlocks-tournaments");
		GameObject.Find ("ScreenScroller/ChallengeScreen/BottomPanel/ScrollView/NoChallengePanel").transform.Find ("ChallengeUnlocksText1").GetComponent<Text> ().text = Util.GetArenaLevelName (1);
		GameObject.Find ("ScreenScroller").transform.Find ("ChallengeScreen").Find ("Tournaments").gameObject.SetActive (false);
		GameObject.Find ("ScreenScroller").transform.Find ("ChallengeScreen").Find ("TabsPanel").gameObject.SetActive (false);

		SaveTactics ();
	}
		
	/// <summary>
	/// Counts the achievements that are achieved but not yet claimed, and shows that number as a
	/// badge on the achievements button. The badge is hidden when the count is 0. Example: entries
	/// (achieved 1, claimed 0), (1, 1) and (0, 0) give a count of 1.
	/// </summary>
	public void checkUnClaimedAchievements()
	{
		ServerAchievement[] serverAchievementsData = gameData.achievementsData;
		Achievements achievements = new Achievements();
		int achievementsCount = 0;

        for (int i = 0; i < serverAchievementsData.Length; i++)
        {
            ServerAchievement serverAchievement = serverAchievementsData[i];

			if (serverAchievement.achieved == 1 && serverAchievement.claimed == 0)
            {
				achievementsCount++;
			}
        }
        
		if (achievementsCount > 0)
		{
			GameObject.Find ("AchievementsButton").transform.Find ("AchievementNotification").gameObject.SetActive(true);
			GameObject.Find ("AchievementsButton").transform.Find ("AchievementNotification").Find("Text").GetComponent<Text>().text = achievementsCount.ToString();
		}
		else
		{
			GameObject.Find ("AchievementsButton").transform.Find ("AchievementNotification").gameObject.SetActive (false);
		}
	}
}
