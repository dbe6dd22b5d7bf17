/*
 * Builds the intro, generic, kit, share and friendly-match modals by calling displayModal with a
 * prefab, then finding child objects by name to set translated text and attach button listeners.
 * The friendly flow keeps its state in fields shared across calls. ShowFriendlyModal sets the
 * loading panel, bet panel, bet index and arena; the arrow buttons change them; HostFriendly reads
 * them when OK is pressed to post a clan game or a direct Photon request. A direct request records
 * the requested id so a later cancel can notify the server. The social-page coroutines try an app
 * link first and fall back to the web page when OnApplicationPause has not fired within a second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Accounts;
using com.ootii.Messages;
using UnityEngine.Networking;
using System;
using Photon.Realtime;

public partial class ModalController : MonoBehaviour
{
	/// <summary>
	/// Opens the activity modal with tabs that pass indices 0, 1 and 3 to ShowFixtureListPanel,
	/// picks the starting tab, then requests fixture data.
	/// </summary>
	public void ShowIntroModal(bool showNewsAsPriority)
	{
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

		GameObject modal = displayModal(GetModalPrefab(activityModal), string.Empty, 2);
		modal.name = "ActivityModal";

		Transform tabsPanel = modal.transform.Find("TabsPanel");

		Button newsButton = tabsPanel.Find("NewsButton").GetComponent<Button>();
		newsButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("news");
		newsButton.onClick.AddListener(() => { ShowFixtureListPanel(0); });

		Button dailyLoginsButton = tabsPanel.Find("DailyLoginsButton").GetComponent<Button>();
		dailyLoginsButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("daily-logins");
		dailyLoginsButton.onClick.AddListener(() => { ShowFixtureListPanel(1); });

		Button fixturesButton = tabsPanel.Find("FixturesButton").GetComponent<Button>();
		fixturesButton.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("fixture-fixtures");
		fixturesButton.onClick.AddListener(() => { ShowFixtureListPanel(3); });

		// Daily login content is drawn once up front, and all three bottom panels start hidden;
		// the tab chosen below decides what is shown.
		new DailyLogin(modal).DrawDailyLoginContent();
		modal.transform.Find("BottomPanel/DailyLoginContent").gameObject.SetActive(false); 
		modal.transform.Find("BottomPanel/RewardsContent").gameObject.SetActive(false); 
		modal.transform.Find("BottomPanel/FixturesScrollView").gameObject.SetActive(false); 

		// News wins when asked for. Otherwise the daily login tab opens only if today's reward is
		// unclaimed (claimedDailyLoginToday == 0) and the new-player modal is not pending. Every
		// other case falls back to news.
		if (showNewsAsPriority)
		{
			ShowFixtureListPanel(0);
        }
		else if (gm.gameData.claimedDailyLoginToday == 0 && !showNewPlayerModal)
		{
			ShowFixtureListPanel(1);
		}
		else
		{
			ShowFixtureListPanel(0);
		}

		GetFixtureListData();
	}

	/// <summary>
	/// Shows a two-button prompt whose OK action is supplied by the caller; both buttons end by
	/// closing every open modal.
	/// </summary>
	public void ShowGenericModal(string mainText, UnityAction okCall, string okText, string cancelText)
	{
		GameObject modal = displayModal(GetModalPrefab(genericModal),string.Empty, 1, true);

		GameObject bottomPanel = modal.transform.Find("BottomPanel").gameObject;
        
		bottomPanel.transform.Find("InfoText").GetComponent<Text>().text = mainText;
        // UnityEvent listeners run in the order they were added, so okCall runs before
        // closeAllModals tears the modal down.
        bottomPanel.transform.Find("OKButton").GetComponent<Button>().onClick.AddListener(okCall);
		bottomPanel.transform.Find("OKButton").GetComponent<Button>().onClick.AddListener(() => { closeAllModals(); });
		bottomPanel.transform.Find("OKButton").GetComponentInChildren<Text>().text = okText;
		bottomPanel.transform.Find("CancelButton").GetComponent<Button>().onClick.AddListener(() => { closeAllModals(); });
        bottomPanel.transform.Find("CancelButton").GetComponentInChildren<Text>().text = cancelText;
    }

    public void ShowFriendlyRulesModal()
    {
        GameObject modal = displayModal(GetModalPrefab(friendlyRulesModal), string.Empty);
		GameObject bottomPanel = modal.transform.Find("BottomPanel").gameObject;
	}

	/// <summary>
	/// kitID and price are captured by the buy button's lambda, so the purchase uses the values
	/// this modal was opened with.
	/// </summary>
	public void ShowBuyKitModal(int kitID, int price)
	{
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		GameObject modal = displayModal(GetModalPrefab(buyKitModal), Translation.GetText("string-kits"), 1, true);

		Transform modalPanel = modal.transform.Find("BottomPanel");
		Transform buyPanel = modalPanel.Find("BuyKit");

		Transform buyKitButton = buyPanel.Find("BuyKitButton");
		buyPanel.transform.Find("KitPrice").GetComponent<Text>().text = price.ToString();
		buyKitButton.GetComponent<Button>().onClick.AddListener(() => { gm.BuyKit(kitID, price); });

		Transform kitImageTransform = modalPanel.Find("KitImage"); 

		// The kit picture is loaded into the modal's KitImage child by the shared
		// KitImageController on MenuGlobals.
		GameObject.Find("MenuGlobals").GetComponent<KitImageController>().LoadKitImage(kitID, kitImageTransform);
    }

    /// <summary>
    /// Lists every owned kit as a clickable row feeding KitImageController's slot selection, or
    /// shows a shop prompt when the club owns no kits.
    /// </summary>
    public void ShowChooseKitModal()
    {
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		KitImageController kitController = GameObject.Find("MenuGlobals").GetComponent<KitImageController>();

		GameObject modal = displayModal(GetModalPrefab(chooseKitModal), Translation.GetText("string-kits"), 1, true);

		Transform modalPanel = modal.transform.Find("BottomPanel");
		GameObject scrollview = modalPanel.Find("ScrollView").gameObject;
		// The owned-kit path is chosen when clubKits has at least one entry; an empty array goes
		// to the shop-only layout below.
		if(gm.gameData.clubKits.Length > 0)
        {
			// The scroll content is positioned using half the scroll view's height, e.g. a
			// 600-unit-tall view gives an offset of 300.
			float offset = scrollview.GetComponent<RectTransform>().sizeDelta.y / 2;
			GameObject panel = modalContentManager.GetModalContents(17, offset);
			StartCoroutine(SetupModalScrollArea(panel, scrollview, 17));
			
			Transform kitsPanel = scrollview.transform.Find("KitsPanel");
			GameObject hitboxRow = kitsPanel.transform.Find("RowHitBox").gameObject;

			// GameObject.Find only returns active objects, so these lookups must happen while the
			// objects are still visible, before they are hidden.
			GameObject.Find("NoKitsShopText").SetActive(false);
			GameObject.Find("NoKitsShopButton").SetActive(false);
			GameObject.Find("KitsShopButton").GetComponent<Button>().onClick.AddListener(() =>  {
				GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveCameraToShopLink("KitBuySection");
                closeModal();
            });
			GameObject.Find("KitsShopButton").GetComponentInChildren<Text>().text = Translation.GetText("string-shop");

            GameObject.Find("SelectedKit1Text").GetComponentInChildren<Text>().text = Translation.GetText("kit-slot-1");
            GameObject.Find("SelectedKit2Text").GetComponentInChildren<Text>().text = Translation.GetText("kit-slot-2");
            GameObject.Find("SelectedKit3Text").GetComponentInChildren<Text>().text = Translation.GetText("kit-slot-3");

            // Selection is initialised before any row exists, and DrawKitSlots runs after the
            // loop, so the slots reflect the full set of rows.
            kitController.InitialiseKitSelection();

            // Only kits in kitData whose id is also in clubKits get rows; an owned id with no
            // kitData entry produces nothing.
            foreach (KitData kit in gm.gameData.kitData)
            {
                if (gm.gameData.clubKits.Contains(kit.KitID))
                {
                    GameObject visualRow = GenerateVisualRow(panel, kit.KitID, 0);
                    GameObject hitboxRowClone = GenerateHitboxRow(kitsPanel, kit.KitID);

                    visualRow.SetActive(true);
                    hitboxRowClone.SetActive(true);

                    // The foreach variable is a fresh variable for each iteration, so every row's
                    // lambda selects its own kit id.
                    hitboxRowClone.GetComponent<Button>().onClick.AddListener(() => { kitController.SelectKit(kit.KitID); });

                    // Only the alpha is changed to 0.5, keeping the sprite's existing colour.
                    Color tempColor = visualRow.GetComponent<SpriteRenderer>().color;
                    visualRow.GetComponent<SpriteRenderer>().color = new Color(tempColor.r, tempColor.g, tempColor.b, 0.5f);

                    kitController.LoadKitImage(kit.KitID, visualRow.transform);
                }
            }

            kitController.DrawKitSlots();
        }
        else
        {
			// The no-kits layout hides the scroll view, the slot display and the regular shop
			// button, leaving only the explanatory text and its shop button.
			scrollview.SetActive(false);
            GameObject.Find("NoKitsShopText").GetComponent<Text>().text = Translation.GetText("no-kits-shop-text");
            GameObject.Find("SelectedKits").SetActive(false);
            GameObject.Find("KitsShopButton").SetActive(false);
            
			GameObject.Find("NoKitsShopButton").GetComponent<Button>().onClick.AddListener(() => { 
                GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveCameraToShopLink("KitBuySection");
                closeModal();
            });
			GameObject.Find("NoKitsShopButton").GetComponentInChildren<Text>().text = Translation.GetText("string-shop");
		}
    }

	/// <summary>
	/// The OK button shares the given fixture, while Cancel goes back with modalBack instead of
	/// closing all modals.
	/// </summary>
	public void ShowShareFixtureModal(long fixtureId)
	{
		GameObject modal = displayModal(GetModalPrefab(shareFixtureModal), Translation.GetText("fixture-share"), 2, true);
        GameObject bottomPanel = modal.transform.Find("BottomPanel").gameObject;
		
        modal.transform.Find("InfoText").GetComponent<Text>().text = Translation.GetText("description");
		
		bottomPanel.transform.Find("OKButton").GetComponent<Button>().onClick.AddListener(() => { shareFixture(fixtureId);});
		bottomPanel.transform.Find("CancelButton").GetComponent<Button>().onClick.AddListener(() => { modalBack(); });
		bottomPanel.transform.Find("OKButton").GetComponentInChildren<Text>().text = Translation.GetText("fixture-share");
		bottomPanel.transform.Find("CancelButton").GetComponentInChildren<Text>().text = Translation.GetText("j-cancel");
	}

	/// <summary>
	/// Sets up the friendly-match modal for either a clan-wide post or a direct request to
	/// requesteeCid, and resets bet and arena choices each time it opens.
	/// </summary>
	public void ShowFriendlyModal(bool directRequest, int requesteeCid = 0)
    {
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        GameObject modal = displayModal(GetModalPrefab(friendlyModal), Translation.GetText("friendly-match"));

        // Kept in a field because SendDirectFriendlyRequest later swaps the modal's content for
        // this loading panel.
        friendlyModalLoadingPanel = modal.transform.Find("LoadingPanel").gameObject;
        friendlyModalLoadingPanel.SetActive(false);
        GameObject bottomPanel = modal.transform.Find("BottomPanel").gameObject;
		
		// selectedFriendlyArena is read when the button is clicked, so arrow changes made after
		// opening are used.
		bottomPanel.transform.Find("OKButton").GetComponent<Button>().onClick.AddListener(() => { HostFriendly(selectedFriendlyArena, directRequest, requesteeCid); });
        bottomPanel.transform.Find("CancelButton").GetComponent<Button>().onClick.AddListener(() => { closeModal(); });
        bottomPanel.transform.Find("OKButton").GetComponentInChildren<Text>().text = Translation.GetText("friendly-match");
		bottomPanel.transform.Find("CancelButton").GetComponentInChildren<Text>().text = Translation.GetText("j-cancel");

		// A direct request hides the message input. HostFriendly's lookup of FriendlyModalMessage
		// then finds nothing, and the message stays empty.
		if (directRequest)
		{
			modal.transform.Find("InfoText").GetComponent<Text>().text = Translation.GetText("friendly-match");
			bottomPanel.transform.Find("FriendlyModalMessage").gameObject.SetActive(false);
		}
		else
		{
			modal.transform.Find("InfoText").GetComponent<Text>().text = Translation.GetText("friendly-modal-description");
			bottomPanel.transform.Find("FriendlyModalMessage").transform.Find("Text").GetComponent<Text>().text = Translation.GetText("friendly-default-user-message");
            bottomPanel.transform.Find("FriendlyModalMessage").transform.Find("Placeholder").GetComponent<Text>().text = Translation.GetText("friendly-default-user-message");
		}
		
        bottomPanel.transform.Find("NextArena").GetComponent<Button>().onClick.AddListener(() => {SelectNextFriendlyArena(false);});
        bottomPanel.transform.Find("PreviousArena").GetComponent<Button>().onClick.AddListener(() => {SelectNextFriendlyArena(true);});
        bottomPanel.transform.Find("BetRulesButton").gameObject.SetActive(false);
        
        // The bet starts at index 1 of betAmounts, so the list needs at least two entries for this
        // call to succeed.
        selectedBetAmountIndex = 1;

        betPanel = bottomPanel.transform.Find("BetPanel").gameObject;
        betPanel.transform.Find("NextBetAmount").GetComponent<Button>().onClick.AddListener(() => { SelectNextFriendlyBetAmount(false); });
        betPanel.transform.Find("PreviousBetAmount").GetComponent<Button>().onClick.AddListener(() => { SelectNextFriendlyBetAmount(true); });

        SelectBetAmount(selectedBetAmountIndex);

        // The arena starts at the highest level the club's game points unlock.
        int maxArenaUnlocked = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);
        SelectFriendlyArena(maxArenaUnlocked);
    }

    private void ToggleBetPanel()
    {
        betPanel.SetActive(!betPanel.activeInHierarchy);
    }

    /// <summary>
    /// Sends the friendly request after checking the entry fee against the club's credits; an
    /// unaffordable fee opens the no-credits modal instead.
    /// </summary>
    private void HostFriendly(int arenaLevel, bool directRequest, int requestedId = 0)
    {
		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        string friendlyMessage = string.Empty;
        GameObject friendlMessageGameObject = GameObject.Find("FriendlyModalMessage");
        
        if (friendlMessageGameObject != null)
        {
            friendlyMessage = friendlMessageGameObject.transform.Find("Text").GetComponent<Text>().text;
        }

        int betAmount = 0;
        // The fee counts only while the bet panel is active in the hierarchy; a hidden panel means
        // a free game.
        if (betPanel.activeInHierarchy)
        {
            betAmount = betAmounts[selectedBetAmountIndex];
        }

        // For example, with 50 credits a bet of 100 fails this test and shows the no-credits
        // prompt, while a bet of 0 always passes.
        if (betAmount == 0 || betAmount <= gm.gameData.clubData.credits)
        {
            if (directRequest)
            {
                SendDirectFriendlyRequest(requestedId, betAmount);
            }
            else
            {
                // The clan path uses the selectedFriendlyArena field and the typed message, then
                // closes the modal and moves to screen 1 if not already there.
                Clan clan = GameObject.Find("Clan").GetComponent<Clan>();
                clan.HostFriendlyGame(selectedFriendlyArena, friendlyMessage, betAmount);

                closeModal();

                if (GameObject.Find("ScreenScroller").GetComponent<ScreenController>().currentScreen != 1)
                {
                    GameObject.Find("ScreenScroller").GetComponent<ScreenController>().MoveToScreen(1);
                }
            }
        }
        else
		{			
			string noCashTitle = Translation.GetText("not-enough-cash");
			string noCashMessage = Translation.GetText("youre-out-of-cash-message");

			string noCreditButtonText = Translation.GetText("go-to-shop");

			showNoCreditsModal(noCashTitle, noCashMessage, noCreditButtonText);
        }
    }

    /// <summary>
    /// Stores the requested id for CancelDirectFriendlyGame, replaces the modal's controls with the
    /// loading panel, and starts a Direct-type Photon friendly game with no message.
    /// </summary>
    private void SendDirectFriendlyRequest(int requestedId, int betAmount)
    {
        friendlyRequestedCid = requestedId;
        GameObject modalObject = GameObject.Find("FriendlyModal(Clone)");
        modalObject.transform.Find("BottomPanel").gameObject.SetActive(false);
        modalObject.transform.Find("InfoText").gameObject.SetActive(false);
        modalObject.transform.Find("FriendlyModalArenaLevelText").gameObject.SetActive(false);
        friendlyModalLoadingPanel.SetActive(true);

        // Cancelling from the loading state first tells the server and Photon, then closes the
        // modal.
        friendlyModalLoadingPanel.transform.Find("LoadingCancelButton").GetComponent<Button>().onClick.AddListener(() => { CancelDirectFriendlyGame(); closeModal(); });

        friendlyModalLoadingPanel.transform.Find("LoadingCancelButton").GetComponentInChildren<Text>().text = Translation.GetText("j-cancel");
        friendlyModalLoadingPanel.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("loading");
		
        GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>().HostFriendlyGame(selectedFriendlyArena, string.Empty, betAmount, FriendlyGameType.Direct, requestedId);
    }

    private void SendDirectFriendlyRequestCallback(UnityWebRequest response)
    {
    }

    /// <summary>
    /// A reject is posted only when a requester id greater than zero is known; otherwise nothing is
    /// sent.
    /// </summary>
    private void RejectDirectFriendlyGame()
    {
        PhotonMultiplayer pMulti = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();

        if (friendlyRequesterCid > 0)
        {
            // Send Reject Message
            AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
            Dictionary<string, string> formDictionary = new Dictionary<string, string>();
            formDictionary.Add("postaction", "rejectDirectFriendly");
            formDictionary.Add("requesterCid", friendlyRequesterCid.ToString());
            ajaxRequest.Post(formDictionary, new AjaxRequestWWWCallback(CancelDirectFriendlyGameCallback));
        }
    }

    private void CancelDirectFriendlyGame()
    {
        PhotonMultiplayer pMulti = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
        // Only a Direct friendly game is cancelled here; other game types are left running.
        if (pMulti.FriendlyGameType == FriendlyGameType.Direct)
        {
            // The server is told only if a requested id was recorded, but the Photon game is
            // cancelled either way.
            if (friendlyRequestedCid > 0)
            {
                // Send Cancel Friendly Message
                AjaxRequest ajaxRequest = gameObject.AddComponent<AjaxRequest>();
                Dictionary<string, string> formDictionary = new Dictionary<string, string>();
                formDictionary.Add("postaction", "cancelDirectFriendly");
                formDictionary.Add("requestedCid", friendlyRequestedCid.ToString());
                ajaxRequest.Post(formDictionary, new AjaxRequestWWWCallback(CancelDirectFriendlyGameCallback));
            }

            pMulti.CancelFriendlyGame();
        }
    }

    private void CancelDirectFriendlyGameCallback(UnityWebRequest response)
    {
       
    }

    /// <summary>
    /// Moves the bet index one step and clamps at the ends rather than wrapping, e.g. with four
    /// amounts, pressing next at index 3 stays at 3.
    /// </summary>
    private void SelectNextFriendlyBetAmount(bool previous)
    {
        if (previous)
        {
            if (selectedBetAmountIndex > 0)
            {
                selectedBetAmountIndex--;
           }
        }
        else
        {
            if (selectedBetAmountIndex < betAmounts.Count - 1)
            {
                selectedBetAmountIndex++;
            }
        }
        
        SelectBetAmount(selectedBetAmountIndex);
    }

    private void SelectBetAmount(int index)
    {
        int betAmount = betAmounts[index];
        // The label shows the translated entry-fee text followed by the amount, e.g. a fee of 100
        // is shown as the translation, a colon, then 100.
        betPanel.transform.Find("Text").GetComponent<Text>().text = Translation.GetText("entry-fee") + ": " + betAmount;
    }

    /// <summary>
    /// Updates the arena name and level labels through absolute scene paths, so it only works while
    /// the friendly modal is open under OverlayCanvas/ModalPanel(Clone); it then records the level.
    /// </summary>
    private void SelectFriendlyArena(int level)
    {
        string arenaName = Util.GetArenaName(level);
        string arenaLevel = Util.GetArenaLevelName(level);

        GameObject.Find("OverlayCanvas/ModalPanel(Clone)/FriendlyModal(Clone)/BottomPanel/FriendlyModalArenaName").GetComponentInChildren<Text>().text = arenaName;
        GameObject.Find("OverlayCanvas/ModalPanel(Clone)/FriendlyModal(Clone)/FriendlyModalArenaLevelText").GetComponentInChildren<Text>().text = arenaLevel;

        selectedFriendlyArena = level;
    }

    /// <summary>
    /// Steps through arenas 1 to the unlocked maximum with wrap-around, e.g. with a maximum of 3,
    /// previous from 1 goes to 3 and next from 3 goes to 1.
    /// </summary>
    private void SelectNextFriendlyArena(bool previousArena)
    {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        // The maximum is recomputed from game points on every click rather than cached from when
        // the modal opened.
        int maxArenaUnlocked = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);

        if (previousArena)
        {
            if (selectedFriendlyArena == 1)
            {
                selectedFriendlyArena = maxArenaUnlocked;
            }
            else
            {
                selectedFriendlyArena--;
            }
        }
        else
        {
            if (selectedFriendlyArena == maxArenaUnlocked)
            {
                selectedFriendlyArena = 1;
            }
            else
            {
                selectedFriendlyArena++;
            }
        }

        SelectFriendlyArena(selectedFriendlyArena);
    }

	/// <summary>
	/// Starts the replay for the fixture at this index in gameData.fixtureData, passing its parsed
	/// fixture id and room id to Photon.
	/// </summary>
	private void PlayReplay(int index)
	{
        PhotonMultiplayer pm = GameObject.Find("Multiplayer").GetComponent<PhotonMultiplayer>();
        

        pm.PlayReplay(gm.gameData.fixtureData[index].ParsedFixtureID, gm.gameData.fixtureData[index].RoomID);
	}

	/// <summary>
	/// Tries the Facebook app link, waits one second, and opens the web page only if the app did
	/// not take focus. The page chosen depends on IsGameLevelOnePublished.
	/// </summary>
	private IEnumerator OpenFacebookPage()
	{
		Util.DebugLog("OpenFacebookPage ");
		if(Util.IsGameLevelOnePublished())
		{
			Application.OpenURL("fb://page/100000000000001");
		}
		else
		{
			Application.OpenURL("fb://page/100000000000002");
		}	
		yield return new WaitForSeconds(1f);
		// leftApp is set by OnApplicationPause when the app link opened something; it is reset
		// here so the next attempt starts clear.
		if(leftApp)
		{
			Util.DebugLog("leftApp == true ");
			leftApp = false;
		}
		else
		{
			Util.DebugLog("leftApp == false ");
			if(Util.IsGameLevelOnePublished())
			{
				Application.OpenURL("https://www.facebook.com/examplestudio/");
			}
			else
			{
				Application.OpenURL("https://www.facebook.com/examplegame");
			}
		}
	}

	/// <summary>
	/// Raised by Unity when the app is paused; the social-page coroutines read the flag after their
	/// one-second wait to see whether the app link worked.
	/// </summary>
	private void OnApplicationPause()
	{
		leftApp = true;
	}

	/// <summary>
	/// Same app-then-web fallback as the Facebook coroutine, using a single Twitter account.
	/// </summary>
	private IEnumerator OpenTwitterPage()
	{
		Application.OpenURL("twitter://user?screen_name=examplegame_");
		yield return new WaitForSeconds(1f);
		if(leftApp)
		{
			leftApp = false;
		}
		else
		{
			Application.OpenURL("https://www.twitter.com/examplegame_");
		}
	}


	/// <summary>
	/// Same app-then-web fallback, with the Instagram account chosen by IsGameLevelOnePublished for
	/// both the app link and the web page.
	/// </summary>
	private IEnumerator OpenInstagramPage()
	{
		if(Util.IsGameLevelOnePublished())
		{
			Application.OpenURL("instagram://user?username=examplestudio");
		}
		else
		{
			Application.OpenURL("instagram://user?username=examplegame");
		}

		yield return new WaitForSeconds(1f);
		if(leftApp)
		{
			Util.DebugLog("leftApp == true ");
			leftApp = false;
		}
		else
		{
			Util.DebugLog("leftApp == false ");
			if(Util.IsGameLevelOnePublished())
			{
				Application.OpenURL("https://www.instagram.com/examplestudio");
			}
			else
			{
				Application.OpenURL("https://www.instagram.com/examplegame/");
			}
		}	
	}

    /// <summary>
    /// Opens the YouTube channel page directly, with no app-link attempt.
    /// </summary>
    public void OpenYoutubePage()
    {
        Application.OpenURL("https://www.youtube.com/channel/UC0000000000000000000000/featured");
    }

    /// <summary>
    /// Opens the given URL unchanged.
    /// </summary>
    public void OpenPage(string VideoUrl)
    {
        Application.OpenURL(VideoUrl);
    }
}
