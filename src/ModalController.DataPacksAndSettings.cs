using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MiniJSON;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Core;
using Photon;
#if ADMOB
using GoogleMobileAds.Api;
#endif

public partial class ModalController : MonoBehaviour
{
	public void ShowDataPackNoDataPackModal() {
		GameObject modal = displayModal(GetModalPrefab(dataPackNoDataPackModal), "Data Packs No Pack", 1, false,false);
		modal.transform.localPosition = new Vector3(0,((RectTransform)GetModalPrefab(settingsModal).GetComponent<RectTransform>()).rect.height /4,0);

		GameObject text = GameObject.Find("DatapackChangeModal");

		GameObject btnLPack = GameObject.Find("LPackButton");
		Button bLPack = btnLPack.GetComponent<Button>();
		bLPack.onClick.AddListener(() => {
			showDataPackList();
		});
		bLPack.transform.Find("Text").gameObject.GetComponent<Text>().text = Translation.GetText("n-dp10");
		
		GameObject btnLPackCont =  GameObject.Find("LPackContinueButton");
		btnLPackCont.SetActive(false);
		
		GameObject desc = GameObject.Find("DPDesc");
		Text descTxt = desc.GetComponent<Text>();
		descTxt.text = Translation.GetText("j-dpno1") + "\n\n" + Translation.GetText("j-dpno");
	}

	public void showDataPackList()
	{
		displayModal(GetModalPrefab(dataPackList), string.Empty, 1, true, false);
	}

	public void showDataPackEdit()
	{
		closeAllModals();
		displayModal(GetModalPrefab(dataPackEditor), string.Empty, 1, false, false);

		activeModalPanel.GetComponent<Button>().interactable = false;
	}

	public void destroyDataPackList() {

		Destroy(dpList);
	}

