// Stand-in for the Unity engine's platform services (UnityEngine.Social with
// UnityEngine.SocialPlatforms, UnityEngine.Analytics): the sign-in always succeeds, and each call
// a person would see, or an analytics event, is printed as one line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { AllTime }

    public enum UserScope { Global }

    public struct Range
    {
        public int from;
        public int count;

        public Range(int fromValue, int valueCount)
        {
            from = fromValue;
            count = valueCount;
        }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
    }

    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public TimeScope timeScope { get; set; }
            public UserScope userScope { get; set; }
            public SocialPlatforms.Range range { get; set; }
        }

        private class LocalUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("Social: player signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social: score " + score + " sent to " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI() => Console.WriteLine("Social: leaderboard shown");
    }
}

namespace UnityEngine.Analytics
{
    public enum Gender { Male, Female, Unknown }

    public static class Analytics
    {
        /// <summary>
        /// Returns nothing here, unlike Unity's CustomEvent and Transaction, which return an
        /// AnalyticsResult.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) =>
            Console.WriteLine("Analytics: transaction " + productId + " " + amount + " " + currency);

        public static void SetUserBirthYear(int birthYear) => Console.WriteLine("Analytics: birth year " + birthYear);

        public static void SetUserGender(Gender gender) => Console.WriteLine("Analytics: gender " + gender);

        public static void SetUserId(string userId) => Console.WriteLine("Analytics: user id " + userId);
    }
}
