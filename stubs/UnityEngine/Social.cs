// Stand-in for the Unity engine (UnityEngine), written for this project: the social API of the device.
// Calls are logged. Sign-in succeeds when a platform has been installed as Active (it answers on the next
// frame); scores and progress report as sent while the local user is signed in.
using System;
using System.Runtime.CompilerServices;
using UnityEngine.SocialPlatforms;
using UnityEngine.StandIn;

[assembly: InternalsVisibleTo("GooglePlayGames")]

namespace UnityEngine
{
	public static class Social
	{
		internal static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }

		public static ISocialPlatform Active { get; set; }

		public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }

		public static void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI"); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social: ReportScore " + score + " to " + board);
			Answer(callback, user.authenticated);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social: ReportProgress " + achievementID + " " + progress);
			Answer(callback, user.authenticated);
		}

		internal static void Answer(Action<bool> callback, bool success)
		{
			if (callback != null) Engine.Post(() => callback(success));
		}

		internal sealed class LocalUser : ILocalUser
		{
			internal volatile bool signedIn;

			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback)
			{
				signedIn = Active != null;
				Debug.Log("Social: Authenticate " + (signedIn ? "succeeded" : "failed: no social platform"));
				Answer(callback, signedIn);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }

		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform { }
}
