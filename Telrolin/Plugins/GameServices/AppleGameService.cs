using System;
using UnityEngine;

namespace Telrolin.Plugins.GameServices
{
    /// <summary>
    /// Game Center is the engine's own Social platform on iOS, so there is nothing to build.
    /// </summary>
    public class AppleGameService : IGameService
    {
        public void BuildService()
        {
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
