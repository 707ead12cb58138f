/*
 * Declares the ad calls: SDK setup, banner, interstitial and rewarded video, with events for video
 * start and end and each rewarded-video outcome.
 */
using System;

namespace Telrolin.Plugins.Ads
{
	public interface IAdsController
	{
		event Action OnVideoStartedEvent;
		event Action OnVideoEndedEvent;

		event Action OnIncentivizedComplete;
		event Action OnIncentivizedIncomplete;
		event Action OnIncentivizedNotFetched;

		bool BannerAdIsLoaded { get; }

		void InitializeSdk();
		void ShowBannerAd(bool bottom = true);
		void HideBannerAd();
		void FetchVideoAd();
		void ShowInterstatialAd();
		void HideInterstatialAd();
		void ShowAwardedVideo();
		void HideAwardedVideo();
		void OpenTestSuit();
		bool AwardedVideoIsAvailable();
	}
}
