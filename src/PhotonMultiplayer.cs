using System.Collections.Generic;
using Photon;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Who a hosted friendly room is for: the club's members, or one customer asked directly.
/// </summary>
public enum FriendlyGameType {
	Clan,
	Direct
}

/// <summary>
/// The match layer over Photon (component on "Multiplayer", in the menu and in the match): it
/// opens the match's room, sets up both sides in mpData, has GameManager build the fixture and
/// load the "Match" scene, and at full time reports the result to the game server and shows
/// the end screen. Photon runs offline here: the other side is the computer, which plays the
/// user's own squad in the club's second kit, and which, in the tutorial match, leads the user
/// through the tutorial's prompts stage by stage.
/// </summary>
public class PhotonMultiplayer : MonoBehaviour {
	private const string GAME_TYPE = "gameType";
	private const string TUTORIAL_STAGE = "tutorialStage";
	private const int TUTORIAL_STAGES = 2;
	/// <summary>Seconds a timed tutorial step waits; a step waiting for a shot gives up after WAIT_FOR_SHOT.</summary>
	private const float TUTORIAL_STEP_SECONDS = 3f;
	private const float WAIT_FOR_SHOT = 30f;

	// What the computer waits for before its next tutorial step.
	private const int ON_START = 0;
	private const int ON_CONTINUE = 1;
	private const int ON_ABILITY = 2;
	private const int ON_SHOT = 3;
	private const int AFTER_SECONDS = 4;
	/// <summary>The step's action that ends the stage.</summary>
	private const int END_OF_STAGE = -1;

	/// <summary>
	/// The tutorial per stage: each step is what it waits for, then TutorialUI's actions. Stage 0
	/// teaches moving, passing, shooting and the power cards (prompts 0 to 15); stage 1 the keeper
	/// and tackling (prompts 16 to 25).
	/// </summary>
	private static readonly int[][][] tutorialScript = {
		new[] {
			new[] { ON_START, 8, 20, 17, 31, 28, 33, 14, 7 },
			new[] { ON_CONTINUE },
			new[] { ON_CONTINUE },
			new[] { ON_CONTINUE, 30, 10, 21, 18 },
			new[] { AFTER_SECONDS, 22, 9 },
			new[] { AFTER_SECONDS, 22, 29 },
			new[] { AFTER_SECONDS, 22, 11, 13 },
			new[] { AFTER_SECONDS, 22, 38, 15 },
			new[] { AFTER_SECONDS, 22, 39, 40 },
			new[] { AFTER_SECONDS, 22 },
			new[] { ON_SHOT, 34, 0, 32, 22 },
			new[] { ON_CONTINUE, 23 },
			new[] { ON_CONTINUE, 48, 43 },
			new[] { ON_CONTINUE },
			new[] { AFTER_SECONDS, 22 },
			new[] { AFTER_SECONDS, 22 },
			new[] { AFTER_SECONDS, END_OF_STAGE }
		},
		new[] {
			new[] { ON_START, 22, 49 },
			new[] { AFTER_SECONDS, 22 },
			new[] { AFTER_SECONDS, 22 },
			new[] { AFTER_SECONDS, 24, 22, 27, 44 },
			new[] { ON_CONTINUE, 41, 42 },
			new[] { AFTER_SECONDS, 36, 22 },
			new[] { ON_CONTINUE },
			new[] { ON_CONTINUE },
			new[] { ON_CONTINUE, END_OF_STAGE }
		}
	};

	public FriendlyGameType FriendlyGameType { get; private set; }

	private GameManager gameManager;
	private TutorialUI tutorial;
	private int tutorialStage;
	private int tutorialStep;
	private float stepTime;
	private bool stageEnded;

	private void Start() {
		gameManager = GameManager.instance;
		if (SceneManager.GetActiveScene().name == "Match" && gameManager.gameData.mpData.isInteractiveTutorial) {
			tutorial = GameObject.Find("MatchActions").GetComponent<TutorialUI>();
			tutorialStage = (int)PhotonNetwork.CurrentRoom.CustomProperties[TUTORIAL_STAGE];
			if (tutorialStage > 0) {
				tutorial.SetStage(tutorialStage);
			}
			tutorialStep = 0;
		}
	}

