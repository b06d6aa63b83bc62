using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

/// <summary>
/// Wraps the Google Mobile Ads interstitial and reward video. RequestInterstitial and
/// RequestRewardBasedVideo must run before the is*Loaded and Show* calls, because those use fields
/// that stay null until then.
/// </summary>
public class Admob : MonoBehaviour {

    public static Admob singleton;

    InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideoAd;

    string rewardAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    string appId = "YOUR_ADMOB_APP_ID";

    /// <summary>
    /// Scene to load when an interstitial closes. It is null until ShowAd is first called.
    /// </summary>
    string nextScene;

    void Awake(){
        if (singleton == null) {
            singleton = this;
        }
    }
    
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void RequestInterstitial()
    {
        // An interstitial can be loaded and shown only once, so the old one is destroyed to
        // release its native object before a new one is built.
        if (interstitial != null) {
            interstitial.Destroy();
        }
        Debug.Log("adUnitId:" + adUnitId);
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded
        this.interstitial.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load
        this.interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is shown
        this.interstitial.OnAdOpening += HandleOnAdOpened;
        // Called when the user is about to return to the application
        this.interstitial.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application
        this.interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Create an empty ad request
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request
        this.interstitial.LoadAd(request);
    }

    public void RequestRewardBasedVideo()
    {
        // The SDK hands back one shared reward video object on every call, so the handlers this
        // object added before are taken off before they are added again.
        this.rewardBasedVideoAd = RewardBasedVideoAd.Instance;
        RemoveRewardBasedVideoHandlers();

        // Called when an ad request has successfully loaded
        this.rewardBasedVideoAd.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load
        this.rewardBasedVideoAd.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown
        this.rewardBasedVideoAd.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when an ad request started playing
        this.rewardBasedVideoAd.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when user is rewarded by an ad
        this.rewardBasedVideoAd.OnAdRewarded += HandleRewardBasedVideoRewarded;
        // Called when the ad is closed
        this.rewardBasedVideoAd.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application
        this.rewardBasedVideoAd.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Create an empty ad request
        AdRequest request = new AdRequest.Builder().Build();

        // Load the rewarded video ad with the request
        this.rewardBasedVideoAd.LoadAd(request, rewardAdUnitId);
    }

    /// <summary>
    /// The shared reward video outlives this scene, so it keeps none of this object's handlers.
    /// </summary>
    void OnDestroy() {
        if (rewardBasedVideoAd != null) {
            RemoveRewardBasedVideoHandlers();
        }
    }

    void RemoveRewardBasedVideoHandlers()
    {
        this.rewardBasedVideoAd.OnAdLoaded -= HandleRewardBasedVideoLoaded;
        this.rewardBasedVideoAd.OnAdFailedToLoad -= HandleRewardBasedVideoFailedToLoad;
        this.rewardBasedVideoAd.OnAdOpening -= HandleRewardBasedVideoOpened;
        this.rewardBasedVideoAd.OnAdStarted -= HandleRewardBasedVideoStarted;
        this.rewardBasedVideoAd.OnAdRewarded -= HandleRewardBasedVideoRewarded;
        this.rewardBasedVideoAd.OnAdClosed -= HandleRewardBasedVideoClosed;
        this.rewardBasedVideoAd.OnAdLeavingApplication -= HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// When nothing is loaded, nothing is shown and no scene loads here, but nextScene is still
    /// replaced.
    /// </summary>
    public void ShowAd(string nextScene){
        this.nextScene = nextScene;
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowRewardVideoAd() {
        if (rewardBasedVideoAd.IsLoaded()) {
            rewardBasedVideoAd.Show();
        }
    }
    public bool isAdEnabled(){
        return false;
    }

    public bool isInterstitialLoaded() {
        return interstitial.IsLoaded();
    }

    public bool isRewardVideoAdLoaded() {
        return rewardBasedVideoAd.IsLoaded();
    }

    public void DelayInit() {
        StartCoroutine(Init());
    }

    /// <summary>
    /// Waits one second, then starts the SDK. The pause setting applies only on iOS.
    /// </summary>
    IEnumerator Init(){

        yield return new WaitForSeconds(1.0f);

        MobileAds.Initialize(appId);
        MobileAds.SetiOSAppPauseOnBackground(true);
    }
   
    public void HandleOnAdLoaded(object sender, EventArgs args){
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){
    }

    public void HandleOnAdOpened(object sender, EventArgs args){
    }

    /// <summary>
    /// Loads the scene from the most recent ShowAd call; when ShowAd was never called, closing does
    /// nothing.
    /// </summary>
    public void HandleOnAdClosed(object sender, EventArgs args){
        if (nextScene != null) {
            SceneManager.LoadScene(nextScene);
        }
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args){
    }

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Starts loading the next reward video as soon as one closes, so another can be ready for
        // the next offer.
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Every reward frees the car through Released, whatever type and amount the ad reports.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;

        CarController.singleton.Released();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }
}
