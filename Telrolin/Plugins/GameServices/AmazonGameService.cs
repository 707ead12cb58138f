/*
 * Game-service component whose BuildService initializes AGSClient with three flags.
 * Authentication, leaderboard display and score submission go through Unity's Social API, which
 * receives the caller's callbacks unchanged.
 */
using System;
using UnityEngine;

namespace Telrolin.Plugins.GameServices
{
	public class AmazonGameService : MonoBehaviour, IGameService
	{
		void Start()
		{
		}

		void Update()
		{
		}

		public void BuildService()
		{
			AGSClient.Init(true, false, false);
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
			// Reports the score to the given leaderboard. The callback receives whether the report
			// succeeded.
			Social.ReportScore(score, leaderboardId, callback);
		}
	}
}
