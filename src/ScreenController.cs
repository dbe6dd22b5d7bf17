/*
 * Pages a menu sideways between five screens numbered -2 to 2 by moving the main camera's parent
 * transform, and scrolls the current screen vertically with momentum and a spring-back at its
 * limits. Drag input arrives through SlideScreenHorizontally and SlideScreenVertically, which move
 * the camera directly and record velocities. While beingMoved or doNotUpdate is set, Update leaves
 * the camera alone. On release, ScreenReleased or ScreenReleasedVertical either calls MoveToScreen
 * or leaves the eased snap to return the camera. The shared progress value t1 drives both the
 * camera ease and the overlay fades, so the overlays fade over the same interval the camera
 * travels. The club donation indicators and scroll-down button are refreshed every frame on screen
 * 1, and a one-time setup adjusts layout for narrow aspect ratios.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Analytics;
using System.Collections.Generic;
public class ScreenController : MonoBehaviour
{
	/// <summary>
	/// Refetched on every MoveToScreen call; its rect height divided by aspectRatio gives the width
	/// of one screen in pixels.
	/// </summary>
	RectTransform sliderRect;
	/// <summary>
	/// Content whose vertical range was last set up. Update runs vertical physics only once this is
	/// non-null.
	/// </summary>
	RectTransform screenRect;
	MainMenuNavBar navBar;
	Transform cameraPos;
	/// <summary>
	/// Set by MoveToScreen so that the next Update zeroes the vertical offsets before easing.
	/// MoveCameraToShopLink suppresses it through shopLinkClicked.
	/// </summary>
	bool screensNeedResetting;
	bool shopLinkClicked;

	/// <summary>
	/// Horizontal snap progress from 0 to 1, and its vertical counterpart below. Each advances by
	/// deltaTime / 0.3 per frame.
	/// </summary>
	float t1;
	float t2;

	/// <summary>
	/// Screen width is computed as slider height / aspectRatio. A 1000-pixel-high slider gives 750
	/// pixels per screen.
	/// </summary>
	float aspectRatio = 4.0f / 3.0f;
	float snapTimeX = 0.3f;
	float snapTimeY = 0.3f;

	public int currentScreen;
	public float friction = 0.5f;
	/// <summary>
	/// Horizontal snap target and start point, in pixels; multiply by worldToPixelRatio for camera
	/// units.
	/// </summary>
	float snapToX;
	float currentX;
	bool isUltraThin;

	GameObject topBar;
	GameObject clubOverlay;
    CanvasGroup clubOverlayCG;
	CanvasGroup challengeOverlayCG;
    FadeableLayer clubOverlayFade;
	FadeableLayer challengeOverlayFade;
	GameObject challengeOverlay;

	/// <summary>
	/// Vertical limits in camera units. snapToYMin is the top (0) and snapToYMax is the negative
	/// bottom, e.g. -500 * 0.015 = -7.5 for the squad screen.
	/// </summary>
	float snapToY;
	public float squadMaxY = 500f;
	public float shopMaxY = 1200f;
	public float clubMaxY = 700f;
	public float challengeMaxY = 700f;

	float snapToYMin;
	float snapToYMax;
	float currentY;
	/// <summary>
	/// Converts pixel distances to camera local units. It is scaled by widthDif on narrow devices.
	/// </summary>
	[HideInInspector] public float worldToPixelRatio = 0.015f;
	/// <summary>
	/// Valid screen indices run from minScreen to maxScreen. Child index and nav tab index are
	/// screen + 2.
	/// </summary>
	int minScreen = -2;
    int maxScreen = 2;
	int ScreenToReset;
	/// <summary>
	/// True while the camera is between the vertical limits. False means Update eases it back
	/// toward snapToY.
	/// </summary>
	bool verticallyInBounds = true;
	public float verticalFriction;
    [HideInInspector] public bool detectOffscreenRelease;
	float verticalVelocityLimit = 5f;

	public bool doNotUpdate=false;
    public bool beingMoved;
	public bool startedMoving = false;
	/// <summary>
	/// Swipe speeds within ±0.2 count as no swipe, both while dragging and when deciding a page
	/// change on release.
	/// </summary>
	float swipeThreshold = 0.2f;
	bool runOnce = true;

	public Vector2 screenVelocity;
	public float screenVerticalVelocity;
	/// <summary>
	/// Signed share of one screen width dragged away from the snap point. Beyond ±50 a release
	/// changes page.
	/// </summary>
	public float percentageToNextScreen;

	float intermediateX;
	float velocityWorkingX;

	public bool clubScrollDownButtonEnabled = true;
	GameObject clubScrollDown;

	bool offscreenDonationIndicatorsEnabled = true;
	GameObject clubDonationOffscreenUp;
	GameObject clubDonationOffscreenDown;
	/// <summary>
	/// Card world y positions captured once per movement by
	/// determineDonationOffscreenBtnVisibility. They are cleared and rebuilt when startedMoving is
	/// false.
	/// </summary>
	public List<float> donationCardYLocations = new List<float> ();
	Clan clan;
	SocketClient socket;

	public void SetOffscreenDonationIndicatorsEnabled(bool enabled)
	{
		// Enabling recomputes visibility at once. Disabling hides both buttons, looking them up
		// lazily because they may not have been cached yet.
		offscreenDonationIndicatorsEnabled = enabled;
		if (enabled) {
			determineDonationOffscreenBtnVisibility ();
		} else {
			if (clubDonationOffscreenUp == null)
			{
				clubDonationOffscreenUp = GameObject.Find ("Club-DonationOffscreenUp");
			}
			if (clubDonationOffscreenDown == null)
			{
				clubDonationOffscreenDown = GameObject.Find ("Club-DonationOffscreenDown");
			}
			clubDonationOffscreenUp.SetActive (false);
			clubDonationOffscreenDown.SetActive (false);
		}
	}

	/// <summary>
	/// Overlay alpha captured when a snap starts; LerpOverlayAlpha fades from this value toward the
	/// target as t1 rises.
	/// </summary>
	float currentAlphaScreen;
	float currentAlphaChallenge;

	void Start()
	{
		initialiseScreenController();
	}

	bool initialiseScreen=false;
	void initialiseScreenController()
	{
		// The guard makes initialisation run once, whether reached from Start or from
		// MoveToScreen.
		if (initialiseScreen) {
			return;
		} else {
			initialiseScreen = true;
		}

		sliderRect = GetComponent<RectTransform> ();
		navBar = FindObjectOfType<MainMenuNavBar> ();
		cameraPos = Camera.main.transform.parent;

		topBar = GameObject.Find ("TopBar2(Clone)");

		clubOverlay = GameObject.Find ("OverlayCanvas").transform.Find ("ClubOverlay").gameObject;
        clubOverlayFade = clubOverlay.GetComponent<FadeableLayer>();
        clubOverlayCG = clubOverlay.GetComponent<CanvasGroup>();

		challengeOverlay = GameObject.Find ("OverlayCanvas").transform.Find ("ChallengeTopPanel(Clone)").gameObject;
		challengeOverlayFade = challengeOverlay.GetComponent<FadeableLayer> ();
		challengeOverlayCG = challengeOverlay.GetComponent<CanvasGroup> ();

		clan = GameObject.Find ("Clan").GetComponent<Clan> ();
		socket = GameObject.Find ("SocketClient").GetComponent<SocketClient> ();

		// widthDif compares the screen's width/height to this reference. A 1080x2160 screen gives
		// 0.5 / 0.5622 ≈ 0.889.
		float aspectRatio9by16 = 0.5622189f;
		float currentAspectRatio = (float)Screen.width / Screen.height;
		float widthDif = currentAspectRatio / aspectRatio9by16;
		Debug.Log ("###################################  Camera.Main.Aspect = " + Camera.main.aspect + "  ###################################");
		Debug.Log ("###################################  RatioCurrentScreen = " + currentAspectRatio + "  ###################################");

		float ratio = Camera.main.aspect;
		// The branches pick a layout by camera aspect. At 0.562 and above, and below 0.46, no
		// change is made; the two bands between get their own offsets.
		if (ratio >= 0.562) //regular resolution
		{
			
		}
		else if (ratio >= 0.50)  //19:8 resolution
		{
			GameManager.instance.is19by8ResolutionDevice = true;
			GameManager.instance.isUltraThinDevice = false;
			GameManager.instance.thinRatio = widthDif;
			// With widthDif 0.889 the ratio becomes 0.015 * 0.889 ≈ 0.0133, and the reference
			// height below becomes 667 / 0.889 ≈ 750. Taller reference heights shrink UI to fit
			// the narrower width.
			worldToPixelRatio = 0.015f * widthDif;

			GameObject.Find ("OverlayCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("OverlayCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);
			GameObject.Find ("GeneralCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("GeneralCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);
			GameObject.Find ("PersistantCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("PersistantCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);

			// These canvases are scaled by transform rather than CanvasScaler, so they take the
			// new ratio directly.
			GameObject.Find ("GameCanvas").transform.localScale = new Vector3(worldToPixelRatio, worldToPixelRatio, worldToPixelRatio);
			GameObject.Find ("ModalCanvas").transform.localScale = new Vector3(worldToPixelRatio, worldToPixelRatio, worldToPixelRatio);

			//UI Elements
			GameObject navBar19by8 = GameObject.Find ("NavigationBarSlide");
			navBar19by8.transform.Find ("Background").gameObject.SetActive (true);
			navBar19by8.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 38f);

			GameObject topBar19by8 = GameObject.Find ("TopBar2(Clone)");
			topBar19by8.transform.Find ("Background").gameObject.SetActive (true);
			topBar19by8.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -25f);

			GameObject userInfo19by8 = GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo");
			userInfo19by8.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 5f);

			GameObject optionsPanel19by8 = GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/MainContents/OptionsPanel");
			optionsPanel19by8.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (57.2f, -42f);

			GameObject squadPitch19by8 = GameObject.Find ("GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/TacticsPitchTemplate");
			squadPitch19by8.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -60.7f);

			GameObject shopPlayerCards19by8 = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/PlayerCardsSection");
			shopPlayerCards19by8.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f,512f);

			GameObject clubOverlay = GameObject.Find ("OverlayCanvas/ClubOverlay");
			clubOverlay.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 22f);

			GameObject clubMessagebar = GameObject.Find ("OverlayCanvas/ClubOverlay/Club-MessageBar");
			clubMessagebar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 48f);
		}
		else if (ratio >= 0.46) //UltraThin resolution
		{
			// Same canvas scaling as the 19:8 band, but with its own anchored offsets and extra
			// shop section positions.
			GameManager.instance.isUltraThinDevice = true;
			GameManager.instance.is19by8ResolutionDevice = false;
			GameManager.instance.thinRatio = widthDif;
			worldToPixelRatio = 0.015f * widthDif;
			//Canvas
			GameObject.Find ("OverlayCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("OverlayCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);
			GameObject.Find ("GeneralCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("GeneralCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);
			GameObject.Find ("PersistantCanvas").GetComponent<CanvasScaler> ().referenceResolution = new Vector2(GameObject.Find("PersistantCanvas").GetComponent<CanvasScaler>().referenceResolution.x, 667f / widthDif);

			GameObject.Find ("GameCanvas").transform.localScale = new Vector3(worldToPixelRatio, worldToPixelRatio, worldToPixelRatio);
			GameObject.Find ("ModalCanvas").transform.localScale = new Vector3(worldToPixelRatio, worldToPixelRatio, worldToPixelRatio);
			
			//UI Elements
			GameObject navBarUltraThin = GameObject.Find ("NavigationBarSlide");
			navBarUltraThin.transform.Find ("Background").gameObject.SetActive (true);
			navBarUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 38.5f);

			GameObject topBarUltraThin = GameObject.Find ("TopBar2(Clone)");
			topBarUltraThin.transform.Find ("Background").gameObject.SetActive (true);
			topBarUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -50f);

			GameObject userInfoUltraThin = GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/MainContents/UserInfo");
			userInfoUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 9.3f);

			GameObject optionsPanelUltraThin = GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/MainContents/OptionsPanel");
			optionsPanelUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (57.2f, -33.7f);

			GameObject socialUIUltraThin = GameObject.Find ("GameCanvas/ScreenScroller/MainScreen/Vid-FacebookButtons");
			socialUIUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (58.9f, 259f);

			GameObject squadPitchUltraThin = GameObject.Find ("GameCanvas/ScreenScroller/SquadScreen/ScrollView/Viewport/Content/TacticsPitchTemplate");
			squadPitchUltraThin.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -42f);

			GameObject shopPlayerCards = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/PlayerCardsSection");
			shopPlayerCards.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 544.9f);

			GameObject shopCardPacks = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CardPacksSection");
			shopCardPacks.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 257f);

			GameObject shopCoins = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CoinsBuySection");
			shopCoins.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -103f);


			GameObject shopCash = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/CashBuySection");
			shopCash.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -489f);


			GameObject shopKit = GameObject.Find ("GameCanvas/ScreenScroller/ShopScreenScroll/ScrollView/Viewport/Content/KitBuySection");
			shopKit.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -812f);

			GameObject clubOverlay = GameObject.Find ("OverlayCanvas/ClubOverlay");
			clubOverlay.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 42f);

			GameObject clubMessagebar = GameObject.Find ("OverlayCanvas/ClubOverlay/Club-MessageBar");
			clubMessagebar.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, -15f);
		}
	}

	void Update()
	{
		// Dragging and doNotUpdate freeze all easing, overlay and vertical physics; the club
		// indicators below still refresh every frame.
		if (!beingMoved && !doNotUpdate)
		{
			UpdateScreenPosition();
		}

		if (currentScreen == 1)
		{
			determineScrollDownBtnVisibility ();

			determineDonationOffscreenBtnVisibility ();
		}
	}

	void UpdateScreenPosition()
	{
		if (screensNeedResetting)
		{
			// Runs before the ease so the camera's x lerp and the zeroed y apply in the same
			// frame.
			ResetScreenPositons();
			screensNeedResetting = false;
		}

		// Quartic ease-out: at t1 = 0.5 the camera is 1 - 0.5^4 = 93.75% of the way to snapToX, so
		// most travel happens early.
		float t1b = 1 - t1;
		float tT1 = 1 - Mathf.Pow(t1b, 4);

		// Only x is eased; y and z are carried over from the current position so vertical
		// scrolling is unaffected.
		cameraPos.localPosition = Vector3.Lerp(new Vector3(currentX * worldToPixelRatio, cameraPos.localPosition.y, cameraPos.localPosition.z), new Vector3(snapToX * worldToPixelRatio, cameraPos.localPosition.y, cameraPos.localPosition.z), tT1);

		//Fade in Clan Overlay
		if (currentScreen == 2) 
		{
			// Shows the overlay for the target screen using t1. Every other overlay is forced to
			// zero alpha below, each frame.
			LerpOverlayAlpha (challengeOverlayCG, challengeOverlayFade, true);
		} 
		else if (currentScreen == 1) 
		{
			LerpOverlayAlpha (clubOverlayCG, clubOverlayFade, true);
		}

		//Hide Non Visible Overlays
		if (currentScreen != 2) 
		{
			HideOverlay(challengeOverlayCG, challengeOverlayFade);
		}
		if (currentScreen != 1) 
		{
			HideOverlay (clubOverlayCG, clubOverlayFade);
		}

		if (t1 < 1)
		{
			t1 += Time.deltaTime / snapTimeX;
		}
		else
		{
			// t1 overshoots 1 on the final step and is clamped here, so this block runs once per
			// completed snap rather than every frame.
			if (t1 > 1)
			{
				//If we're on the first shop screen, turn up player cards
				if(currentScreen == minScreen)
					GameManager.instance.TurnShopPlayerCards();

				t1 = 1;
			}
			if (ScreenToReset != 0)
				ScreenToReset = 0;
		}

		if (screenRect != null)
		{
			if (verticallyInBounds == true)
			{
				// Below 0.025 the momentum is treated as stopped. Higher bands use a larger base.
				// If verticalFriction is below 1, slow movement decays faster than fast. With 0.5
				// and velocity 0.8, the per-second factor is 0.025, about 0.94 per frame at 60
				// fps.
				if (Mathf.Abs(screenVerticalVelocity) > 0.025f)
				{
					if (Mathf.Abs (screenVerticalVelocity) < 1f) {
						screenVerticalVelocity *= Mathf.Pow (verticalFriction / 20f, Time.deltaTime);
					}
					else if (Mathf.Abs (screenVerticalVelocity) < 3f) {
						screenVerticalVelocity *= Mathf.Pow (verticalFriction / 5f, Time.deltaTime);
					}
					else if (Mathf.Abs (screenVerticalVelocity) < 6f) {
						screenVerticalVelocity *= Mathf.Pow (verticalFriction / 2f, Time.deltaTime);
					}
					else {
						screenVerticalVelocity *= Mathf.Pow(verticalFriction, Time.deltaTime);
					}
					cameraPos.localPosition += new Vector3(0, screenVerticalVelocity * worldToPixelRatio, 0);
				}

				// The camera's viewport centre in world y is compared against the limits, not
				// cameraPos directly.
				float cameraYValue = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, Camera.main.nearClipPlane)).y;
				if (cameraYValue > snapToYMin)
				{
					snapToY = snapToYMin;
				}
				else if (cameraYValue < snapToYMax)
				{
					snapToY = snapToYMax;
				}

				// Crossing a limit records the start point, restarts t2 and switches to
				// spring-back mode. Velocity is clamped to ±5 so the overshoot stays short.
				if(cameraYValue > snapToYMin || cameraYValue < snapToYMax)
				{
					currentY = cameraYValue;
					t2 = 0;
					verticallyInBounds = false;
					if(screenVerticalVelocity < -verticalVelocityLimit)
					{
						screenVerticalVelocity = -verticalVelocityLimit;
					}
					if(screenVerticalVelocity > verticalVelocityLimit)
					{
						screenVerticalVelocity = verticalVelocityLimit;
					}
				}
			}
			else
			{
				if(screenVerticalVelocity < -verticalVelocityLimit)
				{
					screenVerticalVelocity = -verticalVelocityLimit;
				}
				if(screenVerticalVelocity > verticalVelocityLimit)
				{
					screenVerticalVelocity = verticalVelocityLimit;
				}

				// In spring-back mode currentY keeps drifting with the remaining momentum while
				// the lerp weight t2 pulls the camera toward snapToY. At t2 = 1 it sits exactly on
				// the limit.
				if (Mathf.Abs(screenVerticalVelocity) > 0.025f)
				{
					screenVerticalVelocity *= Mathf.Pow(verticalFriction, Time.deltaTime);
					currentY = currentY + (screenVerticalVelocity * worldToPixelRatio);

					float t2b = Mathf.Lerp(currentY, snapToY, t2);

					cameraPos.localPosition = new Vector3(cameraPos.localPosition.x, t2b, cameraPos.localPosition.z);
				}
				else if (detectOffscreenRelease == true)
				{
					// After a vertical release on other screens, a velocity of 1 restarts the lerp
					// branch above so the camera finishes its return. On screen 0 momentum is
					// zeroed and the flag remains set.
					if (currentScreen == 0) {
						screenVerticalVelocity = 0f;
					} else {
						screenVerticalVelocity = 1f;
						detectOffscreenRelease = false;
					}
				}

				if (t2 < 1)
				{
					t2 += Time.deltaTime / snapTimeY;
				}
			}
		}
	}

	void HideOverlay(CanvasGroup canvasGroup, FadeableLayer fadeableLayer)
	{
		fadeableLayer.SetFadeAmount (0);
		canvasGroup.alpha = 0;
		// Both flags are cleared together so a hidden overlay neither catches nor reacts to input.
		if (canvasGroup.blocksRaycasts) {
			canvasGroup.blocksRaycasts = false;			
			canvasGroup.interactable = false;
		}
	}
	void LerpOverlayAlpha(CanvasGroup canvasGroup, FadeableLayer fadeableLayer, bool showOverlay)
    {
        var alphaFade = showOverlay ? 1 : 0;
        // Uses the snap progress t1 as the lerp weight. Mathf.Lerp clamps it, so t1 overshooting 1
        // holds the target alpha.
        fadeableLayer.SetFadeAmount(Mathf.Lerp(currentAlphaScreen, alphaFade, t1));
        canvasGroup.alpha = Mathf.Lerp(currentAlphaScreen, alphaFade, t1);
		canvasGroup.blocksRaycasts = showOverlay;
		canvasGroup.interactable = showOverlay;
	}

	IEnumerator showTopBarForDurationCoroutine;

	public void ShowTopBarForDuration(float seconds) {
		// A previous timer is stopped so an earlier, shorter call cannot hide the bar early.
		if (showTopBarForDurationCoroutine != null) {
			StopCoroutine (showTopBarForDurationCoroutine);
		}
		showTopBarForDurationCoroutine = ShowTopBarForDurationCoroutine (seconds);
		StartCoroutine(showTopBarForDurationCoroutine);
	}

	IEnumerator ShowTopBarForDurationCoroutine(float seconds) {
		ChangeTopBarVisibility (true);
		yield return new WaitForSeconds (seconds);
		// The bar is hidden again only if the club screen is still showing; elsewhere it stays
		// visible.
		if (currentScreen == 1) {
			ChangeTopBarVisibility (false);
		}
	}

	public void ChangeTopBarVisibility(bool visible) 
	{
		if (topBar != null) {
			topBar.SetActive(visible);
		}
	}

	public void cleanupScreen(){
		// Called by MoveToScreen before currentScreen changes, so it tidies up the screen being
		// left.
		if(currentScreen==-1){ ///SQUAD

			if(Tactics.swappingPlayerCard == true){
				Tactics.cancelPlayerSwap();
			}
			
			//Close modal dropdown
			GameObject.Find("MenuGlobals").GetComponent<PlayerDropDownController>().HideDropDown();
		}
	}

	public void MoveCameraToShopLink(string shopLocation)
	{
		// Set before MoveToScreen so the vertical reset is skipped and the y position assigned
		// next is not zeroed on the next Update.
		shopLinkClicked = true;
		MoveToScreen(-2);
		cameraPos.localPosition = new Vector3(cameraPos.localPosition.x, GameObject.Find(shopLocation).GetComponent<RectTransform>().position.y, cameraPos.localPosition.z);
	}

	public void MoveToScreen(int screenVal)
	{
		// Lets this run even if Start has not yet run, since every reference used below depends on
		// it.
		initialiseScreenController ();
		int index = 0;
		foreach (Transform child in transform) 
		{
			// Every direct child needs a GraphicRaycaster or this access throws. Only child
			// screenVal + 2 keeps input, e.g. child 0 for screen -2.
			child.GetComponent<GraphicRaycaster> ().enabled = false;
			if (index == screenVal + 2) 
			{
				child.GetComponent<GraphicRaycaster> ().enabled = true;
			}
			index++;
		}
			
		cleanupScreen();


		// A page change cancels any vertical momentum and spring-back left from the previous
		// screen.
		verticallyInBounds = true;
		screenVerticalVelocity = 0;
		detectOffscreenRelease = false;

		if (shopLinkClicked) 
		{
			shopLinkClicked = false;
		}
		else
		{
			screensNeedResetting = true;
		}

		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		if(gm.squadViewStats == true){
			gm.squadViewStats = false;
			gm.toggleSquadCardsStats(false, false, -1);
		}
		if(gm.squadFilter > 0){
			gm.squadFilter = 0;
			gm.toggleSquadFilter(gm.squadFilter, true);
		}

		navBar = FindObjectOfType<MainMenuNavBar> ();
		cameraPos = Camera.main.transform.parent;
		clubOverlay = GameObject.Find ("OverlayCanvas").transform.Find ("ClubOverlay").gameObject;
		challengeOverlay = GameObject.Find ("OverlayCanvas").transform.Find ("ChallengeTopPanel(Clone)").gameObject;
		sliderRect = GetComponent<RectTransform> ();
		// Target x is screen width times index. With 750-pixel screens, screen -2 snaps to -1500.
		snapToX = sliderRect.rect.height / aspectRatio * screenVal;
		// The ease starts from wherever the camera is now, including a partial drag.
		currentX = cameraPos.localPosition.x / worldToPixelRatio;

		if (currentScreen != 0)
		{
			ScreenToReset = currentScreen;
		}

		// Re-selecting the current screen leaves t1 as it is, so no new ease or analytics event is
		// triggered.
		if (currentScreen != screenVal)
		{
			t1 = 0;
			if (screenVal == -2) {
				Analytics.CustomEvent ("ShopScreenVisit");
				AppsFlyer.trackEvent ("ShopScreenVisit", "true");
			}
		}
		currentScreen = screenVal;

		// Starting alphas for this snap's fade are taken after the target screen is set.
		currentAlphaScreen = clubOverlayFade.faded;
        currentAlphaChallenge = challengeOverlay.GetComponent<CanvasGroup>().alpha;

		navBar.SelectTab(screenVal + 2, screenVal,false);

		if(screenVal==-1 && GameManager.instance.gameData.dataPackChanged != 1){
			//A bit hacky, but we need to destory this in case the ui cleanup isn't complete resulting in our new modal not showing.
			GameObject mc = GameObject.Find ("DatapackChangeCanvas(Clone)");
			if (mc != null) {
				GameObject.Destroy (mc);
			}
			
			ModalController.Instance().ShowDataPackNoDataPackModal();
		}

		if (screenVal == 2) {
			// On screen 2 the top bar shows only when tournamentID is 0.
			bool topBarShouldBeVisible = (gm.gameData.clubData.tournamentID == 0);
			ChangeTopBarVisibility (topBarShouldBeVisible);
		}

		if (screenVal == 1) 
		{
			ChangeTopBarVisibility (false);
			clan.CalculateClubScreenHeight (true);
			// The 5-second heartbeat is set only when clanID is above 0; otherwise the interval is
			// left as it was.
			if (gm.gameData.clanData.clanID > 0) {
				//On Club screen
				socket.ChangeHeartbeatInterval (5f);

				if (clubScrollDown == null) {
					clubScrollDown = GameObject.Find ("Club-ScrollDown");
					clubScrollDown.GetComponentInChildren<Text> ().text = Translation.GetText ("string-scrolldown");
				}
				if (clubDonationOffscreenUp == null)
				{
					clubDonationOffscreenUp = GameObject.Find ("Club-DonationOffscreenUp");
				}
				if (clubDonationOffscreenDown == null)
				{
					clubDonationOffscreenDown = GameObject.Find ("Club-DonationOffscreenDown");
				}
				// The indicators start hidden and are re-evaluated by Update on the following
				// frames.
				clubScrollDown.SetActive (false);
				clubDonationOffscreenUp.SetActive (false);
				clubDonationOffscreenDown.SetActive (false);
			}
		} else {
			//Not on Club screen
			socket.ChangeHeartbeatInterval (10f);
			// Stops a pending timer so it cannot change the bar after the club screen is left.
			if (showTopBarForDurationCoroutine != null) {
				StopCoroutine (showTopBarForDurationCoroutine);
			}
			if (screenVal != 2) {
				ChangeTopBarVisibility (true);
			}
		}

		//Set the correct component animators for header icons in top bar (depending on current screen)
		MenuPrefabController menuCont = GameObject.Find ("SceneManager").GetComponent<MenuPrefabController>();
		menuCont.SetScreenAnimators (screenVal);

		if (currentScreen == 1)
		{
			// Sets the vertical range up front so Update's bounds check applies before the first
			// vertical drag.
			if (CheckForScrollableClanScreen () && Clan.inAClan) {
				screenRect = GameObject.Find ("ClubsScreen/Club-InClubScreen/ScrollView/Viewport/Content").GetComponent<RectTransform> ();
				snapToYMax = -clubMaxY * worldToPixelRatio;
				snapToYMin = 0;
			}
		}
	}


    public void SlideScreenHorizontally(float movedX)
	{
		//Fade out Clan Overlay
		cameraPos.localPosition = cameraPos.localPosition + new Vector3(movedX * worldToPixelRatio, 0, 0);
		intermediateX = Mathf.SmoothDamp(movedX, 0f, ref velocityWorkingX, 1f);
		// Small drags are zeroed so slow movement never counts as a swipe on release.
		if (intermediateX < swipeThreshold && intermediateX > -swipeThreshold)
		{
			intermediateX = 0;
			velocityWorkingX = 0;
		}
		screenVelocity = new Vector2(intermediateX, 0);

		currentX = cameraPos.localPosition.x / worldToPixelRatio;
		// Resetting t1 makes Update ease from the dragged position if the drag ends without a page
		// change.
		t1 = 0;

		float heightOfSlider = sliderRect.rect.height / aspectRatio;
		float dif = snapToX - currentX;
		// With 750-pixel screens and the camera 400 pixels right of its snap point, dif is -400
		// and the value is -53.3. A release then moves to the next screen up.
		percentageToNextScreen = (dif / heightOfSlider) * 100f;
		FadeOverlays();
		// Negated so the nav bar slider moves the same way as the drag.
		navBar.MoveSliderManually(-percentageToNextScreen);
	}

	public void SlideScreenVertically(float movedY)
	{
		// Each screen that scrolls sets its content and range; screen 0, and screens 1 or 2 when
		// their checks fail, leave the camera still.
		bool isClubScreenScrollable = false;
		if (currentScreen == -1)
		{
			screenRect = GameObject.Find("SquadScreen").GetComponent<RectTransform>();
			snapToYMax = -squadMaxY * worldToPixelRatio;
			snapToYMin = 0;
			isClubScreenScrollable = true;
		}
		if (currentScreen == -2)
		{
			screenRect = GameObject.Find("ShopScreenScroll").GetComponent<RectTransform>();
			snapToYMax = -shopMaxY * worldToPixelRatio; 
			snapToYMin = 0;
			isClubScreenScrollable = true;
		}
		if (currentScreen == 1)
		{
			if (CheckForScrollableClanScreen ()) {
				screenRect = GameObject.Find ("ClubsScreen/Club-InClubScreen/ScrollView/Viewport/Content").GetComponent<RectTransform> ();
				snapToYMax = -clubMaxY * worldToPixelRatio;
				snapToYMin = 0;
				isClubScreenScrollable = true;
			}
		}

		GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

		if (Util.GetArenaLevel (gm.gameData.clubData.gamePoints) >= gm.isTournamentsOpen() && currentScreen == 2)
		{
			screenRect = GameObject.Find("ChallengeScreen/Tournaments/ScrollView/TournamentsPanel").GetComponent<RectTransform>();
			// The tournaments scroll range is the panel height minus the visible viewport height.
			// A panel of 1500 in a viewport of 900 allows a scroll of 600. If the panel is shorter
			// than the viewport, the range is held at 0.
			challengeMaxY = screenRect.rect.height;
			float heightOfScroller = GameObject.Find("ChallengeScreen/Tournaments/ScrollView").GetComponent<RectTransform>().rect.height;
			challengeMaxY = Mathf.Max(0f, challengeMaxY - heightOfScroller);
			snapToYMax = -challengeMaxY * worldToPixelRatio; 
			snapToYMin = 0;
			isClubScreenScrollable = true;
		}


		if (isClubScreenScrollable) {
			// Averages the new drag with the previous velocity to smooth jitter: a move of 10
			// after a velocity of 4 gives 7.
			screenVerticalVelocity = (movedY + screenVerticalVelocity) / 2f;
			cameraPos.localPosition += new Vector3 (0, screenVerticalVelocity * worldToPixelRatio, 0);
		}
	}

	void determineDonationOffscreenBtnVisibility()
	{
		// Nothing happens outside a clan, leaving the buttons as they were.
		if (Clan.inAClan) 
		{
			if (clubDonationOffscreenUp == null)
			{
				clubDonationOffscreenUp = GameObject.Find ("Club-DonationOffscreenUp");
			}
			if (clubDonationOffscreenDown == null)
			{
				clubDonationOffscreenDown = GameObject.Find ("Club-DonationOffscreenDown");
			}
			// Card positions are captured once per movement, cleared and rebuilt only after
			// startedMoving is reset by a release or jump.
			if (!startedMoving) {
				startedMoving = true;
				Transform clubContent = GameObject.Find ("ClubsScreen").transform.Find ("Club-InClubScreen/ScrollView/Viewport/Content");
				if (clubContent != null) {
					donationCardYLocations.Clear ();
					foreach (Transform card in clubContent.transform) {
						// Only active cards with a donation message whose data allows donating are
						// counted.
						if (card.gameObject.activeInHierarchy && card.Find ("DonateCardMessage") != null)
						{
							DonateCardData data = card.Find ("DonateCardMessage").GetComponent<DonateCardData> ();
							if (data.canDonate) {
								donationCardYLocations.Add (card.position.y);
							}
						}
					}
				}
			}
			float topOfScreen = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 1, Camera.main.nearClipPlane)).y;
			float bottomOfScreen = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0, Camera.main.nearClipPlane)).y;
			int numCardsAbove = 0;
			int numCardsBelow = 0;

			float closestUpY = 0;
			float closestDownY = 0;

			foreach (float yPos in donationCardYLocations)
			{
				// A card counts as above when within 1 unit of the top edge or higher. The up
				// target is the last such card in list order, the down target the first card below
				// the bottom edge.
				if (yPos >= (topOfScreen - 1))
				{
					numCardsAbove += 1;
					closestUpY = yPos;
				}
				if (yPos <= bottomOfScreen)
				{
					numCardsBelow += 1;
					if (closestDownY == 0)
					{
						closestDownY = yPos;
					}
				}
			}
			
			if (numCardsAbove > 0 && offscreenDonationIndicatorsEnabled)
			{
				clubDonationOffscreenUp.SetActive (true);
				clubDonationOffscreenUp.GetComponentInChildren<Text> ().text = numCardsAbove.ToString ();
				// Listeners are cleared first because this runs every frame on screen 1 and would
				// otherwise pile up handlers.
				clubDonationOffscreenUp.GetComponent<Button> ().onClick.RemoveAllListeners ();
				clubDonationOffscreenUp.GetComponent<Button> ().onClick.AddListener (() => 
					{
						JumpToDonationMessage (closestUpY);
					});
			}
			else 
			{
				clubDonationOffscreenUp.SetActive (false);
			}

			if (numCardsBelow > 0 && offscreenDonationIndicatorsEnabled)
			{
				clubDonationOffscreenDown.SetActive (true);
				clubDonationOffscreenDown.GetComponentInChildren<Text> ().text = numCardsBelow.ToString ();
				clubDonationOffscreenDown.GetComponent<Button> ().onClick.RemoveAllListeners ();
				clubDonationOffscreenDown.GetComponent<Button> ().onClick.AddListener (() => 
					{
						JumpToDonationMessage (closestDownY);
					});
			}
			else 
			{
				clubDonationOffscreenDown.SetActive (false);
			}
		}
	}

	void JumpToDonationMessage(float yVal)
	{
		// Moves the camera straight to the card's y with no ease, then refreshes both indicators.
		cameraPos.localPosition = new Vector3(cameraPos.localPosition.x, yVal, cameraPos.localPosition.z);
		determineScrollDownBtnVisibility ();
		determineDonationOffscreenBtnVisibility ();
		// Clearing the flag makes the next refresh recapture card positions.
		startedMoving = false;
	}

	void determineScrollDownBtnVisibility()
	{
		// Both values are positive distances downward. With clubMaxY 700 and ratio 0.015 the limit
		// is 10.5; a camera at -7 gives 7 + 2 < 10.5, so the button shows, while at -9 it hides.
		float cameraYMovement = -Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, Camera.main.nearClipPlane)).y;
		float clubMovement = -snapToYMax;
		if (clubScrollDown == null) {
			clubScrollDown = GameObject.Find ("Club-ScrollDown");
		}
		if (clubScrollDown != null) {
			if (cameraYMovement + 2f < clubMovement && clubScrollDownButtonEnabled) {
				clubScrollDown.SetActive (true);
			} else {
				clubScrollDown.SetActive (false);
			}
		}
	}

	public void ScreenReleased()
	{
		beingMoved = false;
		startedMoving = false;
		// A fast leftward swipe or a drag past half a screen moves one screen down, as long as the
		// index stays within minScreen.
		if (screenVelocity.x < -swipeThreshold || percentageToNextScreen > 50)
		{
			if(currentScreen -1 >= minScreen)
			{
				MoveToScreen(currentScreen - 1);
			}
		}

		if (screenVelocity.x > swipeThreshold || percentageToNextScreen < -50)
		{
			if(currentScreen + 1 <= maxScreen)
			{
				MoveToScreen(currentScreen + 1);
			}
		}
		// Cleared after use so the next drag starts from zero.
		percentageToNextScreen = 0;
		screenVelocity = Vector2.zero;

        currentAlphaScreen = clubOverlayFade.faded;
        currentAlphaChallenge = challengeOverlay.GetComponent<CanvasGroup>().alpha;

        navBar.StopMovingSliderManually();
		// Turns input back on for the parent canvas group after the drag.
		transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public void ScreenReleasedVertical()
	{
		beingMoved = false;
		startedMoving = false;
		verticallyInBounds = true;
		// Lets Update's spring-back finish the return to the limit once momentum dies.
		detectOffscreenRelease = true;
		transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	public float getAspectRatio(){
		return aspectRatio;
	}

	void OptimiseRaycastTargets(int screen)
	{
		GraphicRaycaster[] destinationGr;
		// Disables every raycaster under GameCanvas, then enables those under the chosen screen.
		// An unknown index leaves none disabled and all enabled.
		GraphicRaycaster[] originGr = GameObject.Find ("GameCanvas").GetComponentsInChildren<GraphicRaycaster> ();

		switch (screen)
		{
			case -2:
				destinationGr = GameObject.Find ("ShopScreenScroll").GetComponentsInChildren<GraphicRaycaster> ();
				break;
			case -1:
				destinationGr = GameObject.Find ("SquadScreen").GetComponentsInChildren<GraphicRaycaster> ();
				break;
			case 0:
				destinationGr = GameObject.Find ("MainScreen").GetComponentsInChildren<GraphicRaycaster> ();
				break;
			case 1:
				destinationGr = GameObject.Find ("ClubsScreen").GetComponentsInChildren<GraphicRaycaster> ();
				break;
			case 2:
				destinationGr = GameObject.Find ("ChallengeScreen").GetComponentsInChildren<GraphicRaycaster> ();
				break;
			default:
				originGr = new GraphicRaycaster[0];
				destinationGr = GameObject.Find ("GameCanvas").GetComponentsInChildren<GraphicRaycaster> ();
				break;
		}
		for (int i = 0; i < originGr.Length; i++)
		{
			originGr [i].enabled = false;
		}
		for (int i = 0; i < destinationGr.Length; i++)
		{
			destinationGr [i].enabled = true;
		}
	}

	public void RepositionAdjacentScreens()
	{
		// The camera's centre y is converted back to pixels so neighbouring screens can be offset
		// by the same amount.
		float cameraYMovement = Camera.main.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, Camera.main.nearClipPlane)).y / worldToPixelRatio;

		if (currentScreen == -1)
		{
			RectTransform shopScreen = GameObject.Find ("ShopScreenScroll").GetComponent<RectTransform> ();
			RectTransform mainScreen = GameObject.Find ("MainScreen").GetComponent<RectTransform> ();
			// Aligns neighbours to the current vertical scroll so a sideways slide shows them at
			// the same height.
			if (cameraYMovement != shopScreen.anchoredPosition.y)
			{
				shopScreen.anchoredPosition = new Vector2(shopScreen.anchoredPosition.x, cameraYMovement);
				mainScreen.anchoredPosition = new Vector2(mainScreen.anchoredPosition.x, cameraYMovement);
			}
		}
		if (currentScreen == -2)
		{
			RectTransform squadScreen = GameObject.Find ("SquadScreen").GetComponent<RectTransform> ();
			if (cameraYMovement != squadScreen.anchoredPosition.y)
			{
				squadScreen.anchoredPosition = new Vector2(squadScreen.anchoredPosition.x, cameraYMovement);
			}
		}
		if (currentScreen == 1)
		{
			RectTransform challengeScreen = GameObject.Find ("ChallengeScreen").GetComponent<RectTransform> ();
			RectTransform mainScreen = GameObject.Find ("MainScreen").GetComponent<RectTransform> ();
			if (cameraYMovement != challengeScreen.anchoredPosition.y)
			{
				challengeScreen.anchoredPosition = new Vector2(challengeScreen.anchoredPosition.x, cameraYMovement);
				mainScreen.anchoredPosition = new Vector2(mainScreen.anchoredPosition.x, cameraYMovement);
			}
		}
		if (currentScreen == 2)
		{
			RectTransform clubsScreen = GameObject.Find ("ClubsScreen").GetComponent<RectTransform> ();
			if (Clan.inAClan && GameObject.Find("Club-InClubScreen").transform.Find("ScrollView").gameObject.activeSelf)
			{
				// A scrollable club screen in a clan is shifted by clubMaxY on top of the camera
				// offset.
				clubsScreen.anchoredPosition = (Vector2)new Vector3(clubsScreen.anchoredPosition.x, clubMaxY + cameraYMovement);
			}
			else
			{
				clubsScreen.anchoredPosition = new Vector2(clubsScreen.anchoredPosition.x, cameraYMovement);
			}
		}
		//If we are on the main screen and in a club that is ithin the scrollable band
		if (currentScreen == 0 && Clan.inAClan && GameObject.Find ("ClubsScreen") != null && GameObject.Find ("ClubsScreen/Club-InClubScreen") != null && GameObject.Find ("ClubsScreen/Club-InClubScreen/ScrollView").gameObject.activeSelf)
		{
			RectTransform clubsScreen = GameObject.Find ("ClubsScreen").GetComponent<RectTransform> ();
			clubsScreen.anchoredPosition = (Vector2)new Vector3(clubsScreen.anchoredPosition.x, clubMaxY);
		}
	}

	public void ResetScreenPositons()
	{
		string[] screens = {"ShopScreenScroll", "SquadScreen", "MainScreen", "ClubsScreen", "ChallengeScreen"};
		for (int i = 0; i < screens.Length; i++) 
		{
			RectTransform screen = GameObject.Find (screens [i]).GetComponent<RectTransform> ();
			// Zeroes each screen's vertical offset, undoing RepositionAdjacentScreens.
			if (screen.anchoredPosition.y != 0)
			{
				screen.anchoredPosition = new Vector2 (screen.anchoredPosition.x, 0);
			}
		}

		Transform cameraPosition = Camera.main.transform.parent;
		//if we are in a club, but not on the venue tab where no vertical movement is allowed
		if (currentScreen == 1 && Clan.inAClan && GameObject.Find ("Club-InClubScreen").transform.Find ("ScrollView").gameObject.activeSelf)
		{
			//Don't reset
		}
		else if (cameraPosition.localPosition.y != 0 || (currentScreen == 1 && !Clan.inAClan))
		{
			cameraPosition.localPosition = new Vector3(cameraPosition.localPosition.x, 0, cameraPosition.localPosition.z);
		}
		// Also clears spring-back mode and momentum so Update starts from rest.
		verticallyInBounds = true;
		screenVerticalVelocity = 0;
	}

	void FadeOverlays()
	{
		if (currentScreen == 1)
		{
			float clubAlpha = 0f;
			// The overlay stays fully visible until the drag passes 50%, then fades over the next
			// 25%. At 60 it drops to 1 - 0.4 = 0.6, and at 75 it reaches 0.
			if (percentageToNextScreen > 50)
			{
				clubAlpha = Mathf.Abs(percentageToNextScreen - 50f) * 4f / 100f;
			}

			if (clubAlpha > 1)
			{
				clubAlpha = 1;
			}
			clubOverlayCG.alpha = 1 - clubAlpha;
            clubOverlayFade.SetFadeAmount(1 - clubAlpha);
		}
		if (currentScreen == 0 && percentageToNextScreen < 0)
		{
			float challengeAlpha = 0f;
			// The same ramp in reverse for dragging away from screen 0: -60 gives 0.4, and -75 or
			// beyond gives 1.
			if (percentageToNextScreen < -50)
			{
				challengeAlpha = Mathf.Abs(percentageToNextScreen + 50f) * 4f / 100f;
			}

			if (challengeAlpha > 1)
			{
				challengeAlpha = 1;
			}
			clubOverlayCG.alpha = challengeAlpha;
            clubOverlayFade.SetFadeAmount(challengeAlpha);
		}
	}

	bool CheckForScrollableClanScreen()
	{
		GameObject screenShowing = GameObject.Find ("ClubsScreen").transform.Find ("Club-NotInClubScreen").gameObject;
		//check that searchpanel, club overview and social panel have being destoryed before scrolling
		return !(clan.searchPanel.activeSelf || screenShowing.activeSelf || clan.socialPanel.activeSelf);
	}
}
