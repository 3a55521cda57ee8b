// Stand-in for Google Play Games sign-in and leaderboards: a local player signs in at once, each leaderboard keeps
// its best score in memory, and showing a board prints it. No network.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
		public ILocalUser localUser => user;

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut() => user.authenticated = false;

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!best.TryGetValue(board, out long old) || score > old) best[board] = score;
			callback(true);
		}

		public void ShowLeaderboardUI(string board) => Debug.Log("Leaderboard " + board + ": " + (best.TryGetValue(board, out long score) ? "best " + score.ToString("n0") : "no scores"));
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}
