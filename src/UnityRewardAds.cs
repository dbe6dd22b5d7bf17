/*
 * Each button carrying this component shows an AdMob rewarded video when clicked and grants cash
 * through GameManager when the reward event fires. The SDK event handlers are attached once across
 * all instances, guarded by a shared flag in UnityRewardAdsState, and every Awake then requests an
 * ad. Before showing, the clicked button's name is stored in UnityRewardAdsState.activeButton so
 * the reward handler knows which button to credit. A finished load raises the static
 * enableButtonRequired flag, which the next Update of any instance consumes to recolour the
 * end-match button, and closing an ad requests the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
using GoogleMobileAds.Api;

public class UnityRewardAds : MonoBehaviour
{
    /// <summary>
    /// Taken from the GameObject name in Start and used as the reward key, so renaming the button
    /// object changes what is passed to giveRewardVideoCash.
    /// </summary>
    string buttonName;

    private const string testUnitId = "ca-app-pub-3940256099942544/5224354917";
    private const string alleVioAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
    private const string fenbeRoAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID_PUBLISHER_ONE";
    private const string syviVelAdUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID_PUBLISHER_TWO";

    /// <summary>
    /// Static, so one flag is shared by every instance: the load handler sets it, and Update clears
    /// it after recolouring.
    /// </summary>
    public static bool enableButtonRequired;

    void Start()
    {
        buttonName = gameObject.name;
        Util.DebugLog("*************** UnityRewardAds.cs start() this.gameObject.name: " + buttonName);

        // adding a listener to the button
        gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {ShowRewardVideo();} );  

        // The label is optional; only buttons with a child named "Connect Text" get their caption
        // set.
        Transform connectText = transform.Find("Connect Text");
        if (connectText != null)
        {
            connectText.GetComponent<Text>().text = Translation.GetText("free") + " " + Translation.GetText("shopScreen-cash");
        }
    }

    void Awake()
    {
        Util.DebugLog("*************** UnityRewardAds.cs awake() this.gameObject.name: " + gameObject.name);

        RewardBasedVideoAd admobrewardBasedVideo = RewardBasedVideoAd.Instance;

        // Instance methods are subscribed, so the first instance to wake handles events for every
        // later button; later instances skip this block.
        if (!UnityRewardAdsState.adMobRewardBasedEventHandlersSet)
        {
            // Called when an ad request has successfully loaded.
            admobrewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            // Called when an ad request failed to load.
            admobrewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            // Called when an ad is shown.
            admobrewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            // Called when the ad starts to play.
            admobrewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            // Called when the user should be rewarded for watching a video.
            admobrewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            // Called when the ad is closed.
            admobrewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            // Called when the ad click caused the user to leave the application.
            admobrewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            // Set this so this only happens once
            UnityRewardAdsState.adMobRewardBasedEventHandlersSet = true;
        }

        // Awake runs before Start, so any pending recolour is dropped before this instance
        // requests its own ad.
        enableButtonRequired = false;

        LoadRewardVideo();
    }

    public void Update()
    {
        if (enableButtonRequired)
        {
            // Looked up by name only when a load has just completed, not on every frame.
            GameObject endMatchButton = GameObject.Find("AdsButtonEndMatch");

            if (endMatchButton != null)
            {
                Button button = endMatchButton.transform.GetComponent<Button>();
                var colors = button.colors;
                colors.normalColor = new Color(255f, 255f, 255f, 255f);
                button.colors = colors;;
                endMatchButton.transform.Find("Text").GetComponent<Text>().color = Color.white;
            }

            // Cleared even when the end-match button is absent, so a load that finishes while it
            // is off-screen never recolours it.
            enableButtonRequired = false;
        }
    }

    private void LoadRewardVideo()
    {
        Util.DebugLog("*************LoadRewardVideo()");

        // The default unit is replaced by a publisher-specific one; the first check wins when both
        // are true.
        string adID = alleVioAdUnitId;

        if (Util.IsFenbeRoPublished())
        {
            adID = fenbeRoAdUnitId;
        }
        else if (Util.IsRussiaPublished())
        {
            Debug.Log("Using syvivel AD Unit ID.");
            adID = syviVelAdUnitId;
        }

        RewardBasedVideoAd admobRewardBasedVideo = RewardBasedVideoAd.Instance;
        // A plain request with no targeting or extras.
        AdRequest request = new AdRequest.Builder().Build();
        admobRewardBasedVideo.LoadAd(request, adID);
    }

    public void ShowRewardVideo()
    {
        Util.DebugLog("*************ShowRewardVideo() this.button.name: " + buttonName);

        // Recorded before the load check, so even a failed attempt changes the button that a later
        // reward will credit.
        UnityRewardAdsState.activeButton = buttonName;

        RewardBasedVideoAd admobRewardBasedVideo = RewardBasedVideoAd.Instance;

        if (admobRewardBasedVideo.IsLoaded())
        {
            Util.DebugLog("ShowRewardVideo IsReady");
            admobRewardBasedVideo.Show();

            // When the end-match button is on screen, the VideoAdPanel button is also clicked in
            // code right after the ad is shown.
            if (GameObject.Find("AdsButtonEndMatch"))
            {
                GameObject previewButton = GameObject.Find("VideoAdPanel/Button");

                if (previewButton != null)
                {
                    previewButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                }
            }
        }
        else if ( UnityRewardAdsState.activeButton == "AdsButtonEndMatch")
        {
            GameManager gm = (GameManager) GameObject.Find("GameManager").GetComponent(typeof(GameManager));
            gm.ShowToast(Translation.GetText("please-try-again-later"), false);
        }
        else
        {
            Util.DebugLog("ShowRewardVideo IsReady == false");
            GameManager gm = (GameManager) GameObject.Find("GameManager").GetComponent(typeof(GameManager));
            gm.ShowToast(Translation.GetText("please-try-again-later"), false);
            LoadRewardVideo();
        }
    }

    /* ADMOB EVENTS */

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoRewarded()");
        // The Reward amount and type are ignored; what is paid depends only on the stored button
        // name.
        GiveRewardCash();
    }

    void GiveRewardCash()
    {
        Util.DebugLog("*************** GiveRewardCash() UnityRewardAdsState.activeButton: " + UnityRewardAdsState.activeButton);

        GameManager gm = 
             (GameManager) GameObject.Find("GameManager").GetComponent(typeof(GameManager));
        gm.giveRewardVideoCash(UnityRewardAdsState.activeButton);
    }

     /// <summary>
     /// Only logs, with no retry, so after a failed load nothing is ready until a failed show or a
     /// new Awake calls LoadRewardVideo.
     /// </summary>
     public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoFailedToLoad()");
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoLoaded()");

        enableButtonRequired = true;
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoOpened()");
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoStarted()");
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoClosed() UnityRewardAdsState.activeButton: " + UnityRewardAdsState.activeButton);
        // Requests the next ad as soon as one closes so that a later click can show it.
        LoadRewardVideo();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        Util.DebugLog("*************** HandleRewardBasedVideoLeftApplication()");
    }
}
