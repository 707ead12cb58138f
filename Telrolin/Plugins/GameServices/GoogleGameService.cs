using System;
using GooglePlayGames;
using UnityEngine;

namespace Telrolin.Plugins.GameServices
{
    /// <summary>
    /// Google Play Games becomes the engine's Social platform, so every call goes through Social.
    /// </summary>
    public class GoogleGameService : IGameService
    {
        public void BuildService()
        {
            PlayGamesPlatform.Activate();
        }

        public void Authenticate(Action<bool> callback)
        {
            Social.localUser.Authenticate(callback);
        }

        public void OpenLeaderboard()
        {
            Social.ShowLeaderboardUI();
        }

        public void SubmitScore(int score, string leaderboardId, Action<bool> callback)
        {
            Social.ReportScore(score, leaderboardId, callback);
        }
    }
}
