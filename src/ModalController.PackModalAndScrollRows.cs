/*
 * Builds the pack detail modal and provides helpers for scrollable modals and their row lists.
 * showPackModal reads the player's club data from GameManager and fills a newly displayed pack
 * prefab with translated labels, reward figures and guarantee figures. It then uses packType to
 * pick which of the start, buy, open-now and open-locked buttons stays visible, and the open-now
 * case stores timer and credit state in class fields. SetupModalScrollArea is a coroutine that
 * gives a scrollable modal its own camera, waits for that camera to render, then parents it under
 * the scroll content and turns scrolling back on. The row helpers clone a template child to build
 * lists and clear old rows, but skip any child that has a Camera, so a scroll camera parented
 * there survives a rebuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public partial class ModalController : MonoBehaviour {

    /// <summary>
    /// packSlot selects which saved slot supplies the timer level, start date and arena. packType
    /// selects the button layout: 0 empty, 1 closed, 2 counting down, 3 ready, 5 view only.
    /// CreditAmount is only passed through in case 1; cases 2 and 3 overwrite it.
    /// </summary>
    public void showPackModal(int packLevel, int packSlot, int CreditAmount, int packType, int packArenaVar)
	{
		// GameManager is looked up by object name on every call, so a scene without an object
		// named "GameManager" fails here before any UI is built.
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		gm.tutorialHandPack = false;

		// Both stay 0 when packSlot is outside 1–4. A timer computed in case 2 or 3 would then
		// start from level 0 at timestamp 0.
		int packLevelForTimer = 0;

		double serverTimeStamp = 0;

		//if packArenaVar equals 0, then set it to the player's current player level
		if(packArenaVar == 0)
        {
			// A zero arena means the caller passed none, so the arena is derived from the player's
			// game points.
			packArenaVar = Util.GetArenaLevel(gm.gameData.clubData.gamePoints);
		}

		// For slots 1–4 the stored slot arena replaces packArenaVar, including any value the
		// caller passed or the one just derived from game points. Only other slot numbers keep it.
		switch (packSlot)
		{
			case 1:
				packLevelForTimer = gm.gameData.clubData.slot1PackLevel;
				serverTimeStamp = gm.gameData.clubData.slot1PackDate;
				packArenaVar = gm.gameData.clubData.slot1PackArena;
				break;
			case 2:
				packLevelForTimer = gm.gameData.clubData.slot2PackLevel;
				serverTimeStamp = gm.gameData.clubData.slot2PackDate;
				packArenaVar = gm.gameData.clubData.slot2PackArena;
				break;
			case 3:
				packLevelForTimer = gm.gameData.clubData.slot3PackLevel;
				serverTimeStamp = gm.gameData.clubData.slot3PackDate;
				packArenaVar = gm.gameData.clubData.slot3PackArena;
				break;
			case 4:
				packLevelForTimer = gm.gameData.clubData.slot4PackLevel;
				serverTimeStamp = gm.gameData.clubData.slot4PackDate;
				packArenaVar = gm.gameData.clubData.slot4PackArena;
				break;
		}

		// Every later Find call navigates the hierarchy of this new instance. A renamed child in
		// the prefab makes the matching Find return null and stops the method at that line.
		GameObject modal = displayModal(GetModalPrefab(packModal), string.Empty, 1, false, false);

		modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("ContainsText").GetComponent<Text>().text = Translation.GetText("PackModel-contains-at-least") + ":";
		modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeEliteTitle").GetComponent<Text>().text = Translation.GetText("PackModel-eliteXP");
		modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeSuperbTitle").GetComponent<Text>().text = Translation.GetText("PackModel-superbXP");

		modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("Text").GetComponent<Text>().text = Translation.GetText("packpopup-start-unlock");
		modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Hour-letter").GetComponent<Text>().text = Translation.GetText("string-time-H");
		modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Sec-letter").GetComponent<Text>().text = Translation.GetText("string-time-sec");

		modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("UnlocksIn").GetComponent<Text>().text = Translation.GetText("pack-unlocking-takes") + ":";
		modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").Find("Text").GetComponent<Text>().text = Translation.GetText("pack-open-now");

		modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("NewPlayerPanel").Find("ContainsText").GetComponent<Text>().text = Translation.GetText("PackModel-contains-at-least") + ":";

		// The new-player panel is kept only for pack levels 7 through 12. When it shows, the
		// top-level ContainsText is hidden because the panel carries its own copy of that label.
		if (packLevel >= 13 || packLevel < 7)
		{
			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("NewPlayerPanel").gameObject.SetActive(false);
		}
		else
		{
			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("ContainsText").gameObject.SetActive(false);

			// Chooses the singular or plural wording from the guaranteed count: 1 gives
			// "new-player", 2 or more gives "new-players".
			if (Util.GetPackCardGuaranteeNewPlayer(packLevel) > 1)
			{
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("NewPlayerPanel").Find("New Player Text").GetComponent<Text>().text = Translation.GetText("buyplayer-new-players");
            }
			else
            {
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("NewPlayerPanel").Find("New Player Text").GetComponent<Text>().text = Translation.GetText("buyplayer-new-player");
			}

			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("NewPlayerPanel").Find("NewCardNumber").GetComponent<Text>().text = Util.NumberFormatter(Util.GetPackCardGuaranteeNewPlayer(packLevel));
		}


		modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("PackModel-OpenlockedPackText")
			.GetComponent<Text>().text = Translation.GetText("pack-unlock-progress");

        modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").Find("Text")
			.GetComponent<Text>().text = Translation.GetText("pack-open-now");

        // Levels 13–19 are loot packs whose art comes from a shared image id rather than the pack
        // level. Worked values: 13 gives 0, so bronze 1; 15 gives 2, so bronze 1; 17 gives 4, so
        // silver 3; 19 gives 6, so epic 10.
        if (packLevel >= 13 && packLevel <= 19)
        {
			int imageId = 0;
			int loottype = packLevel - 13; //13 is first loot type

			if (loottype <= 3) imageId = 1; //bronze
			else if (loottype <= 5) imageId = 3; //silver
			else if (loottype == 6) imageId = 10; //epic
			// This check runs after the chain, so level 14 (loottype 1) is first assigned bronze
			// and then ends as 10.
			if (loottype == 1) imageId = 10; //epic

            modal.transform.Find("CardTemplate-Background").Find("PackImage").GetComponent<PackImageController>().LoadPackImage(imageId);
		}
		else
        {
			modal.transform.Find("CardTemplate-Background").Find("PackImage").GetComponent<PackImageController>().LoadPackImage(packLevel);
		}

		modal.transform.Find("CardTemplate-Background").Find("PackModel-TitlePanel").Find("PackTitle").GetComponent<Text>().text = Util.GetPackName(packLevel, false).ToUpper();
		modal.transform.Find("CardTemplate-Background").Find("PackModel-TitlePanel").GetComponent<SpriteRenderer>().color = Util.GetPackColor(packLevel);

		// The arena line appears only after two tutorial wins and only for packs below level 13.
		// Otherwise the label is hidden instead of left with prefab text.
		if (gm.gameData.clubData.tutorialWins >= 2 && packLevel < 13)
		{
			modal.transform.Find("CardTemplate-Background").Find("ArenaName").GetComponent<Text>().text = Translation.GetText("string-arena") + " " + packArenaVar;
		}
		else
		{
			modal.transform.Find("CardTemplate-Background").Find("ArenaName").gameObject.SetActive(false);
		}




		// Fetched once because both branches below may hide it.
		Transform creditReward = modal.transform.Find("CardTemplate-Background").Find("PackModel-CreditReward");
        // Standard packs show a cash range built from the same helper called with false for the
        // low end and true for the high end, for example "1,000 - 2,000". They show no credit
        // reward.
        if (packLevel < 13)
        {
			creditReward.gameObject.SetActive(false);

			modal.transform.Find("CardTemplate-Background").Find("PackModel-CashReward").Find("PackModel-CashRewardText").
				GetComponent<Text>().text = Util.NumberFormatter(Util.GetPackCashRewardAmount(packLevel, false, packArenaVar)) + " - "
					+ Util.NumberFormatter(Util.GetPackCashRewardAmount(packLevel, true, packArenaVar));

			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardReward").Find("PackModel-CardRewardText")
					.GetComponent<Text>().text = "+" + Util.NumberFormatter(Util.GetPackCardTotal(packLevel, packArenaVar))
						+ " " + Translation.GetText("string-xp");
        }
		else
        {
			// Custom packs (13 and above) take fixed credit and cash amounts from their reward
			// record. The credit row is shown only when that amount is positive.
			int creditProm = Util.FindCustomPackRewardData(packLevel).Credits;
			if (creditProm > 0)
            {
				creditReward.Find("PackModel-CreditRewardText")
					.GetComponent<Text>().text = "+" + creditProm;
			}
			else
            {
				creditReward.gameObject.SetActive(false);
			}

			modal.transform.Find("CardTemplate-Background").Find("PackModel-CashReward").Find("PackModel-CashRewardText")
				.GetComponent<Text>().text = Util.NumberFormatter(Util.GetCustomPackCashRewardAmount(packLevel));

			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardReward").Find("PackModel-CardRewardText")
					.GetComponent<Text>().text = "+" + Util.NumberFormatter(Util.GetPackCardTotal(packLevel, packArenaVar)) + " " + Translation.GetText("string-xp");
		}

		int guaranteeElite = Util.GetPackCardGuaranteeElite(packLevel, packArenaVar);
		int guaranteeSuperb = Util.GetPackCardGuaranteeSuperb(packLevel, packArenaVar);

		// With no elite or superb guarantee the whole section is hidden. With exactly one, only
		// the image, title and count of the other are hidden.
		if (guaranteeElite == 0 && guaranteeSuperb == 0)
		{
			modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").gameObject.SetActive(false);
		}
		else
		{
			if (guaranteeElite == 0)
			{
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeEliteImage").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeEliteTitle").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeEliteText").gameObject.SetActive(false);
			}
			else
			{
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeEliteText").GetComponent<Text>().text = "+" + Util.NumberFormatter(guaranteeElite);
			}

			if (guaranteeSuperb == 0)
			{
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeSuperbImage").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeSuperbTitle").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeSuperbText").gameObject.SetActive(false);
			}
			else
			{
				modal.transform.Find("CardTemplate-Background").Find("PackModel-CardGuarantee").Find("PackModel-CardGuaranteeSuperbText").GetComponent<Text>().text = "+" + Util.NumberFormatter(guaranteeSuperb);
			}
		}

		//Determine which type this pack is, and set the buttons to display accordingly
		switch (packType)
		{
			// View-only: all four action buttons are hidden and nothing is wired.
			case 5: //pack is open and ready for viewing
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").gameObject.SetActive(false);
                break;

			// Only the start-countdown button stays visible. The slot number is handed to its
			// controller so it knows which slot's timer to start.
			case 0: //pack slot is empty
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").gameObject.SetActive(false);

				//assign packSlot to the startpack button script to handle what slot to start the timer for
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").GetComponent<PackStartController>().packSlot = packSlot;

				// AddListener adds to the button on this fresh modal instance, so clicking it both
				// starts the pack and closes the modal.
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").GetComponent<Button>().onClick.AddListener(() => closeModal()); //close this modal when the button is clicked
				
				// creditsForOpen is computed but not shown in this layout.
				int startTime = Util.GetPackOpenNowTime(packLevel);
				int creditsForOpen = Util.GetPackOpenNowCredits(packLevel);

				// Level 1 is shown in seconds with a tutorial hand pointer when in tutorial mode.
				// Every other level is shown in whole hours.
				if (packLevel == 1)
				{
					//set text to remove hour text and to change required time to second
					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Hour").GetComponent<Text>().text = "";
					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Hour-letter").GetComponent<Text>().text = "";

					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Sec").GetComponent<Text>().text = startTime.ToString();

					if (gm.tutorialMode)
						modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("TutorialHand-Pack").gameObject.SetActive(true); //display tutorial hand pack
				}
				else
				{
					// Integer division truncates, for example 10800 becomes 3 and 5400 becomes 1.
					startTime = startTime / 60 / 60;
				
					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Sec").GetComponent<Text>().text = "";
					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Sec-letter").GetComponent<Text>().text = "";
					modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").Find("Image").Find("StartPack-Hour").GetComponent<Text>().text = startTime.ToString();
				}
				break;

			// Closed pack: only the buy button stays, and it receives level, slot and the caller's
			// credit amount for the purchase handler.
			case 1: //pack slot contains a closed pack ready to start the countdown
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").gameObject.SetActive(false);

				
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").Find("Image").GetComponent<ShopBuyPack>().packLevel = packLevel;
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").Find("Image").GetComponent<ShopBuyPack>().packSlot = packSlot;
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").Find("Image").GetComponent<ShopBuyPack>().CreditAmount = CreditAmount;
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").Find("Image").GetComponent<Button>().onClick.AddListener(() => closeModal()); //close this modal when the button is clicked

				modal.transform.Find("CardTemplate-Background").Find("BuyPack").Find("Image").Find("BuyPackAmount").
					GetComponent<Text>().text = Util.NumberFormatter(Util.GetBuyPackAmount(packLevel, packArenaVar));

				break;

			// Countdown running: the open-now button charges credits that fall as the remaining
			// time shrinks.
			case 2: //pack slot contains an open pack
				CreditAmountLeft = Util.GetPackOpenNowCredits(packLevel);

				//assign credits to be used before the pack popup is displayed
				CreditAmount = CreditAmountLeft;

				// The unlock end time is slot start date plus that level's unlock duration plus
				// the client–server offset. It uses packLevelForTimer from the slot, not the
				// displayed packLevel.
				startTime = Util.GetPackOpenNowTime(packLevelForTimer);

				slotPackTimer1 = serverTimeStamp + startTime + gm.serverTimeDifference; ;

				//Disable other buttons
				modal.transform.Find("CardTemplate-Background").Find("BuyPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").gameObject.SetActive(false);

				//calc timer
				int tempTimer = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds + gm.serverTimeDifference;
				// Abs makes the result a positive distance whichever of the two times is later.
				float remainingTimeInSeconds = Mathf.Abs((float)(tempTimer - slotPackTimer1));
				float minutesLeftUntilCreditValueChange = Mathf.Floor(remainingTimeInSeconds / 60);
				// One credit per started ten minutes: 3725 s gives 62 whole minutes, and ceil(6.2)
				// gives 7 credits.
				float creditsToPay  = Mathf.Ceil(minutesLeftUntilCreditValueChange / 10);

				// Below ten minutes the ceiling yields 0, so the price is held at one credit.
				if (creditsToPay < 1)
					creditsToPay = 1; //can't lower it to zero

				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").GetComponent<ShopBuyPack>().packLevel = packLevel;
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").GetComponent<ShopBuyPack>().packSlot = packSlot;
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").GetComponent<ShopBuyPack>().CreditAmount = (int)creditsToPay;
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").GetComponent<Button>().onClick.AddListener(() => closeModal()); //close this modal when the button is clicked
				// This first writes the level's full open-now cost. It is overwritten two lines
				// down with creditsToPay, which is also the amount handed to ShopBuyPack.
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").Find("CreditText").GetComponent<Text>().text
					= Util.NumberFormatter(CreditAmount);

				slotPackCreditAmount = modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Image").Find("CreditText").gameObject;
				slotPackCreditAmount.GetComponent<Text>().text = creditsToPay.ToString();

				// The price turns red when the player holds fewer credits than it costs. The
				// button is not disabled.
				if(creditsToPay > gm.gameData.clubData.credits)
				{
					slotPackCreditAmount.GetComponent<Text>().color = Util.HexToColour("FF0000");
				}

				//Get timer information from timestamp
				float time = Mathf.Abs((float)(tempTimer - slotPackTimer1));
				float t = Mathf.Floor(time / 60f);

				//Days
				float d = Mathf.Floor(time / 86400);
				time = time - (d * 86400);

				//Hours
				float h = Mathf.Floor(time / 3600) % 24;
				// Trace for 3725 s: d 0, h 1, leaving 125; m 2, leaving 5; s is 3725 mod 60 = 5.
				// That displays "01:02" and ".05".
				time = time - (h * 3600);

				//Minutes
				float m = Mathf.Floor(time / 60) % 60;
				time = time - (m * 60);

				//Seconds
				float s = Mathf.Floor(remainingTimeInSeconds % 60);


				//Assign references for the timer
				slotPackTimerMinuteOutter = modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Pack-Timer-Digital").gameObject;
				slotPackTimerSecondsOutter = modal.transform.Find("CardTemplate-Background").Find("OpenowPack").Find("Pack-Timer-Digital-Second").gameObject;

				//Update normal timer
				slotPackTimerMinuteOutter.transform.GetComponent<Text>().text = h.ToString("00") + ":" + m.ToString("00");
				slotPackTimerSecondsOutter.transform.GetComponent<Text>().text = "." + s.ToString("00");

				slotPackStart = true;

				break;

			// Countdown finished: only the open-locked button stays, priced at the level's full
			// open-now credits.
			case 3: //pack slot contains a open pack that is ready to be unlocked
				int buyTime;
				Debug.Log("packlevel: " + packLevel);
				
				CreditAmount = Util.GetPackOpenNowCredits(packLevel);

				Debug.Log("CreditAmount: " + CreditAmount);

				buyTime = Util.GetPackOpenNowTime(packLevelForTimer);

				// Unlike case 2, this end time adds no server offset, and it is stored without
				// displaying a timer.
				slotPackTimer1 = serverTimeStamp + buyTime;

				modal.transform.Find("CardTemplate-Background").Find("BuyPack").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("StartPackCountdown").gameObject.SetActive(false);
				modal.transform.Find("CardTemplate-Background").Find("OpenowPack").gameObject.SetActive(false);

				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").GetComponent<ShopBuyPack>().packLevel = packLevel;
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").GetComponent<ShopBuyPack>().packSlot = packSlot;
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").GetComponent<ShopBuyPack>().CreditAmount = CreditAmount;
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").GetComponent<Button>().onClick.AddListener(() => closeModal()); //close this modal when the button is clicked
				modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").Find("CreditText").GetComponent<Text>().text
					= Util.NumberFormatter(CreditAmount);

                // As in case 2, an unaffordable price is only coloured red.
                if (CreditAmount > gm.gameData.clubData.credits)
                {
					modal.transform.Find("CardTemplate-Background").Find("OpenlockedPack").Find("Image").Find("CreditText").GetComponent<Text>().color = Util.HexToColour("FF0000");
				}

				break;
		}



		// The sound plays once the modal is fully populated, whatever the pack type.
		gm.PlayClip(gm.mac.Upgrade_01, false);
	}

	/// <summary>
	/// Run with StartCoroutine. cameraMode is passed to ModalCameraSettings.PositionCamera.
	/// Scrolling stays disabled from the start until every step succeeds, so input cannot move
	/// content while the camera is being positioned.
	/// </summary>
	public IEnumerator SetupModalScrollArea(GameObject panel, GameObject modalScrollView, int cameraMode)
	{
		//This method automates the setup for modal scroll areas
		GameObject modalCameraTemplate = GameObject.Find("ModalCamera");
		// ModalScrollView must carry a ScrollRect, and its first child is taken as the scroll
		// content.
		ScrollRect localRect = modalScrollView.GetComponent<ScrollRect>();

		//Deactivate local scroll area
		localRect.enabled = false;

		//Set deceleration rate
		localRect.decelerationRate = 0.02f;

		//Grab the scroll area
		RectTransform scrollArea = modalScrollView.transform.GetChild(0).GetComponent<RectTransform>();

		//Re-use a previously created camera if it exists, otherwise create a new one
		Camera existingCam = scrollArea.GetComponentInChildren<Camera>();

		//Create and position a camera used to render the content of the modal
		GameObject newModalCamera;
		// A camera already under the content comes from an earlier call and was parented there at
		// the end. It is moved back beside the template before being set up again.
		if (existingCam != null)
		{
			newModalCamera = existingCam.gameObject;
			newModalCamera.transform.SetParent(modalCameraTemplate.transform.parent, false);
		}
		else
		{
			// A new camera is cloned beside the template. Only this branch records it in
			// currentlyVisibleCamera, which SetActiveCurrentModalCamera toggles.
			newModalCamera = (GameObject)Instantiate(modalCameraTemplate, modalCameraTemplate.transform.parent, false);

			currentlyVisibleCamera = newModalCamera;

			//Wait a tad bit to setup Modal Camera when it's a newly Instantiated camera object
			yield return new WaitForSeconds(0.05f);
		}

		//Reset canvas to use new modal camera
		GameObject.Find("ModalGeneralCanvas").GetComponent<Canvas>().worldCamera = newModalCamera.GetComponent<Camera>();

		// The clone must carry ModalCameraSettings. It is fitted to the scroll view's rect,
		// positioned for cameraMode and switched on.
		ModalCameraSettings modalCamSettings = newModalCamera.GetComponent<ModalCameraSettings>();
		modalCamSettings.SetupModalCamera(modalScrollView.GetComponent<RectTransform>());
		modalCamSettings.PositionCamera(cameraMode);
		modalCamSettings.EnableCamera();

		//Wait until camera is positioned and rendered before continuing setup
		yield return new WaitForSeconds(0.25f);

		//Destroy camera & stop if the panel or scrollview is destroyed or no is present
		if (panel == null || modalScrollView == null || SceneManager.GetActiveScene().name != "GeneratedMenu")
		{
			// The modal was closed or the scene left during the waits. Unity's overloaded ==
			// reports destroyed objects as null here. The camera is removed, and a scene change
			// also closes every modal.
			Destroy(newModalCamera);
			if (SceneManager.GetActiveScene().name != "GeneratedMenu")
			{
				closeAllModals();
			}
			yield break;
		}

		//Reset ScrollArea
		modalScrollView.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

		//Setup photon scroll area
		float panelSize = panel.GetComponent<RectTransform>().sizeDelta.y;
		// When the content has a ContentSizeFitter, its height is set to the panel height plus 10
		// units, and the width is kept.
		if (scrollArea.GetComponent<ContentSizeFitter>() != null)
		{
			scrollArea.sizeDelta = new Vector2(scrollArea.sizeDelta.x, panelSize + 10);
		}
		// Parenting under the content with world position kept makes the camera scroll with it. It
		// also lets the next call find the camera with GetComponentInChildren.
		newModalCamera.transform.SetParent(scrollArea.transform, true);


		//Activate local scroll area
		localRect.enabled = true;
	}

	//Creates a clone of a visual styled row
	public GameObject GenerateVisualRow(GameObject activePanel, int nameVal = 0, int childNumber = 0)
	{
		//Create new clip slot object from slot object for iteration
		GameObject slotObj = activePanel.transform.GetChild(childNumber).gameObject;
		// The clone copies the template's active state. The template stays in place, so the caller
		// decides whether to hide or remove it.
		GameObject newClipObj = (GameObject)Instantiate(slotObj);
		// worldPositionStays is false, so the clone takes local layout relative to the panel.
		// Scale is then copied explicitly from the template.
		newClipObj.transform.SetParent(activePanel.transform, false);
		newClipObj.transform.localScale = slotObj.transform.localScale;
		// nameVal only labels the clone. Callers passing the same value get duplicate names.
		newClipObj.name = "VisualRow" + nameVal;
		return newClipObj;
	}

	//Creates a new row of standard style hitbox slots
	public GameObject GenerateHitboxRow(Transform hitBoxPanel, int nameVal = 0)
	{
		// Child 0 is the template. It may be inactive, so the clone is activated explicitly below.
		GameObject slotObj = hitBoxPanel.GetChild(0).gameObject;
		GameObject newClipObj = (GameObject)Instantiate(slotObj);
		// Parenting keeps world transform here, so localScale is reset afterwards to match the
		// template's.
		newClipObj.transform.SetParent(hitBoxPanel);
		newClipObj.transform.localScale = slotObj.transform.localScale;
		newClipObj.name = "HitboxRow" + nameVal;
		newClipObj.SetActive(true);
		return newClipObj;
	}

	//Destroys all previous children in the modal with exception to the row to be kept
	public void DestroyOldModalRows(Transform hitBoxPanel, GameObject sampleRow = null)
	{
		// Destroy takes effect at the end of the frame, so childCount and indices stay stable
		// during this loop. When sampleRow is null the condition is never true and nothing is
		// removed.
		for (int x = 0; x < hitBoxPanel.childCount; x++)
		{
			if (sampleRow != null && hitBoxPanel.GetChild(x) != sampleRow.transform)
			{
				// Children with a Camera are spared, for example a scroll camera parented under
				// the content by SetupModalScrollArea.
				if (hitBoxPanel.GetChild(x).GetComponent<Camera>() == null)
				{
					Destroy(hitBoxPanel.GetChild(x).gameObject);
				}
			}
		}
	}

	//Destroys all previous children in the modal's hitbox panel
	void DestroyOldModalHitBoxes(Transform hitBoxPanel)
	{
		// Same camera-sparing sweep as above, but every other child is destroyed, including any
		// template row.
		for (int x = 0; x < hitBoxPanel.childCount; x++)
		{
			if (hitBoxPanel.GetChild(x).GetComponent<Camera>() == null)
			{
				Destroy(hitBoxPanel.GetChild(x).gameObject);
			}
		}
	}

	/// <summary>
	/// Only affects a camera created by SetupModalScrollArea. A reused camera is not recorded, and
	/// when none exists the call does nothing.
	/// </summary>
	public void SetActiveCurrentModalCamera(bool active)
	{
		//Activate Modal Camera if its modal has been opened
		if (currentlyVisibleCamera != null)
		{
			currentlyVisibleCamera.SetActive(active);
		}
	}

	/// <summary>
	/// Parameterless wrapper that a button listener or UI event can target.
	/// </summary>
	void ShowPreivousReplayPanelBtn()
	{
		ShowPreivousReplayPanel();
	}

	void ShowNextReplayPanelBtn()
	{
		ShowNextReplayPanel();
	}
}
