using System;
using UnityEngine;

/// <summary>
/// Who a hosted friendly room is for: the club's members, or one customer asked directly.
/// </summary>
public enum FriendlyGameType {
	Clan,
	Direct
}

/// <summary>
/// The match layer over Photon (component on "Multiplayer"): starts training, tutorial, ladder,
/// friendly and replay matches, loads the match scene and relays the tutorial messages.
/// </summary>
public class PhotonMultiplayer : MonoBehaviour {
	public FriendlyGameType FriendlyGameType { get; private set; }

	public void StartTrainingGame() {
		throw new NotImplementedException();
	}

	public void StartTutorialGame(int tutorialWins, int tutorialStage) {
		throw new NotImplementedException();
	}

	public void FindLadderGame(int challengeID) {
		throw new NotImplementedException();
	}

	public void HostFriendlyGame(int arenaLevel, string message, int betAmount, FriendlyGameType friendlyGameType, int requestedId) {
		throw new NotImplementedException();
	}

	public void JoinFriendlyGame(int opponentClubId, string roomID, int betAmount) {
		throw new NotImplementedException();
	}

	public void CancelFriendlyGame() {
		throw new NotImplementedException();
	}

	public void PlayReplay(long fixtureID, string roomID) {
		throw new NotImplementedException();
	}

	public void AttemptReJoinGame(bool showLoading, GameType gameType) {
		throw new NotImplementedException();
	}

	public void Disconnect() {
		throw new NotImplementedException();
	}

	public void SendTutorialContinueMessage() {
		throw new NotImplementedException();
	}

	public void SendTutorialAbilityPressedMessage() {
		throw new NotImplementedException();
	}

	public void SendTutorialFinishedMessage() {
		throw new NotImplementedException();
	}

	public void TutorialContinue() {
		throw new NotImplementedException();
	}

	public void ShowTempInitScreen() {
		throw new NotImplementedException();
	}

	public void HideTempInitScreen() {
		throw new NotImplementedException();
	}
}
