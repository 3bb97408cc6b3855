// Stand-in for the Pokkt video-ad plugin: calls logged; a cache request makes one video ready, showing it reports
// displayed, completed (gratified when incentivised) and closed through the dispatcher's events.
using System;
using UnityEngine;

namespace Pokkt
{
	public enum PokktIntegrationType
	{
		INTEGRATION_TYPE_ALL
	}

	public class PokktConfig
	{
		public string SecurityKey { get; set; }
		public string ApplicationId { get; set; }
		public PokktIntegrationType IntegrationType { get; set; }
		public bool AutoCacheVideo { get; set; }
		public string ThirdPartyUserId { get; set; }
		public int DefaultSkipTime { get; set; }
		public bool SkipEnabled { get; set; }
		public string ScreenName { get; set; }
	}

	public class PokktDispatcher
	{
		public event Action<string> VideoClosedEvent;
		public event Action<string> VideoSkippedEvent;
		public event Action<string> VideoCompletedEvent;
		public event Action<string> VideoGratifiedEvent;
		public event Action<string> VideoDisplayedEvent;
		public event Action<string> DownloadCompletedEvent;
		public event Action<string> DownloadFailedEvent;

		/// <summary>
		/// All four events fire back to back in this one posted call, with no video shown, and
		/// VideoSkippedEvent is never raised. The Pokkt plugin raises each event as the video is
		/// shown, watched or skipped, and closed.
		/// </summary>
		internal void Show(string screen, bool incent, float vc)
		{
			Raise(VideoDisplayedEvent, screen);
			Raise(VideoCompletedEvent, screen);
			if (incent)
				Raise(VideoGratifiedEvent, vc.ToString());
			Raise(VideoClosedEvent, screen);
		}

		internal void Downloaded(float vc) { Raise(DownloadCompletedEvent, vc.ToString()); }

		static void Raise(Action<string> handler, string message)
		{
			if (handler != null)
				handler(message);
		}
	}

	public static class PokktManager
	{
		static readonly PokktDispatcher dispatcher = new PokktDispatcher();
		static bool videoReady;

		public static PokktDispatcher Dispatcher { get { return dispatcher; } }

		public static void InitPokkt() { Log("InitPokkt"); }

		public static bool IsVideoAvailable() { return videoReady; }

		// The virtual currency the ready video pays: none is known here.
		public static float GetVideoVc() { return 0f; }

		public static void CacheVideoCampaign()
		{
			Log("CacheVideoCampaign");
			UnityEngine.StandIn.Engine.Post(() => {
				videoReady = true;
				dispatcher.Downloaded(GetVideoVc());
			});
		}

		public static void GetVideo(PokktConfig config) { Play(config, true); }

		public static void GetVideoNonIncent(PokktConfig config) { Play(config, false); }

		public static void ExportLog() { Log("ExportLog"); }

		static void Play(PokktConfig config, bool incent)
		{
			Log((incent ? "GetVideo " : "GetVideoNonIncent ") + (config == null ? "" : config.ScreenName));
			if (!videoReady) {
				Log("no video cached");
				return;
			}
			videoReady = false;
			string screen = config == null ? "" : config.ScreenName;
			UnityEngine.StandIn.Engine.Post(() => dispatcher.Show(screen, incent, GetVideoVc()));
		}

		static void Log(string text) { Debug.Log("Pokkt stand-in: " + text); }
	}
}
