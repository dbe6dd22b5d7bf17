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
	{ throw new System.NotImplementedException(); }

	public void SetTournamentType(int tournamentTypeID)
	{
		TournamentType = GetTournamentTypeData(tournamentTypeID);
	}

	/// <summary>
	/// One row per tournament type: its arena and rules, and Enter; a type above the club's
	/// arena is locked.
	/// </summary>
	public void DrawTournamentScreen()
	{ throw new System.NotImplementedException(); }

	private static string GetRulesText(TournamentTypeData type)
	{ throw new System.NotImplementedException(); }

	// The squad screen in tournament mode marks the players who break the rules; its Join
	// button enters the tournament.
	private void EnterTournament(int tournamentTypeID)
	{ throw new System.NotImplementedException(); }

	private void JoinTournament()
	{ throw new System.NotImplementedException(); }

	private void JoinTournamentCallback(UnityWebRequest response)
	{ throw new System.NotImplementedException(); }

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
	{ throw new System.NotImplementedException(); }

	// The club in a round's slot: a drawn club in the first round, then the winner of the
	// match before, or nothing while that match is still to be played.
	private string ClubInRound(int round, int firstWinner, int slot)
	{ throw new System.NotImplementedException(); }

	// The club has played its match of the round; the tree waits for the round's results.
	public void TournamentRoundComplete()
	{
		roundComplete = true;
	}

	// The server pushes new tournament data as the other matches of a round finish.
	public void HandleSocketAction(string action, string dataPush)
	{ throw new System.NotImplementedException(); }
}
