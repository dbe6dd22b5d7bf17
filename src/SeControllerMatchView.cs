using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match view on "PitchHolder": the rest of SeController, beside the members the engine's
/// sides call (SeController.cs). It starts the engine from the fixture GameManager.startMatch
/// built, steps it each frame, places the players and the ball, shows the score and the clock,
/// and turns the user's side's situation into the match controls: the player the user controls,
/// his ability buttons and power card, the shoot pause (the 3D shooting view), the tackle pause
/// and the save pause. At full time it copies the score and the stats into mpData for the end
/// screen.
/// </summary>
public partial class SeController {
	private const float SHOOTING_RANGE = 30f;
	private const float SHOOT_SECONDS = 4f;
	private const float TACKLE_RANGE = 4f;
	private const float TACKLE_SECONDS = 2f;
	private const float SAVE_SECONDS = 2f;
	/// <summary>The keeper's arrow nearer the middle than this (degrees) keeps him in the middle.</summary>
	private const float KEEPER_MIDDLE_ANGLE = 12f;
	/// <summary>Seconds of play after a pause before the next one may start.</summary>
	private const float PAUSE_COOLDOWN = 5f;
	private const float BALL_JUST_KICKED_SECONDS = 0.5f;

	public bool matchEnded;
	public bool penaltiesStarted;
	public bool shotMade;
	public bool IsHome = true;
	public bool forceHideBall;
	public bool tutorialShootHide;
	public bool tutorialTackleButtonsHidden;

	/// <summary>
	/// Per side (0 home, 1 away), each player's details by playerNum; entry 0 is unused.
	/// </summary>
	private PlayerDetailsCircleController[][] detailsControllers = { new PlayerDetailsCircleController[0], new PlayerDetailsCircleController[0] };

	private GameManager gameManager;
	private PhotonMultiplayer multiplayer;
	private AbilityButtonController abilityButtons;
	private MatchCardCycler cardCycler;
	private SwingometerController swingometer;
	private OppositionSwingometer oppositionSwingometer;
	private MatchBallSwipe ballSwipe;
	private Camera shootingCamera;
	private GameObject shootUI;
	private GameObject tackleUI;
	private Image tackleBar;
	private GameObject tacticsButton;
	private GameObject subsPanel;
	private int substitutionsLeft;
	private Text homeScoreText;
	private Text awayScoreText;
	private Text timeText;
	private Transform ball;
	private Dictionary<cPlayer, Transform> figures = new Dictionary<cPlayer, Transform>();
	private Dictionary<int, PlayerAbility[]> abilities = new Dictionary<int, PlayerAbility[]>();
	/// <summary>How many of the engine's power-card visuals have been shown.</summary>
	private int visualsShown;

	private bool controlling;
	/// <summary>Whether a power card is on show (the first player with cards has been controlled).</summary>
	private bool cardShown;
	private cPlayer controlledPlayer;
	private string drawnSituation = string.Empty;
	private bool shootPause;
	private bool tacklePause;
	private bool savePause;
	/// <summary>When the shot the user's keeper faces reaches him (a save pause is held once a shot).</summary>
	private float savedShotTime = -1f;
	/// <summary>The side (pitch y: -1, 0, 1) the other keeper dives to at the user's shot; when it was taken.</summary>
	private int keeperDive;
	private float keeperDiveTime = -1f;
	private float pauseTimeLeft;
	private float pauseCooldown;
	private float ballKickedTime = -1f;
	private bool shootingTutorialMode;
	private bool shootCountdown;
	private bool tacklingTutorialMode;
	private bool tackleBarsMoving;
	private float tackleBarDirection = 1f;
	private bool shootTextShown;
	private float keeperReflexesLeft;
	private GameObject keeperReflexesText;
	private GameObject keeperText;

