using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Analytics;

/// <summary>
/// Animates the top bar's manager level, points text and fill bar toward a target, and on a level
/// change plays it in two stages: fill to the old level's threshold, then restart from the new
/// level.
/// </summary>
public class ManagerPointsController : MonoBehaviour {
	//Class variables
	private int managerLevelStart = 1;
	private int managerLevelEnd = 1;
	private int managerPointsStart;
	private int managerPointsEnd;
	private int managerPointsAnimEnd;
	private int pointsNextLevel;
	private string pointsAppend;

	//Game Objects
	private Text managerLevelText;
	private Text managerPointsText;
	private RectTransform managerPointsBarOuter;
	private RectTransform managerPointsBarInner;
	private Image managerPointsSprite;

	//Control variables
	private bool transitionInProgress = false;
	private float fullWidth;
	private float progressChunkWidth;
	private float t;
	private float animateTime;
	public bool FirstRunReset;
	public float scaledValueStart;
	public float scaledValueEnd;
	public bool updateStartValue = true;

	void Start() {
		//Set class variables
		managerLevelText = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarLevelText").GetComponent<Text> ();
		managerPointsText = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarPointsText").GetComponent<Text> ();
		managerPointsBarOuter = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarLevelPanel").GetComponent<RectTransform> ();
		managerPointsBarInner = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarLevelPanel/TopBarLevelInner").GetComponent<RectTransform> ();
		managerPointsSprite = managerPointsBarInner.GetChild (0).GetComponent<Image> ();
	}

	void Update(){
		if (transitionInProgress) {
			UpdateManagerPoints ();
		} 
	}

	public void SetManagerPoints(int level, int points){
		//Set class variables
		managerLevelText = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarLevelText").GetComponent<Text> ();
		managerPointsText = GameObject.Find ("OverlayCanvas/TopBar2(Clone)/TopBarPointsText").GetComponent<Text> ();

		managerLevelStart = level;
		managerPointsStart = points;

		//Set text values
		managerLevelText.text = managerLevelStart.ToString ();

		StartManagerPointsTransition (points, level, 2.0f);
	}

	/// <summary>
	/// Setting the flag false first means the check below always passes, so a new call restarts the
	/// animation instead of being ignored.
	/// </summary>
	public void StartManagerPointsTransition(int endPoints, int endLevel, float time){
		transitionInProgress = false; //fixes bug where correct bar wouldn't be animated after just after levelling up

		// Crossing from level 1 to 2 or above redraws the clan page and closes any open modals
		// before the bar animates.
		if (endLevel != managerLevelStart && managerLevelStart < 2 && endLevel >= 2) {
			GameManager.Instance ().DrawClanPage ();
			ModalController.Instance ().closeAllModals ();
		}

		//If transition isn't already in progress
		if (!transitionInProgress) {
			transitionInProgress = true;
			animateTime = time;
			t = 0f; //Reset lerp time to 0

			//Set final values
			managerLevelEnd = endLevel;
			managerPointsEnd = endPoints;
			// The threshold is taken from the starting level, so during a level-up stage the bar
			// fills to the old level's cap.
			pointsNextLevel = Util.GetNextManagerLevelXP (managerLevelStart);
			pointsAppend = " / " + pointsNextLevel.ToString ();

			// When the level changes, this stage stops at the full threshold; the remaining points
			// are shown by the second stage started after it completes.
			if (managerLevelEnd != managerLevelStart) {
				managerPointsAnimEnd = pointsNextLevel;
			} else {
				managerPointsAnimEnd = managerPointsEnd;
			}
		} else {
			print ("A transition is already in progress for this bar");
		}
	}

	/// <summary>
	/// Called each frame while a transition runs; t goes from 0 to 1 over animateTime seconds.
	/// </summary>
	void UpdateManagerPoints(){
		//Check is this is the first time running this and throw away interpolation progress as this is an inital draw
		if (FirstRunReset && managerPointsSprite.fillAmount < 1) {
			if (updateStartValue) {
				scaledValueStart = managerPointsSprite.fillAmount;
				updateStartValue = false;
			}
		} else {
			scaledValueStart = 0;
			FirstRunReset = true;
		}

		//Calculate values
		scaledValueEnd = ((float)managerPointsAnimEnd / (float)pointsNextLevel);

		//Lerp text
		managerPointsText.text = Mathf.Round(Mathf.Lerp ((float)managerPointsStart, (float)managerPointsAnimEnd, t)).ToString() + pointsAppend;

		//Lerp panel width
		managerPointsSprite.fillAmount = Mathf.Lerp(scaledValueStart, scaledValueEnd, t);

		//Lerp time
		if (t < 1) {
			t += (Time.deltaTime / animateTime);
		} else {
			transitionInProgress = false;
			updateStartValue = true;

			//Check if this is final stage
			if (managerLevelEnd != managerLevelStart) {
				//Get game manager
				GameManager gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
				ModalController.Instance ().closeAllModals ();

				//Draw level up modal and notification
				gm.DrawManagerLevelUpScreen (managerLevelStart);
				gm.SetManagerLevelPointsNotification ();

				//Draw second stage of animation
				managerLevelStart = managerLevelEnd;
				managerLevelText.text = managerLevelStart.ToString ();
				StartManagerPointsTransition (managerPointsEnd, managerLevelEnd, 5);
				Analytics.CustomEvent ("ManagerLevelUp", new Dictionary<string, object> {
                    { "NewLevel", managerLevelEnd }
                });

                AppsFlyer.trackRichEvent("ManagerLevelUp", new Dictionary<string, string>
                {
					{ "NewLevel", managerLevelEnd.ToString() }
				});

				// Reaching level 2 is the point where the join-club prompt may be shown.
				if (managerLevelEnd == 2) {
					gm.ShowJoinClubSpeechBubbleIfRequired ();
				}
			}

			//Update values
			managerPointsStart = managerPointsEnd;
		}
	}
}
