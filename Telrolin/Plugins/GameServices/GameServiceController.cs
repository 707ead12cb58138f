using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Telrolin.Plugins.GameServices
{
    public class GameServiceController : SingletonController
    {
        public string IosLeaderboardId;
        public string GoogleLeaderboardId;
        public string AmazonLeaderBoardId;

        private string LeaderboardId
        {
            get
            {
#if UNITY_IOS
                    return IosLeaderboardId;
#elif UNITY_ANDROID
                return GoogleLeaderboardId;
#elif UNITY_AMAZON
                    return AmazonLeaderBoardId;
#endif
            }
        }

        public static GameServiceController Instance { get; private set; }

        private ILeaderboard leaderboard;

        private IGameService gameService;

        public override void PersonalAwake()
        {
            Instance = this;
#if UNITY_IOS
            gameService = new AppleGameService();
#elif UNITY_ANDROID
            gameService = new GoogleGameService();
#elif UNITY_AMAZON
            gameService = gameObject.AddComponent<AmazonGameService>();
#endif
        }

        private IEnumerator Start()
        {
            gameService.BuildService();
            yield return new WaitForSeconds(2f);
            gameService.Authenticate(ProccesAuthentication);
        }

        private void ProccesAuthentication(bool success)
        {
            if (success)
            {
                Debug.Log("GAME SERVICE: Authenticated");
                leaderboard = Social.CreateLeaderboard();
                leaderboard.id = LeaderboardId;
                leaderboard.timeScope = TimeScope.AllTime;
                leaderboard.userScope = UserScope.Global;
                leaderboard.range = new Range(0, 100);
            }
            else
            {
                Debug.Log("GAME SERVICE: Authentication failed");
            }
        }

        public void OpenLeaderboard()
        {
            gameService.OpenLeaderboard();
        }

        public void SubmitScore(int score)
        {
            gameService.SubmitScore(score, LeaderboardId, ScoreSubmitCallback);
        }

        private void ScoreSubmitCallback(bool success)
        {
            if (success)
            {
                Debug.Log("GAME SERVICE: Score submited");
            }
        }
    }
}
