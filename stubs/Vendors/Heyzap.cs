// Stand-in for the Heyzap ads SDK (Heyzap): no ad network. It keeps each display listener and
// reports to it the states a shown ad goes through; each ad a person would see is printed.
using System;

namespace Heyzap
{
    public delegate void AdDisplayListener(string state, string tag);

    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options) => Console.WriteLine("Heyzap: started for " + publisherId);

        public static void ShowMediationTestSuite() => Console.WriteLine("Heyzap: mediation test suite shown");

        /// <summary>
        /// Every state is reported synchronously, before Show returns, with the tag "default". The
        /// SDK reports states later, as the ad network shows the ad.
        /// </summary>
        internal static void Report(AdDisplayListener listener, params string[] states)
        {
            foreach (string state in states)
                listener?.Invoke(state, "default");
        }
    }

    public static class HZInterstitialAd
    {
        public static AdDisplayListener DisplayListener { get; private set; }

        public static void SetDisplayListener(AdDisplayListener listener) => DisplayListener = listener;

        public static void Show()
        {
            Console.WriteLine("Heyzap: interstitial ad shown");
            HeyzapAds.Report(DisplayListener, "show", "audio_starting", "audio_finished", "hide");
        }
    }

    public static class HZIncentivizedAd
    {
        private static bool available;

        public static AdDisplayListener DisplayListener { get; private set; }

        public static void SetDisplayListener(AdDisplayListener listener) => DisplayListener = listener;

        public static void Fetch() => available = true;

        public static bool IsAvailable() => available;

        public static void Show()
        {
            if (!available)
                return;
            available = false;
            Console.WriteLine("Heyzap: rewarded video shown");
            HeyzapAds.Report(DisplayListener, "show", "audio_starting", "audio_finished", "incentivized_result_complete", "hide");
        }
    }

    public static class HZBannerAd
    {
        public static AdDisplayListener DisplayListener { get; private set; }

        public static void SetDisplayListener(AdDisplayListener listener) => DisplayListener = listener;

        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Console.WriteLine("Heyzap: banner shown at the " + options.Position);
            HeyzapAds.Report(DisplayListener, "loaded");
        }

        public static void Hide() => Console.WriteLine("Heyzap: banner hidden");
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_TOP = "top";
        public const string POSITION_BOTTOM = "bottom";

        public string Position;
    }
}
