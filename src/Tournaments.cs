using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// The tournaments (component on "GameManager"): the list on the challenge screen, entering
/// one with a squad that keeps its rules (the squad screen checks them in tournament mode), and
/// the tree of the tournament the club plays in, from the server's tournament data.
/// </summary>
public class Tournaments : MonoBehaviour
{
	public static Tournaments instance;

	// The type of the tournament being entered or played.
	public TournamentTypeData TournamentType = new TournamentTypeData();

	// Eight clubs; winners holds, match by match, the index of each winner in clubs: the four
	// first-round matches, the two semi-finals, then the final.
	[Serializable]
	private class TournamentTree
	{
		public int tournamentID;
		public string[] clubs = new string[0];
		public int[] winners = new int[0];
	}

	private TournamentTree tree = new TournamentTree();
	private bool roundComplete;

	void Awake()
	{
		instance = this;
	}

	// Types are numbered from 1 in the order of gameData.tournamentList.
	public static TournamentTypeData GetTournamentTypeData(int tournamentTypeID)
	{
		return GameManager.instance.gameData.tournamentList[tournamentTypeID - 1];
	}

	public void SetTournamentType(int tournamentTypeID)
	{
		TournamentType = GetTournamentTypeData(tournamentTypeID);
	}

	/// <summary>
	/// One row per tournament type: its arena and rules, and Enter; a type above the club's
	/// arena is locked.
	/// </summary>
	public void DrawTournamentScreen()
	{
		GameManager gm = GameManager.instance;
		GameObject.Find("ScreenScroller/ChallengeScreen").transform.Find("Tournaments").gameObject.SetActive(true);
		Transform panel = GameObject.Find("ChallengeScreen/Tournaments/ScrollView/TournamentsPanel").transform;
		GameObject template = panel.Find("TournamentRow").gameObject;
		int arenaLevel = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);

