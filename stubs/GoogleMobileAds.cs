// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network here. LoadAd loads at
// once; Show on a loaded ad unloads it, prints "ad shown: <kind>" and raises its events in order.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Debug.Log("MobileAds initialized: " + appId);
        public static void SetiOSAppPauseOnBackground(bool pause) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    /// <summary>What both kinds of ad share: loading at once, and showing once loaded.</summary>
    public abstract class LoadableAd
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load()
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        protected void Show(string kind, Action playing)
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("ad shown: " + kind);
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                playing();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class InterstitialAd : LoadableAd
    {
        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) => Load();

        public void Show() => Show("interstitial", () => { });

        public void Destroy() { }
    }

    /// <summary>One shared reward video, as the SDK hands out.</summary>
    public class RewardBasedVideoAd : LoadableAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load();

        public void Show() => Show("reward video", () =>
        {
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        });
    }
}
