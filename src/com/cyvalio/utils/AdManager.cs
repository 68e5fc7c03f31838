/*
 * Shows ads in response to game events. Start builds an AdMob interstitial, takes the shared
 * rewarded-video instance, hooks their callbacks, loads one ad of each kind, and registers
 * handlers for the ShowInterstitialAd and ShowVideoAd events. A failed load or a closed ad starts
 * a new load, so an ad is usually pending. A rewarded request falls back to the Unity Ads
 * placement when the AdMob video isn't loaded, and results reach the game as GiveReward and
 * OnVideoAdClosed events. OnDestroy removes the hooks and registrations. A separate Audience
 * Network interstitial shows itself as soon as it loads.
 */
using System;
using com.cyvalio.utils;
using AudienceNetwork;
using GoogleMobileAds.Api;
using UnityEngine;
namespace com.cyvalio.utils
{
	public class AdManager : MonoBehaviour
	{
		private GoogleMobileAds.Api.InterstitialAd m_interstitial;
		private string m_rewardAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
		private RewardBasedVideoAd m_rewardBasedVideo;
		AudienceNetwork.InterstitialAd fbinterstitialAd;
		private bool isLoaded;

		void Start()
		{
			string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
			m_interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
			m_interstitial.OnAdLoaded += HandleOnAdLoaded;
			m_interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			m_interstitial.OnAdClosed += HandleOnAdClosed;

			// The rewarded video comes from a single shared instance rather than a new object, so
			// its ad unit ID is passed on each LoadAd call.
			m_rewardBasedVideo = RewardBasedVideoAd.Instance;
			m_rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
			m_rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
			m_rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
			m_rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;

			// Loading up front means an ad is usually ready by the time a show event arrives.
			RequestInterstitial();
			RequestRewardVideo();

			// Both handlers take params object[] to fit the EventManager callback shape, and they
			// ignore the arguments.
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.ShowInterstitialAd, showInterstitial);
			SingleTon<EventManager>.Instance.RegisterEvent(EventManager.eGameEvents.ShowVideoAd, ShowRewardedAd);
		}

		private void RequestInterstitial()
		{
			AdRequest request = new AdRequest.Builder().Build();
			m_interstitial.LoadAd(request);
		}

		private void RequestRewardVideo()
		{
			AdRequest request = new AdRequest.Builder().Build();
			m_rewardBasedVideo.LoadAd(request, m_rewardAdUnitId);
		}

		/// <summary>
		/// When no ad is loaded, the request to show is dropped rather than queued. A new load
		/// starts instead, so a later event can succeed.
		/// </summary>
		private void showInterstitial(params object[] args)
		{
			if (m_interstitial.IsLoaded())
			{
				m_interstitial.Show();
			}
			else
			{
				DebugUtils.Log(this.GetType().Name + ":: Interstitial not yet loaded");
				RequestInterstitial();
			}
		}

		#region Interstitial callback handlers