	public void ShowSettingsModal() {
		GameManager gameData = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		GameObject modal = displayModal(GetModalPrefab(settingsModal), Translation.GetText("string-settings"), 1, false, false);
		
		Transform fields = modal.transform.Find("BottomPanel").transform.Find("ScrollView").transform.Find("SettingsPanel");
		Button language      = fields.Find("LanguageButton").GetComponent<Button>();
		Button musicBtn	     = fields.Find("MusicButton").GetComponent<Button>();
		Button linkDevice    = fields.Find("LinkDeviceButton").GetComponent<Button>();
		Button changeName    = fields.Find("ChangeNameButton").GetComponent<Button>();
		GameObject	playServicesConnectButton = fields.Find("PlayServicesConnectButton").gameObject;
		Button playServicesBtn = playServicesConnectButton.GetComponent<Button>();
	

		Button facebookBtn   = fields.Find("FacebookConnectButton").GetComponent<Button>();

		Button datapackBtn  = fields.Find("DataPackButton").GetComponent<Button>();
		Button helpBtn      = fields.Find("HelpButton").GetComponent<Button>();
		Button sfxBtn		= fields.Find("SfxButton").GetComponent<Button>();
		Button redoTutorialBtn = fields.Find("RedoTutorialButton").GetComponent<Button>();
		Button fbLinkBtn	= fields.Find("followFBLink").GetComponent<Button>();
		Button twitterBtn	= fields.Find("followTwiiterLink").GetComponent<Button>();
		Button instagramBtn = fields.Find("followInstagramLink").GetComponent<Button>();

		GameObject reporterButton = fields.Find("ReporterButton").gameObject;

		if (gameData.gameData.isTestAccount == 1){
			reporterButton.SetActive(true);
			reporterButton.GetComponent<Button>().onClick.AddListener(() => {
				ToggleReporter(reporterButton);
			});
		}
		
		fbLinkBtn.onClick.AddListener (() => {
			StartCoroutine(OpenFacebookPage ());
		});
		fbLinkBtn.transform.Find ("FBText").GetComponent<Text> ().text = Translation.GetText("like-us");

		twitterBtn.onClick.AddListener (() => {
			StartCoroutine(OpenTwitterPage ());
		});
		twitterBtn.transform.Find ("TwitterText").GetComponent<Text> ().text = Translation.GetText("follow-us");
		twitterBtn.gameObject.SetActive(Util.IsSoccerManagerPublished());
		instagramBtn.onClick.AddListener (() => {
			StartCoroutine (OpenInstagramPage ());
		});
		instagramBtn.transform.Find ("Text").GetComponent<Text> ().text = Translation.GetText("follow-us");
		instagramBtn.gameObject.SetActive(Util.IsGameLevelOnePublished());

		// Setup CDKEY button
		var cdButtonObj = fields.Find("CdkeyButton").gameObject;

		Button cdKeyButton = cdButtonObj.GetComponent<Button>();
		Text cdKeyButtonText = cdButtonObj.transform.Find("CDKeyText").GetComponent<Text>();
		cdKeyButtonText.text = Translation.GetText("CodeKey-Modal-Title");
		cdButtonObj.GetComponent<Button>().onClick.AddListener(()=> {
			showCDKeyModal(modal);
		});

		var supportButtonObj = fields.Find("CreditsBtn").gameObject;

		Button supportBtn = supportButtonObj.GetComponent<Button>();
		Text supportText = supportButtonObj.transform.Find("CreditsText").GetComponent<Text>();
		supportText.text = Translation.GetText("shopScreen-credits");
		supportBtn.onClick.AddListener(()=> {
			settings.ShowCredits();
		});
		supportButtonObj.SetActive(!Util.IsGameLevelOnePublished());

		GameManager.Instance().UpdateSupportNotificationImage(fields);

		var greenish = new Color(0f, 1f, 0f);
		var reddish = new Color(1f, 0f, 0f);

		language.transform.Find("LanguageText").GetComponent<Text>().text = Translation.GetText("settings-language");
		language.transform.Find("LanguageSetText").GetComponent<Text>().text = PlayerPrefs.GetString("ASDFLKJASFD2321-O3000zk");
		language.onClick.AddListener(() => {
			showLanguagesModal();
		});

		string musicEnabledText = PlayerPrefs.GetInt("Music") == 0 ? Translation.GetText("settings-off") : Translation.GetText("settings-on");
		musicBtn.transform.Find("MusicText").GetComponentInChildren<Text>().text = Translation.GetText("settings-music");
		musicBtn.transform.Find("MusicEnabledText").GetComponentInChildren<Text>().text = musicEnabledText;
		musicBtn.onClick.AddListener(() => {
			settings.MusicEnabled(musicBtn);
		});
		musicBtn.gameObject.GetComponent<SpriteRenderer>().color = PlayerPrefs.GetInt("Music") == 0 ? reddish : greenish;

		sfxBtn.transform.Find("SfxText").GetComponentInChildren<Text>().text = "SFX";
		sfxBtn.transform.Find("SfxEnabledText").GetComponentInChildren<Text>().text = PlayerPrefs.GetInt("Sfx") == 0 ? Translation.GetText("settings-off") : Translation.GetText("settings-on");
		sfxBtn.onClick.AddListener(() => {
			settings.SfxEnabled(sfxBtn);
		});
		sfxBtn.gameObject.GetComponent<SpriteRenderer>().color = PlayerPrefs.GetInt("Sfx") == 0 ? reddish : greenish;

		linkDevice.transform.Find("LinkDeviceText").GetComponent<Text>().text = Translation.GetText("settings-link-device");
		linkDevice.onClick.AddListener(() => {
			ShowOldNewDeviceModal();
		});

		changeName.GetComponentInChildren<Text>().text = Translation.GetText("settings-change-name");
		changeName.onClick.AddListener(() => {
			ShowChangeNameModal(modal);
		});

		datapackBtn.onClick.AddListener(() => {
			showDataPackList();
		});
		datapackBtn.GetComponentInChildren<Text>().text = Translation.GetText("n-dp7");

		helpBtn.onClick.AddListener(() => {
			HelpController.Instance().LoadFAQ();
		});
		helpBtn.GetComponentInChildren<Text>().text = Translation.GetText("settings-help-support") + "/" + Translation.GetText("faq");

		if (gameData.PlatformHasFriendsFunctionality) {
			string isConnected;
			if (PlayerPrefs.HasKey("234asdf2143sadfb1") && long.Parse(PlayerPrefs.GetString("234asdf2143sadfb1")) != 0) {
				isConnected = Translation.GetText("settings-connected");
				facebookBtn.gameObject.GetComponent<SpriteRenderer>().color = greenish;
			} else {
				isConnected = Translation.GetText("settings-disconnected");
				facebookBtn.gameObject.GetComponent<SpriteRenderer>().color = reddish;
			}

			facebookBtn.transform.Find("FacebookText").GetComponent<Text>().text = "Facebook";
			facebookBtn.transform.Find("FacebookConnectedText").GetComponent<Text>().text = isConnected;
			facebookBtn.onClick.AddListener(() => {
				settings.FacebookConnectToggle(facebookBtn);
			});
		} else {
			facebookBtn.gameObject.SetActive(false);
		}

		// Tutorial redo
		redoTutorialBtn.transform.Find("RedoTutorialText").GetComponent<Text>().text = Translation.GetText("tutorial");
		if (gameData.gameData.clubData.tutorialComplete == 1) {
			redoTutorialBtn.onClick.AddListener(() => {
				GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().StartTutorialGame(0, 0);
			});
		} else 
			redoTutorialBtn.gameObject.SetActive(false);

		string isSocialConnected = Social.localUser.authenticated ? Translation.GetText("settings-connected") : Translation.GetText("settings-disconnected");
		playServicesBtn.transform.Find("PlayServicesText").GetComponent<Text>().text = "Google Play";
		playServicesBtn.transform.Find("PlayServicesConnectedText").GetComponent<Text>().text = isSocialConnected;
		playServicesBtn.onClick.AddListener(() => {
			settings.SocialUserConnectToggle(playServicesBtn);
		});
		playServicesBtn.gameObject.GetComponent<SpriteRenderer>().color = Social.localUser.authenticated ? greenish : reddish;
	}