	private void Start() {
		gameManager = GameManager.instance;
		multiplayer = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
		abilityButtons = GameObject.Find("AbilityButtons").GetComponent<AbilityButtonController>();
		cardCycler = GameObject.Find("MatchCanvas/PowerCards").GetComponent<MatchCardCycler>();
		shootUI = GameObject.Find("MatchCanvas/3DShootUI");
		swingometer = shootUI.transform.Find("Swingometer").GetComponent<SwingometerController>();
		oppositionSwingometer = shootUI.transform.Find("KeeperSwingometer").GetComponent<OppositionSwingometer>();
		shootUI.transform.Find("ShootButton").GetComponent<Button>().onClick.AddListener(ShootButtonPressed);
		shootingCamera = GameObject.Find("ShootingView/ShootingCamera").GetComponent<Camera>();
		ballSwipe = GameObject.Find("ShootingView/BallSwipe").GetComponent<MatchBallSwipe>();
		tackleUI = GameObject.Find("MatchCanvas/TackleUI");
		tackleBar = tackleUI.transform.Find("TackleBar/Fill").GetComponent<Image>();
		PitchInputHandler pitchInput = GameObject.Find("PitchInput").GetComponent<PitchInputHandler>();
		tackleUI.transform.Find("SlideTackleButton").GetComponent<Button>().onClick.AddListener(() => pitchInput.TackleButtonLogic(0));
		tacticsButton = GameObject.Find("MatchCanvas/TacticsButton");
		keeperReflexesText = GameObject.Find("MatchCanvas/KeeperReflexes");
		keeperReflexesText.SetActive(false);
		keeperText = GameObject.Find("MatchCanvas/GKText");
		keeperText.SetActive(false);
		Transform header = GameObject.Find("MatchCanvas/MatchHeader").transform;
		homeScoreText = header.Find("HomeScore").GetComponent<Text>();
		awayScoreText = header.Find("AwayScore").GetComponent<Text>();
		timeText = header.Find("TimePanel/Time").GetComponent<Text>();

		MPData mpData = gameManager.gameData.mpData;
		IsHome = mpData.userIsHome;
		controlling = !mpData.isReplay && !mpData.isSpectating;
		new cSoccerEngine(gameManager.g_fixInfo, this);
		sm.match.pitchEffects = GameObject.Find("EffectsController").GetComponent<PitchEffects>();
		sm.startMatch();

		header.Find("HomeName").GetComponent<Text>().text = gameManager.g_fixInfo.home.clubName;
		header.Find("AwayName").GetComponent<Text>().text = gameManager.g_fixInfo.away.clubName;
		ball = transform.Find("Ball");
		SpawnSide("home", 0, gameManager.g_fixInfo.home);
		SpawnSide("away", 1, gameManager.g_fixInfo.away);
		shootUI.SetActive(false);
		tackleUI.SetActive(false);
		shootingCamera.enabled = false;

		abilityButtons.spectatorHide = !controlling;
		if (controlling) {
			AddAbilities();
			controlledPlayer = ChooseControlledPlayer();
		}
		tacticsButton.SetActive(controlling);
		SetupSubstitutions();
		UpdateView();
	}

	/// <summary>
	/// Each player's figure, named "Home3" or "Away3" by playerNum, with its details (name, card
	/// level, and fitness, which UpdateView follows) and the marker a tap selects.
	/// </summary>
	private void SpawnSide(string homeAway, int side, SeFixtureInfo.SeFixtureInfoTeamData teamInfo) {
		PlayerModelGenerator generator = GameObject.Find("PlayerGenerator").GetComponent<PlayerModelGenerator>();
		MatchPrefabController prefabs = GameObject.Find("PersistantCanvas/PrefabController").GetComponent<MatchPrefabController>();
		bool usersSide = controlling && (side == 0) == IsHome;
		detailsControllers[side] = new PlayerDetailsCircleController[teamInfo.players.Length];
		foreach (cPlayer player in sm.match.teams[homeAway].playerCache.Values) {
			SeFixtureInfo.SePlayerInfo info = teamInfo.players[player.playerNum];
			GameObject figure = generator.GeneratePlayer(info, teamInfo.kitID);
			figure.name = (side == 0 ? "Home" : "Away") + player.playerNum;
			figure.transform.SetParent(transform, false);
			figures[player] = figure.transform;

			GameObject details = Instantiate(prefabs.PlayerDetails, figure.transform, false);
			details.name = "Details";
			details.transform.Find("PlayerName").GetComponent<Text>().text = info.name;
			details.transform.Find("PlayerLevel").GetComponent<Text>().text = info.level.ToString();
			detailsControllers[side][player.playerNum] = details.GetComponent<PlayerDetailsCircleController>();

			GameObject marker = Instantiate(prefabs.PlayerMarker, figure.transform, false);
			marker.name = "Marker";
			PlayerPitchButton pitchButton = marker.transform.Find("PlayerButton").GetComponent<PlayerPitchButton>();
			pitchButton.SetPlayer(player.playerNum, player.teamPos == 1);
			pitchButton.SetTeam(usersSide);
			if (usersSide) {
				int playerNum = player.playerNum;
				pitchButton.GetComponent<Button>().onClick.AddListener(() => GameObject.Find("PitchInput").GetComponent<PitchInputHandler>().PlayerTapped(playerNum));
			}
		}
	}

