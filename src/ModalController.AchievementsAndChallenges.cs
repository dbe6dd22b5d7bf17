/*
 * Fills the achievements-and-challenges modal for the tab picked by panelType: 0 builds the
 * achievement list and 1 builds six challenge rows for one arena. Each list row is made twice, as
 * a visual row under the modal contents and as a matching hitbox row under ModalHitboxes. Click
 * listeners go on the hitbox buttons, while the visual buttons carry the sprites, text and
 * animators. The challenge path stores its arena in the challengeArena field. The next and
 * previous handlers step that field with wraparound between 1 and 9 and then rebuild the challenge
 * tab through the same method.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public partial class ModalController : MonoBehaviour
{
	/// <summary>
	/// Rebuilds the modal for one tab each time it is called. panelType 0 means achievements and 1
	/// means challenges. Any other value gives both tabs the inactive sprite, hides both scroll
	/// views and the challenge area, and builds no rows. ArenaLevelCurrent is read only on the
	/// challenge path.
	/// </summary>
	private void ShowAchievementListPanel (int panelType, int ArenaLevelCurrent)
	{
		// The modal, GameManager, tabs and panels are looked up by name on every call, so every
		// named object must exist in the scene hierarchy when this runs.
		Transform achievementsButton = GameObject.Find("AchievementsModal").transform;
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

		Transform achievementTabsPanel, achievementListPanel;
		
		Button achievementTabButton, challengeTabButton;
		GameObject achievementListScrollView, challengeListScrollView;

		achievementTabsPanel = achievementsButton.transform.Find("TabsPanel");
		achievementListPanel = achievementsButton.transform.Find("BottomPanel");

		// The arena header area sits outside BottomPanel and is visible only while the challenge
		// tab is selected.
		Transform challengeArea = achievementsButton.Find("ChallengeArea").transform;

		achievementTabButton = achievementTabsPanel.Find("AchievementButton").GetComponent<Button>();
		challengeTabButton = achievementTabsPanel.Find("ChallengeButton").GetComponent<Button>();

		achievementListScrollView = achievementListPanel.Find("AcievementScrollView").gameObject;
		challengeListScrollView = achievementListPanel.Find("ChallengeScrollView").gameObject;

		challengeArea.gameObject.SetActive(panelType == 1 ? true : false);

		// Each tab button shows the active sprite only when it matches panelType; the other one
		// falls back to the inactive sprite.
		achievementTabButton.GetComponent<SpriteRenderer>().sprite = panelType == 0 ? gm.activeTabBox : gm.inactiveTabBox;
		challengeTabButton.GetComponent<SpriteRenderer>().sprite = panelType == 1 ? gm.activeTabBox : gm.inactiveTabBox;

		achievementListScrollView.SetActive(panelType == 0);
		challengeListScrollView.SetActive(panelType == 1);

		if(panelType == 0){

			// Achievements
			
			ServerAchievement[] server = gm.gameData.achievementsData;
			// A fresh Achievements object is built on every call, and the server's achieved and
			// claimed flags are written onto it. achievementType is cast straight to
			// Achievement.type, so the server value must match the enum's numbering.
			Achievements achievements = new Achievements();
			
			for (int i = 0; i < server.Length; i++) {
				ServerAchievement sa = server[i];
				Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].achievementType = " + sa.achievementType);
				Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].achieved = " + sa.achieved);
				Util.DebugLog("###ShowAchievementsModal.sa[" + i + "].claimed = " + sa.claimed);
				achievements.SetAchieved((Achievement.type) sa.achievementType, Convert.ToBoolean(sa.achieved));
				achievements.SetClaimed((Achievement.type) sa.achievementType, Convert.ToBoolean(sa.claimed));
			}
			
			// size / 2 to get the row height
			
			float modalContentsHeight = achievementListScrollView.GetComponent<RectTransform> ().sizeDelta.y / 2;
			
			// Content index 10 selects the achievement template. The same index must be passed to
			// SetupModalScrollArea so the scroll area matches the contents it gets.
			GameObject modalContents = modalContentManager.GetModalContents(10, modalContentsHeight);
			StartCoroutine (SetupModalScrollArea (modalContents, achievementListScrollView, 10));
			
			GameObject hitboxesContainer = achievementListScrollView.transform.Find ("ModalHitboxes").gameObject;
			
			GameObject hitboxRow = hitboxesContainer.transform.Find ("RowHitBox").gameObject;
			
			// Runs before any new rows are generated, taking the hitbox container and its template
			// RowHitBox.
			DestroyOldModalRows (hitboxesContainer.transform, hitboxRow);
			
			// Hide the original container panel row...
			GameObject parentGameObject = modalContents.transform.Find("RowPanel").gameObject;
			
			
			// These two values carry state from one entry to the next. They work only if
			// achievements.List yields the children of each reward chain one after another.
			int lastParentReward = 0;
			bool lastElementClaimed = false;
			
			bool show;
			string reason = string.Empty;
			int achievementCounter = 1;

			// A visibility rule shows one row per reward chain. For a chain of three where child 1
			// is achieved and claimed and child 2 is not claimed, child 1 is hidden because it is
			// claimed but not last. Child 2 is shown because the previous entry was claimed and it
			// is not. Child 3 is hidden because lastElementClaimed was reset while handling child
			// 2.
			foreach (KeyValuePair<Achievement.type, Achievement> item in achievements.List) {
				
				//Resetting some proprierties in case of multi children
				if (lastParentReward != item.Value.ParentReward) {
					lastParentReward = item.Value.ParentReward;
					lastElementClaimed = false;
				}
				//End
				
				show = false;
				reason = string.Empty;
				
				
				// The branches are checked in order, and the first match decides. A single-entry
				// chain is always shown, whatever its state.
				if (item.Value.ChildrenNumber == 1) { // one child
					show = true;
					reason = " only child ";
				} else if (item.Value.Claimed && item.Value.ParentOrder == item.Value.ChildrenNumber) { // last children and claimled
					show = true;
					reason = " claimed and last one ";
				} else if (!item.Value.Claimed && item.Value.ParentOrder == 1) { // first children and not achieveand
					show = true;
					reason = " not claimed and first one ";
				} else if (item.Value.ChildrenNumber > 1 && item.Value.ParentOrder > 1) { // more than one child and not first child
					reason = " more than one child and not first child. ";
					if (lastElementClaimed && !item.Value.Claimed) {
						show = true;
						reason += " last one claimed and this one not calimed ";
					}
				}
				
				// The enum value of the achievement identifies the row passed to GenerateVisualRow
				// and GenerateHitboxRow.
				achievementCounter = (int)item.Value.AchievementType;
				
				//Generating the achievements
				
				GameObject achievementVisual = GenerateVisualRow(modalContents, achievementCounter, 0);

				GameObject achievementHitBuild = GenerateHitboxRow(hitboxesContainer.transform, achievementCounter);

				//Setting the starts
				if (item.Value.ChildrenNumber == 1) {
					achievementVisual.transform.Find("StarGold1").gameObject.SetActive(false);
					achievementVisual.transform.Find("StarWhite1").gameObject.SetActive(false);
					achievementVisual.transform.Find("StarGold2").gameObject.SetActive(item.Value.Claimed);
					achievementVisual.transform.Find("StarWhite2").gameObject.SetActive(!item.Value.Claimed);
					achievementVisual.transform.Find("StarGold3").gameObject.SetActive(false);
					achievementVisual.transform.Find("StarWhite3").gameObject.SetActive(false);
				} else {
					switch (item.Value.ParentOrder) {
					case 1:
						achievementVisual.transform.Find("StarGold1").gameObject.SetActive(item.Value.Claimed);
						achievementVisual.transform.Find("StarWhite1").gameObject.SetActive(!item.Value.Claimed);
						achievementVisual.transform.Find("StarGold2").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarWhite2").gameObject.SetActive(true);
						achievementVisual.transform.Find("StarGold3").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarWhite3").gameObject.SetActive(true);
						break;
					case 2:
						achievementVisual.transform.Find("StarGold1").gameObject.SetActive(true);
						achievementVisual.transform.Find("StarWhite1").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarGold2").gameObject.SetActive(item.Value.Claimed);
						achievementVisual.transform.Find("StarWhite2").gameObject.SetActive(!item.Value.Claimed);
						achievementVisual.transform.Find("StarGold3").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarWhite3").gameObject.SetActive(true);
						break;
					case 3:
						achievementVisual.transform.Find("StarGold1").gameObject.SetActive(true);
						achievementVisual.transform.Find("StarWhite1").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarGold2").gameObject.SetActive(true);
						achievementVisual.transform.Find("StarWhite2").gameObject.SetActive(false);
						achievementVisual.transform.Find("StarGold3").gameObject.SetActive(item.Value.Claimed);
						achievementVisual.transform.Find("StarWhite3").gameObject.SetActive(!item.Value.Claimed);
						break;
					}
				}


				// Text
				achievementVisual.transform.Find("TitleText").GetComponent<Text>().text = item.Value.AchievementName;
				achievementVisual.transform.Find("DescriptionText").GetComponent<Text>().text = item.Value.AchievementDescription;
				// Button
				Transform achievementRewadPanel = achievementVisual.transform.Find("RewardsPanel");

				achievementRewadPanel.Find("RewardsText").GetComponent<Text>().text = Translation.GetText("rewards");

				GameObject buttonClaim = achievementRewadPanel.Find("GreenButton").gameObject;
				GameObject confirmToast = achievementRewadPanel.transform.Find("tick").gameObject;

				// The green claim button is shown on both the visual and hitbox rows only once the
				// achievement is achieved. The claimed case below hides it again and shows the
				// tick instead.
				buttonClaim.SetActive(item.Value.Achieved);			//Visual display
				achievementHitBuild.transform.Find("GreenButton").gameObject.SetActive(item.Value.Achieved); //Hitbox trigger

				if (item.Value.Achieved) {
					if (item.Value.Claimed) {
						// Only an achieved and claimed entry sets this flag to true. It lets the
						// next child in the chain pass the visibility test.
						lastElementClaimed = true;
						buttonClaim.SetActive(false);
						achievementHitBuild.transform.Find("GreenButton").gameObject.SetActive(false);
						confirmToast.SetActive(true);
					} else {
						lastElementClaimed = false;
						// The achievement is copied into a local so the click closure holds this
						// row's item.
						Achievement at = item.Value;
						// The hitbox button gets the visual button's Animator, so a press on the
						// invisible hitbox animates the visible button.
						achievementHitBuild.transform.Find ("GreenButton").GetComponent<RemoteButtonAnimator> ().SetupRemoteAnimator (buttonClaim.GetComponent<Animator> ());
						achievementHitBuild.transform.Find("GreenButton").GetComponent<Button>().onClick.AddListener(() => {
							gm.AchievementClaimed(buttonClaim,at);
						});
						buttonClaim.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("claim");
					}
				} else {
					lastElementClaimed = false;
				}

				GameObject achievementGreyButton = achievementRewadPanel.Find("GreyButton").gameObject;

				// The grey button's toast listener is attached on every row. Lines below keep the
				// grey button visible only on rows that are not yet achieved, so only those rows
				// can show the toast.
				achievementHitBuild.transform.Find("GreyButton").GetComponent<Button>().onClick.AddListener(() => {
					gm.ShowToast(Translation.GetText("achievements-earn-first"), true);
				});

				achievementGreyButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("claim");
				achievementGreyButton.SetActive (!item.Value.Achieved);
				achievementHitBuild.transform.Find("GreyButton").gameObject.SetActive(!item.Value.Achieved);
				
				//Rewards
				achievementRewadPanel.Find("CreditsText").GetComponent<Text>().text = item.Value.CreditsReward.ToString();
				achievementRewadPanel.Find("CreditsTextToast").GetComponent<Text>().text = "+" + item.Value.CreditsReward.ToString();
				
				achievementRewadPanel.Find("LevelText").GetComponent<Text>().text = item.Value.ManagerPointsReward.ToString();
				achievementRewadPanel.Find("LevelTextToast").GetComponent<Text>().text = "+" + item.Value.ManagerPointsReward.ToString();
				
				
				
				// Hidden entries are still generated and filled in, and are only deactivated here.
				if (!show) {
					achievementVisual.SetActive (false);
					achievementHitBuild.SetActive (false);
				}
				
				achievementCounter++;
				
			}

			// The template rows were used as the source for the generated rows and are hidden once
			// every row exists.
			parentGameObject.SetActive(false);
			hitboxRow.SetActive(false);
		} else if (panelType == 1) {

			// Challenges

			if(ArenaLevelCurrent == 0){			// Default is 1
				ArenaLevelCurrent = 1;
			}

			// The shown arena is stored in the field so ShowNextChallengePanel and
			// ShowPreviousChallengePanel can step from it.
			challengeArena = ArenaLevelCurrent;

			// Get Challenges
			challengeArea.gameObject.SetActive(true);

			challengeArea.Find("ChallengeArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName(challengeArena);
			challengeArea.Find("ChallengeArenaName").GetComponent<Text>().text = Util.GetArenaName(challengeArena);
			challengeArea.Find("ChallengeArenaImage").GetComponent<ArenaImageController>().LoadArenaImage(challengeArena);
			challengeArea.Find("ChallengesHeadingInfo").GetComponent<Text>().text = "";

			// modalContentManager is looked up again here under ModalCanvas, which replaces the
			// field's earlier value.
			modalContentManager = GameObject.Find("ModalCanvas").transform.Find("ModalContents").GetComponent<ModalContentsManager>();

			float modalContentsHeight = challengeListScrollView.GetComponent<RectTransform> ().sizeDelta.y / 2;

			GameObject modalContents = modalContentManager.GetModalContents(18, modalContentsHeight); // 18 is the challenge content index in the array
			StartCoroutine (SetupModalScrollArea (modalContents, challengeListScrollView, 18));

			GameObject hitboxesContainer = challengeListScrollView.transform.Find ("ModalHitboxes").gameObject;

			GameObject hitboxRow = hitboxesContainer.transform.Find ("RowHitBox").gameObject;

			DestroyOldModalRows (hitboxesContainer.transform, hitboxRow);

			// Hide the original container panel row...
			GameObject parentGameObject = modalContents.transform.Find("RowPanel").gameObject;

			// Each arena owns six consecutive entries of challengeData. For example, arena 1 reads
			// indices 0 to 5, and arena 3 reads 12 to 17. Arena 9 needs at least 54 entries.
			int startingChallengeID = (challengeArena - 1) * 6;

			int challengeVisualIndex = 1;

			// The image number advances by 2 per row. A row's completed image is 2k-1 and its
			// pending image is 2k, where k is the row position; row 3, for example, loads 5 if
			// completed and 6 otherwise.
			int mapChallengeActual = 1;

			int maxCreditsUBSA = 0;
			int maxCreditsUBA = 0;
			int maxCredits = 0;
			int maxLevel = 0;
			int maxProgress = 0;

			int progressParse = 0;
			int colourImage = 0;

			for (int i = startingChallengeID; i < (startingChallengeID + 6); i++)
			{
				// Rows are generated with index 0 and then renamed Challenge1 to Challenge6 and
				// ChallengeHitBox1 to ChallengeHitBox6 by position.
				GameObject challengeVisual = GenerateVisualRow(modalContents, 0, 0);
				challengeVisual.transform.name = "Challenge" + challengeVisualIndex;

				GameObject challengeHitBuild = GenerateHitboxRow(hitboxesContainer.transform, 0);
				challengeHitBuild.transform.name = "ChallengeHitBox" + challengeVisualIndex;

				Transform ChallengeProgressPanel = challengeVisual.transform.Find ("ChallengeProgressPanel");

				// Only completed == 1 counts as done for the visuals. The button logic further
				// down treats only 0 as not done.
				if(gm.gameData.challengeData[i].completed == 1){
					ChallengeProgressPanel.gameObject.SetActive(false);
					challengeVisual.transform.Find("CompleteText").GetComponent<Text>().text = Translation.GetText("completed");
					challengeVisual.transform.Find("StarGold").GetComponent<ChallengeImageController>().LoadChallengeImage(mapChallengeActual);
				}else{
					challengeVisual.transform.Find("CompleteText").gameObject.SetActive(false);
					challengeVisual.transform.Find("StarGold").GetComponent<ChallengeImageController>().LoadChallengeImage(mapChallengeActual + 1);
				}
				mapChallengeActual = mapChallengeActual + 2;

				// Text
				challengeVisual.transform.Find("TitleText").GetComponent<Text>().text = Util.GetChallengeName(challengeVisualIndex);
				challengeVisual.transform.Find("DescriptionText").GetComponent<Text>().text = Util.GetChallengeManagersName(challengeVisualIndex);

				// Button
				Transform challengeRewardPanel = challengeVisual.transform.Find("RewardsPanel");
				// The settings are chosen by row position within the arena, not by challenge
				// index. Each of the six slots has its own progress target, reward formula and
				// first progress image. For example, slot 4 in arena 2 gives maxCredits 8 and
				// maxCreditsUBA 12.
				switch(challengeVisualIndex)
				{
				case 1:
					maxProgress = 2;
					maxCreditsUBSA = 3;
					maxCredits = 3 * challengeArena;
					maxCreditsUBA = 5 * challengeArena;
					maxLevel = 5;

					// Each character of form colours one progress image, counting up from
					// maxLevel: green for 'W' and red for anything else. In slot 1, the form "WLW"
					// colours images 5, 6 and 7 green, red and green.
					if(gm.gameData.challengeData[i].form.Length > 0)		//Parse progress string
					{
						for(progressParse = 0; progressParse < gm.gameData.challengeData[i].form.Length; progressParse++)
						{
							switch(gm.gameData.challengeData[i].form[progressParse])
							{
							case 'W':
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
								break;
							default:
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("EC265BFF");
								break;
							}
							maxLevel++;
						}
					}

					// Setup background image colours for form
					ChallengeProgressPanel.Find ("ChallengeProgressImage1").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage2").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage3").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage4").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage8").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage9").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage10").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage11").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					break;
				case 2:
					maxProgress = 1;
					maxCreditsUBSA = 1;
					maxCredits = 3 * challengeArena;
					maxCreditsUBA = 5 * challengeArena;

					// Slot 2 has no form string. Image 6 turns green only when progress is exactly
					// 1, and every other progress image is made transparent.
					if(gm.gameData.challengeData[i].progress == 1){
						ChallengeProgressPanel.Find ("ChallengeProgressImage6").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
					}

					// Setup background image colours for form
					ChallengeProgressPanel.Find ("ChallengeProgressImage1").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage2").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage3").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage4").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage5").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage7").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage8").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage9").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage10").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage11").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					break;
				case 3:
					maxProgress = 4;
					maxCreditsUBSA = 7;
					maxCredits = 3 * challengeArena;
					maxCreditsUBA = 5 * challengeArena;
					maxLevel = 3;

					// Slot 3 starts at image 3. Because only images 1, 2, 10 and 11 are cleared
					// afterwards, images 3 to 9 can keep their form colours.
					if(gm.gameData.challengeData[i].form.Length > 0)		//Parse progress string
					{
						for(progressParse = 0; progressParse < gm.gameData.challengeData[i].form.Length; progressParse++)
						{
							switch(gm.gameData.challengeData[i].form[progressParse])
							{
							case 'W':
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
								break;
							default:
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("EC265BFF");
								break;
							}
							maxLevel++;
						}
					}

					// Setup background image colours for form
					ChallengeProgressPanel.Find ("ChallengeProgressImage1").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage2").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage10").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage11").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					break;
				case 4:
					maxProgress = 3;
					maxCreditsUBSA = 3;
					maxCredits = 4 * challengeArena;
					maxCreditsUBA = 6 * challengeArena;
					maxLevel = 5;

					// Slot 4 uses the same start image and clearing set as slot 1, so only images
					// 5 to 7 can keep form colours.
					if(gm.gameData.challengeData[i].form.Length > 0)		//Parse progress string
					{
						for(progressParse = 0; progressParse < gm.gameData.challengeData[i].form.Length; progressParse++)
						{
							switch(gm.gameData.challengeData[i].form[progressParse])
							{
							case 'W':
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
								break;
							default:
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("EC265BFF");
								break;
							}
							maxLevel++;
						}
					}

					// Setup background image colours for form
					ChallengeProgressPanel.Find ("ChallengeProgressImage1").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage2").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage3").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage4").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage8").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage9").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage10").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage11").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					break;
				case 5:
					maxProgress = 6;
					maxCreditsUBSA = 11;
					maxCredits = 5 * challengeArena;
					maxCreditsUBA = 7 * challengeArena;
					maxLevel = 1;

					// Slot 5 starts at image 1 and clears nothing afterwards. Images not reached
					// by the form keep whatever colour the template row has.
					if(gm.gameData.challengeData[i].form.Length > 0)		//Parse progress string
					{
						for(progressParse = 0; progressParse < gm.gameData.challengeData[i].form.Length; progressParse++)
						{
							switch(gm.gameData.challengeData[i].form[progressParse])
							{
							case 'W':
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
								break;
							default:
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("EC265BFF");
								break;
							}
							maxLevel++;
						}
					}
					break;
				case 6:
					maxProgress = 5;
					maxCreditsUBSA = 5;
					maxCredits = 6 * challengeArena;
					maxCreditsUBA = 8 * challengeArena;
					maxLevel = 4;

					// Slot 6 starts at image 4. Because images 1 to 3 and 9 to 11 are cleared
					// afterwards, images 4 to 8 can keep their form colours.
					if(gm.gameData.challengeData[i].form.Length > 0)		//Parse progress string
					{
						for(progressParse = 0; progressParse < gm.gameData.challengeData[i].form.Length; progressParse++)
						{
							switch(gm.gameData.challengeData[i].form[progressParse])
							{
							case 'W':
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("78BD56FF");
								break;
							default:
								ChallengeProgressPanel.Find ("ChallengeProgressImage" + maxLevel).GetComponent<SpriteRenderer> ().color = Util.HexToColour ("EC265BFF");
								break;
							}
							maxLevel++;
						}
					}

					// Setup background image colours for form
					ChallengeProgressPanel.Find ("ChallengeProgressImage1").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage2").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage3").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage9").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage10").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					ChallengeProgressPanel.Find ("ChallengeProgressImage11").GetComponent<SpriteRenderer> ().color = Util.HexToColour ("FFFFFF00");
					break;
				}
				
				// Rewards
				challengeRewardPanel.Find("CreditsText").GetComponent<Text>().text = maxCredits.ToString ();
				challengeRewardPanel.Find("LevelText").GetComponent<Text>().text = maxCreditsUBA.ToString ();
				challengeRewardPanel.Find("RewardsText").GetComponent<Text>().text = Translation.GetText("rewards");

				// Buttons for display and event triggers
				GameObject buttonChallenge = challengeRewardPanel.Find("GreenButton").gameObject;
				GameObject buttonChallengeLocked = challengeRewardPanel.Find("LockedButton").gameObject;
				
				GameObject buttonChallengeHitBox = challengeHitBuild.transform.Find("GreenButtonHitBox").gameObject;
				GameObject buttonChallengeLockedHitBox = challengeHitBuild.transform.Find("LockedButtonHitBox").gameObject;

				// The player's arena comes from clubData.gamePoints. Rows for an arena above it
				// show the locked button, whose hitbox only raises a toast.
				int arenaLevelCurrent = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);

				if(challengeArena > arenaLevelCurrent)
				{
					buttonChallenge.SetActive(false);
					buttonChallengeHitBox.SetActive (false);

					buttonChallengeLockedHitBox.GetComponent<Button>().onClick.AddListener(() => {
						gm.ShowToast(Translation.GetText("challenges-reach-arena"), true);
					});

					buttonChallengeLocked.SetActive(true);
				}else
				{
					// Activation of button (based off if challenge is complete)

					if(gm.gameData.challengeData[i].completed == 0){
						buttonChallengeLocked.SetActive(false);		//No longer locked

						// The loop index is copied because a for loop variable is shared by every
						// closure. Without the copy, each listener would see the final value
						// startingChallengeID + 6.
						int challengeID = i;
						
						if(gm.gameData.challengeData[i].progress >= maxProgress){
							buttonChallengeLocked.SetActive(false);
							buttonChallengeLockedHitBox.SetActive (false);
						
							buttonChallenge.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("claim");
							buttonChallenge.GetComponent<SpriteRenderer>().sprite = gm.GreenButton;

							buttonChallengeHitBox.transform.GetComponent<Button>().onClick.AddListener(() => {
								gm.ChallengeClaimed(buttonChallengeHitBox, challengeID);
							});
						}else{
							buttonChallengeLocked.SetActive(false);
							buttonChallengeLockedHitBox.SetActive (false);

							buttonChallenge.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("challenge");
							// The Challenge button starts a ladder search for this challenge index
							// through the Multiplayer object and then closes the modal.
							buttonChallengeHitBox.transform.GetComponent<Button>().onClick.AddListener(() => {
								GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().FindLadderGame(challengeID);
								closeModal();
							});
						}
					}else{
						// Any completed value other than 0 hides both the green and locked buttons
						// and their hitboxes, leaving no action on the row.
						buttonChallengeLocked.SetActive(false);
						buttonChallengeLockedHitBox.SetActive (false);
						buttonChallenge.SetActive(false);
						buttonChallengeHitBox.SetActive (false);
					}
				}

				challengeVisualIndex++;
			}

			parentGameObject.SetActive(false);
			hitboxRow.SetActive(false);

		}
	}

	/// <summary>
	/// Advances to the next arena and rebuilds the challenge tab, wrapping from 9 back to 1.
	/// </summary>
	private void ShowNextChallengePanel()
	{
		challengeArena++;

		if(challengeArena > 9){
			challengeArena = 1;
		}

		ShowAchievementListPanel(1, challengeArena);
	}

	/// <summary>
	/// Steps back one arena and rebuilds the challenge tab, wrapping from 1 to 9.
	/// </summary>
	private void ShowPreviousChallengePanel()
	{
		challengeArena--;

		if(challengeArena < 1){
			challengeArena = 9;
		}

		ShowAchievementListPanel(1, challengeArena);
	}
}
