// Stand-in for the sign-in and achievements service (Unity's Social API): a local user signs in, the
// achievement and leaderboard screens write to the log, reported scores are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class LocalUser
	{
		public bool authenticated;
		public string userName = "Player";

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			Debug.Log("Social: " + userName + " signed in");
			callback(true);
		}
	}

	public static class Social
	{
		public static readonly LocalUser localUser = new LocalUser();
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboards screen"); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores[board] = score;
			Debug.Log("Social: score " + score + " reported to " + board);
			callback(true);
		}
	}
}
