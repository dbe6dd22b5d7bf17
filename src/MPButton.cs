/*
 * On click, disables swipe input, then starts a ladder game if the tutorial is complete, otherwise
 * a tutorial game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MPButton : MonoBehaviour {
	private void Start() {
		this.GetComponent<Button>().onClick.AddListener (() => {
			GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
			PhotonMultiplayer mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
			GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(false);
			// Only exactly 1 counts as complete.
			if(gm.gameData.clubData.tutorialComplete==1){
				mp.FindLadderGame(-1);
			}else{
				mp.StartTutorialGame(gm.gameData.clubData.tutorialWins, 0);
			}
		});
	}
}