	/// <summary>
	/// The power cards of the user's players, with their levels and uses from the club's cards.
	/// </summary>
	private void AddAbilities() {
		ConfigPowerCardData[] configPowerCards = gameManager.configData.configPowerCards;
		foreach (cPlayer player in UsersTeam().playerCache.Values) {
			if (player.abilities.Length == 0) {
				continue;
			}
			SeFixtureInfo.SePlayerInfo info = UsersTeam().teamInfo.players[player.playerNum];
			PlayerData card = System.Array.Find(gameManager.gameData.playerData, p => p.playerDataID == info.playerDataID);
			int level = card != null ? Mathf.Max(1, card.level) : 1;
			int uses = card != null ? Util.GetSpecialAbilitiesUses(BRITEVEX.Player.PlayerFunctions.PlayerFunctions.GetPlayerCardType(card.rating, card.retired), level) : 1;
			PlayerAbility[] playerAbilities = new PlayerAbility[player.abilities.Length];
			for (int i = 0; i < playerAbilities.Length; i++) {
				playerAbilities[i] = new PlayerAbility(player.abilities[i], configPowerCards[player.abilities[i]], 0, i, player, level, uses);
			}
			abilities[player.playerNum] = playerAbilities;
			abilityButtons.AddPlayersAbilities(playerAbilities, player.playerNum);
			cardCycler.AddAbility(playerAbilities, player.playerNum);
		}
	}

	/// <summary>
	/// The tactics button opens the bench ("MatchCanvas/SubsPanel"): a tap on a substitute
	/// ("Sub" + playerNum) brings him on for the most tired outfield player, as many times as the
	/// manager's level allows.
	/// </summary>
	private void SetupSubstitutions() {
		subsPanel = GameObject.Find("MatchCanvas/SubsPanel");
		substitutionsLeft = Util.GetTacticalChangesUses(gameManager.gameData.clubData.level);
		tacticsButton.GetComponent<Button>().onClick.AddListener(() => subsPanel.SetActive(!subsPanel.activeSelf && substitutionsLeft > 0));
		if (controlling) {
			foreach (cPlayer player in UsersTeam().playerCache.Values) {
				if (!player.onPitch) {
					cPlayer substitute = player;
					Transform button = subsPanel.transform.Find("Sub" + player.playerNum);
					button.GetComponent<Text>().text = UsersTeam().teamInfo.players[player.playerNum].name;
					button.GetComponent<Button>().onClick.AddListener(() => Substitute(substitute, button.gameObject));
				}
			}
		}
		subsPanel.SetActive(false);
	}

	private void Substitute(cPlayer playerOn, GameObject button) {
		cPlayer playerOff = null;
		foreach (cPlayer player in UsersTeam().players.Values) {
			if (player.teamPos != 1 && player != sm.match.ball.player && !sm.match.subStates.Exists(sub => sub.playerOff == player.playerNum) && (playerOff == null || player.freshness < playerOff.freshness)) {
				playerOff = player;
			}
		}
		UsersTeam().subOn(playerOn.playerNum, playerOff.playerNum);
		sm.match.stateHistory[sm.match.historyLength - 1].interruptState = true;
		substitutionsLeft--;
		button.SetActive(false);
		subsPanel.SetActive(false);
	}