	private void Update() {
		if (tutorial == null || stageEnded) {
			return;
		}
		stepTime += Time.deltaTime;
		int waitsFor = tutorialScript[tutorialStage][tutorialStep][0];
		// The match's objects are all started by the first frame.
		if (waitsFor == ON_START) {
			RunTutorialStep(ON_START);
		} else if (waitsFor == AFTER_SECONDS && stepTime >= TUTORIAL_STEP_SECONDS) {
			RunTutorialStep(AFTER_SECONDS);
		} else if (waitsFor == ON_SHOT && (GameObject.Find("PitchHolder").GetComponent<SeController>().shotMade || stepTime >= WAIT_FOR_SHOT)) {
			RunTutorialStep(ON_SHOT);
		}
	}

	/// <summary>
	/// Runs the tutorial's next step if it waits for this event.
	/// </summary>
	private void RunTutorialStep(int tutorialEvent) {
		if (tutorial == null || stageEnded || tutorialScript[tutorialStage][tutorialStep][0] != tutorialEvent) {
			return;
		}
		int[] step = tutorialScript[tutorialStage][tutorialStep];
		tutorialStep++;
		stepTime = 0f;
		// A step that waits for a shot waits for one taken from now on.
		if (tutorialStep < tutorialScript[tutorialStage].Length && tutorialScript[tutorialStage][tutorialStep][0] == ON_SHOT) {
			GameObject.Find("PitchHolder").GetComponent<SeController>().shotMade = false;
		}
		for (int i = 1; i < step.Length; i++) {
			if (step[i] == END_OF_STAGE) {
				EndTutorialStage();
			} else {
				tutorial.PerformUIAction(step[i]);
			}
		}
	}

	/// <summary>
	/// The stage's end screen; the last stage's completes the tutorial, which the game server is
	/// told of at once.
	/// </summary>
	private void EndTutorialStage() {
		stageEnded = true;
		tutorial.HideTutorialText();
		bool complete = tutorialStage + 1 >= TUTORIAL_STAGES;
		if (complete) {
			ReportResult();
		}
		gameManager.drawTutorialStageEndScreen(tutorialStage + 1, complete);
	}

	public void StartTrainingGame() {
		StartComputerGame("training", 0);
		gameManager.gameData.mpData.isTraining = true;
		StartMatch();
	}

	/// <summary>
	/// A ladder match, or the match of challenge challengeID (its index; -1 for none).
	/// </summary>
	public void FindLadderGame(int challengeID) {
		StartComputerGame("ladder", 0);
		MPData mpData = gameManager.gameData.mpData;
		mpData.isChallenge = challengeID >= 0;
		mpData.challengeID = challengeID;
		StartMatch();
	}

	/// <summary>
	/// The tutorial match, from the stage after those already won.
	/// </summary>
	public void StartTutorialGame(int tutorialWins, int tutorialStage) {
		StartComputerGame("tutorial", 0);
		gameManager.gameData.mpData.isInteractiveTutorial = true;
		PhotonNetwork.CurrentRoom.CustomProperties[TUTORIAL_STAGE] = Mathf.Clamp(tutorialWins + tutorialStage, 0, TUTORIAL_STAGES - 1);
		StartMatch();
	}

	/// <summary>
	/// Opens a friendly room and waits in it for the opponent: a direct request is passed on to
	/// requestedId through the game server.
	/// </summary>
	public void HostFriendlyGame(int arenaLevel, string message, int betAmount, FriendlyGameType friendlyGameType, int requestedId) {
		FriendlyGameType = friendlyGameType;
		string roomName = "friendly-" + gameManager.gameData.clubData.clubID + "-" + System.DateTime.UtcNow.Ticks;
		LeaveRoom();
		PhotonNetwork.CreateRoom(roomName);
		PhotonNetwork.CurrentRoom.CustomProperties[GAME_TYPE] = "friendly";
		PhotonNetwork.CurrentRoom.CustomProperties["arenaLevel"] = arenaLevel;
		PhotonNetwork.CurrentRoom.CustomProperties["betAmount"] = betAmount;
		if (friendlyGameType == FriendlyGameType.Direct) {
			gameManager.SendDirectFriendlyRequest(roomName, message, betAmount, requestedId);
		}
	}