		public void HandleOnAdLoaded(object sender, EventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + "::OnAdLoaded event received.");
		}

		/// <summary>
		/// The retry happens at once with no delay or count, so loads repeat until one succeeds.
		/// </summary>
		public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + "::Interstitial Failed to load: " + args.Message + " " + args);
			RequestInterstitial();
		}

		public void HandleOnAdClosed(object sender, EventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + ":: OnAdClosed event received. " + args);
			// Loading again after close keeps an interstitial ready for the next
			// ShowInterstitialAd event.
			RequestInterstitial();
		}

		#endregion

		#region Rewarded Ad Callbacks

		public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + "::OnRewardAdLoaded event received.");
			// Tells listeners, with a null payload, that a rewarded video is ready to show.
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.onRewardAdLoaded, null);
		}

		public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + "::Reward Video Failed to load: " + args.Message + " " + args.ToString());
			RequestRewardVideo();
		}

		public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
		{
			DebugUtils.Log(this.GetType().Name + ":: OnRewardAdClosed event received. " + args);
			// This fires on every close, whether or not the user earned the reward, which arrives
			// separately through OnAdRewarded.
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.OnVideoAdClosed, null);
			RequestRewardVideo();
		}

		public void HandleRewardBasedVideoRewarded(object sender, Reward args)
		{
			string type = args.Type;
			double amount = args.Amount;
			DebugUtils.Log("User rewarded with: " + amount.ToString() + " " + type);
			// The reward type and amount are only logged, and listeners receive just true.
			SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GiveReward, true);

		}
		#endregion

		/// <summary>
		/// Only the interstitial is destroyed. The rewarded instance is shared, so it only loses
		/// this object's handlers.
		/// </summary>
		private void OnDestroy()
		{
			m_interstitial.OnAdLoaded -= HandleOnAdLoaded;
			m_interstitial.OnAdFailedToLoad -= HandleOnAdFailedToLoad;
			m_interstitial.OnAdClosed -= HandleOnAdClosed;
			m_interstitial.Destroy();

			m_rewardBasedVideo.OnAdLoaded -= this.HandleRewardBasedVideoLoaded;
			m_rewardBasedVideo.OnAdFailedToLoad -= this.HandleRewardBasedVideoFailedToLoad;
			m_rewardBasedVideo.OnAdClosed -= this.HandleRewardBasedVideoClosed;
			m_rewardBasedVideo.OnAdRewarded -= this.HandleRewardBasedVideoRewarded;

			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.ShowInterstitialAd, showInterstitial);
			SingleTon<EventManager>.Instance.DeRegisterEvent(EventManager.eGameEvents.ShowVideoAd, ShowRewardedAd);

		}
		#region Unity ads

		/// <summary>
		/// Uses the Unity Ads default placement and does nothing beyond a log if it isn't ready.
		/// </summary>
		public void ShowVideoAd(params object[] args)
		{
			if (!UnityEngine.Advertisements.Advertisement.IsReady())
			{
				DebugUtils.Log(this.GetType().Name + ":: Ads not ready for default placement");
				return;
			}
			UnityEngine.Advertisements.Advertisement.Show();
		}

		/// <summary>
		/// Tries AdMob first, then the Unity Ads "rewardedVideo" placement. If neither is ready,
		/// the request is dropped.
		/// </summary>
		public void ShowRewardedAd(params object[] args)
		{
			if (m_rewardBasedVideo.IsLoaded())
			{
				DebugUtils.Log("showing reward video");
				m_rewardBasedVideo.Show();
			}
			else if (UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo"))
			{
				UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
				options.resultCallback = HandleShowResult;
				UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
				DebugUtils.Log(this.GetType().Name + ":: Showing Ad rewardedVideo");
			}
			else
			{
				// Only the AdMob video is reloaded here; no Unity Ads request is made.
				RequestRewardVideo();
				DebugUtils.Log("no reward video present");
			}
		}

		/// <summary>
		/// Every outcome fires OnVideoAdClosed. Only Finished grants the reward with true, while
		/// Skipped and Failed send false.
		/// </summary>
		private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
		{
			switch (result)
			{
				case UnityEngine.Advertisements.ShowResult.Finished:
					DebugUtils.Log(this.GetType().Name + ":: The ad was successfully shown.");
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GiveReward, true);
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.OnVideoAdClosed, null);
					break;
				case UnityEngine.Advertisements.ShowResult.Skipped:
					DebugUtils.Log(this.GetType().Name + ":: The ad was skipped before reaching the end.");
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GiveReward, false);
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.OnVideoAdClosed, null);
					break;
				case UnityEngine.Advertisements.ShowResult.Failed:
					DebugUtils.Log(this.GetType().Name + ":: The ad failed to be shown.");
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.GiveReward, false);
					SingleTon<EventManager>.Instance.TriggerEvent(EventManager.eGameEvents.OnVideoAdClosed, null);
					break;
			}
		}

		#endregion
		/// <summary>
		/// Each call creates and registers a new ad object. No separate show call exists, because
		/// the ad is shown from its load callback.
		/// </summary>
		public void LoadFacebookInterstitial()
		{
			DebugUtils.Log("Now inside interstatial load");
			string placementId = "YOUR_FB_PLACEMENT_ID";
			this.fbinterstitialAd = new AudienceNetwork.InterstitialAd(placementId);
			this.fbinterstitialAd.Register(this.gameObject);

			// Set delegates to get notified on changes or when the user interacts with the ad.
			this.fbinterstitialAd.InterstitialAdDidLoad = (delegate () {
				DebugUtils.Log("Interstitial ad loaded.");
				this.isLoaded = true;
				// Showing from inside the load callback puts the ad on screen the moment it
				// arrives.
				fbinterstitialAd.Show();
			});
			// A failure is only logged, and unlike the AdMob paths no new load is started.
			this.fbinterstitialAd.InterstitialAdDidFailWithError = (error) => DebugUtils.Log("Interstitial ad failed to load with error: " + error);
			this.fbinterstitialAd.InterstitialAdWillLogImpression = () => DebugUtils.Log("Interstitial ad logged impression.");
			this.fbinterstitialAd.InterstitialAdDidClick = () => DebugUtils.Log("Interstitial ad clicked.");
			// Initiate a request to load an ad.
			DebugUtils.Log("Interstitial ad is asked to load.");
			this.fbinterstitialAd.LoadAd();
		}
	}
}