	private void Update() {
		if (sm == null || matchEnded) {
			return;
		}
		cBall engineBall = sm.match.ball;
		bool wasHeld = engineBall.player != null;
		if (!shootPause && !tacklePause && !savePause) {
			sm.update(Time.deltaTime);
			pauseCooldown -= Time.deltaTime;
		}
		if (wasHeld && engineBall.player == null) {
			ballKickedTime = time;
		}
		if (keeperDiveTime >= 0f && sm.match.time > keeperDiveTime) {
			// The user's shot has been struck: the keeper facing it dives where his arrow pointed.
			keeperDiveTime = -1f;
			if (sm.match.nextEngineState == 62 && sm.match.nextTeamInPlay != UsersTeam().homeAway) {
				cPlayer keeper = sm.match.teams[sm.match.nextTeamInPlay].players[sm.match.nextPlayerOnBall];
				GameObject.Find("MatchActions").GetComponent<PitchActionsHandler>().SetKeeperDive(keeper, new v3d(keeper.startPosition.vx, keeperDive * 3f, 0f));
			}
		}
		for (; visualsShown < sm.match.visualAbilities.Count; visualsShown++) {
			cVisualAbility visual = sm.match.visualAbilities[visualsShown];
			sm.match.teams[visual.homeAway].showAbilityVisuals(visual);
		}
		if (keeperReflexesLeft > 0f) {
			keeperReflexesLeft -= Time.deltaTime;
			keeperReflexesText.SetActive(keeperReflexesLeft > 0f);
		}
		if (controlling) {
			UpdateControls();
		}
		UpdateView();
		if (sm.match.ended) {
			EndMatch();
		}
	}

	private void UpdateView() {
		float live = GetLiveTime();
		foreach (KeyValuePair<cPlayer, Transform> figure in figures) {
			figure.Value.gameObject.SetActive(figure.Key.onPitch);
			figure.Value.localPosition = pitchToWorld(figure.Key.getPosition(live), 0f);
			figure.Value.Find("Details/PlayerFitness").GetComponent<Image>().fillAmount = figure.Key.freshness;
		}
		ball.gameObject.SetActive(!forceHideBall);
		ball.localPosition = pitchToWorld(sm.match.ball.getPosition(live), 0f);
		homeScoreText.text = sm.match.matchStats.teams["home"].score.ToString();
		awayScoreText.text = sm.match.matchStats.teams["away"].score.ToString();
		timeText.text = (int)sm.match.clock + "'";
	}

	/// <summary>
	/// Follows the ball with the player the user controls, redraws his ability buttons when his
	/// situation changes, and starts and ends the shoot and tackle pauses.
	/// </summary>
	private void UpdateControls() {
		cPlayer player = ChooseControlledPlayer();
		if ((player != controlledPlayer || !cardShown) && abilities.ContainsKey(player.playerNum)) {
			if (cardShown) {
				cardCycler.ShowCard(player.playerNum);
			} else {
				cardCycler.SetInitialCard(player.playerNum);
				cardShown = true;
			}
		}
		controlledPlayer = player;
		if (cardShown) {
			cardCycler.UpdateCardRechargeFill(controlledPlayer);
		}

		if (shootPause || tacklePause || savePause) {
			pauseTimeLeft -= Time.deltaTime;
			if (tacklePause && tackleBarsMoving) {
				tackleBar.fillAmount += tackleBarDirection * Time.deltaTime * 2f;
				if (tackleBar.fillAmount >= 1f || tackleBar.fillAmount <= 0f) {
					tackleBarDirection = -tackleBarDirection;
				}
			}
			bool timedOut = (shootPause ? shootCountdown : savePause || !tacklingTutorialMode) && pauseTimeLeft <= 0f;
			if (timedOut || (shootPause && !IsInPossession())) {
				EndPause();
			}
		} else if (sm.match.nextEngineState == 62 && sm.match.nextTeamInPlay == UsersTeam().homeAway && savedShotTime != sm.match.nextStateTime) {
			savePause = true;
			savedShotTime = sm.match.nextStateTime;
			pauseTimeLeft = SAVE_SECONDS;
			keeperText.SetActive(true);
		} else if (pauseCooldown <= 0f && IsOpenPlay()) {
			if (IsShootingValidCurrently() && DistanceToGoal() < SHOOTING_RANGE) {
				StartShootPause();
			} else if (!IsInPossession() && !IsFreeBall() && DistanceToCarrier(controlledPlayer) < TACKLE_RANGE && controlledPlayer.teamPos != 1) {
				StartTacklePause();
			}
		}

		string situation = controlledPlayer.playerNum + " " + IsInPossession() + IsFreeBall() + shootPause + tacklePause + IsInOppositionHalf() + InOppArea() + BallJustKicked();
		if (situation != drawnSituation) {
			drawnSituation = situation;
			abilityButtons.ShowPlayersAbilityButtons(controlledPlayer.playerNum);
		}
	}

