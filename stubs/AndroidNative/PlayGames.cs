// Stand-in for the Play Games part of Stan's Android Native plug-in: a local player signs in, submitted scores and
// unlocked achievements are kept here, and the leaderboard and achievements screens print them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE
{
	public class GooglePlayConnectionResult
	{
		public bool IsSuccess;
		public int code;
	}
}

namespace SA.Google.Library
{
	public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

	public class GooglePlayerTemplate
	{
		public string name;
		public Texture2D icon;
	}

	public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
	{
		public static GPConnectionState State;
		public static event Action ActionPlayerConnected, ActionPlayerDisconnected;
		public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

		public bool IsConnected => State == GPConnectionState.STATE_CONNECTED;

		public void Connect(string accountName = "player@local")
		{
			State = GPConnectionState.STATE_CONNECTED;
			GooglePlayManager.Instance.currentAccount = accountName;
			GooglePlayManager.Instance.player = new GooglePlayerTemplate { name = accountName.Split('@')[0] };
			Debug.Log("[PlayGames] signed in " + accountName);
			ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult { IsSuccess = true });
			ActionPlayerConnected?.Invoke();
		}
	}

	public class GooglePlayManager : SA_Singleton<GooglePlayManager>
	{
		public string currentAccount;
		public GooglePlayerTemplate player;
		public Dictionary<string, long> scores = new Dictionary<string, long>();
		public HashSet<string> achievements = new HashSet<string>();

		public void SubmitScore(string leaderboardName, long score) => scores[leaderboardName] = Math.Max(score, scores.GetValueOrDefault(leaderboardName));
		public void SubmitScoreById(string leaderboardId, long score) => SubmitScore(leaderboardId, score);
		public void UnlockAchievementById(string achievementId) => achievements.Add(achievementId);
		public void ShowLeaderBoardsUI() => Debug.Log("[PlayGames] leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		public void ShowAchievementsUI() => Debug.Log("[PlayGames] achievements: " + string.Join(", ", achievements));
	}
}
