/*
 * Implements the ad provider interface on the Heyzap SDK, turning its string-valued display
 * callbacks into C# events. InitializeSdk starts the SDK and registers one listener each for
 * interstitial, incentivized and banner ads, so those listeners hear nothing until it has run.
 * Video start and finish callbacks raise the start and end events and pause or resume all Unity
 * audio through AudioListener.pause. Banner state is kept in two flags that the banner listener
 * sets and ShowBannerAd reads.
 */
using System;
using UnityEngine;
using Heyzap;

namespace Telrolin.Plugins.Ads
{
	public class HeyzapAdsController : IAdsController
	{
		public event Action OnVideoStartedEvent;
		public event Action OnVideoEndedEvent;

		public event Action OnIncentivizedComplete;
		public event Action OnIncentivizedIncomplete;
		public event Action OnIncentivizedNotFetched;

		private bool bannerAdIsLoaded;

		/// <summary>
		/// Set once the banner listener reports loaded or show, and cleared on error. It lets a
		/// later ShowBannerAd mark the banner loaded immediately.
		/// </summary>
		private bool bannerAdFirstLoadFlag;

		public void InitializeSdk()
		{
			Debug.Log("Initialize Ads Sdk");
			string applicationId = "YOUR_HEYZAP_PUBLISHER_ID";
			HeyzapAds.Start(applicationId, HeyzapAds.FLAG_NO_OPTIONS);
			HZInterstitialAd.SetDisplayListener(InterstatialListener);
			HZIncentivizedAd.SetDisplayListener(IncentivizedListener);
			HZBannerAd.SetDisplayListener(BannerAdListener);
		}

		/// <summary>
		/// Each state string is tested on its own. An unrecognised state matches no branch and has
		/// no effect.
		/// </summary>
		private void IncentivizedListener(string state, string tag)
		{
			if (state.Equals("incentivized_result_complete"))
			{
				Debug.Log("Heyzap: incentivized_result_complete");
				if (OnIncentivizedComplete != null)
					OnIncentivizedComplete();
			}

			if (state.Equals("incentivized_result_incomplete"))
			{
				Debug.Log("Heyzap: incentivized_result_incomplete");
				if (OnIncentivizedIncomplete != null)
					OnIncentivizedIncomplete();
			}

			if (state.Equals("audio_starting"))
			{
				Debug.Log("Video Ad Started");
				if (OnVideoStartedEvent != null)
					OnVideoStartedEvent();

				// Mutes all game audio while the ad plays. The audio_finished branch resumes it.
				AudioListener.pause = true;
			}

			if (state.Equals("audio_finished"))
			{
				Debug.Log("Video Ad Finished");
				if (OnVideoEndedEvent != null)
					OnVideoEndedEvent();

				AudioListener.pause = false;
			}
		}

		/// <summary>
		/// Interstitials only report audio start and finish. They raise no reward events.
		/// </summary>
		private void InterstatialListener(string state, string tag)
		{
			if (state.Equals("audio_starting"))
			{
				Debug.Log("Video Ad Started");
				if (OnVideoStartedEvent != null)
					OnVideoStartedEvent();

				AudioListener.pause = true;
			}

			if (state.Equals("audio_finished"))
			{
				Debug.Log("Video Ad Finished");
				if (OnVideoEndedEvent != null)
					OnVideoEndedEvent();

				AudioListener.pause = false;
			}
		}

		public void ShowBannerAd(bool bottom = true)
		{
			HZBannerShowOptions options = new HZBannerShowOptions();
			options.Position = bottom ? HZBannerShowOptions.POSITION_BOTTOM : HZBannerShowOptions.POSITION_TOP;
			HZBannerAd.ShowWithOptions(options);

			// On the first show the flag is still false, so the loaded state waits for the
			// listener. Example: if the listener already reported loaded, the flag is true and
			// BannerAdIsLoaded becomes true right after this re-show.
			if(bannerAdFirstLoadFlag)
				bannerAdIsLoaded = true;
		}

		public void HideBannerAd()
		{
			HZBannerAd.Hide();
			bannerAdIsLoaded = false;
		}

		public void FetchVideoAd()
		{
			HZIncentivizedAd.Fetch();
		}

		public void ShowInterstatialAd()
		{
			HZInterstitialAd.Show();
		}

		public void HideInterstatialAd()
		{
			Debug.Log("HideInterstatialAd: Not Available fro HEYZAP");
		}

		public void ShowAwardedVideo()
		{
			// If no rewarded video is ready, OnIncentivizedNotFetched is raised and a fetch starts
			// so a later call can succeed. The video is not shown automatically once the fetch
			// completes.
			if (HZIncentivizedAd.IsAvailable())
			{
				Debug.Log("Award video called");
				HZIncentivizedAd.Show();
			}
			else
			{
				Debug.Log("Award fetch called");
				if (OnIncentivizedNotFetched != null)
					OnIncentivizedNotFetched();

				HZIncentivizedAd.Fetch();
			}
		}

		public void HideAwardedVideo()
		{
			// Not Available
		}

		public void OpenTestSuit()
		{
			HeyzapAds.ShowMediationTestSuite();
		}

		/// <summary>
		/// InitializeSdk does not register this method. It handles the same strings as the display
		/// listeners. Audio start and finish are mutually exclusive here, while the two reward
		/// results are checked independently.
		/// </summary>
		public void HeyzapNetworkListener(string network, string callback)
		{
			Debug.Log("Heyzap network: " + network + " did receive callback: " + callback);
			if (callback == "audio_starting")
			{
				Debug.Log("Video Ad Started");
				if (OnVideoStartedEvent != null)
					OnVideoStartedEvent();

				AudioListener.pause = true;
			}
			else if (callback == "audio_finished")
			{
				Debug.Log("Video Ad Finished");
				if (OnVideoEndedEvent != null)
					OnVideoEndedEvent();

				AudioListener.pause = false;
			}
			
			if (callback.Equals("incentivized_result_complete"))
			{
				Debug.Log("Heyzap: incentivized_result_complete");
				if (OnIncentivizedComplete != null)
					OnIncentivizedComplete();
			}

			if (callback.Equals("incentivized_result_incomplete"))
			{
				Debug.Log("Heyzap: incentivized_result_incomplete");
				if (OnIncentivizedIncomplete != null)
					OnIncentivizedIncomplete();
			}
		}

		private void BannerAdListener(string state, string tag)
		{
			Debug.Log("banner listener: state = " + state + " tag = " + tag);

			// Both loaded and show count as loaded. Error clears both flags, so the next
			// ShowBannerAd will not assume a banner is loaded. Click does nothing.
			if (state == "loaded" || state == "show")
			{
				bannerAdFirstLoadFlag = bannerAdIsLoaded = true;

			}
			
			if (state == "error")
			{
				bannerAdFirstLoadFlag = bannerAdIsLoaded = false;

			}
			
			if (state == "click")
			{
			}

			Debug.Log("Banner Ad Loaded State is " + bannerAdIsLoaded);
		}
		
		public bool BannerAdIsLoaded => bannerAdIsLoaded;

		public bool AwardedVideoIsAvailable()
		{
			return HZIncentivizedAd.IsAvailable();
		}
	}
}
