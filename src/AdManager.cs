/*
 * Chooses between two ad networks at runtime. On Start a coroutine fetches the preferred network
 * from a remote config; a successful response, parsed as an integer, replaces the default of 1.
 * Each show method tries the preferred network first and falls back to the other, and each
 * readiness check accepts either network. Both networks are reached through the static singletons
 * on Admob and UnityAds, so those objects must have run Awake before any of these methods is
 * called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AdManager : MonoBehaviour {

    /// <summary>
    /// The first instance to run Awake becomes the singleton; later instances leave it unchanged.
    /// </summary>
    public static AdManager singleton;

    /// <summary>
    /// Any value other than 1, not only 2, takes the default branches below and tries UnityAds
    /// first.
    /// </summary>
    public int preferedAdType = 1; // 1 ~ Google 2 ~ Unity Ad
    
    void Awake(){
        if (singleton == null) {
            singleton = this;
        }
    }

	// Use this for initialization
	void Start () {
        StartCoroutine(GetText());
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    IEnumerator GetText() {
        using UnityWebRequest www = UnityWebRequest.Get("https://config.example/CrazyRace/PreferedAdType.jsp");
        yield return www.SendWebRequest();

        // On a network or HTTP error the current preferedAdType is kept, so the default 1 stays in
        // effect.
        if (www.isNetworkError || www.isHttpError) {

        }
        else {
            // The response body must be plain integer text, such as "2".
            preferedAdType = int.Parse(www.downloadHandler.text);
        }
    }

    public bool isVideoAdReady() {
        // True when either network is ready, which matches the fallback order used in showVideoAd.
        return Admob.singleton.isInterstitialLoaded() || UnityAds.singleton.isVideoReady();
    }
    /// <summary>
    /// Admob stores sceneName and loads that scene when its interstitial closes.
    /// </summary>
    public void showVideoAd(string sceneName) {
        switch (preferedAdType) {
            case 1:
                if (Admob.singleton.isInterstitialLoaded()){
                    Admob.singleton.ShowAd(sceneName);
                }
                else {
                    // The fallback hands over without checking whether UnityAds has a video ready.
                    UnityAds.singleton.ShowVideoAd(sceneName);
                }
                break;
            default:
                if (UnityAds.singleton.isVideoReady()){
                    UnityAds.singleton.ShowVideoAd(sceneName);
                }
                else {
                    Admob.singleton.ShowAd(sceneName);
                }
                break;
        }
    }

    public bool isRewardedAdReady() {
        return Admob.singleton.isRewardVideoAdLoaded() || UnityAds.singleton.isRewardedVideoReady();
    }
    /// <summary>
    /// Same preference and fallback order as showVideoAd, but for rewarded videos, with no scene to
    /// load afterwards.
    /// </summary>
    public void showRewardedAd() {
        switch (preferedAdType) {
            case 1:
                if (Admob.singleton.isRewardVideoAdLoaded()){
                    Admob.singleton.ShowRewardVideoAd();
                }
                else {
                    UnityAds.singleton.ShowRewardedAd();
                }
                break;
            default:
                if (UnityAds.singleton.isRewardedVideoReady()){
                    UnityAds.singleton.ShowRewardedAd();
                }
                else {
                    Admob.singleton.ShowRewardVideoAd();
                }
                break;
        }
    }
}
