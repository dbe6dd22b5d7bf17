/*
 * Fills the activity modal for the tab chosen by panelType: 0 shows the info list, 1 the daily
 * login content and 3 the fixture results, and the tab sprites, scroll views and social links are
 * switched to match. Each list draws two objects per row. A visible row goes under the content
 * holder returned by modalContentManager, and a hit box goes under the scroll view's container;
 * the hit box's Buttons carry the click handlers and drive the visible row's Animator through
 * RemoteButtonAnimator. For tabs 0 and 3, rows are built only when that content holder has no
 * children, so a reopened tab keeps what it drew before. Game state is read from the scene's
 * GameManager, and times are epoch seconds shifted by its serverTimeDifference.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class ModalController : MonoBehaviour
{
    /// <summary>
    /// May be called again for the same or another tab: each call first resets tab sprites, panel
    /// visibility and social link listeners, then builds content for the chosen tab. A panelType
    /// other than 0, 1 or 3 leaves every tab sprite inactive, hides all three scroll areas and
    /// builds nothing.
    /// </summary>
    void ShowFixtureListPanel(int panelType)
    {
		// If a named object is missing from the scene, GameObject.Find returns null and the
		// chained GetComponent or transform call throws, so these names must match the hierarchy
		// exactly.
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

		Transform modalFrame = GameObject.Find("ActivityModal").transform;
		Transform header = modalFrame.transform.Find("TabsPanel");
		Transform body = modalFrame.transform.Find("BottomPanel");
		GameObject news = header.transform.Find("NewsButton").gameObject;
		GameObject dailyLogins = header.transform.Find("DailyLoginsButton").gameObject;
		GameObject fixtures = header.transform.Find("FixturesButton").gameObject;

		// Only the tab whose index equals panelType gets the active sprite; the fixtures tab uses
		// index 3, not 2.
		news.GetComponent<SpriteRenderer>().sprite = panelType == 0 ? gm.activeTabBox : gm.inactiveTabBox;
		dailyLogins.GetComponent<SpriteRenderer>().sprite = panelType == 1 ? gm.activeTabBox : gm.inactiveTabBox;
		fixtures.GetComponent<SpriteRenderer>().sprite = panelType == 3 ? gm.activeTabBox : gm.inactiveTabBox;

		GameObject loadingPanel = body.transform.Find("LoadingPanel").gameObject;
		GameObject fixturesScroll = body.transform.Find("FixturesScrollView").gameObject;
		GameObject infoScroll = body.transform.Find("InfoScrollView").gameObject;
		GameObject dailyLoginPanel = body.transform.Find("DailyLoginContent").gameObject;
		GameObject rewardsPanel = body.transform.Find("RewardsContent").gameObject;


		// hide / show social links
		GameObject socialContainer = body.transform.Find("SocialMediaContainer").gameObject;
		GameObject twitter = socialContainer.transform.Find("followTwitterLink").gameObject;
		GameObject youtube = socialContainer.transform.Find("followYoutubeLink").gameObject;
		GameObject facebook = socialContainer.transform.Find("followFBLink").gameObject;
		GameObject instagram = socialContainer.transform.Find("followInstagramLink").gameObject;

		Button facebookBtn = facebook.GetComponent<Button>();
		// Clearing listeners before adding one keeps repeated calls from stacking handlers, so one
		// click opens the page once.
		facebookBtn.onClick.RemoveAllListeners();
		facebookBtn.onClick.AddListener(delegate () { StartCoroutine(OpenFacebookPage()); });

		Button twitterBtn = twitter.GetComponent<Button>();
		twitterBtn.onClick.RemoveAllListeners();
		twitterBtn.onClick.AddListener(delegate () { StartCoroutine(OpenTwitterPage()); });

		Button instagramBtn = instagram.GetComponent<Button>();
		instagramBtn.onClick.RemoveAllListeners();
		instagramBtn.onClick.AddListener(delegate () { StartCoroutine(OpenInstagramPage()); });

		Button youtubeBtn = youtube.GetComponent<Button>();
		youtubeBtn.onClick.RemoveAllListeners();
		youtubeBtn.onClick.AddListener(delegate () { OpenYoutubePage(); });

		socialContainer.SetActive(panelType == 0);
		// Twitter and YouTube links need both the info tab and Util.IsSoccerManagerPublished();
		// Facebook and Instagram need only the info tab.
		twitter.SetActive(panelType == 0 && Util.IsSoccerManagerPublished());
		youtube.SetActive(panelType == 0 && Util.IsSoccerManagerPublished());
		facebook.SetActive(panelType == 0);
		instagram.SetActive(panelType == 0);

		
		// /hide show social links


		fixturesScroll.SetActive(panelType == 3);
		// Each body panel is shown only for its own tab index: fixtures 3, info 0 and daily login
		// 1.
		infoScroll.SetActive(panelType == 0);
		dailyLoginPanel.SetActive(panelType == 1);

		System.DateTime unixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		// Current time as whole seconds since epochStart plus gm.serverTimeDifference, so it can
		// be compared directly with FixtureTime; the int cast drops the fractional second.
		int timeNow = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds + gm.serverTimeDifference;
		string minutes = string.Empty;

		Clan parentClan = GameObject.Find("Clan").GetComponent<Clan>();
		// The loading panel starts hidden and is shown again below only for the fixtures tab while
		// fixtureData is null.
		loadingPanel.SetActive(false);

		// Fixture rows need fixtureData set; while it is null, the fixtures tab gets the loading
		// panel from the else-if branch instead.
		if (fixtureData != null && panelType == 3)
		{
			GameObject movingContent;
			Transform fixturesContainer;

			Util.DebugLog("###ShowFixtureListPanel() panelType " + panelType);

			// Half the scroll view's height is passed to GetModalContents together with content id
			// 7.
			float height = fixturesScroll.GetComponent<RectTransform>().sizeDelta.y / 2f;
			movingContent = modalContentManager.GetModalContents(7, height); // 7 = fixtures
			StartCoroutine(SetupModalScrollArea(movingContent, fixturesScroll, 7)); // 7 = fixtures
			fixturesContainer = fixturesScroll.transform.Find("FixturesPanel");

			// Rows and their hit boxes are built only when the reused content holder is empty, so
			// reopening the tab keeps the existing ones instead of duplicating them.
			if (movingContent.transform.childCount == 0)
			{
				// Hit boxes live under fixturesContainer, apart from the visible rows, so the old
				// ones are removed here before a new set is added in step with the new rows.
				DestroyOldModalHitBoxes(fixturesContainer); // destroy old hit boxes

				// With no fixtures the loop below draws nothing, and only the translated
				// no-fixtures text shows.
				if (gm.gameData.fixtureData.Length == 0)
				{
					fixturesScroll.transform.Find("NoFixturesText").gameObject.SetActive(true);
					fixturesScroll.transform.Find("NoFixturesText").gameObject.GetComponent<Text>().text = Translation.GetText("no-fixtures");
				}
				else
				{
					fixturesScroll.transform.Find("NoFixturesText").gameObject.SetActive(false);
				}

				for (int i = 0; i < gm.gameData.fixtureData.Length; i++)
				{
					// Each fixture gets a visible row under movingContent and a matching hit box
					// under fixturesContainer; the hit box's buttons take the clicks while the row
					// shows the data.
					GameObject fixturePanel = (GameObject)Instantiate(GetModalPrefab(fixtureRow), movingContent.transform, false);
					GameObject fixture_hitbox = (GameObject)Instantiate(GetModalPrefab(fixtureRowHitbox), fixturesContainer.transform, false);
					string title;

					// The result is worded from the player's club's side. If it is the home club,
					// home 2 and away 1 is a win; if not, the same score is a loss. Equal scores
					// are a draw either way.
					if (gm.gameData.fixtureData[i].HomeClubID == gm.gameData.clubData.clubID)
					{
						if (gm.gameData.fixtureData[i].HomeScore > gm.gameData.fixtureData[i].AwayScore)
						{
							title = Translation.GetText("fixture-win");
						}
						else if (gm.gameData.fixtureData[i].HomeScore == gm.gameData.fixtureData[i].AwayScore)
						{
							title = Translation.GetText("fixture-draw");
						}
						else
						{
							title = Translation.GetText("fixture-loss");
						}
					}
					else
					{
						if (gm.gameData.fixtureData[i].HomeScore > gm.gameData.fixtureData[i].AwayScore)
						{
							title = Translation.GetText("fixture-loss");
						}
						else if (gm.gameData.fixtureData[i].HomeScore == gm.gameData.fixtureData[i].AwayScore)
						{
							title = Translation.GetText("fixture-draw");
						}
						else
						{
							title = Translation.GetText("fixture-win");
						}
					}


					Text headline = fixturePanel.transform.Find("TitleText").GetComponent<Text>();
					headline.text = title;

					// Example: HomeScore 3 and AwayScore 0 give "3 - 0".
					fixturePanel.transform.Find("ScoreText").GetComponent<Text>().text = gm.gameData.fixtureData[i].HomeScore.ToString() + " - " + gm.gameData.fixtureData[i].AwayScore.ToString();


					fixturePanel.transform.Find("HomeManagerPanel").Find("HomeManagerName").GetComponent<Text>().text = gm.gameData.fixtureData[i].HomeManagerName;
					fixturePanel.transform.Find("HomeManagerPanel").Find("HomeClanName").GetComponent<Text>().text = gm.gameData.fixtureData[i].HomeClanName;
					fixturePanel.transform.Find("HomeManagerPanel").Find("HomeManagerPoints").GetComponent<Text>().text = Util.NumberFormatter(gm.gameData.fixtureData[i].HomeGamePoints);
					fixturePanel.transform.Find("HomeFormation").GetComponent<Text>().text = Util.getFormationName(gm.gameData.fixtureData[i].HomeFormationID);

					LoadClanBadge(gm.gameData.fixtureData[i].HomeBadgeID, fixturePanel.transform.Find("HomeManagerPanel").Find("HomeManagerBadge"));


					fixturePanel.transform.Find("AwayManagerPanel").Find("AwayManagerName").GetComponent<Text>().text = gm.gameData.fixtureData[i].AwayManagerName;
					fixturePanel.transform.Find("AwayManagerPanel").Find("AwayClanName").GetComponent<Text>().text = gm.gameData.fixtureData[i].AwayClanName;
					fixturePanel.transform.Find("AwayManagerPanel").Find("AwayManagerPoints").GetComponent<Text>().text = Util.NumberFormatter(gm.gameData.fixtureData[i].AwayGamePoints);
					fixturePanel.transform.Find("AwayFormation").GetComponent<Text>().text = Util.getFormationName(gm.gameData.fixtureData[i].AwayFormationID);

					LoadClanBadge(gm.gameData.fixtureData[i].AwayBadgeID, fixturePanel.transform.Find("AwayManagerPanel").Find("AwayManagerBadge"));



					string RoomID = gm.gameData.fixtureData[i].RoomID;
					long fixtureID = gm.gameData.fixtureData[i].ParsedFixtureID;
					//calculate date diff

					int dateDiff = timeNow - gm.gameData.fixtureData[i].FixtureTime;
					// dateDiff is the seconds elapsed since FixtureTime, and the replay window
					// below is 3 * 86400 = 259200 seconds. A fixture 200000 seconds old is inside
					// it and one 300000 seconds old is not. A future fixture gives a negative
					// dateDiff, so it also counts as inside.
					Transform fixtureWatchButton = fixturePanel.transform.Find("FixtureWatchButton");
					Transform fixtureShareButton = fixturePanel.transform.Find("FixtureShareButton");
					Transform fixtureReplayNotAvailable = fixturePanel.transform.Find("ReplayNotAvailable");
					Transform fixtureShareButtonDisabled = fixturePanel.transform.Find("FixtureShareButtonDisabled");

					Transform fixtureWatchButtonHitBox = fixture_hitbox.transform.Find("FixtureWatchButton");
					Transform fixtureShareButtonHitBox = fixture_hitbox.transform.Find("FixtureShareButton");
					Transform fixtureShareButtonDisabledHitBox = fixture_hitbox.transform.Find("FixtureShareButtonDisabled");

					KitData homeKitData = gm.GetKitData(gm.gameData.fixtureData[i].HomeKitID);
					KitData awayKitData = gm.GetKitData(gm.gameData.fixtureData[i].AwayKitID);

					// GetKitData may return null; the matching background then keeps its prefab
					// colour.
					if (homeKitData != null)
					{
						Color homeKitTextColour = Util.HexToColour(homeKitData.TextColour);
						fixturePanel.transform.Find("HomeManagerPanel/HomeManagerBackground").GetComponent<SpriteRenderer>().color = homeKitTextColour;
					}

					if (awayKitData != null)
					{
						Color awayKitTextColour = Util.HexToColour(awayKitData.TextColour);
						fixturePanel.transform.Find("AwayManagerPanel/AwayManagerBackground").GetComponent<SpriteRenderer>().color = awayKitTextColour;
					}

					//3 days to be able to watch replay
					if (dateDiff < (3 * 86400))
					{
						fixtureReplayNotAvailable.gameObject.SetActive(false);
						PhotonMultiplayer mp = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
						// The watch click starts the replay through PhotonMultiplayer with this
						// fixture's ID and room, then closes every modal. fixtureID and RoomID are
						// declared inside the loop, so each lambda keeps its own fixture's values.
						fixtureWatchButtonHitBox.GetComponent<Button>().onClick.AddListener(() => { mp.PlayReplay(fixtureID, RoomID); closeAllModals(); });
						// Clicks land on the hit box, so it is linked to the visible watch
						// button's Animator to play that button's animation.
						fixtureWatchButtonHitBox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(fixtureWatchButton.GetComponent<Animator>());

						fixtureWatchButton.transform.Find("FixtureWatchText").GetComponent<Text>().text = Translation.GetText("fixture-watch");

						// Both share labels are set here, although at most one of the two buttons
						// stays visible.
						fixturePanel.transform.Find("FixtureShareButton").Find("FixtureShareText").GetComponent<Text>().text = Translation.GetText("fixture-share");
						fixturePanel.transform.Find("FixtureShareButtonDisabled").Find("FixtureShareText").GetComponent<Text>().text = Translation.GetText("fixture-share");


						// Sharing is offered only when the club is in a clan (clanID above 0).
						// showFixtureShareButton then picks either the working share button or the
						// disabled one, and the other button and its hit box are hidden.
						if (gm.gameData.clanData.clanID > 0)
						{
							// Per-iteration copy of i for the lambda below. A C# for loop shares
							// one variable across iterations, so capturing i directly would make
							// every share button use the loop's final value.
							int Fixture = i;
							//show our sharing
							if (showFixtureShareButton)
							{
								// The share click looks the fixture up again by the copied index
								// when clicked, so it reads whatever gm.gameData.fixtureData holds
								// at that moment.
								fixtureShareButtonHitBox.GetComponent<Button>().onClick.AddListener(() => { ShowShareFixtureModal(gm.gameData.fixtureData[Fixture].ParsedFixtureID); });
								fixtureShareButtonHitBox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(fixtureShareButton.GetComponent<Animator>());
								//hide the disabled btn
								fixtureShareButtonDisabled.gameObject.SetActive(false);
								fixtureShareButtonDisabledHitBox.gameObject.SetActive(false);
							}
							else
							{
								fixtureShareButtonDisabledHitBox.GetComponent<Button>().onClick.AddListener(() => { disabledShareFixture(); });
								fixtureShareButtonDisabledHitBox.GetComponent<RemoteButtonAnimator>().SetupRemoteAnimator(fixtureShareButtonDisabled.GetComponent<Animator>());
								//programmically do not enable sharing , hide the actual button
								fixtureShareButton.gameObject.SetActive(false);
								fixtureShareButtonHitBox.gameObject.SetActive(false);
							}

						}
						else
						{
							//hide both buttons
							fixtureShareButton.gameObject.SetActive(false);
							fixtureShareButtonHitBox.gameObject.SetActive(false);
							fixtureShareButtonDisabled.gameObject.SetActive(false);
							fixtureShareButtonDisabledHitBox.gameObject.SetActive(false);
						}
					}
					else
					{
						// Outside the replay window every button and hit box is hidden, and only
						// the not-available message remains.
						fixtureWatchButton.gameObject.SetActive(false);
						fixtureWatchButtonHitBox.gameObject.SetActive(false);
						fixtureShareButton.gameObject.SetActive(false);
						fixtureShareButtonHitBox.gameObject.SetActive(false);
						fixtureShareButtonDisabled.gameObject.SetActive(false);
						fixtureShareButtonDisabledHitBox.gameObject.SetActive(false);
						fixtureReplayNotAvailable.GetComponent<Text>().text = Translation.GetText("fixture-replay-not-available");
					}


					// The absolute gap gives past and future fixtures a positive duration, which
					// is split into days, hours, minutes and seconds by repeated floor and
					// subtraction. Example: 90061 seconds gives 1 day and leaves 3661, then 1 hour
					// and leaves 61, then 1 minute and 1 second.
					float remainingSeconds = Mathf.Abs(gm.gameData.fixtureData[i].FixtureTime - timeNow);

					float days = Mathf.Floor(remainingSeconds / 86400);
					remainingSeconds -= days * 86400;

					float hours = Mathf.Floor(remainingSeconds / 3600) % 24;
					remainingSeconds -= hours * 3600;

					float minutesRemaining = Mathf.Floor(remainingSeconds / 60) % 60;
					remainingSeconds -= minutesRemaining * 60;

					float seconds = Mathf.Floor(remainingSeconds % 60);

					// The text starts at the largest non-zero unit and shows it with the next
					// smaller one; seconds appear alone when days, hours and minutes are all zero.
					// For 90061 seconds it shows 1 day and 1 hour with their translated unit
					// words.
					if (days == 0)
					{
						minutes = hours + " " + Translation.GetText("string-time-H") + " " + minutesRemaining + " " + Translation.GetText("string-time-Min");
						if (hours == 0)
						{
							minutes = minutesRemaining + " " + Translation.GetText("string-time-Min") + " " + seconds + " " + Translation.GetText("string-time-sec");
							if (minutesRemaining == 0)
							{
								minutes = seconds + " " + Translation.GetText("string-time-sec") + " ";
							}
						}
					}
					else
					{
						minutes = days + " " + Translation.GetText("string-time-Days") + " " + hours + " " + Translation.GetText("string-time-H");
					}

					fixturePanel.transform.Find("GameDate").GetComponent<Text>().text = minutes;

					//decode player ids
					string[] homePlayerIDs = gm.gameData.fixtureData[i].HomePlayerDataIDs.Split(',');

					GameObject homePlayerPanel = fixturePanel.transform.Find("HomePlayers").gameObject;

					// Five player rows are drawn per side from the first five comma-separated IDs.
					// Fewer than five entries throws IndexOutOfRangeException, and a non-numeric
					// entry makes Convert.ToInt32 throw FormatException.
					for (int i2 = 0; i2 < 5; i2++)
					{
						GameObject playerRowPanel = (GameObject)Instantiate(GetModalPrefab(playerRow), homePlayerPanel.transform, false);

						playerRowPanel.transform.Find("PlayerName").GetComponent<Text>().text = gm.getPlayerName(Convert.ToInt32(homePlayerIDs[i2]), string.Empty);
					}

					string[] awayPlayerIDs = gm.gameData.fixtureData[i].AwayPlayerDataIDs.Split(',');

					GameObject awayPlayerPanel = fixturePanel.transform.Find("AwayPlayers").gameObject;

					for (int i2 = 0; i2 < 5; i2++)
					{
						GameObject playerRowPanel = (GameObject)Instantiate(GetModalPrefab(playerRow), awayPlayerPanel.transform, false);

						// Away names are right-aligned; home names keep the prefab's alignment.
						playerRowPanel.transform.Find("PlayerName").GetComponent<Text>().alignment = TextAnchor.MiddleRight;
						playerRowPanel.transform.Find("PlayerName").GetComponent<Text>().text = gm.getPlayerName(Convert.ToInt32(awayPlayerIDs[i2]), string.Empty);
					}

				}
			}
		}
		else if (panelType == 3)
		{
			// Reached only for the fixtures tab while fixtureData is null. No rows are built here;
			// they are drawn by a call made after fixtureData is set.
			loadingPanel.SetActive(true);
            loadingPanel.GetComponentInChildren<Text>().text = Util.GetLoadingText();
		}
		else if (panelType == 0)
		{


			Util.DebugLog("###ShowFixtureListPanel() panelType " + panelType);
			// Same layout step as for fixtures, with content id 9 for the info list.
			float height = infoScroll.GetComponent<RectTransform>().sizeDelta.y / 2f;
			GameObject movingContent = modalContentManager.GetModalContents(9, height); // info content.
			StartCoroutine(SetupModalScrollArea(movingContent, infoScroll, 9));
			Transform infoContainer = infoScroll.transform.Find("InfoPanel");

			// As with fixtures, info rows and hit boxes are built only when the reused holder is empty.
			if (movingContent.transform.childCount == 0)
			{
				DestroyOldModalHitBoxes(infoContainer); // destroy old hit boxes

			

				// Opening the info list with pending notifications stamps infoViewedDate with the
				// server-adjusted current time, then calls SetInfoDate and gm.UpdateInfoBlob in
				// that order.
				if (gm.infoNotificationCount > 0) {
										gm.gameData.clubData.infoViewedDate = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds + gm.serverTimeDifference;
										SetInfoDate();
										gm.UpdateInfoBlob ();
				}



				// Draw clan invites first
				for (int i = 0; i < gm.gameData.clanInviteData.Length; i++)
				{
					// The order of the three loops sets the on-screen order, because each one
					// appends rows to the same holder and hit boxes to the same container.
					GameObject rowPanel = (GameObject)Instantiate(GetModalPrefab(clanInviteRow), movingContent.transform, false);
					GameObject rowPanelHitbox = (GameObject)Instantiate(GetModalPrefab(clanInviteRowHitbox), infoContainer.transform, false);

					rowPanel.transform.Find("Heading/TitleText").GetComponent<Text>().text = Translation.GetText("invite");
					string bodyText = Translation.GetText("clan-invite-message");
					// Two placeholders in the translated message are replaced: {Friend Name} with
					// the sender's club name and {SoccerManager} with the clan name. If a
					// placeholder is absent, Replace leaves the text unchanged.
					bodyText = bodyText.Replace("{Friend Name}", gm.gameData.clanInviteData[i].SenderClubName);
					bodyText = bodyText.Replace("{SoccerManager}", gm.gameData.clanInviteData[i].ClanName);

					int clanID = gm.gameData.clanInviteData[i].ClanID;

					rowPanel.transform.Find("Heading/AcceptButton/Text").GetComponent<Text>().text = Translation.GetText("dp-conf");
					rowPanel.transform.Find("Heading/RejectButton/Text").GetComponent<Text>().text = Translation.GetText("dp-canc");

					// Accept and reject receive the visible row, its hit box and the clan ID, all
					// captured per iteration, so each handler gets its own row pair.
					rowPanelHitbox.transform.Find("Heading/AcceptButton").GetComponent<Button>().onClick.AddListener(() => { AcceptClanInvite(rowPanel, rowPanelHitbox, clanID); });
					rowPanelHitbox.transform.Find("Heading/RejectButton").GetComponent<Button>().onClick.AddListener(() => { RejectClanInvite(rowPanel, rowPanelHitbox, clanID); });

					RectTransform messageHolder = rowPanel.transform.Find("BodyTextContainer/BodyText").GetComponent<RectTransform>();
					RectTransform messageholderShadow = rowPanelHitbox.transform.Find("BodyTextContainer/BodyText").GetComponent<RectTransform>();
					rowPanel.transform.Find("BodyTextContainer/BodyText").GetComponent<Text>().text = bodyText;
					// One coroutine sizes the row from its message, and SetTextHeight then sizes
					// the hit box text to match the visible text, so the row and its hit box keep
					// the same height.
					StartCoroutine(SetMessageHeight(rowPanel.GetComponent<SpriteRenderer>(), rowPanel.GetComponent<RectTransform>()));
					// set shadow height after delay
					StartCoroutine(SetTextHeight(messageholderShadow, messageHolder));
				}

				// draw new friends invites second
				for (int i = 0; i < gm.gameData.friendInviteData.Length; i++)
				{
					GameObject rowPanel = (GameObject)Instantiate(GetModalPrefab(friendRequestRow), movingContent.transform, false);
					GameObject rowPanelHiBox = (GameObject)Instantiate(GetModalPrefab(friendRequestRowHitBox), infoContainer.transform, false);

					rowPanel.transform.Find("Heading/TitleText").GetComponent<Text>().text = Translation.GetText("friend-request-title");
					string bodyText = Translation.GetText("friend-request");
					bodyText = bodyText.Replace("{Person From Name}", gm.gameData.friendInviteData[i].SenderClubName);

					int senderCustomerID = gm.gameData.friendInviteData[i].SenderCustomerID;

					rowPanel.transform.Find("Heading/AcceptButton/Text").GetComponent<Text>().text = Translation.GetText("accept");
					rowPanel.transform.Find("Heading/RejectButton/Text").GetComponent<Text>().text = Translation.GetText("reject");
					rowPanel.transform.Find("Heading/ViewProfileButton/Text").GetComponent<Text>().text = Translation.GetText("player-profile");

					rowPanelHiBox.transform.Find("Heading/AcceptButton").GetComponent<Button>().onClick.AddListener(() => { AcceptFriendRequestInvite(rowPanel, rowPanelHiBox, senderCustomerID); });
					rowPanelHiBox.transform.Find("Heading/RejectButton").GetComponent<Button>().onClick.AddListener(() => { RejectFriendRequestInvite(rowPanel, rowPanelHiBox, senderCustomerID); });
					// This hit box is found as ViewProfileButtonHitBox, while the accept and
					// reject hit boxes use the same names as the visible buttons.
					rowPanelHiBox.transform.Find("Heading/ViewProfileButtonHitBox").GetComponent<Button>().onClick.AddListener(() => { ViewFriendRequestProfile(senderCustomerID); });

					RectTransform messageHolder = rowPanel.transform.Find("BodyTextContainer/BodyText").GetComponent<RectTransform>();
					RectTransform messageholderShadow = rowPanelHiBox.transform.Find("BodyTextContainer/BodyText").GetComponent<RectTransform>();
					rowPanel.transform.Find("BodyTextContainer/BodyText").GetComponent<Text>().text = bodyText;
					StartCoroutine(SetMessageHeight(rowPanel.GetComponent<SpriteRenderer>(), rowPanel.GetComponent<RectTransform>()));

					StartCoroutine(SetTextHeight(messageholderShadow, messageHolder));
				}

				// Draw info data last
				currentMaxInfoPanels = gm.gameData.infoData.Length > 3 ? 3 : gm.gameData.infoData.Length;
				// At most three info panels are drawn at first, since currentMaxInfoPanels is the
				// smaller of 3 and the info count. Drawing starts from article 0, and
				// reGenerateNewsArticles places them after the invites in the same holder and
				// container.
				currentNewsArticle = 0;
				reGenerateNewsArticles(unixEpoch, movingContent, infoContainer);
			}
		}
		else if (panelType == 1)
		{
			// The daily login tab is drawn through DailyLogin on every call, without the
			// childCount reuse check that the other two tabs use.
			DailyLogin login = new DailyLogin(modalFrame.gameObject);
			login.DrawDailyLoginContent();
		}
	}
}
