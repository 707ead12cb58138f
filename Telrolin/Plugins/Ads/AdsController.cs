/*
 * Wraps a Heyzap-backed ad provider in one scene-level singleton that game code calls for banners,
 * interstitials and rewarded videos. PersonalAwake publishes Instance, creates the provider,
 * initializes its SDK and subscribes to its events, and only then shows a banner or prefetches a
 * rewarded video if those options are enabled. Most public calls first check useAdController and
 * return silently when ads are switched off; otherwise they log and forward to the provider.
 * Provider events pass through private handlers that re-raise this class's own events and track
 * whether a video is playing.
 */
using System;
using UnityEngine;

namespace Telrolin.Plugins.Ads
{
	public class AdsController : SingletonController, IAdsController
	{
		public event Action OnVideoStartedEvent;
		public event Action OnVideoEndedEvent;

		public event Action OnIncentivizedComplete;
		public event Action OnIncentivizedIncomplete;
		public event Action OnIncentivizedNotFetched;

		public bool UseBannerAd;
		public bool UseAwardedVideo;
		
		/// <summary>
		/// Every call is forwarded to this provider. It is assigned only in PersonalAwake, so any
		/// method called before then dereferences null.
		/// </summary>
		private IAdsController adController;

		private bool bannerAdIsLoaded;
		private bool videoAdIsLoaded;

		private bool showInterstitalFlag;
		private string lastPlaceAwardCalled = string.Empty;

		public static AdsController Instance { get; private set; }
		
		/// <summary>
		/// Master switch set by SetUsegeStatus. It starts true, so ads run until something turns
		/// them off.
		/// </summary>
		private bool useAdController = true;

		public override void PersonalAwake()
		{
			Instance = this;

			Debug.Log("ADS PROVIDER: HEYZAP");
			// The provider must exist before InitializeSdk and SubscribeForEvents run, because
			// both dereference it.
			adController = new HeyzapAdsController();

			InitializeSdk();
			SubscribeForEvents();

			if (UseBannerAd)
				ShowBannerAd();

			if (UseAwardedVideo)
				FetchVideoAd();
		}

		/// <summary>
		/// Switching ads off also hides a banner if the provider reports one as loaded. Switching
		/// them back on does not show it again.
		/// </summary>
		public void SetUsegeStatus(bool useAdController)
		{
			this.useAdController = useAdController;
			if (!useAdController)
			{
				if (adController.BannerAdIsLoaded)
					adController.HideBannerAd();
			}
		}

		private void SubscribeForEvents()
		{
			adController.OnIncentivizedIncomplete += AdController_OnIncentivizedIncomplete;
			adController.OnIncentivizedNotFetched += AdController_OnIncentivizedNotFetched;
			adController.OnIncentivizedComplete += AdController_OnIncentivizedComplete;
			adController.OnVideoStartedEvent += AdController_OnVideoStartedEvent;
			adController.OnVideoEndedEvent += AdController_OnVideoEndedEvent;
		}

		private void AdController_OnVideoEndedEvent()
		{
			// Cleared when a video ends, so HideInterstatialAd stops forwarding.
			videoAdIsLoaded = false;
			if (OnVideoEndedEvent != null)
				OnVideoEndedEvent();
		}

		private void AdController_OnVideoStartedEvent()
		{
			// Set when a video starts. HideInterstatialAd forwards only while this is true.
			videoAdIsLoaded = true;
			if (OnVideoStartedEvent != null)
				OnVideoStartedEvent();
		}

		private void AdController_OnIncentivizedComplete()
		{
			if (OnIncentivizedComplete != null)
				OnIncentivizedComplete();
			Debug.Log("Award Video: Done");
		}

		private void AdController_OnIncentivizedIncomplete()
		{
			if (OnIncentivizedIncomplete != null)
				OnIncentivizedIncomplete();
			Debug.Log("Award Video: Canceled");
		}

		private void AdController_OnIncentivizedNotFetched()
		{
			if (OnIncentivizedNotFetched != null)
				OnIncentivizedNotFetched();
		}