		for (int i = 0; i < gm.gameData.tournamentList.Length; i++)
		{
			TournamentTypeData type = gm.gameData.tournamentList[i];
			int tournamentTypeID = i + 1;
			Transform old = panel.Find("Tournament" + tournamentTypeID);
			if (old != null)
			{
				Destroy(old.gameObject);
			}
			GameObject row = Instantiate(template, panel, false);
			row.name = "Tournament" + tournamentTypeID;
			row.SetActive(true);
			row.transform.Find("Title").GetComponent<Text>().text = Translation.GetText("tournament") + " " + Util.GetArenaName(type.ArenaLevel);
			row.transform.Find("Rules").GetComponent<Text>().text = GetRulesText(type);

			bool locked = arenaLevel < type.ArenaLevel;
			row.transform.Find("Locked").gameObject.SetActive(locked);
			row.transform.Find("Locked/Text").GetComponent<Text>().text = Util.GetArenaLevelName(type.ArenaLevel);
			Button enter = row.transform.Find("EnterButton").GetComponent<Button>();
			enter.gameObject.SetActive(!locked);
			enter.onClick.RemoveAllListeners();
			enter.onClick.AddListener(() => EnterTournament(tournamentTypeID));
		}
		template.SetActive(false);
	}

	private static string GetRulesText(TournamentTypeData type)
	{
		List<string> rules = new List<string>();
		if (type.ruleArenaLevel > 0)
		{
			rules.Add(Util.GetArenaLevelName(type.ruleArenaLevel));
		}
		if (type.ruleCardType > 0)
		{
			rules.Add(Translation.GetText(new[] { "card-level-good", "card-level-superb", "card-level-elite", "card-level-legend", "card-level-ruby" }[type.ruleCardType - 1]));
		}
		if (type.rulePosition > 0)
		{
			rules.Add(Util.GetPlayerPositionName(type.rulePosition));
		}
		if (!string.IsNullOrEmpty(type.ruleCountry))
		{
			rules.Add(type.ruleCountry);
		}
		return string.Join(", ", rules.ToArray());
	}

	// The squad screen in tournament mode marks the players who break the rules; its Join
	// button enters the tournament.
	private void EnterTournament(int tournamentTypeID)
	{
		GameManager gm = GameManager.instance;
		SetTournamentType(tournamentTypeID);
		gm.tournamentMode = true;
		gm.tournamentModeTypeID = tournamentTypeID;
		gm.redrawSquadScreen();

		Button join = GameObject.Find("TacticsPitchTemplate").transform.Find("Join").GetComponent<Button>();
		join.onClick.RemoveAllListeners();
		join.onClick.AddListener(JoinTournament);
		GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(-1);
	}

	private void JoinTournament()
	{
		GameManager gm = GameManager.instance;
		AjaxRequest ajax = gm.gameObject.AddComponent<AjaxRequest>();
		Dictionary<string, string> postData = new Dictionary<string, string>();
		postData.Add("postaction", "jointournament");
		postData.Add("ttid", gm.tournamentModeTypeID.ToString());
		postData.Add("tacticsdata", JsonUtility.ToJson(gm.gameData.tacticsData));
		ajax.Post(postData, JoinTournamentCallback);
	}

	private void JoinTournamentCallback(UnityWebRequest response)
	{
		GameManager gm = GameManager.instance;
		GameData reply = JsonUtility.FromJson<GameData>(response.downloadHandler.text);
		gm.tournamentMode = false;
		if (reply.success <= 0)
		{
			gm.ShowToast(Translation.GetText("error-error"));
			gm.redrawSquadScreen();
			return;
		}
		gm.gameData.clubData = reply.clubData;
		ParseTournamentData(SimpleJSON.JSON.Parse(response.downloadHandler.text)["tournamentData"].ToString());
		gm.redrawSquadScreen();
		InitTournamentTreeScreen(true, true);
		GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(2);
	}

	public void ParseTournamentData(string tournamentData)
	{
		tree = JsonUtility.FromJson<TournamentTree>(tournamentData);
		roundComplete = false;
	}

	/// <summary>
	/// Shows (or hides) the tree of the club's tournament. roundOpen is false just after the
	/// club's match, whose round the other matches have still to finish.
	/// </summary>
	public void InitTournamentTreeScreen(bool show, bool roundOpen)
	{
		GameObject.Find("ScreenScroller/ChallengeScreen").transform.Find("Tournaments").gameObject.SetActive(true);
		Transform treeScreen = GameObject.Find("ChallengeScreen/Tournaments").transform.Find("TournamentTree");
		treeScreen.gameObject.SetActive(show);
		if (!show)
		{
			return;
		}

		// Round r has 4 >> (r - 1) matches; the clubs of a later round are the winners of the one
		// before.
		int firstWinner = 0;
		for (int round = 1, matches = 4; matches > 0; round++, matches /= 2)
		{
			for (int match = 0; match < matches; match++)
			{
				Transform matchRow = treeScreen.Find("Round" + round + "/Match" + (match + 1));
				matchRow.Find("Home").GetComponent<Text>().text = ClubInRound(round, firstWinner, match * 2);
				matchRow.Find("Away").GetComponent<Text>().text = ClubInRound(round, firstWinner, match * 2 + 1);
			}
			if (round > 1)
			{
				firstWinner += matches * 2;
			}
		}
		treeScreen.Find("Winner").GetComponent<Text>().text = tree.winners.Length == 7 ? tree.clubs[tree.winners[6]] : string.Empty;
		treeScreen.Find("RoundCompleteText").gameObject.SetActive(roundComplete || !roundOpen);
		treeScreen.Find("RoundCompleteText").GetComponent<Text>().text = Translation.GetText("tournament-round-complete");
	}

	// The club in a round's slot: a drawn club in the first round, then the winner of the
	// match before, or nothing while that match is still to be played.
	private string ClubInRound(int round, int firstWinner, int slot)
	{
		if (round == 1)
		{
			return slot < tree.clubs.Length ? tree.clubs[slot] : string.Empty;
		}
		int winner = firstWinner + slot;
		return winner < tree.winners.Length ? tree.clubs[tree.winners[winner]] : string.Empty;
	}

	// The club has played its match of the round; the tree waits for the round's results.
	public void TournamentRoundComplete()
	{
		roundComplete = true;
	}

	// The server pushes new tournament data as the other matches of a round finish.
	public void HandleSocketAction(string action, string dataPush)
	{
		if (action == "tournamentData")
		{
			ParseTournamentData(dataPush);
			if (GameManager.instance.gameData.clubData.tournamentID > 0)
			{
				InitTournamentTreeScreen(true, true);
			}
		}
	}
}