	/// <summary>
	/// The user's ball holder, else the user's outfield player nearest the ball.
	/// </summary>
	private cPlayer ChooseControlledPlayer() {
		cBall engineBall = sm.match.ball;
		if (IsInPossession()) {
			return engineBall.player;
		}
		v3d ballPos = engineBall.getPosition(GetLiveTime());
		cPlayer nearest = controlledPlayer;
		float best = float.MaxValue;
		foreach (cPlayer player in UsersTeam().players.Values) {
			float dist = v3d.xyDistanceTo(player.getPosition(GetLiveTime()), ballPos);
			if (player.teamPos != 1 && dist < best) {
				best = dist;
				nearest = player;
			}
		}
		return nearest ?? UsersTeam().teamPos[1];
	}

	private cTeam UsersTeam() {
		return sm.match.teams[IsHome ? "home" : "away"];
	}

	private bool IsOpenPlay() {
		return sm.match.engineState == 1 || sm.match.engineState == 13;
	}

	private float DistanceToGoal() {
		v3d ballPos = sm.match.ball.getPosition(GetLiveTime());
		return v3d.xyDistanceTo(ballPos, new v3d(52f * UsersTeam().goalDirection, 0f, 0f));
	}

	private float DistanceToCarrier(cPlayer player) {
		return v3d.xyDistanceTo(player.getPosition(GetLiveTime()), sm.match.ball.getPosition(GetLiveTime()));
	}

	/// <summary>
	/// The match stands still while the user shoots from the 3D shooting view: by a swipe from the
	/// ball, or the shoot button where the swingometer points. The keeper's swingometer swings: he
	/// dives where it points as the shot is taken.
	/// In the tutorial the swing, the countdown and the shoot button wait for its prompts.
	/// </summary>
	public void StartShootPause() {
		shootPause = true;
		shotMade = false;
		pauseTimeLeft = SHOOT_SECONDS;
		shootUI.SetActive(true);
		shootUI.transform.Find("ShotPowerBar").GetComponent<ShotPowerBar>().SetPower(0, false);
		shootUI.transform.Find("ShootText").gameObject.SetActive(!shootTextShown);
		shootingCamera.enabled = true;
		ballSwipe.timedOut = false;
		ballSwipe.shootingAttr = controlledPlayer.currentAttributes[PlayerAttributes.CONST_ATTRIBUTE_FINISHING] * 100f;
		shootCountdown = !shootingTutorialMode;
		swingometer.SetPaused(shootingTutorialMode);
		shootUI.transform.Find("ShootButton").gameObject.SetActive(!shootingTutorialMode);
		oppositionSwingometer.SetupColour(Util.HexToColour(gameManager.GetKitData(sm.fixture.away.kitID).TextColour));
		oppositionSwingometer.StartSwinging();
	}

	/// <summary>
	/// The match stands still while an opposing ball carrier is close to the user's player: a
	/// slide tackle, or play on.
	/// </summary>
	private void StartTacklePause() {
		tacklePause = true;
		pauseTimeLeft = TACKLE_SECONDS;
		tackleUI.SetActive(!tutorialTackleButtonsHidden);
		tackleBarsMoving = !tacklingTutorialMode;
	}

