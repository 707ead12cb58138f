// Stand-ins for the social and marketing SDKs: Appboy (AppboyBinding), Facebook (Facebook.Unity.FB),
// Google Play Games (GooglePlayGames.PlayGamesPlatform) and Amazon GameCircle (AGSClient). No
// service is reached: each call prints what it was given; Facebook initialises and answers at once.
using System;

namespace Appboy
{
    public static class AppboyBinding
    {
        public static void LogCustomEvent(string eventName) => Console.WriteLine("Appboy: event " + eventName);

        public static void OpenNewsFeed() => Console.WriteLine("Appboy: news feed opened");

        public static void SetCustomUserAttribute(string key, bool value) => Console.WriteLine("Appboy: attribute " + key + " = " + value);
    }
}

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        bool Cancelled { get; }
        string Error { get; }
        string PostId { get; }
    }

    public static class FB
    {
        /// <summary>
        /// Every share here reports no cancel, no error and no post id, while the SDK reports what
        /// the player did in its share dialog.
        /// </summary>
        private class ShareResult : IShareResult
        {
            public bool Cancelled => false;
            public string Error => null;
            public string PostId => null;
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Console.WriteLine("Facebook: initialised");
            IsInitialized = true;
            onInitComplete();
        }

        public static void ActivateApp() => Console.WriteLine("Facebook: app activated");

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Console.WriteLine("Facebook: shared \"" + contentTitle + "\" \"" + contentDescription + "\" " + contentURL);
            callback(new ShareResult());
        }
    }
}

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() => Console.WriteLine("Google Play Games: activated");
    }
}

public static class AGSClient
{
    public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync) =>
        Console.WriteLine("GameCircle: client started, leaderboards " + supportsLeaderboards);
}
