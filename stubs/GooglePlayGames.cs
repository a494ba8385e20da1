// Stand-in for the Play Games plug-in (sign-in and leaderboards), not the service: a local player signs in
// at once, each leaderboard keeps the best score reported to it in memory, and a board is printed, not shown.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public ILocalUser localUser => user;

		public static void Activate() => Social.Active = new PlayGamesPlatform();

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) {
				boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
			}
			callback(user.authenticated);
		}

		public void ShowLeaderboardUI(string board)
		{
			Debug.Log("Leaderboard " + board + ": " + (boards.TryGetValue(board, out long best) ? "local player " + best : "no scores"));
		}

		public void SignOut() => user.authenticated = false;
	}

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