	/// <summary>
	/// Joins the friendly room the opponent opened and plays the friendly for betAmount credits.
	/// </summary>
	public void JoinFriendlyGame(int opponentClubId, string roomID, int betAmount) {
		StartComputerGame("friendly", betAmount, roomID);
		MPData mpData = gameManager.gameData.mpData;
		mpData.isFriendly = true;
		mpData.friendlyArenaLevel = Util.GetArenaLevel(gameManager.gameData.clubData.gamePoints);
		StartMatch();
	}

	public void CancelFriendlyGame() {
		LeaveRoom();
	}

	/// <summary>
	/// Plays a fixture again to watch: both sides from its line-ups (the data pack's cards), from
	/// the fixture's own seed.
	/// </summary>
	public void PlayReplay(long fixtureID, string roomID) {
		GameData gameData = gameManager.gameData;
		FixtureData fixture = System.Array.Find(gameData.fixtureData, f => f.ParsedFixtureID == fixtureID) ?? System.Array.Find(gameData.tvFixtureData, f => f.ParsedFixtureID == fixtureID);
		LeaveRoom();
		PhotonNetwork.CreateRoom(roomID);
		PhotonNetwork.CurrentRoom.CustomProperties[GAME_TYPE] = "replay";
		MPData mpData = new MPData();
		mpData.isReplay = true;
		mpData.replayArenaLevel = fixture.ArenaLevel;
		mpData.homeClubData = ReplaySide(fixture.HomeManagerName, fixture.HomeKitID, fixture.HomeGamePoints, fixture.HomeFormationID, fixture.HomePlayerDataIDs);
		mpData.awayClubData = ReplaySide(fixture.AwayManagerName, fixture.AwayKitID, fixture.AwayGamePoints, fixture.AwayFormationID, fixture.AwayPlayerDataIDs);
		gameData.mpData = mpData;
		gameManager.startMatch();
		gameManager.g_fixInfo.seed = (int)(fixtureID % 65536);
		gameManager.LoadMatchScene();
	}

	private MPClubData ReplaySide(string name, int kitID, int gamePoints, int formationID, string playerDataIDs) {
		MPClubData side = new MPClubData();
		side.clubName = name;
		side.kitID = kitID;
		side.gamePoints = gamePoints;
		side.playerData = gameManager.gameData.allPlayerData;
		side.tacticsData.formationID = formationID;
		side.tacticsData.lineup = System.Array.ConvertAll(playerDataIDs.Split(','), int.Parse);
		return side;
	}

	/// <summary>
	/// A match left unfinished is rejoined while its room is still open; a room that is gone
	/// leaves nothing to rejoin.
	/// </summary>
	public void AttemptReJoinGame(bool showLoading, GameType gameType) {
		ClubData clubData = gameManager.gameData.clubData;
		if (PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == clubData.roomID) {
			gameManager.gameData.mpData.isRejoining = true;
			if (showLoading) {
				ShowTempInitScreen();
			}
			gameManager.LoadMatchScene();
		} else {
			clubData.roomID = string.Empty;
		}
	}

	public void Disconnect() {
		LeaveRoom();
	}

	public void SendTutorialContinueMessage() {
		RunTutorialStep(ON_CONTINUE);
	}

	public void SendTutorialAbilityPressedMessage() {
		RunTutorialStep(ON_ABILITY);
	}

	/// <summary>
	/// The tutorial is over (the game server heard of it at its last stage): the room closes.
	/// </summary>
	public void SendTutorialFinishedMessage() {
		LeaveRoom();
	}

	/// <summary>
	/// After a stage's end screen, the tutorial goes on with the next stage.
	/// </summary>
	public void TutorialContinue() {
		tutorialStage++;
		tutorialStep = 0;
		stageEnded = false;
		tutorial.SetStage(tutorialStage);
		RunTutorialStep(ON_START);
	}

	/// <summary>
	/// The loading screen over the change of scene after a match.
	/// </summary>
	public void ShowTempInitScreen() {
		transform.Find("TempInitScreen").gameObject.SetActive(true);
	}

	public void HideTempInitScreen() {
		transform.Find("TempInitScreen").gameObject.SetActive(false);
	}

