/*
 * Builds two modal views: a TV list of recent fixtures for one arena level, and a clan leaderboard
 * modal. ShowTVFixtureListPanel wraps the level into 1–9 and destroys rows it built before. It
 * rebinds the arrow buttons to call itself with the neighbouring level, then creates a visible row
 * plus a separate click hitbox row for each fixture at that level. The leaderboard path creates
 * its modal once, shows a loading panel and calls GetClanLeaderboardData. That either posts a
 * request or reuses JSON cached per clan ID in clanLeaderboardData; both routes end in
 * ShowClanLeaderboard with tab 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SimpleJSON;

public partial class ModalController : MonoBehaviour {

	/*
	 *  TV FIXTURE LIST PANEL DISPLAY
	 */
	 private void ShowTVFixtureListPanel(int ArenaLevel) {

		// Levels wrap around, so stepping right from 9 gives 10 and becomes 1, and stepping left
		// from 1 gives 0 and becomes 9.
		if (ArenaLevel>9) {
			ArenaLevel = 1;
		}
		if (ArenaLevel<1) {
			ArenaLevel = 9;
		}

		// Rows are named with the counter j starting at 1, so this sweep clears rows numbered 1 to
		// 20 from the previous call; GameObject.Find only returns active objects.
		for (int i=1;i<21;i++) {
			if (GameObject.Find("TVModalFixture"+i)!=null) {
				Destroy(GameObject.Find("TVModalFixture"+i));
			}
			if (GameObject.Find("TVModalHitbox"+i)!=null) {
				Destroy(GameObject.Find("TVModalHitbox"+i));
			}
		}

		GameObject.Find("TVArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName(ArenaLevel);
		// The method is re-entered on every arrow click, so old listeners must be removed or each
		// visit would stack another navigation on the same click; the closures capture the already
		// wrapped level.
		GameObject.Find("TVButtonLeft").GetComponent<Button>().onClick.RemoveAllListeners();
		GameObject.Find("TVButtonLeft").GetComponent<Button>().onClick.AddListener(delegate {
			ShowTVFixtureListPanel(ArenaLevel - 1);
		});
		GameObject.Find("TVButtonRight").GetComponent<Button>().onClick.RemoveAllListeners();
		GameObject.Find("TVButtonRight").GetComponent<Button>().onClick.AddListener(delegate {
			ShowTVFixtureListPanel(ArenaLevel + 1);
		});

		GameObject gameManager = GameObject.Find("GameManager");
		GameManager gm = gameManager.GetComponent<GameManager>();
		GameObject clanObject = GameObject.Find("Clan");
		Clan c = clanObject.GetComponent<Clan>();
			
		//Transforms
		Transform tvModal = GameObject.Find("TVModal").transform;
		Transform TabsPanel = tvModal.transform.Find("TabsPanel");
		Transform BottomPanel = tvModal.transform.Find("BottomPanel");
		GameObject LoadingPanel = BottomPanel.transform.Find("LoadingPanel").gameObject;
		GameObject FixturesScrollView = BottomPanel.transform.Find("FixturesScrollView").gameObject;
			
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        // Unix seconds corrected by the server offset, so elapsed time is measured against the
        // server clock that FixtureTime uses.
        int now = (int)(DateTime.UtcNow - epochStart).TotalSeconds + gm.serverTimeDifference;
			
		string gameTime = String.Empty;
		int j = 1;
		if (tvFixtureData != null) {

			LoadingPanel.SetActive(false);

			// Half the scroll view height is passed on to size the generated modal content.
			float ScrollPanelHeight = FixturesScrollView.GetComponent<RectTransform>().sizeDelta.y/2;
	        GameObject ModalContent = modalContentManager.GetModalContents(8, ScrollPanelHeight);
	 
	        StartCoroutine(SetupModalScrollArea(ModalContent, FixturesScrollView, 8));

			Transform FixturesPanel = FixturesScrollView.transform.Find("FixturesPanel");

			//Remove old hitboxes
			DestroyOldModalHitBoxes(FixturesPanel);


			//Create new panels
			string teamEmblemURL = String.Empty;
			// Only fixtures whose ArenaLevel matches produce rows, and j advances only for those,
			// keeping row names consecutive from 1.
			for (int i = 0; i < gm.gameData.tvFixtureData.Length; i++) {

				if (gm.gameData.tvFixtureData[i].ArenaLevel==ArenaLevel) {

					// The display row goes under the modal content and its hitbox twin under
					// FixturesPanel; clicks land on the hitbox buttons, which drive the display
					// row's animators.
					GameObject Row = Instantiate(GetModalPrefab(fixtureRow), ModalContent.transform, false);
					GameObject Row2 = Instantiate(GetModalPrefab(fixtureRowHitbox), FixturesPanel.transform, false);
					Row.name = "TVModalFixture" + j;
					Row2.name = "TVModalHitbox" + j;

					//Text
					Row.transform.Find("TitleText").GetComponent<Text>().text = teamEmblemURL;
					Row.transform.Find("ScoreText").GetComponent<Text>().text = gm.gameData.tvFixtureData[i].HomeScore + " - " + gm.gameData.tvFixtureData[i].AwayScore;
					Row.transform.Find("HomeManagerPanel").Find("HomeManagerName").GetComponent<Text>().text = gm.gameData.tvFixtureData[i].HomeManagerName;
					Row.transform.Find("HomeManagerPanel").Find("HomeClanName").GetComponent<Text>().text = gm.gameData.tvFixtureData[i].HomeClanName;
					Row.transform.Find("HomeManagerPanel").Find("HomeManagerPoints").GetComponent<Text>().text = Util.NumberFormatter(gm.gameData.tvFixtureData[i].HomeGamePoints);
					LoadClanBadge(gm.gameData.tvFixtureData[i].HomeBadgeID,Row.transform.Find("HomeManagerPanel").Find("HomeManagerBadge"));

					Row.transform.Find("HomeFormation").GetComponent<Text>().text = Util.getFormationName(gm.gameData.tvFixtureData[i].HomeFormationID);
					Row.transform.Find("AwayManagerPanel").Find("AwayManagerName").GetComponent<Text>().text = gm.gameData.tvFixtureData[i].AwayManagerName;
					Row.transform.Find("AwayManagerPanel").Find("AwayClanName").GetComponent<Text>().text = gm.gameData.tvFixtureData[i].AwayClanName;
					Row.transform.Find("AwayManagerPanel").Find("AwayManagerPoints").GetComponent<Text>().text = Util.NumberFormatter(gm.gameData.tvFixtureData[i].AwayGamePoints);
					LoadClanBadge(gm.gameData.tvFixtureData[i].AwayBadgeID,Row.transform.Find("AwayManagerPanel").Find("AwayManagerBadge"));

					Row.transform.Find("AwayFormation").GetComponent<Text>().text = Util.getFormationName(gm.gameData.tvFixtureData[i].AwayFormationID);
					// Copied into locals so the Watch closure keeps this fixture's values instead
					// of reading the array later.
					long fixtureId = gm.gameData.tvFixtureData[i].ParsedFixtureID;
					string roomId = gm.gameData.tvFixtureData[i].RoomID;

					//Buttons
					Transform FixtureWatchButton = Row.transform.Find("FixtureWatchButton");
					Transform FixtureShareButton = Row.transform.Find("FixtureShareButton");
					Transform ReplayNotAvailable = Row.transform.Find("ReplayNotAvailable");
					Transform FixtureShareButtonDisabled = Row.transform.Find("FixtureShareButtonDisabled");

					Transform FixtureWatchButton2 = Row2.transform.Find("FixtureWatchButton");
					Transform FixtureShareButton2 = Row2.transform.Find("FixtureShareButton");
					Transform FixtureShareButtonDisabled2 = Row2.transform.Find("FixtureShareButtonDisabled");


					KitData HomeKit = gm.GetKitData(gm.gameData.tvFixtureData[i].HomeKitID);
					KitData AwayKit = gm.GetKitData(gm.gameData.tvFixtureData[i].AwayKitID);
					if (HomeKit!=null) {
						Row.transform.Find("HomeManagerPanel/HomeManagerBackground").GetComponent<SpriteRenderer>().color = Util.HexToColour(HomeKit.TextColour);
					}
					if (AwayKit!=null) {
						Row.transform.Find("AwayManagerPanel/AwayManagerBackground").GetComponent<SpriteRenderer>().color = Util.HexToColour(AwayKit.TextColour);
					}

					// Seconds elapsed since the fixture; 259200 is 3 × 86400, so replays are
					// offered for under three days, and a fixture time in the future also passes.
					int remainingTime = (int)((int)now - gm.gameData.tvFixtureData[i].FixtureTime);
					if(remainingTime < 259200) { //3 days

                        ReplayNotAvailable.gameObject.SetActive(false);

						PhotonMultiplayer multiplayer = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
						Button Watch = FixtureWatchButton2.GetComponent<Button>();
						Watch.onClick.AddListener(delegate {
							multiplayer.PlayReplay(fixtureId, roomId);

							closeAllModals();
						});

						// Lets the invisible hitbox button play the press animation on the visible
						// row's button.
						FixtureWatchButton2.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(FixtureWatchButton.GetComponent<Animator>());

						FixtureWatchButton.Find("FixtureWatchText").GetComponent<Text>().text = Translation.GetText("fixture-watch");

						Row.transform.Find("FixtureShareButtonDisabled").Find("FixtureShareText").GetComponent<Text>().text = Translation.GetText("fixture-share");
						Row.transform.Find("FixtureShareButton").Find("FixtureShareText").GetComponent<Text>().text = Translation.GetText("fixture-share");

						//only club managers can share fixtures
						if (gm.gameData.clanData.clanID > 0) {
							
							// C# shares one for-loop variable across iterations, so the closure
							// needs this per-iteration copy or it would read the final value of i.
							int Fixture = i;


							// Exactly one of the two share button pairs stays visible: the live
							// pair when sharing is allowed, otherwise the disabled pair, whose
							// click calls disabledShareFixture.
							if (showFixtureShareButton)
							{
								FixtureShareButton2.GetComponent<Button>().onClick.AddListener(delegate {
									ShowShareFixtureModal(gm.gameData.tvFixtureData[Fixture].ParsedFixtureID);
								});
							
								FixtureShareButton2.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(FixtureShareButton.GetComponent<Animator>());

								FixtureShareButtonDisabled.gameObject.SetActive(false);
								FixtureShareButtonDisabled2.gameObject.SetActive(false);
							}
							else
							{
								FixtureShareButtonDisabled2.GetComponent<Button>().onClick.AddListener(delegate {
									disabledShareFixture();
								});

								FixtureShareButtonDisabled2.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(FixtureShareButtonDisabled.GetComponent<Animator>());

								FixtureShareButton.gameObject.SetActive(false);
								FixtureShareButton2.gameObject.SetActive(false);
							}
						} else {
							FixtureShareButton.gameObject.SetActive(false);
							FixtureShareButton2.gameObject.SetActive(false);
							FixtureShareButtonDisabled.gameObject.SetActive(false);
							FixtureShareButtonDisabled2.gameObject.SetActive(false);
						}
					} else {

                        // Old fixtures hide every button and show only the not-available text.
                        FixtureWatchButton.gameObject.SetActive(false);
						FixtureWatchButton2.gameObject.SetActive(false);
						FixtureShareButton.gameObject.SetActive(false);
						FixtureShareButton2.gameObject.SetActive(false);
						FixtureShareButtonDisabled.gameObject.SetActive(false);
						FixtureShareButtonDisabled2.gameObject.SetActive(false);

						ReplayNotAvailable.GetComponent<Text>().text = Translation.GetText("fixture-replay-not-available");
					}

					//GameDate: show time passed from game
					float SecondsRemaining = Mathf.Abs(gm.gameData.tvFixtureData[i].FixtureTime - (int)now);
					float days = Mathf.Floor(SecondsRemaining / 86400);
					SecondsRemaining -= (days * 86400);
					float hours = Mathf.Floor(SecondsRemaining / 3600) % 24;
					SecondsRemaining -= (hours * 3600);
					float minutes = Mathf.Floor(SecondsRemaining / 60) % 60;
					SecondsRemaining -= (minutes*60);
					float seconds = Mathf.Floor(SecondsRemaining % 60);
					// Only the two largest units are shown: the 93784 s case prints days and
					// hours, 184 s prints "3 Min 4 sec", and under 60 s only seconds appear.
					if (days==0) {
						gameTime = (hours) + " " + Translation.GetText("string-time-H") + " " + (minutes) + " " + Translation.GetText("string-time-Min") + "";
						if (hours == 0) {
							gameTime = (minutes) + " " + Translation.GetText("string-time-Min") + " " + (seconds) + " " + Translation.GetText("string-time-sec") + "";
							if (minutes == 0) {
								gameTime = (seconds) + " " + Translation.GetText("string-time-sec") + " ";
							}
						}
					} else {
						gameTime = (days) + " " + Translation.GetText("string-time-Days") + " " + (hours) + " " + Translation.GetText("string-time-H") + "";
					}

					Row.transform.Find("GameDate").GetComponent<Text>().text = gameTime;


					//Populate Team HOME
					string[] playerData = gm.gameData.tvFixtureData[i].HomePlayerDataIDs.Split(","[0]);
					GameObject homeTeam = Row.transform.Find("HomePlayers").gameObject;
					for (int k=0;k<5;k++) {
						GameObject playerRow = Instantiate(GetModalPrefab(this.playerRow), homeTeam.transform, false);
						playerRow.transform.Find("PlayerName").GetComponent<Text>().text = gm.getPlayerName(Convert.ToInt32(playerData[k]), String.Empty);
					}

					//Populate Team AWAY
					playerData = gm.gameData.tvFixtureData[i].AwayPlayerDataIDs.Split(","[0]);
					GameObject awayTeam = Row.transform.Find("AwayPlayers").gameObject;
					for (int k=0;k<5;k++) {
						GameObject playerRow = Instantiate(GetModalPrefab(this.playerRow), awayTeam.transform, false);
						// Away names are right-aligned to mirror the home column.
						playerRow.transform.Find("PlayerName").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
						playerRow.transform.Find("PlayerName").GetComponent<Text>().text = gm.getPlayerName(Convert.ToInt32(playerData[k]),String.Empty);
					}

					j++;
				}
			}			
		} else {
			// Without fixture data no rows are built and the loading panel stays up.
			LoadingPanel.SetActive(true);
		}


	}
	
	
	/*
	 *  CLAN LEADERBOARD
	 */
	public void ReplaceCachedClanLeaderboardData(int clanID, string jsonData) {
				
		// The cache is created lazily by whichever method touches it first.
		if (this.clanLeaderboardData == null) {
			this.clanLeaderboardData = new Dictionary<int, string>();
		}
				
		// Remove is a no-op for a missing key, and Add throws on a duplicate, so this pair
		// overwrites any cached entry.
		this.clanLeaderboardData.Remove(clanID);
		
		this.clanLeaderboardData.Add(clanID, jsonData);
	}
	
	/// <summary>
	/// Also creates the dictionary, so a caller may Add straight after a false result, as the
	/// callback does.
	/// </summary>
	private bool HasClanLeaderboardDataKey(int clanID) {
				
		if (this.clanLeaderboardData == null) {
			this.clanLeaderboardData = new Dictionary<int, string>();
		}
	
		return this.clanLeaderboardData.ContainsKey(clanID);
	}

	private void GetClanLeaderboardData(int clanID) {
				
		// Cache miss posts a request through a new AjaxRequest component added to this object;
		// cache hit opens the info tab immediately.
		if (!HasClanLeaderboardDataKey(clanID)) {
			AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("postaction", "clanleaderboarddata");
			parameters.Add("clanId", clanID.ToString());
			ajaxRequest.Post(parameters, GetClanLeaderboardDataCallback);
		} else {
			this.ShowClanLeaderboard(clanID, 0);
		}
	}
	
	private void GetClanLeaderboardDataCallback(UnityEngine.Networking.UnityWebRequest response) {
		
		Util.DebugLog("###GetClanLeaderboardDataCallback()");
		
		JSONNode jsonData = JSON.Parse (response.downloadHandler.text);
		// The clan ID is read from the response body, so the callback needs no memory of which
		// request it answers.
		int clanID = jsonData["ClanID"].AsInt;
		
		// Existing entries are kept, not refreshed; ReplaceCachedClanLeaderboardData is the way to
		// overwrite one.
		if (!this.HasClanLeaderboardDataKey(clanID)) {
			this.clanLeaderboardData.Add(clanID, response.downloadHandler.text);
		}
		
		this.ShowClanLeaderboard(clanID, 0);
	}
	
	private void HideAllModals() {
		
		// Deactivates each modal in the stack without removing it.
		foreach (GameObject Content in this.modalStack) {
			Content.SetActive(false);
		}
	}
	
	public void ShowClanLeaderboardModal(int clanID) {
		
		Util.DebugLog("###ShowClanLeaderboardModal()");
		
		GameObject go = GameObject.Find("LeaderboardClanModal");
		// Everything is built only when no modal with this name exists, so a second call while it
		// is open neither rebuilds it nor fetches another clan.
		if (go == null) {
		
			go =  this.displayModal(GetModalPrefab(this.clanModal), Translation.GetText("club"),1,true,false);
			go.name = "LeaderboardClanModal";
			
			//Transforms
			Transform TabsPanel = go.transform.Find("TabsPanel");
			Transform BottomPanel = go.transform.Find("BottomPanel");
			// Kept hidden while the loading panel is shown.
			BottomPanel.gameObject.SetActive(false);

			//0: Info tab
			Button InfoButton = TabsPanel.Find("InfoButton").GetComponent<Button>();
			InfoButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("string-info");
			// Tab index 0 is info and 1 is pack; both closures capture this call's clanID.
			InfoButton.onClick.AddListener(delegate {
				this.ShowClanLeaderboard(clanID, 0);
			});

			//1: Pack tab
			Button PackButton = TabsPanel.Find("PackButton").GetComponent<Button>();
			PackButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("string-pack");
			PackButton.onClick.AddListener(delegate {
				this.ShowClanLeaderboard(clanID, 1);
			});

			//Populate panel with loading
			GameObject LoadingPanel = go.transform.Find("LoadingPanel").gameObject;
			LoadingPanel.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("loading") + "...";
			LoadingPanel.SetActive(true);

			// Runs last so the loading panel is already visible; a cache hit shows the leaderboard
			// within this same call.
			this.GetClanLeaderboardData(clanID);
		}
	} //ShowClanLeaderboardModal


}
