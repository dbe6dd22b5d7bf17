/*
 * Part of GameManager that moves the game into and out of matches and applies a pack-opening reply
 * from the server. A successful pack reply is copied into gameData, rebuilds the pack timers,
 * slots and top bar, and sets packReady; a failed one shows an error and returns to the main menu.
 * startMatch seeds the match engine from gameData and posts the lineup. At the end of a match,
 * drawEndMatchScreen or drawTutorialStageEndScreen build result screens under MatchCanvas and wire
 * continue buttons that lead to EndMatchContinue, PhotonMultiplayer's tutorial continue, an ad
 * panel, or a tournament timeout. resetMatchFlags clears match state before the end screen sets
 * its own flags.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine.Analytics;
using UnityEngine.Events;
using Facebook.Unity;
using Newtonsoft.Json;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Handles the server reply to a pack purchase. The reply's sections are applied only when its
	/// success field is above zero. Otherwise a translated error toast is shown and the
	/// pack-opening screen returns to the main menu, and gameData's pack, player, club and clan
	/// data keep their old values.
	/// </summary>
	public void buyPackCallback (UnityWebRequest response) 
	{
		
		string responseStr = response.downloadHandler.text;
		// success is read first, so a failed reply never overwrites the other sections.
		gameData.success = JsonUtility.FromJson<GameData>(responseStr).success;
		if(gameData.success>0){
			gameData.packData = JsonUtility.FromJson<GameData>(responseStr).packData;
			gameData.playerData = JsonUtility.FromJson<GameData>(responseStr).playerData;
			gameData.playerDataIDs = JsonUtility.FromJson<GameData>(responseStr).playerDataIDs;
			gameData.clubData = JsonUtility.FromJson<GameData>(responseStr).clubData;
			gameData.clanData = JsonUtility.FromJson<GameData>(responseStr).clanData;

			// Timers are rebuilt from the dates in the reply. There are two free-pack timers at
			// 14400 and 28800 past freePackDate, the second twice the first offset, and one
			// goal-pack timer at 86400 past goalPackDate.
			freePackTimer1 = gameData.clubData.freePackDate + 14400;
			freePackTimer2 = gameData.clubData.freePackDate + 28800;
			goalPackTimer1 = gameData.clubData.goalPackDate + 86400;

			// Unpauses the pack slots before redrawing them from the new data.
			slotPackPauseDisplay = false;
			drawPackSlots (0);

			// The chained assignments store each list's length in its Num field and add both into
			// rewardCount, and each positive bonus adds one more. Example: 3 added players, 2
			// level-progress players, CashBonus 500 and CreditBonus 0 give rewardCount 6.
			gameData.packData.rewardCount = gameData.packData.addedPlayersNum=gameData.packData.addedPlayers.Length;
			gameData.packData.rewardCount += gameData.packData.levelProgressPlayersNum = gameData.packData.levelProgressPlayers.Length;
			if(gameData.packData.CashBonus>0){
				gameData.packData.rewardCount +=1;
			}
			if(gameData.packData.CreditBonus>0){
				gameData.packData.rewardCount +=1;
			}

			// The path OverlayCanvas/TopBar2(Clone)/TopBarLayer2 must exist, because each lookup
			// dereferences the previous result with no null check.
			GameObject overlayCanvasObj = GameObject.Find("OverlayCanvas");
			GameObject topBar = overlayCanvasObj.transform.Find("TopBar2(Clone)").gameObject;
			GameObject topBarLayer = topBar.transform.Find ("TopBarLayer2").gameObject;
			GameObject topBarCash = topBarLayer.transform.Find("TopBarCashText").gameObject;
			topBarCash.GetComponent<Text> ().text = Util.NumberFormatter(gameData.clubData.cash);
			GameObject topBarCredits = topBarLayer.transform.Find("TopBarCoinsText").gameObject;
			topBarCredits.GetComponent<Text> ().text = Util.NumberFormatter(gameData.clubData.credits);

			// Set only after the pack data, slots and top bar have been updated from the reply.
			packReady=true;

			// Requests each newly added player's image twice, once with default arguments and once
			// with the extra true flag. Level-progress players get no image request here.
			if (gameData.packData.addedPlayersNum > 0) {
				for (int i = 0; i < gameData.packData.addedPlayersNum; i++) {
					int pid = Array.IndexOf(gameData.playerDataIDs, gameData.packData.addedPlayers[i]);				
					getPlayerImage (gameData.packData.addedPlayers [i]);
					getPlayerImage (gameData.packData.addedPlayers[i],null,true);
				}
			}
            // In tutorial mode the hint moves from tutorialHandPack to tutorialHandSquad.
            firstClickOnPack = true;
            if (tutorialMode == true)
            {
                tutorialHandPack = false;
                tutorialHandSquad = true;
            }


        } else {

			ShowToast(Translation.GetText ("error-error"),false);

			packOpening.ReturnToMainMenu();
		}
	}
		

	/// <summary>
	/// Manager levels are 1-based: level N reads index N-1 from each config array, so level 0 or a
	/// level past an array's length throws IndexOutOfRangeException. The values come back in the
	/// order goal width, goal height, fitness regain, ability cooldown.
	/// </summary>
	public float[] GetManagerLevelMatchData(int level){
		
		return new float[] {configData.configManagerLevel.goalWidth[level-1],
							configData.configManagerLevel.goalHeight[level-1],
							configData.configManagerLevel.fitnessRegain[level-1],
							configData.configManagerLevel.abilityCooldown[level-1]};
	}


	/// <summary>
	/// Posts the lineup only when no MatchCanvas object is present. Each post adds a new
	/// AjaxRequest component to this GameObject and sends the action saveLineup with
	/// gameData.tacticsData serialized by JsonUtility.
	/// </summary>
	public void SaveTactics(){
 
		bool exists = GameObject.Find("MatchCanvas") != null;
		if (!exists) {
			AjaxRequest ajax = gameObject.AddComponent<AjaxRequest> ();

			Dictionary<string,string> postData = new Dictionary<string,string>();
			postData.Add("postaction","saveLineup");
			postData.Add("tacticsdata",JsonUtility.ToJson (gameData.tacticsData));
			ajax.Post(postData,new AjaxRequestWWWCallback (SaveTacticsCallback));
		}
	}


	void SaveTacticsCallback (UnityWebRequest response) 
	{
	}


	/// <summary>
	/// Marks the match as in progress, then builds the match engine state from gameData.
	/// </summary>
	public void startMatch() {
        
		inMatch = true;

		// The manager is looked up by the GameManager object's name rather than taken from this
		// instance, and the engine state is stored on that object's g_fixInfo.
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		GameData gData;
		gData = gameManager.gameData;
		SeUtil seUtility=new SeUtil();
		// Ticks are non-negative, so the seed falls in 0 to 65535; for example, 65537 ticks give
		// seed 1.
		int random = (int)((DateTime.Now.Ticks % (65536)));
		gameManager.g_fixInfo = seUtility.GAME_loadToSE(gData, 0, 0, random);

		// SaveTactics posts only if MatchCanvas is absent when this runs.
		SaveTactics ();
	}


	/// <summary>
	/// Runs when a match or the final tutorial stage ends. It clears inMatch, arenaJustChangedLevel
	/// and goalsJustScored, sets matchJustFinished, and pauses the goal-pack countdown and
	/// pack-slot drawing.
	/// </summary>
	void resetMatchFlags(){

		inMatch = false;
		arenaJustChangedLevel = false;
		matchJustFinished = true;
		pauseGoalPackCountdown = true;
		pauseDrawPackSlots = true;
		loadingBarFinished = false;
		goalsJustScored=0;
	}

	//-tutorial GUI end panel
	public void drawTutorialStageEndScreen(int progress,bool tutorialComplete){

		// MatchCanvas must exist. The screen is sized to fill it and centred with a zero anchored
		// position, and it is kept in endTutorialStageScreenObj so the star coroutines and the
		// continue handler can reach it.
		RectTransform cameraCanvasTrans = (RectTransform)GameObject.Find("MatchCanvas").transform;

		endTutorialStageScreenObj = Instantiate (endTutorialStageScreen, cameraCanvasTrans, false) as GameObject;

		endTutorialStageScreenObj.transform.GetComponent<RectTransform> ().sizeDelta = new Vector2(cameraCanvasTrans.rect.width,cameraCanvasTrans.rect.height);
		endTutorialStageScreenObj.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);


		endTutorialStageScreenObj.transform.Find ("ContinueButton").Find ("Text").GetComponent<Text> ().text = Translation.GetText ("match-continue");
		// The lambda captures tutorialComplete, so the button later chooses between finishing the
		// tutorial and continuing to the next stage.
		endTutorialStageScreenObj.transform.Find ("ContinueButton").GetComponent<Button> ().onClick.AddListener(() => {EndTutorialStageContinue(tutorialComplete);});

		GameObject tutorialProgressBar = endTutorialStageScreenObj.transform.Find ("TutorialProgressBar").gameObject;
		RectTransform tutorialProgressBarRect = tutorialProgressBar.GetComponent<RectTransform> ();
		RectTransform tutorialProgressBarInner = tutorialProgressBar.transform.Find ("Tutorial-ProgressInner").GetComponent<RectTransform> ();
		float barWidth=tutorialProgressBarRect.GetComponent<RectTransform> ().rect.width;

		float progressScaling=1;
		// Progress is counted out of 2. The fill fraction is progress/2, and any value at or above
		// 1 is capped at 0.96: progress 1 fills half of barWidth, and progress 2 or 3 fills 0.96
		// of it. Both the RectTransform and the SpriteRenderer are resized so the sprite matches
		// the rect.
		progressScaling = (float)progress/(float)2;
		progressScaling = (progressScaling >= 1f) ? 0.96f : progressScaling;
		tutorialProgressBarInner.sizeDelta = new Vector2 (barWidth * progressScaling, tutorialProgressBarInner.sizeDelta.y);
		tutorialProgressBarInner.GetComponent<SpriteRenderer> ().size = new Vector2 (barWidth * progressScaling, tutorialProgressBarInner.GetComponent<SpriteRenderer>().size.y);

		// Shows the raw progress over 2, so progress 3 displays "3 / 2".
		tutorialProgressBar.transform.Find ("Tutorial-ProgressText").GetComponent<Text> ().text = progress + " / "+2;
		// The three stars appear 0.5 seconds apart.
		StartCoroutine(updateTutorialStars(0.5f,"TutStar1"));
		StartCoroutine(updateTutorialStars(1f,"TutStar2"));
		StartCoroutine(updateTutorialStars(1.5f,"TutStar3"));

		// Completion sends a TutorialCompleted event to both Unity Analytics and AppsFlyer. The
		// description appears only while clubData.tutorialComplete is still 0; otherwise it is
		// blanked.
		if (tutorialComplete) {
			Analytics.CustomEvent("TutorialCompleted", new Dictionary<string, object>
				{
					{ "Completed", true }
				});	
			AppsFlyer.trackRichEvent("TutorialCompleted", new Dictionary<string, string>(){
				{ "Completed", "true" }}
			);		
			endTutorialStageScreenObj.transform.Find("MainText").GetComponent<Text>().text=Translation.GetText ("tutorial-heading-stage4");
			if(gameData.clubData.tutorialComplete==0){
				endTutorialStageScreenObj.transform.Find("DescriptionText").GetComponent<Text>().text=Translation.GetText ("tutorial-desc-stage4");
			}else{
				endTutorialStageScreenObj.transform.Find("DescriptionText").GetComponent<Text>().text=string.Empty;
			}
		}else{
			// Headings run in reverse: progress 1 shows the stage3 heading, 2 shows stage2 and 3
			// shows stage1. Progress 1 and 2 share the stage2 description. Any other value leaves
			// the prefab's texts as they are.
			switch(progress){
				case 1:
					endTutorialStageScreenObj.transform.Find("MainText").GetComponent<Text>().text=Translation.GetText ("tutorial-heading-stage3");
					endTutorialStageScreenObj.transform.Find("DescriptionText").GetComponent<Text>().text=Translation.GetText ("tutorial-desc-stage2");
					break;
				case 2:
					endTutorialStageScreenObj.transform.Find("MainText").GetComponent<Text>().text=Translation.GetText ("tutorial-heading-stage2");
					endTutorialStageScreenObj.transform.Find("DescriptionText").GetComponent<Text>().text=Translation.GetText ("tutorial-desc-stage2");
					break;
				case 3:
					endTutorialStageScreenObj.transform.Find("MainText").GetComponent<Text>().text=Translation.GetText ("tutorial-heading-stage1");
					endTutorialStageScreenObj.transform.Find("DescriptionText").GetComponent<Text>().text=Translation.GetText ("tutorial-desc-stage3");				
					break;
			}
		}


	}


	IEnumerator updateTutorialStars(float delayTime,string objectName)
	{
		// The star is looked up through endTutorialStageScreenObj when the delay ends, not when
		// the coroutine starts.
		yield return new WaitForSeconds(delayTime);
		endTutorialStageScreenObj.transform.Find (objectName).gameObject.SetActive (true);
		// An Animator on an inactive GameObject does not run, so the star is activated before
		// startbounce is triggered.
		endTutorialStageScreenObj.transform.Find (objectName).GetComponent<Animator>().SetTrigger("startbounce");
	}


	//-tutorial GUI button
	public void EndTutorialStageContinue(bool tutorialComplete){
		// Finishing the tutorial clears the match flags and takes the normal EndMatchContinue
		// path. An unfinished tutorial hands control to PhotonMultiplayer.TutorialContinue
		// instead. In both cases the stage screen is destroyed.
		if(tutorialComplete){
			resetMatchFlags();
			EndMatchContinue(tutorialComplete);
		}else{
			GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().TutorialContinue();
		}
		Destroy(endTutorialStageScreenObj);
	}


	/// <summary>
	/// Builds one comparison row under the object named MatchStats plus panelIndex. Panel 1 expects
	/// fractions and shows them as whole percentages, so 0.634 becomes 63. Other panels print the
	/// raw float, so 5 shows as "5".
	/// </summary>
	void drawEndMatchScreenStatsPanel(int panelIndex,float homeStat,float awayStat,string title,bool displayPercentSymbol=false){
		GameObject endMatchStatsPanelPanelObj = Instantiate (endMatchStatsPanel, GameObject.Find("MatchStats"+panelIndex).transform, false) as GameObject;
		RectTransform endMatchStatsPanelPanelObjRect=endMatchStatsPanelPanelObj.transform.GetComponent<RectTransform> ();
		// Moves the row down by half its own height inside its parent.
		endMatchStatsPanelPanelObjRect.anchoredPosition = new Vector2 (0, -endMatchStatsPanelPanelObjRect.rect.height / 2);

		Animator  anim=  endMatchStatsPanelPanelObj.transform.GetComponent<Animator> ();
		string homeStatStr;
		string awayStatStr;
		float homeStatInt;
		float awayStatInt;

		Transform fireWorksHome;
		Transform fireWorksAway;
		fireWorksHome=endMatchStatsPanelPanelObj.transform.Find ("FireWorksHomeController/Fireworks Home");
		fireWorksAway=endMatchStatsPanelPanelObj.transform.Find ("FireWorksAwayController/Fireworks Away");

		if (panelIndex == 1) {//===>>possession

			homeStatInt = (int)System.Math.Round(homeStat * 100);
			awayStatInt = (int)System.Math.Round(awayStat * 100);
			homeStatStr = homeStatInt.ToString ();
			awayStatStr = awayStatInt.ToString ();

		} else {
			//attempts
			homeStatStr = homeStat.ToString();
			awayStatStr = awayStat.ToString();
		}

		if(displayPercentSymbol){
			homeStatStr+="%";
			awayStatStr+="%";
		}

		endMatchStatsPanelPanelObj.transform.Find ("HomeStat").GetComponent<Text> ().text = homeStatStr;
		endMatchStatsPanelPanelObj.transform.Find ("AwayStat").GetComponent<Text> ().text = awayStatStr;
		endMatchStatsPanelPanelObj.transform.Find ("Name").GetComponent<Text> ().text = title;

		// The split is 0.5 when both stats are zero and is clamped to 0.08..0.92 so neither bar
		// vanishes. Example: 3 home shots to 1 away gives 0.75, while 10 to 0 gives 1.0, which is
		// clamped to 0.92.
		float perc = 0.5f;
		if (homeStat > 0 || awayStat > 0) {
			perc = homeStat / (homeStat + awayStat);
		}

		if (perc < 0.08f) {
			perc = 0.08f;
		}else if(perc > 0.92f){
			perc =0.92f;
		}

		float width = endMatchStatsPanelPanelObj.GetComponent<RectTransform> ().rect.width;
		// Each side gets one extra unit of width, so a 400-wide row at 0.75 gives bars of 301 and
		// 101.
		float homeWidth = width * perc+1;
		float awayWidth = width * (1 - perc)+1;

		RectTransform homeSideRect = endMatchStatsPanelPanelObj.transform.Find ("HomeProportion").GetComponent<RectTransform>();
		RectTransform awaySideRect = endMatchStatsPanelPanelObj.transform.Find ("AwayProportion").GetComponent<RectTransform>();
		homeSideRect.sizeDelta = new Vector2 (homeWidth, homeSideRect.sizeDelta.y);
		awaySideRect.sizeDelta = new Vector2 (awayWidth, awaySideRect.sizeDelta.y);

		// The home bar is placed at plus half its width and the away bar at minus half its width.
		homeSideRect.anchoredPosition = new Vector2(homeSideRect.rect.width/2,0);
		awaySideRect.anchoredPosition = new Vector2(-awaySideRect.rect.width/2,0);  
 
		MPClubData homeClubData = gameData.mpData.GetHomeClubData();
        KitData homeKitData = GetKitData(homeClubData.kitID);

        MPClubData awayClubData = gameData.mpData.GetAwayClubData();
        KitData awayKitData = GetKitData(awayClubData.kitID);

        // Bars and fireworks use each club's kit TextColour.
        homeSideRect.GetComponent<Image> ().color=Util.HexToColour(homeKitData.TextColour);
		awaySideRect.GetComponent<Image> ().color=Util.HexToColour(awayKitData.TextColour);

		ParticleSystem.MainModule settingsHome=fireWorksHome.GetComponent<ParticleSystem>().main;
		ParticleSystem.MainModule settingsAway=fireWorksAway.GetComponent<ParticleSystem>().main;

		settingsHome.startColor =Util.HexToColour(homeKitData.TextColour);
		settingsAway.startColor =Util.HexToColour(awayKitData.TextColour);

		RectTransform fireWorksHomeController=endMatchStatsPanelPanelObj.transform.Find ("FireWorksHomeController").GetComponent<RectTransform> ();
		RectTransform fireWorksAwayController=endMatchStatsPanelPanelObj.transform.Find ("FireWorksAwayController").GetComponent<RectTransform>();
		// Both firework controllers sit at the sum of the two bar offsets. With the example widths
		// that is 150.5 + (-50.5) = 100.
		fireWorksHomeController.anchoredPosition = new Vector2(homeSideRect.anchoredPosition.x+awaySideRect.anchoredPosition.x,0);
		fireWorksAwayController.anchoredPosition =new Vector2(awaySideRect.anchoredPosition.x+homeSideRect.anchoredPosition.x,0);


		// The side with the higher stat gets fireworks, and a tie shows both.
		if (homeStat > awayStat) {
			fireWorksHome.gameObject.SetActive (true);
			fireWorksAway.gameObject.SetActive (false);
		} else if (awayStat > homeStat) {
			fireWorksAway.gameObject.SetActive (true);
			fireWorksHome.gameObject.SetActive (false);
		}else if (homeStat == awayStat) {
			fireWorksAway.gameObject.SetActive (true);
			fireWorksHome.gameObject.SetActive (true);
		}
		StartCoroutine (ChooseAnimation(panelIndex,anim));

	}
	/// <summary>
	/// After 3 seconds, panels 1 and 3 play EndMatchScreenPanel1 and every other index plays
	/// EndMatchScreenPanel2.
	/// </summary>
	IEnumerator ChooseAnimation(int panelIndex,Animator anim){

		yield return new WaitForSeconds(3f);
		if(panelIndex==1 || panelIndex==3 ){
			anim.Play ("EndMatchScreenPanel1");
		}else{
			anim.Play ("EndMatchScreenPanel2");
		}
	}



	void drawEndMatchScreenStats(){

		// Possession is turned into fractions before drawing, and away is 1 minus home so the two
		// total 1. Example: 620 and 380 give 0.62 and 0.38, shown as 62% and 38%.
		float totalPoss=(gameData.mpData.matchStats.homePossession+gameData.mpData.matchStats.awayPossession);
		float homeScale=gameData.mpData.matchStats.homePossession/totalPoss;
		float awayScale=1-homeScale;

		float homePerStr = (int)System.Math.Round(homeScale*100);
		float awayPerStr = (int)System.Math.Round(awayScale*100);;


		drawEndMatchScreenStatsPanel (1,homeScale,awayScale,Translation.GetText ("stats-possession"),true);
		// Panels 2 to 4 compare shots, shots on target and tackles won as raw counts.
		drawEndMatchScreenStatsPanel (2,gameData.mpData.matchStats.homeShots,gameData.mpData.matchStats.awayShots,Translation.GetText ("stats-attempts"));
		drawEndMatchScreenStatsPanel (3,gameData.mpData.matchStats.homeShotsOnTarget,gameData.mpData.matchStats.awayShotsOnTarget,Translation.GetText ("stats-ontarget"));
		drawEndMatchScreenStatsPanel (4,gameData.mpData.matchStats.homeWonTackle,gameData.mpData.matchStats.awayWonTackle,Translation.GetText ("stats-challengeswon"));
	}

	/// <summary>
	/// Builds the end-of-match screen under MatchCanvas, filling the canvas, and finishes by
	/// stopping all timers.
	/// </summary>
	public void drawEndMatchScreen() {

		// Runs first because the trophy section below may set arenaJustChangedLevel and
		// goalsJustScored again.
		resetMatchFlags ();

		RectTransform cameraCanvasTrans = (RectTransform)GameObject.Find("MatchCanvas").transform;

        GameObject endMatchScreenObj = Instantiate (endMatchScreen, cameraCanvasTrans, false) as GameObject;

		endMatchScreenObj.transform.GetComponent<RectTransform> ().sizeDelta = new Vector2(cameraCanvasTrans.rect.width,cameraCanvasTrans.rect.height);
		endMatchScreenObj.transform.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);

		// The challenge panel, credits panel, daily-limit overlay and limit text start hidden, and
		// only the branches that need them switch them on.
		GameObject challengePanelObj = endMatchScreenObj.transform.Find ("ChallengePanel").gameObject;
		challengePanelObj.transform.Find ("Challenge").GetComponent<Text> ().text = Translation.GetText ("match-challenge");
		challengePanelObj.SetActive (false);

		drawEndMatchScreenStats ();

		endMatchScreenObj.transform.Find ("BottomPanel").transform.Find ("ContinueButton").Find ("Text").GetComponent<Text> ().text = Translation.GetText ("match-continue");
		endMatchScreenObj.transform.Find ("TrophiesPanel").Find ("Trophies").GetComponent<Text> ().text = Translation.GetText ("match-trophies");

		GameObject rewardPanelObj = endMatchScreenObj.transform.Find("RewardPanel").gameObject;
		GameObject cashWonPanelObj = rewardPanelObj.transform.Find("CashWonPanel").gameObject;
		GameObject goalsScoredPanelObj = rewardPanelObj.transform.Find("GoalsScoredPanel").gameObject;
		GameObject packWonPanelObj = rewardPanelObj.transform.Find("PackWon").gameObject;
        GameObject creditsWonPanelObj = endMatchScreenObj.transform.Find("CreditsWonPanel").gameObject;
        creditsWonPanelObj.SetActive(false);
        Transform homePanel = endMatchScreenObj.transform.Find("HomePanel");
        Transform awayPanel = endMatchScreenObj.transform.Find("AwayPanel");
               
		cashWonPanelObj.transform.Find ("RewardText").GetComponent<Text> ().text = Translation.GetText ("match-reward");
		goalsScoredPanelObj.transform.Find ("LeagueGoalsText").GetComponent<Text> ().text = Translation.GetText ("match-league-goals");

		GameObject limitOverlayObj = cashWonPanelObj.transform.Find ("LimitOverlay").gameObject;
		GameObject limitTextObj = cashWonPanelObj.transform.Find ("LimitText").gameObject;
		limitTextObj.GetComponent<Text> ().text = Translation.GetText ("match-dailylimit");
		limitOverlayObj.SetActive (false);
		limitTextObj.SetActive (false);

		GameObject winnerTextObj = homePanel.transform.Find ("HomeWinner").gameObject;
		winnerTextObj.transform.GetComponent<Text> ().text = Translation.GetText ("match-winner");
		GameObject loserTextObj = awayPanel.transform.Find ("AwayWinner").gameObject;
		loserTextObj.transform.GetComponent<Text> ().text = Translation.GetText ("match-winner");
		GameObject drawTextObj = endMatchScreenObj.transform.Find ("DrawText").gameObject;
		drawTextObj.transform.GetComponent<Text> ().text = Translation.GetText ("match-draw");

		Transform packImageTransform = packWonPanelObj.transform.Find("PackImage");
		PackImageController packImage=packImageTransform.GetComponent<PackImageController> ();

		MPClubData hostHomeData = gameData.mpData.GetHomeClubData();
		MPClubData hostAwayData = gameData.mpData.GetAwayClubData();

		int homeScore=gameData.mpData.finalHomeScore;
		int awayScore=gameData.mpData.finalAwayScore;

		// The home winner text shows when home scored more or coinFlipWinner is 0. A level score
		// with coinFlipWinner -1 shows only the draw text. Otherwise, away scoring more or
		// coinFlipWinner 1 shows the away winner text. The first test is checked first, so
		// coinFlipWinner 0 shows the home winner whatever the score.
		MatchPenaltiesBars penaltiesBars=GameObject.Find("MatchCanvas/PenaltiesHeader").GetComponent<MatchPenaltiesBars> ();
		if (homeScore > awayScore ||penaltiesBars.coinFlipWinner==0) {
			loserTextObj.SetActive (false);
			drawTextObj.SetActive (false);
		} else if (homeScore == awayScore && penaltiesBars.coinFlipWinner == -1) {
			winnerTextObj.SetActive(false);
			loserTextObj.SetActive (false);
        } else if (homeScore < awayScore || penaltiesBars.coinFlipWinner == 1)
        {
			winnerTextObj.SetActive(false);
			drawTextObj.SetActive (false);
        }
        homePanel.transform.Find ("HomeScore").GetComponent<Text> ().text = homeScore.ToString ();
        awayPanel.transform.Find("AwayScore").GetComponent<Text>().text = awayScore.ToString ();	
        homePanel.transform.Find("HomeName").GetComponent<Text>().text = hostHomeData.clubName;
        awayPanel.transform.Find("AwayName").GetComponent<Text>().text = hostAwayData.clubName;

		GameObject penaltyScoreObj = endMatchScreenObj.transform.Find ("PenaltiesScore").gameObject;

		if (penaltiesBars != null) {
			
			if ( penaltiesBars.WentToPenalties()) {
				int[] penaltyGoals = penaltiesBars.GetHomeAndAwayScore ();
				// Penalty goals appear in brackets, for example "(4 - 3)". Matches that did not go
				// to penalties hide this text.
				string pens = "(" + penaltyGoals [0] + " - " + penaltyGoals [1] +  ")";
				penaltyScoreObj.GetComponent<Text> ().text = pens;
			} else {
				penaltyScoreObj.SetActive (false);
			}
		} else {
			penaltyScoreObj.SetActive (false);
		}

        MPClubData homeClubData = gameData.mpData.GetHomeClubData();
        KitData homeKitData = GetKitData(homeClubData.kitID);
        MPClubData awayClubData = gameData.mpData.GetAwayClubData();
        KitData awayKitData = GetKitData(awayClubData.kitID);

        // Panels and both winner fireworks take each club's kit TextColour.
        homePanel.GetComponent<SpriteRenderer>().color = Util.HexToColour(homeKitData.TextColour);
		awayPanel.GetComponent<SpriteRenderer>().color =  Util.HexToColour(awayKitData.TextColour);

		ParticleSystem.MainModule homeParticleSystem=winnerTextObj.transform.Find("Fireworks").GetComponent<ParticleSystem>().main;
		homeParticleSystem.startColor = Util.HexToColour(homeKitData.TextColour);

		ParticleSystem.MainModule awayParticleSystem=loserTextObj.transform.Find("Fireworks").GetComponent<ParticleSystem>().main;
		awayParticleSystem.startColor = Util.HexToColour(awayKitData.TextColour);


		// Challenge matches replace the reward panel with the challenge outcome: 0 failed, 1 no
		// progress, 2 progress, 3 complete. Any other value leaves the text empty.
		if (gameData.mpData.isChallenge) {
			challengePanelObj.SetActive (true);
			rewardPanelObj.SetActive(false);
			string challengeText="";
			switch (gameData.mpData.challengeResult) {
			case 0:
				challengeText=Translation.GetText ("match-failed");
				break;
			case 1:
				challengeText=Translation.GetText ("match-noprogress");
				break;
			case 2:
				challengeText=Translation.GetText ("match-progress");
				break;
			case 3:
				challengeText=Translation.GetText ("match-complete");
				break;
			}
			challengePanelObj.transform.Find ("ChallengeText").GetComponent<Text> ().text =challengeText;
		} else if (!gameData.mpData.isSpectating && !gameData.mpData.isTraining 
			&& !gameData.mpData.isReplay && !gameData.mpData.isTournament) {
			
			// Rewards are shown only for matches that are not spectated, training, replay or
			// tournament. The user's club data supplies the score used for league goals.
			MPClubData hostUserData = gameData.mpData.GetUserClubData();

            // League goals appear only outside friendlies, when the user's score is positive and
            // leaguePackCollect is set.
            if (!gameData.mpData.isFriendly && (hostUserData.score ) > 0 && leaguePackCollect) {
				goalsScoredPanelObj.transform.Find ("GoalsScoredText").GetComponent<Text> ().text = "+" + (hostUserData.score);
			} else {
				goalsScoredPanelObj.SetActive (false);
			}

			// Only a win shows cash and pack rewards. A positive packLevelWon loads that pack's
			// image and name and hides the no-pack overlay. A non-friendly win without a pack
			// shows the no-pack text over the level 1 image. A friendly without a pack hides the
			// panel.
			if (gameData.mpData.result == MatchResult.Win) {
				rewardPanelObj.GetComponent<PanelSlideAnimator> ().StartAnimation ();

				if (gameData.mpData.packLevelWon > 0) {

					packImage.LoadPackImage (gameData.mpData.packLevelWon);

					GameObject noPackOverlayObj = packWonPanelObj.transform.Find("NoPackOverlay").gameObject;
					noPackOverlayObj.SetActive(false);

					packWonPanelObj.transform.Find("PackText").GetComponent<Text>().text = Util.GetPackName(gameData.mpData.packLevelWon, false);

				} else if (!gameData.mpData.isFriendly) {
					
					packWonPanelObj.transform.Find("PackText").GetComponent<Text>().text =  Translation.GetText("match-nopack");
					packImage.LoadPackImage (1);


				} else {
					packWonPanelObj.SetActive(false);
				}
                // A positive cash amount shows as "+amount". A non-friendly win with no cash shows
                // the daily-limit overlay and text instead. A friendly with no cash hides the
                // panel.
                if (gameData.mpData.cashWon > 0 && !gameData.mpData.isChallenge)
                {

                    Transform cashWonTextObj = cashWonPanelObj.transform.Find("CashWonText");
                    cashWonTextObj.GetComponent<Text>().text = "+" + gameData.mpData.cashWon;



                } else if (!gameData.mpData.isFriendly)
                {

                    cashWonPanelObj.transform.Find("CashWonText").gameObject.SetActive(false);
                    limitOverlayObj.SetActive(true);
                    limitTextObj.SetActive(true);

                }
                else
                {
                    cashWonPanelObj.SetActive(false);


                }
            } else {
				cashWonPanelObj.SetActive (false);
				packWonPanelObj.SetActive (false);
            }
            //credit Won

            if (gameData.mpData.isFriendly && gameData.mpData.creditsWon != 0)
            {
                creditsWonPanelObj.SetActive(true);
                creditsWonPanelObj.transform.Find("CreditsWonText").GetComponent<Text>().text = gameData.mpData.creditsWon.ToString();
                creditsWonPanelObj.transform.Find("WinText").gameObject.SetActive(gameData.mpData.result == MatchResult.Win);
                creditsWonPanelObj.transform.Find("LoseText").gameObject.SetActive(gameData.mpData.result == MatchResult.Loss);
            }


		} else {
			rewardPanelObj.SetActive(false);
		}
          
		GameObject continueButtonObj = endMatchScreenObj.transform.Find ("BottomPanel").transform.Find("ContinueButton").gameObject;
		continueButtonObj.GetComponent<PanelSlideAnimator> ().StartAnimation ();

		// Cleared here before the continue handlers are wired.
		endMatchScreenContinued = false;

        // Tournament rounds get no click handler. The button sprite is hidden, a countdown is
        // shown, Tournaments is told the round is complete, and TournamentContinueTimeout takes
        // over.
        if (gameData.mpData.isTournament) {

			continueButtonObj.GetComponent<SpriteRenderer> ().enabled = false;

			continueButtonObj.transform.Find ("CountDownObject").gameObject.SetActive (true);

			Tournaments.instance.TournamentRoundComplete ();

			StartCoroutine(TournamentContinueTimeout());//start timeout
		}else  {
            continueButtonObj.GetComponent<Button> ().onClick.AddListener (() => {EndMatchContinue();});
		}  

		GameObject trophiesPanelObj=endMatchScreenObj.transform.Find ("TrophiesPanel").gameObject;
		GameObject trophiesTextObj=trophiesPanelObj.transform.Find ("TrophiesText").gameObject;
		// Trophies are hidden for friendly, spectating, challenge, training, replay and tournament
		// matches, and while clubData.tutorialComplete is 0.
		if (gameData.mpData.isFriendly || gameData.mpData.isSpectating || gameData.mpData.isChallenge || gameData.mpData.isTraining 
			|| gameData.mpData.isReplay || gameData.mpData.isTournament || gameData.clubData.tutorialComplete==0 ) {

				trophiesPanelObj.SetActive (false);

		} else {

            string pointStr="";
			bool won = false;
			// Positive points get a "+" prefix. Zero prints "0", and a negative value keeps its
			// own minus sign from ToString.
			if (gameData.mpData.gamePointsWon > 0) {

				pointStr = "+";
				won = true;

			}
			trophiesTextObj.GetComponent<Text> ().text = pointStr+gameData.mpData.gamePointsWon.ToString();

            // The listener added above is replaced. Clubs above 4000 game points continue
            // directly, while others go through showMatchAdPanel with the points won and whether
            // they were positive. RemoveAllListeners clears only listeners added from script, not
            // ones set in the Inspector.
            UnityEngine.Events.UnityEventBase test = continueButtonObj.GetComponent<Button>().onClick;
            test.RemoveAllListeners();

            if (gameData.clubData.gamePoints > 4000)
            {
                continueButtonObj.GetComponent<Button>().onClick.AddListener(() => { EndMatchContinue(); });
            }
            else
            {
                continueButtonObj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    showMatchAdPanel(endMatchScreenObj, gameData.mpData.gamePointsWon,won);
                });

            }

			// Compares the arena for the current points with the arena after adding the points
			// won, so gaining or losing enough points to cross a level boundary sets
			// arenaJustChangedLevel.
			int arena = Util.GetArenaLevel (gameData.clubData.gamePoints);
			int nextArena = Util.GetArenaLevel (gameData.clubData.gamePoints + gameData.mpData.gamePointsWon);
			if (nextArena != arena) { // >> arena has changed
				arenaJustChangedLevel = true;
			}

			if (gameData.clubData.tutorialComplete == 1) {

				// goalsJustScored takes the higher score on a win and the lower score otherwise: a
				// 3-1 win gives 3, a 1-3 loss gives 1 and a 2-2 draw gives 2.
				int goalsCs = (homeScore > awayScore) ? homeScore : awayScore;
				int goalsOs = (homeScore > awayScore) ? awayScore : homeScore;

			if(gameData.mpData.result==MatchResult.Win){
				goalsJustScored = goalsCs;
			}else{
				goalsJustScored = goalsOs;
			}

				// Copies the current goal pack state and clubData.goalPackLevel into the previous
				// fields.
				previousGoalPackState=goalPackState;
				previousGoalPackLevel = gameData.clubData.goalPackLevel;

			}
		}

		// Timers are stopped only after the whole screen has been built.
		stopAllTimers ();
	}

}