	/// <summary>
	/// Ends the shoot or tackle pause; play goes on.
	/// </summary>
	public void EndPause() {
		shootPause = false;
		tacklePause = false;
		savePause = false;
		keeperText.SetActive(false);
		pauseCooldown = PAUSE_COOLDOWN;
		shootUI.SetActive(false);
		tackleUI.SetActive(false);
		shootingCamera.enabled = false;
		oppositionSwingometer.StopSwinging();
	}

	private void ShootButtonPressed() {
		GameObject.Find("PitchInput").GetComponent<PitchInputHandler>().SwipeToShootLogic(swingometer.GetShotInfo(), 0);
	}

	private void EndMatch() {
		matchEnded = true;
		abilityButtons.HideAllAbilities();
		MPData mpData = gameManager.gameData.mpData;
		cTeamStats home = sm.match.matchStats.teams["home"];
		cTeamStats away = sm.match.matchStats.teams["away"];
		mpData.finalHomeScore = home.score;
		mpData.finalAwayScore = away.score;
		mpData.GetHomeClubData().score = home.score;
		mpData.GetAwayClubData().score = away.score;
		mpData.matchStats.homePossession = home.possession;
		mpData.matchStats.awayPossession = away.possession;
		mpData.matchStats.homeShots = home.shots;
		mpData.matchStats.awayShots = away.shots;
		mpData.matchStats.homeShotsOnTarget = home.shotsOnTarget;
		mpData.matchStats.awayShotsOnTarget = away.shotsOnTarget;
		mpData.matchStats.homeWonTackle = home.tacklesWon;
		mpData.matchStats.awayWonTackle = away.tacklesWon;
		int difference = IsHome ? home.score - away.score : away.score - home.score;
		mpData.result = difference > 0 ? MatchResult.Win : (difference < 0 ? MatchResult.Loss : MatchResult.Draw);
		multiplayer.MatchFinished();
	}

	public PlayerDetailsCircleController[] GetDetailsControllers(int side) {
		return detailsControllers[side];
	}

	/// <summary>
	/// A pitch point as a point of the pitch's world, height above the pitch.
	/// </summary>
	public Vector3 pitchToWorld(v3d pitch, float height) {
		return new Vector3(pitch.vx, pitch.vz + height, pitch.vy);
	}

	public bool IsInPossession() {
		cPlayer holder = sm.match.ball.player;
		return holder != null && holder.team == UsersTeam();
	}

	public bool IsFreeBall() {
		return sm.match.ball.player == null;
	}

	public bool BallJustKicked() {
		return ballKickedTime >= 0f && time - ballKickedTime < BALL_JUST_KICKED_SECONDS;
	}

	public bool IsInTacklePause() {
		return tacklePause;
	}

	public bool IsInShootPause() {
		return shootPause;
	}

	/// <summary>
	/// The match stands still while the other side's shot is on its way to the user's keeper: a
	/// swipe from him sends him diving (PitchInputHandler), else he saves as best he can.
	/// </summary>
	public bool IsInSavePause() {
		return savePause;
	}

	/// <summary>
	/// The user shoots: the keeper's swingometer ("3DShootUI/KeeperSwingometer") stops where it
	/// points, to the shooter's left (above 0) or right, and the keeper will dive that way.
	/// </summary>
	public void OppositionKeeperDives() {
		if (oppositionSwingometer.gameObject.activeInHierarchy) {
			float angle = oppositionSwingometer.transform.localEulerAngles.z;
			angle = angle > 180f ? angle - 360f : angle;
			keeperDive = Mathf.Abs(angle) < KEEPER_MIDDLE_ANGLE ? 0 : (int)Mathf.Sign(angle) * UsersTeam().goalDirection;
			keeperDiveTime = sm.match.time;
		}
	}

	public bool IsInOppositionHalf() {
		return v3d.pitchPos(UsersTeam().goalDirection, sm.match.ball.getPosition(GetLiveTime()), true).vx > 0f;
	}

	public bool InOppArea() {
		v3d ballPos = v3d.pitchPos(UsersTeam().goalDirection, sm.match.ball.getPosition(GetLiveTime()), true);
		cRect area = sm.places.penaltyArea[1];
		return ballPos.vx > area.topLeft.vx && ballPos.vy > area.topLeft.vy && ballPos.vy < area.bottomRight.vy;
	}