	/// <summary>
	/// Full time (SeController has put the score and the stats into mpData): the result goes to
	/// the game server, whose rewards the end screen shows. A training match or a replay has
	/// none; the tutorial ends.
	/// </summary>
	public void MatchFinished() {
		MPData mpData = gameManager.gameData.mpData;
		if (mpData.isInteractiveTutorial) {
			if (!stageEnded) {
				tutorialStage = TUTORIAL_STAGES - 1;
				EndTutorialStage();
			}
		} else if (mpData.isTraining || mpData.isReplay || mpData.isSpectating) {
			gameManager.drawEndMatchScreen();
		} else {
			ReportResult();
		}
	}

	/// <summary>
	/// The result as the multiplayer service would tell it to the game server: with the room
	/// offline, the client posts it (matchResult, the stand-in server's stand-in for that message).
	/// </summary>
	private void ReportResult() {
		MPData mpData = gameManager.gameData.mpData;
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("postaction", "matchResult");
		form.Add(GAME_TYPE, (string)PhotonNetwork.CurrentRoom.CustomProperties[GAME_TYPE]);
		form.Add("roomID", PhotonNetwork.CurrentRoom.Name);
		form.Add("userScore", mpData.GetUserClubData().score.ToString());
		form.Add("opponentScore", (mpData.userIsHome ? mpData.GetAwayClubData() : mpData.GetHomeClubData()).score.ToString());
		form.Add("challengeID", mpData.challengeID.ToString());
		form.Add("betAmount", PhotonNetwork.CurrentRoom.CustomProperties["betAmount"].ToString());
		gameObject.AddComponent<AjaxRequest>().Post(form, ReportResultCallback);
	}

	private void ReportResultCallback(UnityWebRequest response) {
		MPData mpData = gameManager.gameData.mpData;
		if (mpData.isInteractiveTutorial) {
			return;
		}
		MPData rewards = JsonUtility.FromJson<MPData>(response.downloadHandler.text);
		mpData.gamePointsWon = rewards.gamePointsWon;
		mpData.cashWon = rewards.cashWon;
		mpData.creditsWon = rewards.creditsWon;
		mpData.packLevelWon = rewards.packLevelWon;
		mpData.packSlot = rewards.packSlot;
		mpData.challengeResult = rewards.challengeResult;
		gameManager.drawEndMatchScreen();
	}

	/// <summary>
	/// A new match against the computer in its own room: the user at home with the club's squad
	/// and first kit, the computer away with the same squad in the next kit.
	/// </summary>
	private void StartComputerGame(string gameType, int betAmount, string roomName = null) {
		GameData gameData = gameManager.gameData;
		LeaveRoom();
		roomName = roomName ?? gameType + "-" + gameData.clubData.clubID + "-" + System.DateTime.UtcNow.Ticks;
		if (!PhotonNetwork.JoinRoom(roomName)) {
			PhotonNetwork.CreateRoom(roomName);
		}
		PhotonNetwork.CurrentRoom.CustomProperties[GAME_TYPE] = gameType;
		PhotonNetwork.CurrentRoom.CustomProperties["betAmount"] = betAmount;

		MPData mpData = new MPData();
		mpData.userIsHome = true;
		int homeKit = gameData.selectedClubKits.Length > 0 ? gameData.selectedClubKits[0] : 1;
		mpData.homeClubData = ComputerSide(gameData.clubData.clubName, homeKit);
		mpData.awayClubData = ComputerSide(Translation.GetText("match-computer"), AwayKit(homeKit));
		gameData.mpData = mpData;
	}

	private MPClubData ComputerSide(string name, int kitID) {
		GameData gameData = gameManager.gameData;
		MPClubData side = new MPClubData();
		side.clubName = name;
		side.kitID = kitID;
		side.gamePoints = gameData.clubData.gamePoints;
		side.playerData = gameData.playerData;
		side.tacticsData = gameData.tacticsData;
		return side;
	}

	/// <summary>
	/// The club's next chosen kit, else the first of the game's kits that is not the home kit.
	/// </summary>
	private int AwayKit(int homeKit) {
		GameData gameData = gameManager.gameData;
		if (gameData.selectedClubKits.Length > 1) {
			return gameData.selectedClubKits[1];
		}
		KitData other = System.Array.Find(gameData.kitData, k => k.KitID != homeKit);
		return other != null ? other.KitID : homeKit;
	}

	private void StartMatch() {
		gameManager.startMatch();
		gameManager.LoadMatchScene();
	}

	private static void LeaveRoom() {
		if (PhotonNetwork.InRoom) {
			PhotonNetwork.LeaveRoom();
		}
	}
}
