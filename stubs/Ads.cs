// Stand-ins for the ad networks: Google Mobile Ads, Audience Network and Unity Ads. Each serves a test ad:
// a load succeeds half a second later and raises the loaded event; Show raises the reward (rewarded video)
// and then the closed event. Unity Ads is ready and reports Finished unless a test sets TestResult.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// The request is ignored and the load always succeeds. OnAdFailedToLoad is never raised,
        /// though the real SDK raises it when no ad can be loaded.
        /// </summary>
        public void LoadAd(AdRequest request) => Host.Later(0.5f, () =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("Test interstitial shown (Google stand-in)");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy() => loaded = false;
    }

    public class RewardBasedVideoAd
    {
        bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Host.Later(0.5f, () =>
        {
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        });

        public bool IsLoaded() => loaded;

        public void Show()
        {
            loaded = false;
            Debug.Log("Test rewarded video shown (Google stand-in)");
            // The reward and the close come at once with fixed values. The SDK raises them only
            // after the user has watched and closed the video.
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace AudienceNetwork
{
    public class InterstitialAd
    {
        public InterstitialAd(string placementId)
        {
        }

        public Action InterstitialAdDidLoad;
        public Action<string> InterstitialAdDidFailWithError;
        public Action InterstitialAdWillLogImpression;
        public Action InterstitialAdDidClick;

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd() => Host.Later(0.5f, () => InterstitialAdDidLoad?.Invoke());

        public bool Show()
        {
            Debug.Log("Test interstitial shown (Audience Network stand-in)");
            InterstitialAdWillLogImpression?.Invoke();
            return true;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>What a shown video reports; only a test sets another.</summary>
        public static ShowResult TestResult = ShowResult.Finished;

        /// <summary>
        /// Always true, unlike Unity Ads, where a placement is ready only once its ad has loaded.
        /// </summary>
        public static bool IsReady() => true;
        public static bool IsReady(string placementId) => true;

        public static void Show() => Debug.Log("Test video shown (Unity Ads stand-in)");

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Test " + placementId + " shown (Unity Ads stand-in)");
            options?.resultCallback?.Invoke(TestResult);
        }
    }
}