	private void ToggleReporter(GameObject reporterButton) {
		UnityEngine.Object[] objs = Resources.FindObjectsOfTypeAll(typeof(GameObject));
		foreach (UnityEngine.Object o in objs) {
			if (o.name != "Reporter")
				continue;
			
			GameObject go = (GameObject)o;
			bool enable = !go.activeInHierarchy;
			reporterButton.GetComponentInChildren<Text>().text = "Reporter is " + (enable ? "ON" : "OFF");
			go.SetActive(enable);
			break;
		}	
	}
	
	public void ShowPlayerProfileModal(bool opponentViewed) {
		gm = GameObject.Find("GameManager").GetComponent<GameManager> ();
		GameObject modal;
		ClubData clubData =  opponentViewed ? gm.gameData.viewedProfileClubData : gm.gameData.clubData;
		PlayerData[] playerData = opponentViewed ? gm.gameData.viewedProfileplayerData : gm.gameData.playerData;
		TacticsData tacticsData = opponentViewed ? gm.gameData.viewedProfileTacticsData : gm.gameData.tacticsData;
		FriendData[] friendsList = gm.gameData.friendsList;
		int[] levelUnlocks = opponentViewed ? gm.gameData.viewedManagerLevelUnlocksData : gm.gameData.managerLevelUnlocksData;
		int clubType = opponentViewed ? 2 : 1;

		if (GameObject.Find ("PlayerProfileModal") == null)
			modal = displayModal (GetModalPrefab (playerProfileModal), Translation.GetText("club-profile"), clubType, true,false);
		else
			modal = GameObject.Find ("PlayerProfileModal");

		// Player Profile Panel requires Scroll View, and positionatble text.
		GameObject scrollView = modal.transform.Find ("BottomPanel/ScrollView").gameObject;
		float panelYSize = scrollView.GetComponent<RectTransform>().sizeDelta.y/2;

		var playerProfileContent = modalContentManager.GetModalContents(0, panelYSize);

		StartCoroutine(SetupModalScrollArea(playerProfileContent, scrollView, 0));

		scrollView.SetActive (true);
		GameObject loadingPanel = modal.transform.Find("BottomPanel").transform.Find ("LoadingPanel").gameObject;

		Transform playerProfileText = scrollView.transform.Find ("PlayerProfilePanel");
		DrawAllPlayerProfileText(playerProfileContent.transform, playerProfileText.transform, clubData, playerData, levelUnlocks);
		DrawPlayerProfileLineup(playerProfileContent.transform, playerProfileText.transform, playerData, tacticsData);

		loadingPanel.SetActive(false);
	}

	private void KickClanMember(int customerID, string clubName) {
		string modalText = Translation.GetText("clan-kick-dialog");
		modalText = modalText.Replace("{Name}", clubName);
		ShowGenericModal(
			modalText,
			() => { clan.KickClanMember(customerID, clubName); closeAllModals(); },
			Translation.GetText("string-yes"),
			Translation.GetText("string-no")
		);
	}
}
