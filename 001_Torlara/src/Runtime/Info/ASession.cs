using System;
using System.Collections.Generic;
using System.Diagnostics;
using Torlara.DataAccess;
using Torlara.Runtime.Display;
using Torlara.Runtime.Display.Data;
using Torlara.Utils;

namespace Torlara.Runtime.Info {
	/// <summary>
	/// One play session: the viewing each display reported, grouped by level. Only levels that
	/// showed ads are kept. GetAsJSON may run on a worker thread, so the engine is only read in the
	/// constructor.
	/// </summary>
	internal abstract class ASession {
		/// <summary>
		/// ReInit creates a new session each time; only the newest one listens to the displays.
		/// </summary>
		static ASession current;

		readonly string gameID;
		readonly string platform;
		readonly string deviceID;
		readonly long startTime;
		readonly Stopwatch clock;

		int level;
		/// <summary>
		/// The report of each display activation in the current level, keyed by its set and copied
		/// when reported; and the sets among them that showed an ad for a while.
		/// </summary>
		Dictionary<DisplayViewershipSet, object> reports = new Dictionary<DisplayViewershipSet, object>();
		HashSet<DisplayViewershipSet> showedAds = new HashSet<DisplayViewershipSet>();
		List<object> levels = new List<object>();

		protected ASession(string gameID, string platform) {
			this.gameID = gameID;
			this.platform = platform;
			deviceID = Device.GetDeviceIdentifier();
			startTime = TimeManip.ToUnixTime(DateTime.UtcNow);
			clock = Stopwatch.StartNew();

			if(current != null) {
				current.Detach();
			}
			current = this;
			AdDisplay.Events.OnAdDisplayDeactivatedEvent += HandleOnAdDisplayDeactivated;
			LifecycleHelper.Events.OnLifecycleLevelLoaded += HandleOnLevelLoaded;
		}

		void Detach() {
			AdDisplay.Events.OnAdDisplayDeactivatedEvent -= HandleOnAdDisplayDeactivated;
			LifecycleHelper.Events.OnLifecycleLevelLoaded -= HandleOnLevelLoaded;
		}

		void HandleOnAdDisplayDeactivated(DisplayViewershipSet set) {
			List<object> viewerships = new List<object>();
			bool showedAd = false;
			foreach(DisplayViewership viewership in set.GetAllViewerships()) {
				Dictionary<string, object> copy = new Dictionary<string, object>();
				copy.Add("campaignID", viewership.Name);
				copy.Add("duration", viewership.Duration);
				viewerships.Add(copy);
				showedAd |= !viewership.IsDefault && viewership.Duration > 0;
			}
			Dictionary<string, object> display = new Dictionary<string, object>();
			display.Add("adIndex", set.AdIndex);
			display.Add("viewerships", viewerships);
			lock(levels) {
				reports[set] = display;
				if(showedAd) showedAds.Add(set);
			}
		}

		/// <summary>
		/// Displays of the old scene have reported while being disabled, so the level is closed.
		/// </summary>
		void HandleOnLevelLoaded(int level) {
			PullLevelStats();
			this.level = level;
		}

		/// <summary>
		/// Closes the current level: it is kept when some display showed an ad for a while. A
		/// second pull adds nothing.
		/// </summary>
		internal void PullLevelStats() {
			lock(levels) {
				if(showedAds.Count > 0) {
					Dictionary<string, object> levelStats = new Dictionary<string, object>();
					levelStats.Add("level", level);
					levelStats.Add("displays", new List<object>(reports.Values));
					levels.Add(levelStats);
				}
				reports.Clear();
				showedAds.Clear();
			}
		}

		internal int GetLevelCount() {
			lock(levels) {
				return levels.Count;
			}
		}

		/// <summary>
		/// Single-line JSON, so that each line of the backup file holds one session.
		/// </summary>
		internal string GetAsJSON() {
			Dictionary<string, object> json = new Dictionary<string, object>();
			json.Add("gameID", gameID);
			json.Add("sdkVersion", SDK.SDKVersion);
			json.Add("platform", platform);
			json.Add("deviceID", deviceID);
			json.Add("sessionStart", startTime.ToString());
			json.Add("sessionLength", GetSessionLength());
			lock(levels) {
				json.Add("levels", levels);
				return MiniJSON.Serialize(json);
			}
		}

		/// <summary>
		/// Seconds since the session began.
		/// </summary>
		internal float GetSessionLength() {
			return (float)clock.Elapsed.TotalSeconds;
		}
	}
}
