/*
 * Drives the menu's reward feedback and server-backed squad actions. The feedback covers goal-pack
 * progress, balance changes for cash, credits and manager points with flying particle objects and
 * toasts, and achievement unlocks based on club statistics. Server actions (player upgrades,
 * releases, transfer-list refreshes, kit and player purchases) each add an AjaxRequest component
 * to this GameObject and post a "postaction" form. The reply comes back to a callback that
 * overwrites parts of gameData from the JSON and then redraws the squad, transfer or kit UI. Scene
 * objects are looked up by name with GameObject.Find on every call, so those names must exist when
 * each method runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using Facebook.Unity;
using SimpleJSON;
using System.IO;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Coroutine that flies one ball per goal into the goal pack, advancing the pack one level per
    /// ball, with pauseGoalPackCountdown held true for the whole sequence. The goal count is
    /// clamped so the pack never passes level 20. For example, previousGoalPackLevel 18 with 5
    /// goals gives numberGoals 2, and the toast reads "+2".
    /// </summary>
    private IEnumerator GoalPackAnimationRoutine(int numberGoals)
    {
        pauseGoalPackCountdown = true;

        List<GameObject> ballObjects = new List<GameObject>();

        //Stops adding to goal pack over level 20
        if ((previousGoalPackLevel + numberGoals) > 20)
        {
            numberGoals = 20 - previousGoalPackLevel;
        }
        
        Transform goalToast = GameObject.Find("ArenaImageTemplate").transform.Find("GoalTextToast");
        goalToast.GetComponent<Text>().text = "+" + numberGoals;
        goalToast.GetComponent<Toast>().ShowSelf();


        // Runs numberGoals + 1 times. The final pass spawns no ball and sets no progress; it only
        // flashes the border for the last ball. With 2 goals: i=0 spawns a ball and waits 0.8s,
        // then sets level prev+1. i=1 spawns a ball, glows for 0.8s, then sets prev+2. i=2 only
        // glows, for a total of about 2.4s.
        for (int i = 0; i <= numberGoals; i++)
        {             
            if(i < numberGoals)
            {
                GameObject goalPackBall = GoalPackAnimation(); // Appear ball
                ballObjects.Add(goalPackBall);
            }

            // The first ball waits 0.8s of hover time. Every later pass instead toggles the
            // "borderglow" child on for 0.5s and off for 0.3s, which is also 0.8s.
            if (i == 0)
            {
                yield return new WaitForSeconds(0.8f); // Wait ball on hover before flying
            }else{
                GameObject goalPackBorder = GameObject.Find("GoalPack").transform.Find("borderglow").gameObject;
                goalPackBorder.SetActive(true);
                yield return new WaitForSeconds(0.5f);
                goalPackBorder.SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }

            if(i < numberGoals)
            {
                // Guards against passing level 20 even when the clamp above did not apply.
                if((previousGoalPackLevel+i+1) <= 20)
                {
                    setGoalPackProgress(previousGoalPackLevel+i+1);
                }
            }
        }

        // Balls stay on screen until every pass has finished and are removed together here.
        foreach (GameObject gb in ballObjects)
        {
           GameObject.Destroy(gb);
        }
        // The countdown resumes before the achievement check and the optional arena modal, so the
        // extra 0.5s wait does not hold it.
        pauseGoalPackCountdown = false;
        CheckMatchDayAchievements();

        if (arenaJustChangedLevel)
        {
            yield return new WaitForSeconds(0.5f);
            // The arena level shown is recomputed from the current gamePoints, not taken from
            // previousGoalPackLevel.
            ModalController.Instance().ShowArenasModal(Util.GetArenaLevel(gameData.clubData.gamePoints));
        }
    }

    /// <summary>
    /// Awards achievements from club totals through nested threshold checks, so an inner award is
    /// only reached when every outer threshold also holds. Some thresholds (arena 6, wins 1, 25 and
    /// 500) only gate the deeper checks and award nothing themselves. For example, 30 wins awards
    /// NovicePlayer only. Every qualifying achievement is passed to AchievementAchieved on each
    /// call, including ones earned before.
    /// </summary>
    private void CheckMatchDayAchievements()
    {
		if (Util.GetArenaLevel(gameData.clubData.gamePoints) >= 2) {
			AchievementAchieved (Achievement.type.Arena2);
			if (Util.GetArenaLevel(gameData.clubData.gamePoints) >= 4) {
				AchievementAchieved (Achievement.type.Arena4);
				if (Util.GetArenaLevel(gameData.clubData.gamePoints) >= 6) {
					if (Util.GetArenaLevel(gameData.clubData.gamePoints) >= 9) {
						AchievementAchieved (Achievement.type.Arena9);
					}
				}
			}
		}

		if (gameData.clubData.wins >= 1) {
			if (gameData.clubData.wins >= 5) {
				AchievementAchieved (Achievement.type.NovicePlayer);
				if (gameData.clubData.wins >= 25) {
					if (gameData.clubData.wins >= 100) {
						AchievementAchieved (Achievement.type.SupremePlayer);
						if (gameData.clubData.wins >= 500) {
							if (gameData.clubData.wins >= 1000) {
								AchievementAchieved (Achievement.type.UltimatePlayer);
							}
						}
					}
				}
			}
		}

		if (gameData.clubData.winsThreeGoal >= 1) {
			AchievementAchieved (Achievement.type.ThreeGoalWin);
		}
		if (gameData.clubData.consecutiveWinsThreeGoal >= 5) {
			AchievementAchieved (Achievement.type.Attacker);
			if (gameData.clubData.consecutiveWinsThreeGoal >= 10) {
				AchievementAchieved (Achievement.type.SuperAttacker);
			}
		}

		if (gameData.clubData.cleanSheets >= 1) {
			AchievementAchieved (Achievement.type.CleanSheet);

		}
		if (gameData.clubData.consecutiveCleanSheets >= 5) {
			AchievementAchieved (Achievement.type.TightAtTheBack);
		}

		if (gameData.clubData.consecutiveWin >= 5) {
			AchievementAchieved (Achievement.type.WinningStreak);
			if (gameData.clubData.consecutiveWin >= 10) {
				AchievementAchieved (Achievement.type.Unbeatable);
				if (gameData.clubData.consecutiveWin >= 20) {
					AchievementAchieved (Achievement.type.Invincible);
				}
			}
		}
    }

    /// <summary>
    /// Instantiates the flying-ball prefab as a child of ArenaImageTemplate. Passing false for
    /// worldPositionStays makes it use the parent's local space. The caller owns the returned
    /// object and destroys it.
    /// </summary>
    private GameObject GoalPackAnimation()
    {
        MenuPrefabController prefabController = GameObject.Find("SceneManager").GetComponent<MenuPrefabController>();
        GameObject goalPackBall = Instantiate(prefabController.ballFlying, GameObject.Find("ArenaImageTemplate").transform, false);

        Animator ballAnimator = goalPackBall.transform.Find("Ball-Animation").GetComponent<Animator>();

        return goalPackBall;
    }


    /// <summary>
    /// Plays the cash sound, animates the top-bar cash text from startCash to balance over 2s, and
    /// also writes the formatted final value directly. It then spawns a cash particle burst, checks
    /// the saver achievements and rechecks which players can be upgraded. A non-null eventSource is
    /// stored in EventFirer; a null one leaves EventFirer as it was.
    /// </summary>
    public void UpdateCashBalanceFeedback(int startCash, int balance, GameObject eventSource = null)
    {
        if(eventSource != null)
        {
            EventFirer = eventSource;
        }

        PlayClip(mac.CashBuy, false);

        Util.updateIntTextAnimation(startCash, balance, 2.0f, GameObject.Find("TopBarCashText"));
        GameObject.Find("TopBarCashText").GetComponent<Text>().text = Util.NumberFormatter(balance);

        Transform topBarCash = GameObject.Find("TopBar2(Clone)").transform.Find("TopBarLayer1").Find("TopBarCashImage").transform;

        // The particle count is the gain, not the balance. Going from 1200 to 1230 gives 30, which
        // is under 50, so ShowCashFlying rescales the emission.
        int cashflying = balance - startCash;
        MatchPrefabController prefabController = GameObject.Find("PersistantCanvas/PrefabController").GetComponent<MatchPrefabController>();
        // Parented under the top-bar cash icon with local positioning. ShowCashFlying then moves
        // only its start position.
        GameObject CashAnimation = Instantiate(prefabController.CashFlying, topBarCash, false);
        ShowCashFlying(cashflying, CashAnimation, eventSource);

        // Thresholds are checked against the new total balance. A balance of 60000 awards Saver
        // and SuperSaver but not Hoarder.
        if(balance >= 10000)
        {
            AchievementAchieved(Achievement.type.Saver);
            if(balance >= 50000)
            {
                AchievementAchieved(Achievement.type.SuperSaver);
                if(balance >= 100000)
                {
                    AchievementAchieved(Achievement.type.Hoarder);
                }
            }
        }

        CheckForUpgradablePlayers(gameData.playerData);
    }

    // Moved the particle rate adjustment out of animation controller so the same
    // logic could be used in cash and manager flying objects
    public void ShowCashFlying(int cashAmount, GameObject cashFlyingObject, GameObject sourceObject)
    {
        // Below 50 the emission rate is recomputed so the burst shows roughly cashAmount
        // particles. At 50 or more the prefab's own rate is kept.
        if (cashAmount < 50)
        {
            ParticleSystem cashFlyingEmitter = cashFlyingObject.GetComponent<ParticleSystem>();
            SetParticleEmission(cashFlyingEmitter, cashAmount);
        }
        // The start point is chosen in this order: the source's "CashTextToast" child, which also
        // gets "+amount" and is shown; then the source itself; then, with no source, the screen
        // centre in pixel units.
        if (sourceObject != null)
        {
            Transform rewardsPanel = sourceObject.transform.Find("CashTextToast");
            if(rewardsPanel != null)
            {
                rewardsPanel.GetComponent<Text>().text = "+" + cashAmount;
                GameObject cashText = rewardsPanel.gameObject;
                cashText.GetComponent<Toast>().ShowSelf();
                cashFlyingObject.transform.position = cashText.transform.position;
            }
            else
            {
                cashFlyingObject.transform.position = sourceObject.transform.position;
            }
        }
        else
        {
            cashFlyingObject.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
    }
    
    /// <summary>
    /// Same placement rules as ShowCashFlying, without a toast. cashAmount here is only the
    /// particle count for the trophy burst.
    /// </summary>
    public void ShowTrophyFlying(int cashAmount, GameObject trophyFlyingObject, GameObject sourceObject)
    {
        if (cashAmount < 50)
        {
            ParticleSystem trophyFlyingEmitter = trophyFlyingObject.GetComponent<ParticleSystem>();
            SetParticleEmission(trophyFlyingEmitter, cashAmount);
        }
        if (sourceObject != null)
        {
            trophyFlyingObject.transform.position = sourceObject.transform.position;
        }
        else
        {
            trophyFlyingObject.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }
    }


    /// <summary>
    /// Animates the credits text from balance - newCredits up to balance. For example, balance 120
    /// with newCredits 20 counts from 100 to 120. With the default newCredits of 0 the count does
    /// not move, and the emission rate becomes 0.
    /// </summary>
    public void UpdateCreditsBalanceFeedback(int balance, int newCredits = 0, GameObject eventSource = null)
    {
        PlayClip(mac.CoinsBuy, false);

        Util.updateIntTextAnimationCoins((int)(balance - newCredits), (int)balance, 2.0f, GameObject.Find("TopBarCoinsText"));

        MenuPrefabController prefabController = GameObject.Find("SceneManager").GetComponent<MenuPrefabController>();
        MatchPrefabController matchPrefabController = GameObject.Find("PersistantCanvas/PrefabController").GetComponent<MatchPrefabController>();
        // The coins burst is parented under the top-bar coin image taken from
        // MenuPrefabController's "topBar" entry. That image is where the burst ends up.
        GameObject coinsAnimation = Instantiate(matchPrefabController.CoinsFlying, prefabController.GetFromDictionary("topBar").transform.Find("TopBarLayer1").Find("TopBarCoinImage").transform, false);

        // Got 50 or higher : won't need to adjust particle amount
        if (newCredits < 50)
        {
            // particleCount is actually the number of coins,
            // Recalculate number of particles based on the number of coins
            // We want particle rate / sec = coins / duration
            // Particle rate = coins / duration
            ParticleSystem coinsEmitter = coinsAnimation.GetComponent<ParticleSystem>();
            SetParticleEmission(coinsEmitter, newCredits); 
        }

        if(eventSource != null)
        {
            // EventFirer is only updated when a source is given. Otherwise the burst starts at the
            // screen centre.
            EventFirer = eventSource;
            coinsAnimation.transform.position = EventFirer.transform.position;
        }
        else
        {
            coinsAnimation.transform.position = new Vector3(Screen.width/2, Screen.height/2, 0);
        }

        // Two toast locations are tried in order: RewardsPanel/CreditsTextToast, then a direct
        // CreditsTextToast child. If both exist, both toasts show and the burst starts at the
        // second one, because it is assigned last.
        if(eventSource != null)
        {
            Transform rewardsPanel = eventSource.transform.Find("RewardsPanel");
            if(rewardsPanel != null)
            {
                 GameObject coinsText = rewardsPanel.Find("CreditsTextToast").gameObject;
                 coinsText.GetComponent<Toast>().ShowSelf();
                 coinsAnimation.transform.position = coinsText.transform.position;
            }

            Transform coinsToast = eventSource.transform.Find("CreditsTextToast");
            if(coinsToast != null)
            {
                GameObject coinsText = coinsToast.gameObject;
                coinsText.GetComponent<Toast>().ShowSelf();
                coinsAnimation.transform.position = coinsText.transform.position;
            }

        }
    }

    // converts particle amount
    // to an emission rate for particle module
    // particles/second, raised by an eighth
    private void SetParticleEmission(ParticleSystem ps, int particleCount)
    {
        ParticleSystem.MinMaxCurve rate = new ParticleSystem.MinMaxCurve();

        rate.constantMax = particleCount / ps.duration;
        rate.constantMax = rate.constantMax + (rate.constantMax / 8f);

        // EmissionModule is a struct, but it acts as an interface to the system, so assigning to
        // this local copy still changes the emitter.
        ParticleSystem.EmissionModule emissionSettings = ps.emission;
        emissionSettings.rate = rate;
    }


    /// <summary>
    /// Applies at most one manager level-up per call. If points reach the next level's XP, the
    /// level goes up by one and that XP is subtracted. For example, 130 points against 100 needed
    /// gives the next level with 30 points. Leftover points are not checked against the following
    /// level. The top-bar panel then transitions to the new values over 5s.
    /// </summary>
    public void UpdateLevelPointsFeedback(int points, int newPoints, GameObject eventSource = null)
    {
        if(eventSource != null)
        {
            EventFirer = eventSource;
        }

        // The threshold comes from the level before the increment, so it is the XP needed to leave
        // the current level.
        int nextLevelXP = Util.GetNextManagerLevelXP(gameData.clubData.level);
        if (points >= nextLevelXP)
        {
            gameData.clubData.level++;
            points -= nextLevelXP;
        }

        PlayClip(mac.Upgrade_03, false);

        GameObject.Find("TopBarLevelPanel").GetComponent<ManagerPointsController>().StartManagerPointsTransition(points, gameData.clubData.level, 5f);

        MenuPrefabController prefabController = GameObject.Find("SceneManager").GetComponent<MenuPrefabController>();
        MatchPrefabController matchPrefabController = GameObject.Find("PersistantCanvas/PrefabController").GetComponent<MatchPrefabController>();
        GameObject levelAnimation = Instantiate(matchPrefabController.ManagerPointsFlying, prefabController.GetFromDictionary("topBar").transform.Find("TopBarLayer1").Find("TopBarLevelButtonImage").transform, false);
        // The burst starts at EventFirer. Without an eventSource, that is whatever object set
        // EventFirer on an earlier call.
        levelAnimation.transform.position = EventFirer.transform.position;

        // Got 50 or higher : won't need to adjust particle amount
        if (newPoints < 50)
        {
            // particleCount is actually the number of coins,
            // Recalculate number of particles based on the number of coins
            // We want particle rate / sec = coins / duration
            // Particle rate = coins / duration
            ParticleSystem levelEmitter = levelAnimation.GetComponent<ParticleSystem>();
            SetParticleEmission(levelEmitter, newPoints);
        }

        // Both toast locations are tried, as in the credits feedback: RewardsPanel/LevelTextToast,
        // then MPTextToast. Each has its text colour reset before it is shown, and the one
        // assigned last decides where the burst starts.
        if(eventSource != null)
        {
            Transform rewardsPanel = eventSource.transform.Find("RewardsPanel");
            if (rewardsPanel != null && rewardsPanel.Find("LevelTextToast"))
            {
                 GameObject levelText = rewardsPanel.Find("LevelTextToast").gameObject;
                 levelText.GetComponent<Text>().color = Util.HexToColour("FFFFFF00");
                 levelText.GetComponent<Toast>().ShowSelf();
                 levelAnimation.transform.position = levelText.transform.position;
            }

            Transform ManagerPointsToast = eventSource.transform.Find("MPTextToast");
            if (ManagerPointsToast != null)
            {
                 GameObject levelText = ManagerPointsToast.gameObject;
                 levelText.GetComponent<Text>().color = Util.HexToColour("FFFFFF00");
                 levelText.GetComponent<Toast>().ShowSelf();
                 levelAnimation.transform.position = levelText.transform.position;
            }
        }
    }

    /// <summary>
    /// Coroutine that downloads an image with WWW and, only when there is no error, replaces the
    /// sprite on the club's "CardTemplate-Club" Image. On error the old sprite stays.
    /// </summary>
    IEnumerator updateClubImage(string url, GameObject club)
    {
       WWW www = new WWW(url);
       yield return www;
            
       if (www.error == null)
       {
            // The 0x0 size is a placeholder. LoadImageIntoTexture resizes the texture to the
            // downloaded image, and the sprite then covers the full texture with a centred pivot.
            Texture2D text = new Texture2D(0, 0);
            www.LoadImageIntoTexture(text);
            Sprite sprite = Sprite.Create(text, new Rect(new Vector2(0, 0), new Vector2(text.width, text.height)), new Vector2(.5f, .5f));
            club.transform.Find("CardTemplate-Club").GetComponent<Image>().sprite = sprite;
        }
    }

    /// <summary>
    /// Sets playerUpgradeRequestWaiting before posting, so the flag marks a pending upgrade until
    /// PlayerUpgradeCallback clears it.
    /// </summary>
    public void MakePlayerUpgradeRequest(PlayerData playerData)
    {
        playerUpgradeRequestWaiting = true;
        AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> postParameters = new Dictionary<string, string>();
        postParameters.Add("postaction", "upgradeplayer");
        postParameters.Add("pid", playerData.playerDataID.ToString());
        ajax.Post(postParameters, PlayerUpgradeCallback);
    }

    /// <summary>
    /// The waiting flag is cleared first, whatever the reply says. clubData, playerData,
    /// playerDataIDs and success are copied from the reply even on failure, while transferData is
    /// kept from before. Each field comes from a fresh parse of the same text.
    /// </summary>
    public void PlayerUpgradeCallback(UnityWebRequest response)
    {
        playerUpgradeRequestWaiting = false;
        string responseText = response.downloadHandler.text;
        gameData.clubData = JsonUtility.FromJson<GameData>(responseText).clubData;
        gameData.playerData = JsonUtility.FromJson<GameData>(responseText).playerData;
        gameData.playerDataIDs = JsonUtility.FromJson<GameData>(responseText).playerDataIDs;
        gameData.success = JsonUtility.FromJson<GameData>(responseText).success;

        int playerDataIDreceived = 0;
        // Only success == 1 refreshes the UI. The player ID comes from the UpgradePlayer
        // component, not from the reply, and is then used for the squad, clan message and both
        // analytics events.
        if(gameData.success == 1)
        {
            playerDataIDreceived = GetComponent<UpgradePlayer>().GetUpgradingPlayerID();
            syncSquadSpawnedList();
            toggleAllPlayerObjects(true);
            addPlayerToSpawnedArray(playerDataIDreceived, false);
            redrawSquadScreen(true);

            drawTransferList(gameData.transferData);

            GameObject.Find("Clan").GetComponent<Clan>().updateDonationMessageXP(playerDataIDreceived,0,0);

            // Sets the cash text directly from the reply's cash, with no animation.
            GameObject.Find("TopBarCashText").GetComponent<Text>().text = Util.NumberFormatter(gameData.clubData.cash);

            Analytics.CustomEvent("PlayerUpgrade", new Dictionary<string, object>
            {
                { "PlayerDataId", playerDataIDreceived },
            });
            AppsFlyer.trackRichEvent ("PlayerUpgrade", new Dictionary<string, string>() {{"PlayerDataId", playerDataIDreceived.ToString()}});
        }
    }

    public void RemoveLoadingActionScreen()
    {
        // Destroys the first object named "LoadingActionScreen", which relies on
        // DrawLoadingActionScreen having renamed its instance to that name.
        GameObject oldLoadingSceen = GameObject.Find("LoadingActionScreen");
        if (oldLoadingSceen != null)
            Destroy(oldLoadingSceen);
    }

    /// <summary>
    /// Instantiates the loading overlay under OverlayCanvas and stores it in loadingScreen. It is
    /// sized to the canvas rect with anchoredPosition zero. The rename to "LoadingActionScreen" is
    /// what lets RemoveLoadingActionScreen find it.
    /// </summary>
    public void DrawLoadingActionScreen()
    {
        RectTransform uiscreen = (RectTransform)GameObject.Find("OverlayCanvas").transform;
        loadingScreen = Instantiate(loadingActionScreen, uiscreen, false);
        loadingScreen.transform.Find("Panel").Find("LoadingPanel").Find("LoadingText").GetComponent<Text>().text = Util.GetLoadingText();
        loadingScreen.transform.name = "LoadingActionScreen";
        loadingScreen.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(uiscreen.rect.width, uiscreen.rect.height);
        loadingScreen.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// Shows the manager level-up overlay through DrawLevelUpScreen, stores it in levelUpScreen,
    /// and turns swipe input off so the screen scroller cannot move behind it. The background
    /// sprite is enabled only on 19:8 devices.
    /// </summary>
    public void DrawManagerLevelUpScreen(int startLevel)
    {
        RectTransform uiscreen = (RectTransform)GameObject.Find("OverlayCanvas").transform;
        levelUpScreen = Instantiate(managerLevelUpScreen, uiscreen, false);
        levelUpScreen.GetComponent<ManagerLevelUpScreen>().DrawLevelUpScreen(startLevel);
        levelUpScreen.transform.name = "ManagerLevelUpScreen";
        levelUpScreen.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(uiscreen.rect.width, uiscreen.rect.height);
        levelUpScreen.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);

        if (is19by8ResolutionDevice)
        {
            levelUpScreen.transform.Find("BackgroundManager").GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Same overlay, name, sizing and swipe lock as DrawManagerLevelUpScreen, except that the
    /// content is drawn with DrawScreen. Either method overwrites the levelUpScreen reference.
    /// </summary>
    public void DrawManagerScreen(int startLevel)
    {
        RectTransform uiscreen = (RectTransform)GameObject.Find("OverlayCanvas").transform;
        levelUpScreen = Instantiate(managerLevelUpScreen, uiscreen, false);
        levelUpScreen.GetComponent<ManagerLevelUpScreen>().DrawScreen(startLevel);
        levelUpScreen.transform.name = "ManagerLevelUpScreen";
        levelUpScreen.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(uiscreen.rect.width, uiscreen.rect.height);
        levelUpScreen.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);

        if (is19by8ResolutionDevice)
        {
            levelUpScreen.transform.Find("BackgroundManager").GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Posts a "sellplayer" request for the given player. The outcome is handled in
    /// ReleasePlayerCallback.
    /// </summary>
    public void ReleasePlayer(int playerDataID)
    {
        AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> postParameters = new Dictionary<string, string>();
        postParameters.Add("postaction", "sellplayer");
        postParameters.Add("pid", playerDataID.ToString());
        ajax.Post(postParameters, ReleasePlayerCallback);
    }

    /// <summary>
    /// Hides the shop cards and raises getTransferNewData before requesting a new transfer list.
    /// fillTransferData clears that flag when the reply arrives.
    /// </summary>
    public void getNewTransferData()
    {
        ResetShopCardsToHidden();
        getTransferNewData = true;
        AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> postParameters = new Dictionary<string, string>();
        postParameters.Add("postaction", "getTransferList");
        ajax.Post(postParameters, fillTransferData);
    }

    /// <summary>
    /// Replaces transferData with the reply's list and takes TransferTimer from its first entry, so
    /// the reply must contain at least one player. The cards are turned face up only when the
    /// scroller is on screen -2. After that the pending flag is cleared and transferTimerStart is
    /// set.
    /// </summary>
    public void fillTransferData(UnityWebRequest response)
    {
        string responseTxt = response.downloadHandler.text;
        PlayerDataArray tempArray = JsonUtility.FromJson<PlayerDataArray>(responseTxt);
        gameData.transferData = tempArray.PlayerData;
        TransferTimer = gameData.transferData[0].TransferTime;
        drawTransferList(gameData.transferData);
        if (GameObject.Find("ScreenScroller").GetComponent<ScreenController>().currentScreen == -2)
        {
            TurnShopPlayerCards();
        }
        getTransferNewData = false;
        transferTimerStart = true;
    }

    /// <summary>
    /// Unlike the upgrade callback, this replaces the entire gameData object with the parsed reply.
    /// </summary>
    public void ReleasePlayerCallback(UnityWebRequest response)
    {
        string responseText = response.downloadHandler.text;
        gameData = JsonUtility.FromJson<GameData>(responseText);

        if (gameData.success > 0)
        {
            // A positive success value is used as the released player's position. For example,
            // success 7 destroys "squad7" and "tactics7" before the squad and transfer list are
            // redrawn.
            int playerPositionInList = gameData.success;
            syncSquadSpawnedList();
            int playerDataId = System.Array.IndexOf(gameData.playerDataIDs, playerPositionInList);

            toggleAllPlayerObjects(true);
            string squadName = "squad" + playerPositionInList.ToString();
            string tacticsName = "tactics" + playerPositionInList.ToString();
            
            Destroy(GameObject.Find(squadName));
            Destroy(GameObject.Find(tacticsName));
            redrawSquadScreen(false);

            drawTransferList(gameData.transferData);
        }
    }

    /// <summary>
    /// Checks credits locally before posting. When there are enough, every listener is removed from
    /// BuyKitButton, so further clicks do nothing until BuyKitCallback attaches its own. Otherwise
    /// the translated out-of-credits modal is shown and no request is sent.
    /// </summary>
    public void BuyKit(int kitID, int price)
    {
        if(gameData.clubData.credits >= price)
        {
            GameObject.Find("BuyKitButton").GetComponent<Button>().onClick.RemoveAllListeners();
            AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> postParameters = new Dictionary<string, string>();
            postParameters.Add("postaction", "buyKit");
            postParameters.Add("kitid", kitID.ToString());
            ajax.Post(postParameters, BuyKitCallback);
        }
        else
        {
            string titleTxt = Translation.GetText("not-enough-credits");
            string bodyTxt = Translation.GetText("youre-out-of-credits-message");
            string btnTxt = Translation.GetText("string-continue");
            ModalController.Instance().showNoCreditsModal(titleTxt, bodyTxt, btnTxt);
        }
    }

    /// <summary>
    /// The reply is parsed twice: with JsonUtility for success and clubKits, and with SimpleJSON
    /// for the loose "kitId" and "credits" fields.
    /// </summary>
    public void BuyKitCallback(UnityWebRequest response)
    {
        string responseText = response.downloadHandler.text;
        gameData.success = JsonUtility.FromJson<GameData>(responseText).success;

        if(gameData.success > 0)
        {
            gameData.clubKits = JsonUtility.FromJson<GameData>(responseText).clubKits;
            var resultAPI = JSON.Parse(response.downloadHandler.text);
            int kitId = resultAPI["kitId"].AsInt;
            // The old balance is read before being overwritten so the coin text can count from the
            // old value to the new one.
            int oldCreditBalance = gameData.clubData.credits;
            int newCreditBalance = resultAPI["credits"].AsInt;
            
            gameData.clubData.credits = newCreditBalance;
            
            UnlockKit(kitId);
            Util.updateIntTextAnimationCoins(oldCreditBalance, newCreditBalance, 2.0f, GameObject.Find("TopBarCoinsText"));
            PlayClip(mac.CashBuy, false);
            
            GameObject kitPanel = GameObject.Find("BuyKitModal(Clone)").gameObject;
            kitPanel.transform.Find("BottomPanel").Find("ParticlesFireflies-BuyKit").GetComponent<ParticleSystem>().Play();
            kitPanel.transform.Find("BottomPanel").Find("KitImage").GetComponent<Animator>().SetTrigger("startbounce");
            // Rewires the same button to open the kit selector and swaps the price and coin icon
            // for the translated "Select" label, so the purchase modal becomes a selection entry
            // point.
            kitPanel.transform.Find("BottomPanel").Find("BuyKit").Find("BuyKitButton").GetComponent<Button>().onClick.AddListener(() => {
                switchKitSelector();
            });
            kitPanel.transform.Find("BottomPanel").Find("BuyKit").Find("KitPrice").gameObject.SetActive(false);
            kitPanel.transform.Find("BottomPanel").Find("BuyKit").Find("CoinImage").gameObject.SetActive(false);
            kitPanel.transform.Find("BottomPanel").Find("BuyKit").Find("SelectKit").GetComponent<Text>().text = Translation.GetText("select"); 
            kitPanel.transform.Find("BottomPanel").Find("BuyKit").Find("SelectKit").gameObject.SetActive(true);
            Util.DebugLog("Successfully bought kit!");
        }
    }

    /// <summary>
    /// Closes every modal, scrolls to screen -1, then opens the kit chooser on top of it.
    /// </summary>
    public void switchKitSelector()
    {
        ModalController.Instance().closeAllModals();
        GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(-1);
        ModalController.Instance().ShowChooseKitModal();
    }

    /// <summary>
    /// Both buy buttons become non-interactable before the request so a second purchase cannot
    /// start. multiBuy is sent as "True" or "False", the output of bool.ToString.
    /// </summary>
    public void BuyPlayer(int playerDataID, bool multiBuy)
    {
        // Prevent ability to press a new buy
        GameObject.Find("BuyPlayerMulti").transform.Find("Image").GetComponent<Button>().interactable = false;
        GameObject.Find("BuyPlayer").transform.Find("Image").GetComponent<Button>().interactable = false;

        AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();
        Dictionary<string, string> postParameters = new Dictionary<string, string>();
        postParameters.Add("postaction", "buyplayer");
        postParameters.Add("multiBuy", multiBuy.ToString());
        postParameters.Add("pid", playerDataID.ToString());
        // The reply is handled by BuyPlayerCallback. Nothing in this method turns the buttons back
        // on.
        ajax.Post(postParameters, BuyPlayerCallback);
    }
}