		public void InitializeSdk()
		{
			Debug.Log("Called: InitializeSdk");
			adController.InitializeSdk();
		}

		public void ShowBannerAd(bool bottom = true)
		{
			if (!useAdController)
				return;

			Debug.Log("Called: ShowBannerAd");
			adController.ShowBannerAd(bottom);
		}

		public void HideBannerAd()
		{
			if (!useAdController)
				return;

			Debug.Log("Called: HideBannerAd");
			adController.HideBannerAd();
			bannerAdIsLoaded = false;
		}

		public void FetchVideoAd()
		{
			if (!useAdController)
				return;

			Debug.Log("Called: FetchVideoAd");
			adController.FetchVideoAd();
		}

		public void ShowInterstatialAd()
		{
			if (!useAdController)
				return;

			Debug.Log("Called: ShowInterstatialAd");
			adController.ShowInterstatialAd();
		}

		public void ResetShowInterstitialFlag()
		{
			showInterstitalFlag = false;
		}

		/// <summary>
		/// The string argument is ignored. The call goes to the parameterless overload, which
		/// checks the switch again.
		/// </summary>
		public void ShowInterstatialAd(string value)
		{
			if (!useAdController)
				return;

			ShowInterstatialAd();
		}

		public void HideInterstatialAd()
		{
			if (!useAdController)
				return;

			// Forwarded only while a video is playing, as tracked by the video start and end
			// handlers.
			if (!videoAdIsLoaded)
				return;

			Debug.Log("Called: HideInterstatialAd");
			adController.HideInterstatialAd();
		}

		public void ShowAwardedVideo()
		{
			if (!useAdController)
				return;

			Debug.Log("Called: ShowAwardedVideo");
			adController.ShowAwardedVideo();
		}

		public void ShowAwardedVideo(string value)
		{
			if (!useAdController)
				return;

			// The placement string is stored before the video is shown.
			lastPlaceAwardCalled = value;
			ShowAwardedVideo();
		}

		public void HideAwardedVideo()
		{
			if (!useAdController)
				return;

			Debug.Log("Called: HideAwardedVideo");
			adController.HideAwardedVideo();
		}

		public void OpenTestSuitCall(string value)
		{
			if (!useAdController)
				return;

			Debug.Log("Called: OpenTestSuit");
			adController.OpenTestSuit();
		}

		/// <summary>
		/// Unlike OpenTestSuitCall, this ignores the useAdController switch.
		/// </summary>
		public void OpenTestSuit()
		{
			Debug.Log("Called: OpenTestSuit");
			adController.OpenTestSuit();
		}

		/// <summary>
		/// Reads the provider's flag, not this class's own bannerAdIsLoaded field.
		/// </summary>
		public bool BannerAdIsLoaded => adController.BannerAdIsLoaded;

		public void BannerAdLoadedCallback(string value)
		{
			bannerAdIsLoaded = true;
		}

		public void BannerAdLoadedCallbackFail(string value)
		{
			bannerAdIsLoaded = false;
			// Invoke finds RetryBannerCall by name and runs it after 5 seconds. Renaming that
			// method would silently stop the retry.
			Invoke("RetryBannerCall", 5);
		}

		private void RetryBannerCall()
		{
			if (!useAdController)
				return;

			// The retry always places the banner at the bottom, whatever position was first
			// requested.
			adController.ShowBannerAd(true);
		}

		/// <summary>
		/// Raises the same event that the provider's completion relay raises, but without going
		/// through the provider.
		/// </summary>
		public void AwardedVideoCompleted()
		{
			if (OnIncentivizedComplete != null)
				OnIncentivizedComplete();
		}

		public void AwardedVideoCanceled()
		{
			if (OnIncentivizedIncomplete != null)
				OnIncentivizedIncomplete();
		}

		public bool AwardedVideoIsAvailable()
		{
			return adController.AwardedVideoIsAvailable();
		}
	}
}
