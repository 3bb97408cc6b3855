// Stand-in for the Google Play Games plugin's PlayGamesPlatform: the social platform Activate installs as
// Social.Active; sign-in answers through the engine's main loop, SignOut signs the local user out, the UIs show
// nothing, reports are logged.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void SignOut()
		{
			Debug.Log("PlayGamesPlatform stand-in: SignOut");
			Social.user.signedIn = false;
		}

		public void ShowLeaderboardUI(string leaderboardId) { Debug.Log("PlayGamesPlatform stand-in: ShowLeaderboardUI " + leaderboardId); }

		public void SetDefaultLeaderboardForUI(string leaderboardId) { Debug.Log("PlayGamesPlatform stand-in: SetDefaultLeaderboardForUI " + leaderboardId); }
	}
}
