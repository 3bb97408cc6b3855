// Stand-in for the Facebook SDK's namespace Facebook (HttpMethod), and the stand-in's own settings for tests and
// tries: the one user (environment FACEBOOK_USER_ID, FACEBOOK_USER_NAME, FACEBOOK_USER_EMAIL, or SetUser), a
// cancelled login, the app's scores and the posts made.
using System;
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST
	}

	public static class StandIn
	{
		static readonly Dictionary<string, KeyValuePair<string, long>> scores = new Dictionary<string, KeyValuePair<string, long>>();
		static bool cancelNext;

		static StandIn() { Reset(); }

		public static string UserId { get; private set; }

		public static string UserName { get; private set; }

		public static string UserEmail { get; private set; }

		// Graph queries of every POST (the game's feed posts), in order.
		public static List<string> Posts { get; private set; }

		// Back to the environment's user, logged out, no scores, posts or pending cancel.
		public static void Reset()
		{
			SetUser(Environment.GetEnvironmentVariable("FACEBOOK_USER_ID"), Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME"),
				Environment.GetEnvironmentVariable("FACEBOOK_USER_EMAIL"));
			scores.Clear();
			Posts = new List<string>();
			cancelNext = false;
		}

		// The device's account; a null or empty id means none (login then fails). Logs out.
		public static void SetUser(string id, string name, string email)
		{
			UserId = id;
			UserName = name;
			UserEmail = email;
			FB.Reset();
		}

		// The next Login is cancelled by the player.
		public static void CancelNextLogin() { cancelNext = true; }

		// A score in the app's table (the stand-in user's own, or another player's).
		public static void SetScore(string id, string name, long score)
		{
			scores[id] = new KeyValuePair<string, long>(name, score);
		}

		internal static bool TakeCancel()
		{
			bool cancel = cancelNext;
			cancelNext = false;
			return cancel;
		}

		internal static List<KeyValuePair<string, KeyValuePair<string, long>>> SortedScores()
		{
			List<KeyValuePair<string, KeyValuePair<string, long>>> list = new List<KeyValuePair<string, KeyValuePair<string, long>>>(scores);
			list.Sort((a, b) => b.Value.Value.CompareTo(a.Value.Value));
			return list;
		}
	}
}