	public bool IsShootingValidCurrently() {
		return IsInPossession() && IsInOppositionHalf() && IsOpenPlay() && !tutorialShootHide && !matchEnded;
	}

	public cPlayer GetcPlayerReference() {
		return controlledPlayer;
	}

	public Camera GetShootingCamera() {
		return shootingCamera;
	}

	public PlayerAbility GetAbilityObject(int playerNum, int slot) {
		return abilities[playerNum][slot];
	}

	/// <summary>
	/// Tutorial player 0 is the one the user controls; player i the user's side's team position
	/// i + 1.
	/// </summary>
	public cPlayer GetTutorialPlayer(int player) {
		return player == 0 ? controlledPlayer : UsersTeam().teamPos[player + 1];
	}

	public v3d GetTutorialPlayerPos(int player) {
		return GetTutorialPlayer(player).getPosition(GetLiveTime());
	}

	/// <summary>
	/// The shooting arrow shows a power (0) or an accurate (1) shot's effect; an accurate shot
	/// also narrows the swipe's aim circle.
	/// </summary>
	public void ShowEffectOnShootingArrow(int effect) {
		swingometer.ShowEffect(effect);
	}

	public void ShowAccurateShotHappening(float accuracy) {
		ballSwipe.isAccurateShot = true;
		ballSwipe.accurateFactor = 1f - accuracy;
	}

	/// <summary>
	/// The user's keeper reacts quicker for a while (the power card does it): shown as a
	/// percentage over the match.
	/// </summary>
	public void ShowKeeperReflexes(float reflexes) {
		keeperReflexesLeft = SHOOT_SECONDS;
		keeperReflexesText.GetComponent<Text>().text = "+" + Mathf.RoundToInt(reflexes * 100f) + "%";
		keeperReflexesText.SetActive(true);
	}

	public Transform GetShootButtonHandReference() {
		return shootUI.transform.Find("ShootButtonHand");
	}

	public Transform GetShootSwipeHandReference() {
		return shootUI.transform.Find("ShootSwipeHand");
	}

	public Transform GetGKSwipeHandReference() {
		return GameObject.Find("MatchCanvas").transform.Find("GKSwipeHand");
	}

	/// <summary>
	/// The tutorial keeps the tactics (substitutions) button away.
	/// </summary>
	public void SetTacticsButtonTutorialMode() {
		tacticsButton.SetActive(false);
	}

	public void SetAbilityButtonVisibility(bool vis) {
		abilityButtons.disabledInTutorial = !vis;
		abilityButtons.RedrawPlayerAbilities();
	}

	public void SetShootingBarTutorialMode(bool tutorial) {
		shootingTutorialMode = tutorial;
	}

	public void HideSwingometerKeeper() {
		oppositionSwingometer.gameObject.SetActive(false);
	}

	public void ShowSwingometerKeeper() {
		oppositionSwingometer.gameObject.SetActive(true);
	}

	public void UnpauseSwingometer() {
		swingometer.SetPaused(false);
	}

	public void StartShootButtonCountdown() {
		shootCountdown = true;
		pauseTimeLeft = SHOOT_SECONDS;
	}

	public void EnableShootButton() {
		shootUI.transform.Find("ShootButton").gameObject.SetActive(true);
	}

	public void SetTacklingToTutorialMode(bool tutorial) {
		tacklingTutorialMode = tutorial;
	}

	/// <summary>
	/// The tackle bar shows where it stands before it starts to move.
	/// </summary>
	public void BounceTacklingBarValues() {
		tackleBar.fillAmount = 0.5f;
		tackleUI.transform.Find("TackleBar").GetComponent<Animator>().SetTrigger("Bounce");
	}

	public void StartTacklingBarsMoving() {
		tackleBarsMoving = true;
	}

	/// <summary>
	/// The shooting view's prompt has been read: later shoot pauses go without it.
	/// </summary>
	public void SetShootTextFlag() {
		shootTextShown = true;
	}

	public void ShowFakeAbilityButton(int abilityID) {
		abilityButtons.GenerateFakeAbility(abilityID);
		abilityButtons.ShowFakeAbility();
	}
}
