/*
 * Game-service calls: build the service, sign in, open the leaderboard and submit a score.
 */
using System;

namespace Telrolin.Plugins.GameServices
{
    public interface IGameService
    {
        void BuildService();
        void Authenticate(Action<bool> callback);
        void OpenLeaderboard();
        void SubmitScore(int score, string leaderboardId, Action<bool> callback);
    }
}
