/*
 * Resolves player images into textures and sprites, builds player display names, steps the coin,
 * amount and loading-bar animations, and runs the sign-in flow. Sign-in starts in
 * AuthenticateUser, goes through the Android Play Games coroutine or the iOS keychain path, and
 * reaches StartBackendSync, which posts one of three request kinds and passes the reply to
 * StartBackendSyncCallback. That callback either stores the returned customer fields and loads
 * initial data, or drops the stored session and calls RestartApp. RestartApp counts restarts in
 * PlayerPrefs and shows an error toast instead of reloading once the count passes three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System.Linq;
using System;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using BRITEVEX.Player.PlayerFunctions;
using System.Security.Cryptography;
using System.IO;
using UnityEngine.Serialization;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Looks the image up in the PlayerFunctions caches under url2, which is the URL plus "-big"
	/// when isBigImg is set, so the big and normal versions of one image are cached apart. An empty
	/// URL returns a blank 256x256 texture. A cache hit is applied to go at once. Otherwise the
	/// image is taken from a named texture or fetched by a coroutine, and in those cases the
	/// returned texture is null because nothing is loaded yet.
	/// </summary>
	public Texture2D getPlayerImageFromURL(string url, GameObject go = null, bool isActionImg = false, bool isBigImg = false, bool cache = true) {
		string fileName = string.Empty;

		string url2 = url;
		if (isBigImg) {
			url2 = url2 + "-big";
		}

		// A URL that Uri cannot parse leaves fileName empty, so both Contains checks below are
		// false and the image goes to the download coroutine; a path ending /img/12-action.png
		// gives fileName 12-action.
		try {
			Uri uri = new Uri(url);
			fileName = Path.GetFileNameWithoutExtension (uri.AbsolutePath);
		} catch {
		}

		Texture2D texture2d = null;
		Sprite sprite = null;

		// For an empty URL, go receives the action or the normal placeholder sprite, depending on
		// isActionImg, and go must have a SpriteRenderer here.
		if (url.Length == 0) {
			texture2d = new Texture2D(256, 256);
			if (go != null) {
				Sprite sprite3 = Sprite.Create(texture2d, new Rect(new Vector2(0f, 0f), new Vector2((float)texture2d.width, (float)texture2d.height)), new Vector2(0.5f,  0.5f));
				if (isActionImg) {
					go.GetComponent<SpriteRenderer>().sprite = this.spriteNoPlayerAction;
				} else {
					go.GetComponent<SpriteRenderer>().sprite = this.spriteNoPlayer;
				}
			}
		} else if (PlayerFunctions.playerTextures.ContainsKey(url2)) {
			// On a texture-cache hit, a new sprite covering the whole texture with a centred pivot
			// is built on every call and set on go's SpriteRenderer.
			texture2d = PlayerFunctions.playerTextures[url2] as Texture2D;

			if (go != null) {
				Sprite sprite2 = Sprite.Create(texture2d, new Rect(new Vector2(0f, 0f), new Vector2((float)texture2d.width, (float)texture2d.height)), new Vector2(0.5f,  0.5f));
				go.GetComponent<SpriteRenderer>().sprite = sprite2;
			}
		} else if (PlayerFunctions.playerSprites.ContainsKey(url2)) {
			// On a sprite-cache hit, the sprite's texture is returned, and the sprite goes to a UI
			// Image when go has one and to its SpriteRenderer otherwise.
			sprite = (PlayerFunctions.playerSprites[url2] as Sprite);
			texture2d = sprite.texture;

			if (go != null) {
				if (go.GetComponent<Image>() != null) {
					go.GetComponent<Image>().sprite = sprite;
				} else {
					go.GetComponent<SpriteRenderer>().sprite = sprite;
				}
			}
		} else {
			// Neither cache holds the key, so the file name decides where the image comes from.
			bool isDefaultAction = fileName.Contains("Default_Action");
			bool isClubAction = fileName.Contains("-action");

			// Big images always go to the coroutine, and they are passed cache true whatever the
			// caller asked for.
			if(isBigImg) {
				StartCoroutine(PlayerFunctions.UpdateDPImage(url, go, 0, isBigImg, true));	
			} else {
				if(isDefaultAction) {
					// A name containing Default_Action is read from the arena-legends-pack texture
					// as the file name plus .png; this branch only writes to a SpriteRenderer, and
					// with cache set the sprite is stored so the next call takes the sprite-cache
					// branch.
					Sprite defaultSprite = getSpriteFromDPTexture("arena-legends-pack", fileName + ".png");
					if(go != null)
						go.GetComponent<SpriteRenderer>().sprite = defaultSprite;
					if(cache)
						PlayerFunctions.playerSprites[url2] = defaultSprite;
				}
				else if(isClubAction) {
					Sprite clubActionSprite = getSpriteFromDPTexture("gd", fileName + ".png");
					if(go != null) {
						if (go.GetComponent<Image>() != null) {
							go.GetComponent<Image>().sprite = clubActionSprite;
						} else {
							go.GetComponent<SpriteRenderer>().sprite = clubActionSprite;
						}
					}

					if(cache)
						PlayerFunctions.playerSprites[url2] = clubActionSprite;
				}
				else {
					// Any other URL is fetched asynchronously, so go is updated after the
					// coroutine finishes, not before this method returns.
					StartCoroutine(PlayerFunctions.UpdateDPImage(url, go, 0, isBigImg, cache));	
				}
			}
		}

		return texture2d;
	}

	/// <summary>
	/// Builds a sprite over the whole texture from getPlayerImage; when that returns null, a blank
	/// 256x256 RGB texture is used instead, so the caller always gets a sprite.
	/// </summary>
	public Sprite getPlayerImageSprite(int playerID, bool isAction = false) {
		Texture2D texture = getPlayerImage(playerID, null, isAction);

		Sprite sprite = null;

		if(texture != null)
			sprite = Sprite.Create(texture, new Rect(new Vector2(0f, 0f), new Vector2((float)texture.width, (float)texture.height)), new Vector2(0.5f,  0.5f));
		else
			sprite = Sprite.Create(new Texture2D(256, 256, TextureFormat.RGB24, false), new Rect(new Vector2(0f, 0f), new Vector2(256f, 256f)), new Vector2(0.5f,  0.5f));
		
		return sprite;
	}

	/// <summary>
	/// Takes the first data-pack entry whose PlayerDataID matches and picks a name by type. When a
	/// surname is present, "f" gives the forename and any other type gives the surname. Without a
	/// surname, "f" gives an empty string and any other type gives the nickname. Example: Surname
	/// Silva and Forename Ana with type "" returns Silva; an empty Surname with Nickname Ana and
	/// type "f" returns "".
	/// </summary>
	public string getPlayerName(int playerDataID, string type = "") {
		// An empty playerData array returns an empty string before dataPackData is searched.
		if (gameData.playerData.Length == 0) {
			return string.Empty;
		}

		DataPackData playerDataPackData = null;
		for (int i = 0; i < gameData.dataPackData.Length; i++) {
			if (gameData.dataPackData[i].PlayerDataID == playerDataID) {
				playerDataPackData = gameData.dataPackData[i];
				break;
			}
		}

		string NicknameString = playerDataPackData.Nickname;
		if (playerDataPackData.Surname != string.Empty && playerDataPackData.Surname != null) {
			NicknameString = playerDataPackData.Surname;
			if (type == "f") {
				NicknameString = playerDataPackData.Forename;
			} else if(type == "s") {
				NicknameString = playerDataPackData.Surname;
			}
		} else if (type == "f") { 
			NicknameString = "";
		} else if(type == "s") { 
			NicknameString = playerDataPackData.Nickname;
		}

		return NicknameString;
	}

	// Coins //
	private void updateIntTextFieldCoins() {
		// Each call advances the coin counter by one step; when the target is missing, the flag is
		// cleared so that later calls stop instead of touching it.
		if (amountComponentCoins == null) {
			updateAmountAnimationCoins = false;
			return;
		}

		// Shows the rounded value between start and end at progress tAnimationCoins, and Lerp
		// clamps progress at 1, so the last step shows exactly the end amount; for example, start
		// 100, end 200 and t 0.25 show 125.
		amountComponentCoins.GetComponent<Text>().text = Util.NumberFormatter(Mathf.Round(Mathf.Lerp(amountStartAnimationCoins, amountEndAnimationCoins, tAnimationCoins)));

		if (tAnimationCoins < 1f) {
			// Progress grows by frame time divided by amountStartTimeCoins, so the count lasts
			// that many seconds; the flag is cleared on the first call after t reaches 1, and that
			// call is the one that draws the end value.
			tAnimationCoins += Time.deltaTime / amountStartTimeCoins;
		} else {
			updateAmountAnimationCoins = false;
		}
	}

	/// <summary>
	/// Steps the general amount counter in the same way as the coin counter, using the amount
	/// fields, tAnimation and amountStartTime.
	/// </summary>
	private void updateIntTextField() {
		if (amountComponent == null) {
			updateAmountAnimation = false;
			return;
		}

		amountComponent.GetComponent<Text>().text = Util.NumberFormatter(Mathf.Round(Mathf.Lerp(amountStartAnimation, amountEndAnimation, tAnimation)));

		if (tAnimation < 1f) {
			tAnimation += Time.deltaTime / amountStartTime;
		} else {
			updateAmountAnimation = false;
		}
	}

	/// <summary>
	/// Returns to the main view after loading. It first resets the camera height and sets goal-pack
	/// and manager-point progress. After half a second it hides the init screen, enables swiping
	/// and runs the match rewards animation. Finally it branches on the match mode and the tutorial
	/// state.
	/// </summary>
	private IEnumerator hideSplashScreen() {
		GameObject.Find("SceneManager").SetActive(true);

		// Go back to standing area.
		Vector3 cameraPos = Camera.main.transform.parent.localPosition;
		// Only the y of the camera's parent is reset to zero; x and z are kept.
		Camera.main.transform.parent.localPosition = new Vector3(cameraPos.x, 0f, cameraPos.z);

		// Setup Membership Packs
		int goalPackLevel = gameData.clubData.goalPackLevel;
		this.setGoalPackProgress(goalPackLevel);

		GameObject topBarLevelPanel = GameObject.Find("OverlayCanvas/TopBar2(Clone)/TopBarLevelPanel");

		// The top bar is optional; manager points are set only if it exists under the overlay
		// canvas.
		if(topBarLevelPanel != null)
			topBarLevelPanel.GetComponent<ManagerPointsController>().SetManagerPoints(gameData.clubData.level, gameData.clubData.managerPoints);

		yield return new WaitForSeconds(0.5f);

		GameObject.Find("InitScreen").SetActive(false);

		GameObject.Find("TouchInput").GetComponent<MobileInput>().SetSwipeState(true);

		MatchRewardsAnimation();

		// A challenge closes all modals and shows the achievement modal for the arena level
		// derived from gamePoints, while a tournament moves the scroller to screen 2.
		if (gameData.mpData.isChallenge) { 
			ModalController.Instance().closeAllModals();
			int arenaLevel = Util.GetArenaLevel(gameData.clubData.gamePoints);
			ModalController.Instance().DrawChallangeModalAchievement(true, arenaLevel);
		} else if (gameData.mpData.isTournament) {
			GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(2);
		} 

		// The tutorial state selects one branch. No wins at stage 0 prepares the first pack, and
		// no wins at a later stage starts a tutorial game directly. Otherwise, and only when
		// tournamentID is 0 or below, announcements and friendly invites are handled.
		if (gameData.clubData.tutorialWins == 0 && gameData.clubData.tutorialStage == 0) {
			// Set up a new pack for player to open when they click on the truck.
			setupInitialPack();
		} else if(gameData.clubData.tutorialWins == 0 && gameData.clubData.tutorialStage > 0) {
			PhotonMultiplayer multiPlayer = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
			multiPlayer.StartTutorialGame(0, 0);
		} else if(gameData.clubData.tournamentID <= 0 ) {
			// Because of short-circuiting, showNewPlayersModal is called only when forceTutorial
			// is not 1, and announcements are skipped when that call returns true.
			if(gameData.clubData.forceTutorial != 1 && !ModalController.Instance().showNewPlayersModal()) {
				if (gameData.infoData.Length > 0 || gameData.claimedDailyLoginToday == 0) {
					if (!matchJustFinished) {
						int latestInfoAnnouncement = PlayerPrefs.GetInt("ASDFLKJASFD2321-OasfsaINFO13sadf");

						if (gameData.infoData.Length > 0) {
							// The newest info entry counts as unseen when its InfoDate differs
							// from the stored date. Either an unseen entry or an unclaimed daily
							// login closes all modals, and the stored date is updated so the same
							// entry does not trigger this again.
							if (gameData.infoData[0].InfoDate != PlayerPrefs.GetInt("ASDFLKJASFD2321-OasfsaINFO13sadf", 0) || gameData.claimedDailyLoginToday == 0) {
								if (gameData.infoData[0].InfoDate != PlayerPrefs.GetInt("ASDFLKJASFD2321-OasfsaINFO13sadf", 0)) {
									PlayerPrefs.SetInt("ASDFLKJASFD2321-OasfsaINFO13sadf", gameData.infoData[0].InfoDate);
								}
								ModalController.Instance().closeAllModals();

								// ------------------------------------------------------------------------------------------------------------------
								// ------------------------------------------------------------------------------------------------------------------
								// Show The Intro Tutorial
								if (gameData.clubData.tutorialWins != 1 && gameData.clubData.changeNameCounter != 0) {
									ModalController.Instance().ShowIntroModal(Util.IsGameLevelOnePublished());
								}
								// ------------------------------------------------------------------------------------------------------------------
								// ------------------------------------------------------------------------------------------------------------------
							}
						}
					}
				}
			}

			// This is reached for any session outside a tournament that gets past the tutorial
			// checks, whether or not the announcement path ran, and it shows the invite only when
			// a request with a positive customerID is pending.
			if (gameData.activeDirectFriendlyRequest != null && gameData.activeDirectFriendlyRequest.customerID > 0) {
				ShowFriendlyInviteToast(gameData.activeDirectFriendlyRequest);
			}
		}
	}

	/// <summary>
	/// Sets the bar to animate from startVal to endVal over time seconds. The bar width is clamped
	/// to totalVals while the text keeps the unclamped values; for example, (90, 120, 100, 1) draws
	/// the bar from 90 to 100 but counts the text from 90% to 120%. When start and end are equal,
	/// only loadingInProgress is set and the previous animation fields stay as they were.
	/// </summary>
	public void startProgressBarTransition(int startVal, int endVal, int totalVals, float time) { 
		loadingInProgress = true;
		if (startVal != endVal) {
			animateTime = time;
			// Resetting t makes moveProgressBar start again from the new start value.
			t = 0.0f;

			barTextStart = startVal;
			barTextEnd = endVal;

			barStart = startVal > totalVals ? totalVals : startVal;
			barEnd = endVal > totalVals ? totalVals : endVal;

			barTotal = totalVals;
			barTextAppend = "%";
		}
	}

	/// <summary>
	/// Each call sets the inner width to the interpolated value times progressChunkWidth and the
	/// text to the rounded percentage; for example, barStart 10, barEnd 20, chunk width 5 and t 0.5
	/// give width 75 and text 15%.
	/// </summary>
	private void moveProgressBar() {
		barInner.sizeDelta = new Vector2(Mathf.Lerp(barStart * progressChunkWidth, barEnd * progressChunkWidth, t), barInner.sizeDelta.y);
		barText.text = Mathf.Round(Mathf.Lerp(barTextStart, barTextEnd, t)).ToString() + barTextAppend;

		if (t < 1f) {
			t += Time.deltaTime / animateTime;
		} else {
			// loadingBarFinished is set only when the text end equals the total, so a transition
			// that stops short of the total never marks loading finished.
			if (barTotal == barTextEnd) {
				loadingBarFinished = true;
			}
		}
	}

	// Login //
	public void RestartApp() {
		// The restart counter lives in PlayerPrefs, so it survives the scene reload. Calls one to
		// three reload the scene. The fourth call resets the counter to zero and shows a server
		// error toast instead, so the next failure cycle counts from zero again.
		PlayerPrefs.SetInt("ASDFLKJASFD2321-Oasfsad6000DLD1", PlayerPrefs.GetInt("ASDFLKJASFD2321-Oasfsad6000DLD1", 0) + 1);
		if(PlayerPrefs.GetInt("ASDFLKJASFD2321-Oasfsad6000DLD1", 0) <= 3) {
			Util.DebugLog("###GameManager.RestartApp()");

			matchJustFinished = false;
			authenticationAttempts = 0;

			// The GameManager object is destroyed and the active scene is reloaded by name, which
			// runs the startup flow again.
			Destroy(GameObject.Find("GameManager"));

			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
		else {
			PlayerPrefs.SetInt("ASDFLKJASFD2321-Oasfsad6000DLD1", 0);
			ShowToast(Translation.GetText("error-server"), false);
		}
	}

	/// <summary>
	/// Both outcomes end in StartBackendSync. Success stores the social id and name in PlayerPrefs
	/// and sets iosCode to a fresh GUID, so the sync sends it as icode. Failure leaves iosCode
	/// unchanged, so the sync may take the guest route. Exceptions are only logged, so a throw
	/// before the sync call means no sync starts.
	/// </summary>
	public void IosAuthenticationCallback(bool success) {
		try {
			Util.DebugLog("###iOS() Social Authenticate Success: " + success);
			if (success){
				string id = Social.localUser.id;
				string playerName = Social.localUser.userName;
				PlayerPrefs.SetString("ASDFLKJASFD2321-L03zk", id);
				PlayerPrefs.SetString("ASDFLKJASFD2321-L04zk", playerName);

				Util.DebugLog("### Logged In, user's ID is " + id);
				Util.DebugLog("### Local user's username is " + playerName);

				iosCode = System.Guid.NewGuid().ToString();
				StartBackendSync();
			} else {
				Util.DebugLog("### ios guest account StartBackendSync ###");
				StartBackendSync();
			}
		} catch(Exception e) {
			Util.DebugLog("###social error has occured for ios###");
			Util.DebugLog(e.ToString());
		}
	}

	// Authentication of the user //
	public void AuthenticateUser() {
		Util.DebugLog("AuthenticateUser " + Environment.StackTrace);
		
		// Right after a match, authentication is skipped completely. Otherwise each call counts as
		// an attempt, and the fourth call hands over to RestartApp instead of signing in.
		if (!matchJustFinished) {
			authenticationAttempts++;

			if (authenticationAttempts > 3) {
				RestartApp();
			} else {
				Util.DebugLog("###AuthenticateUser(), authenticating...");

				bool PC = true;
				// Play Games sign-in is used only when Util.IsRussiaPublished returns false and
				// the runtime is Android; PC is then set false because the coroutine starts the
				// sync itself.
				bool whichTheme = Util.IsRussiaPublished();

				if(!whichTheme) {
					if(Application.platform == RuntimePlatform.Android && !PlatformType.Android.Equals(PlatformType.Amazon)) {
						Util.DebugLog("###Startup.Start() platform is Android");
						StartCoroutine(ActivatePlayGamesPlatformForAndroid());
						PC = false;
					}
				}
				
				// On iOS, the keychain and PlayerPrefs are brought in line: a keychain id is
				// copied into PlayerPrefs, or else an id already in PlayerPrefs is copied into the
				// keychain, and either case sets iosCode to "true" so the sync sends icode.
				if(Application.platform == RuntimePlatform.IPhonePlayer) {
					Util.DebugLog("###AuthenticateUser platform is iOS");
					var keyChainPlatformID = FSG.iOSKeychain.Keychain.GetValue("ioskeychainplatformid1234");
					var keyChainPlatformName = FSG.iOSKeychain.Keychain.GetValue("ioskeychainplatformname1234");

					Util.DebugLog("###AuthenticateUser keyChainPlatformID" + keyChainPlatformID);
					Util.DebugLog("###AuthenticateUser keyChainPlatformName" + keyChainPlatformName);

					if(keyChainPlatformID.Length > 0) {
						Util.DebugLog("###AuthenticateUser found keyChainPlatformID");
						PlayerPrefs.SetString("ASDFLKJASFD2321-L03zk", keyChainPlatformID);
						PlayerPrefs.SetString("ASDFLKJASFD2321-L04zk", keyChainPlatformName);
						iosCode = "true";
						Util.DebugLog("###AuthenticateUser set PREFS_LOCAL_PLATFORM_CID");
						Util.DebugLog("###AuthenticateUser set PREFS_LOCAL_PLATFORM_USERNAME");
					}
					else if (PlayerPrefs.HasKey("ASDFLKJASFD2321-L03zk")) {
						Util.DebugLog("###AuthenticateUser NOT found keyChainPlatformID");
						Util.DebugLog("###AuthenticateUser found Constants.PREFS_LOCAL_PLATFORM_CID" + PlayerPrefs.GetString("ASDFLKJASFD2321-L03zk"));
						FSG.iOSKeychain.Keychain.SetValue("ioskeychainplatformid1234", PlayerPrefs.GetString("ASDFLKJASFD2321-L03zk"));
						FSG.iOSKeychain.Keychain.SetValue("ioskeychainplatformname1234", PlayerPrefs.GetString("ASDFLKJASFD2321-L04zk"));
						iosCode = "true";
					}
					
					// iOS syncs here whether or not an id was found; with no id and no other code
					// set, the sync may take the guest route.
					StartBackendSync();
				} else if (PC) {
					Util.DebugLog("###Startup.Start() platform is PC most likely");
					StartBackendSync();
				}
			}
		} else {
			Util.DebugLog("###AuthenticateUser(), not re-authenticating etc, as just finished match.");
		}
		
		Util.DebugLog("###AuthenticateUser() finished###");
	}
	
	// Kongregate //
	public KongregateManager GetKongregateManager() {
		// Finds the object named PlatformManager by name on every call, and it needs that object
		// to exist in the scene.
		return GameObject.Find("PlatformManager").GetComponent<KongregateManager>();
	}

	// Android //
	private IEnumerator ActivatePlayGamesPlatformForAndroid() {

		// For up to three runs, Play Games is configured with the profile scope and a server auth
		// code request, then activated. The counter is not reset here, so each later run skips
		// sign-in and syncs straight away.
		if(androidAuthRetries < 3) {
			androidAuthRetries++;
			try {
				var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
					.AddOauthScope("profile")
					.RequestServerAuthCode(false)
					.Build();

				GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
				// recommended for debugging:
				GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
				// Activate the Google Play Games platform
				GooglePlayGames.PlayGamesPlatform.Activate();

				Util.DebugLog ("****** ActivatePlayGamesPlatformForAndroid() - PlayerPrefs.HasKey(Constants.PREFS_SERVER_CID) : " + PlayerPrefs.HasKey("ASDFLKJASFD2321-S01zk"));
				Util.DebugLog ("****** ActivatePlayGamesPlatformForAndroid() - PlayGamesPlatform.Instance.localUser.authenticated : " + GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated);

			} catch (Exception e) {
				// A setup failure shows a connection error box with code 590, and execution still
				// continues to the sign-in attempt below.
				InfoBoxButton[] buttons = {
					new InfoBoxButton(Translation.GetText("error-tryagain"), 1)
				};
				InfoBox.Show(Translation.GetText("error-connection"), "Error Code: 590", buttons);
			}

			try {
				// Sign-in runs when the user is not authenticated or no server auth code is held;
				// an authenticated user who already has a code syncs at once.
				if(!((GooglePlayGames.PlayGamesPlatform)GooglePlayGames.PlayGamesPlatform.Instance).localUser.authenticated || string.IsNullOrEmpty(googleServerAuthCode)) {
					Util.DebugLog ("****** ActivatePlayGamesPlatformForAndroid() authenticated = false");

					GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => {
						if (success) {
							// Sign-in worked!
							string id = Social.localUser.id; 
							string playerName = Social.localUser.userName; 
							PlayerPrefs.SetString("ASDFLKJASFD2321-L03zk", id);
							PlayerPrefs.SetString("ASDFLKJASFD2321-L04zk", playerName);
							
							Util.DebugLog("### Logged In, user's ID is " + id);
							Util.DebugLog("### Local user's username is " + playerName);
							
							// The server auth code is read after sign-in. An empty code is
							// replaced by the value saved in PlayerPrefs or a fixed string, and a
							// non-empty code is saved there for that use.
							googleServerAuthCode = GooglePlayGames.PlayGamesPlatform.Instance.GetServerAuthCode();
							
							Util.DebugLog("### ServerAuthCode android auth code received: " + !string.IsNullOrEmpty(googleServerAuthCode));

							if(string.IsNullOrEmpty(googleServerAuthCode)) {
								if (PlayerPrefs.GetString("ASDFLKJASFD2321-Oasfsad6asdfaaaaaDLD1", null) != null) {
									googleServerAuthCode = PlayerPrefs.GetString("ASDFLKJASFD2321-Oasfsad6asdfaaaaaDLD1");
								}
								else {
									googleServerAuthCode = "alskdfaksldjlk";
								}

								StartBackendSync ();
							}
							else {
								PlayerPrefs.SetString("ASDFLKJASFD2321-Oasfsad6asdfaaaaaDLD1", googleServerAuthCode);
								StartBackendSync ();
							}

						} else {
							// Sign-in failed.
							Util.DebugLog("### Failed to login");
							// A failed sign-in still syncs, so the backend receives whatever
							// identity StartBackendSync can build.
							StartBackendSync ();
						}
					});
				} else {
					Util.DebugLog ("###ActivatePlayGamesPlatformForAndroid() authenticated = true");

					Util.DebugLog("### ServerAuthCode android auth code received: " + !string.IsNullOrEmpty(googleServerAuthCode));

					StartBackendSync ();
				}
			}catch (Exception e) {
				InfoBoxButton[] buttons = {
					new InfoBoxButton(Translation.GetText("error-tryagain"), 1)
				};
				// A throw in this block shows the connection error box with code 612, and any sync
				// call not yet reached is skipped.
				InfoBox.Show(Translation.GetText("error-connection"), "Error Code: 612", buttons);
			}
		} else {
			Util.DebugLog ("###Attempted multiple times to get the serverauthcode without success, trying now as guest.");
			StartBackendSync ();
		}

		// All the work happens in the first step of the coroutine; the two null yields only end it
		// over the next two frames.
		yield return null;
		yield return null;
	}

	/// <summary>
	/// Builds the backend post in one of three forms. When the key that SyncCallbackLinkedAccount
	/// fills from SessionID is present, it sends postaction authenticate with the stored platform
	/// id and name. Otherwise, a stored platform id and name, or any set code, send getuser with
	/// the first code present, in the order Google, iOS, Steam, Facebook, Kongregate, Amazon.
	/// Otherwise, the device's guest id is sent with getguest. Every form carries the application
	/// identifier, and the reply goes to StartBackendSyncCallback.
	/// </summary>
	public void StartBackendSync() {

		Util.DebugLog ("###StartBackendSync() user OS language: " + Application.systemLanguage);

		// A new AjaxRequest component is added to this object on every call.
		AjaxRequest ar = gameObject.AddComponent<AjaxRequest>();
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		if(PlayerPrefs.HasKey("ASDFLKJASFD2321-O1000zk")) {
			parameters.Add("platformid", PlayerPrefs.GetString("ASDFLKJASFD2321-L03zk"));
			parameters.Add("platformuser", PlayerPrefs.GetString("ASDFLKJASFD2321-L04zk"));
			parameters.Add("postaction", "authenticate");
		} else if ((PlayerPrefs.HasKey("ASDFLKJASFD2321-L03zk") && PlayerPrefs.HasKey("ASDFLKJASFD2321-L04zk")) ||
		           (googleServerAuthCode != null || iosCode != null || steamCode != null || facebookCode != null || kongregateCode != null || amazonCode != null) ) {

			Util.DebugLog("###setupBackendAccountForThisDevice() client-side authenticated user.");

			// Only one code is sent even when several are set; the Steam branch is chosen by
			// steamId and sends both steamId and steamCode.
			if(googleServerAuthCode != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() android-client-side authenticated user.");
				parameters.Add("gauthcode", googleServerAuthCode);
			} else if(iosCode != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() ios-client-side found user ID.");
				parameters.Add("icode", iosCode);
			} else if(steamId != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() steam-client-side authenticated user.");
				parameters.Add("steamId", steamId);
				parameters.Add("steamCode", steamCode);
			} else if(facebookCode != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() facebook-canvas-client-side authenticated user.");
				parameters.Add("facebookuserid", facebookId);
				parameters.Add("facebookCode", facebookCode);
			} else if(kongregateCode != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() kongregate-client-side authenticated user.");
				parameters.Add("kongregateCode", kongregateCode);
			} else if(amazonCode != null) {
				Util.DebugLog("###setupBackendAccountForThisDevice() amazon-client-side authenticated user.");
				parameters.Add("amazonCode", amazonCode);
			}

			parameters.Add("postaction", "getuser");
			// The platform id and name are read even when they are absent, in which case
			// PlayerPrefs.GetString returns an empty string.
			parameters.Add("platformid", PlayerPrefs.GetString("ASDFLKJASFD2321-L03zk"));
			parameters.Add("platformuser", PlayerPrefs.GetString("ASDFLKJASFD2321-L04zk"));
			parameters.Add("lang", Application.systemLanguage.ToString());
		} else {
			Util.DebugLog("###setupBackendAccountForThisDevice() GUEST user.");

			string guest = null;

			// The guest id is created once, as "Guest " followed by an uppercase GUID, and kept in
			// PlayerPrefs, so later guest syncs reuse it.
			if (PlayerPrefs.HasKey("ASDFLKJASFD2321-O2000zk")) {
				Util.DebugLog("###setupBackendAccountForThisDevice() Found GUEST user Key.");
				guest = PlayerPrefs.GetString("ASDFLKJASFD2321-O2000zk");
			} else {
				Util.DebugLog("###setupBackendAccountForThisDevice() NOT Found GUEST user Key.");
				guest = "Guest " + Guid.NewGuid().ToString().ToUpper();
				PlayerPrefs.SetString("ASDFLKJASFD2321-O2000zk", guest);
			}

			if(PlatformType.Android.Equals(PlatformType.Amazon)) {
				parameters.Add("amazon", "1");
			}

			Util.DebugLog("###setupBackendAccountForThisDevice() guestCode: " + guest);
			parameters.Add("postaction", "getguest");
			parameters.Add("platformid", guest);
			parameters.Add("lang", Application.systemLanguage.ToString());
		}

		parameters.Add("applicationidentifier", Application.identifier);

		ar.Post(parameters, StartBackendSyncCallback);
	}

	/// <summary>
	/// Stores the socket address and customer fields in the same way as StartBackendSyncCallback.
	/// It also saves SessionID under the key that StartBackendSync checks first, which makes later
	/// syncs use postaction authenticate. Unlike that callback, it neither loads data nor restarts.
	/// </summary>
	public void SyncCallbackLinkedAccount(UnityWebRequest response) {
		/* --------- Launch Response WWW Object Properties and methods--------- */
		Util.DebugLog("###StartBackendSyncCallback response.downloadHandler.text: " + response.downloadHandler.text);
		JSONNode userJSON = JSON.Parse(response.downloadHandler.text);

		// Set the socket address for socket connect
		string socketAddress = userJSON["SocketAddress"].Value;
		PlayerPrefs.SetString("ASDFLKJASFD2321-S06zkasf22", socketAddress);
		Util.DebugLog("###socketAddress socketAddress: " + PlayerPrefs.GetString("ASDFLKJASFD2321-S06zkasf22"));

		JSONNode customerData = userJSON["CustomerData"];
		// Customer fields are written only when CustomerData is present, and SessionID is read
		// only inside this branch.
		if (customerData != null) {
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData exists");
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.CustomerID: " + (string)customerData["CustomerID"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.PlatformUserID: " + (string)customerData["PlatformUserID"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.PlatformUserName: " + (string)customerData["PlatformUserName"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.Language: " + (string)customerData["Language"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.Registered: " + (string)customerData["Registered"]);

			PlayerPrefs.SetString("ASDFLKJASFD2321-S01zk", (string)customerData["CustomerID"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S03zk", (string)customerData["PlatformUserID"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S04zk", (string)customerData["PlatformUserName"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S05zk", (string)customerData["Language"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S06zk", (string)customerData["Registered"]);
			PlayerPrefs.GetString("234asdf2143sadfb1", (string)customerData["FacebookID"]);

			JSONNode sessionID = userJSON["SessionID"];
			if (sessionID != null) {
				Util.DebugLog("###setupBackendAccountForThisDeviceCallback SessionID received");
				PlayerPrefs.SetString("ASDFLKJASFD2321-O1000zk", (string)sessionID);
			}
		}
	}

	/// <summary>
	/// Ends the sign-in flow. A reply with CustomerData stores its fields, loads initial data
	/// through GetInitialDataNowAuthenticated, and registers the customer id with Unity Analytics
	/// and AppsFlyer. A reply without it moves the loading bar from 10 to 20 of 100 and then
	/// restarts, which RestartApp limits to three reloads in a row.
	/// </summary>
	public void StartBackendSyncCallback(UnityWebRequest response) {
		/* --------- Launch Response WWW Object Properties and methods--------- */
		Util.DebugLog("###StartBackendSyncCallback response.downloadHandler.text: " + response.downloadHandler.text);
		JSONNode userJSON = JSON.Parse(response.downloadHandler.text);

		// Set the socket address for socket connect
		string socketAddress = userJSON["SocketAddress"].Value;
		PlayerPrefs.SetString("ASDFLKJASFD2321-S06zkasf22", socketAddress);
		Util.DebugLog("###socketAddress socketAddress: " + PlayerPrefs.GetString("ASDFLKJASFD2321-S06zkasf22"));

		JSONNode customerData = userJSON["CustomerData"];
		if (customerData != null) {
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData exists");
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.CustomerID: " + (string)customerData["CustomerID"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.PlatformUserID: " + (string)customerData["PlatformUserID"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.PlatformUserName: " + (string)customerData["PlatformUserName"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.Language: " + (string)customerData["Language"]);
			Util.DebugLog("###setupBackendAccountForThisDeviceCallback customerData.Registered: " + (string)customerData["Registered"]);

			PlayerPrefs.SetString("ASDFLKJASFD2321-S01zk", (string)customerData["CustomerID"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S03zk", (string)customerData["PlatformUserID"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S04zk", (string)customerData["PlatformUserName"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S05zk", (string)customerData["Language"]);
			PlayerPrefs.SetString("ASDFLKJASFD2321-S06zk", (string)customerData["Registered"]);
			PlayerPrefs.GetString("234asdf2143sadfb1", (string)customerData["FacebookID"]);

			Util.DebugLog("###GetInitialDataNowAuthenticated :: started");
			// The customer id is passed to analytics only after GetInitialDataNowAuthenticated
			// returns.
			GetInitialDataNowAuthenticated();
			Util.DebugLog("###GetInitialDataNowAuthenticated :: ended");

			// Analytics User ID set after an account is created
			UnityEngine.Analytics.Analytics.SetUserId((string)customerData["CustomerID"]);
			AppsFlyer.setCustomerUserID((string)customerData["CustomerID"]);

			return;

		} else {
			startProgressBarTransition(10, 20, 100, 1f);
			// Clears only the stored session; the restart counter and guest id are kept, so
			// RestartApp keeps counting and the next sync reuses the same guest id.
			PlayerPrefs.DeleteKey("ASDFLKJASFD2321-O1000zk");
			RestartApp();
			return;
		}
	}

	public static GameManager Instance() {
		return instance;
	}

	// PlatformUserID //
	public string getPlatformUserID() {
		return this.platformID;
	}
	
	/// <summary>
	/// On resume, Facebook is reactivated, the socket client is looked up again and initialised
	/// with 5 when the scroller is on screen 1 and with 10 otherwise, and clan data is refreshed.
	/// On pause, leftApp is set and a disconnect is sent through the current socket field.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus == false) {
			// On un-pause
			FacebookManager.FacebookActivate();
			socket = GameObject.Find("SocketClient").GetComponent<SocketClient>();
			ScreenController sc = GameObject.Find("ScreenScroller").GetComponent<ScreenController>();

			if(sc != null && sc.currentScreen == 1) {
				socket.InitialiseSocket(this, clan, 5);
			} else {
				socket.InitialiseSocket(this, clan, 10);
			}

			clan.GetUsersClanData();
		} else {
			leftApp = true;
			socket.SendDisconnectionCommand();
		}
	}

	/// <summary>
	/// Sends the disconnect first, then saves cached images only when cacheNeedsSaving is set.
	/// </summary>
	void OnApplicationQuit() {
		socket.SendDisconnectionCommand();
		if(cacheNeedsSaving) {
			SaveCachedImages();
		}
	}

	/// <summary>
	/// Only logs the call; the response is not read.
	/// </summary>
	public void ActiveUserCallback(UnityWebRequest response) {
		Util.DebugLog("###GameManager.ActiveUserCallback()");
	}
}
