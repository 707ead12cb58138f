/*
 * Thin singleton over Unity Analytics that publishes Instance in PersonalAwake. Each method
 * forwards to one Analytics call, except the user-info method, which makes two.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Telrolin.Plugins.Analytics
{
	public class AnalyticsController : SingletonController
	{
		public static AnalyticsController Instance { get; private set; }

		public override void PersonalAwake()
		{
			Instance = this;
		}

		public void LogCurrentScene()
		{
			// Sends a "Scene Loaded" custom event with the active scene's name under the key
			// "Scene".
			UnityEngine.Analytics.Analytics.CustomEvent("Scene Loaded", new Dictionary<string, object>
			{
				{ "Scene", SceneManager.GetActiveScene().name }
			});
		}
		
		public void ReportTransaction(string productId, decimal price, string currency, string receipt, string signature)
		{
			UnityEngine.Analytics.Analytics.Transaction(productId, price, currency, receipt, signature);
		}

		public void ReportUserInfo(UnityEngine.Analytics.Gender gender, int birthYear)
		{
			UnityEngine.Analytics.Analytics.SetUserBirthYear(birthYear);
			UnityEngine.Analytics.Analytics.SetUserGender(gender);
		}

		public void ReportUserId()
		{
			// Uses the device's unique identifier as the analytics user id.
			UnityEngine.Analytics.Analytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
		}
	}
}
