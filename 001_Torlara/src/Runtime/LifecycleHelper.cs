using UnityEngine;

namespace Torlara.Runtime {
	/// <summary>
	/// Turns the engine's pause, resume, level and quit messages into the SDK's lifecycle events
	/// and session calls.
	/// </summary>
	internal class LifecycleHelper : MonoBehaviour {
		static LifecycleHelper instance;

		bool paused;
		bool quit;

		/// <summary>
		/// One helper per launch, kept across scene loads.
		/// </summary>
		internal static LifecycleHelper Create() {
			if(instance == null) {
				GameObject helperObject = new GameObject("TorlaraLifecycleHelper");
				DontDestroyOnLoad(helperObject);
				instance = helperObject.AddComponent<LifecycleHelper>();
			}
			return instance;
		}

		/// <summary>
		/// Raises Quit at once, so displays report their viewing before the session is pulled, then
		/// ignores later pause, resume and level messages.
		/// </summary>
		internal void Quit() {
			if(quit) return;
			quit = true;
			Events.Quit();
		}

		/// <summary>
		/// Displays report on Paused before the session ends. A resume re-initializes the SDK when
		/// the pause left it in Standby, and returns it to Initialized when the pause had nothing to
		/// end (Closing, campaign kept).
		/// </summary>
		void OnApplicationPause(bool pause) {
			if(quit) return;
			if(pause) {
				if(paused) return;
				paused = true;
				Events.Paused();
				SDK.AttemptEndSession(false);
			} else if(paused) {
				paused = false;
				if(SDK.IsSDKState(SDK.SDKState.Standby)) {
					SDK.ReInit();
				} else if(SDK.IsSDKState(SDK.SDKState.Closing)) {
					SDK.SetSDKState(SDK.SDKState.Initialized);
				}
				Events.Resumed();
			}
		}

		void OnLevelWasLoaded(int level) {
			if(quit) return;
			Events.LevelLoaded(level);
		}

		void OnApplicationQuit() {
			SDK.QuitGame();
		}

		internal class Events {
			internal delegate void LifecycleHandler();
			internal delegate void LevelLoadedHandler(int level);

			internal static event LifecycleHandler OnLifecyclePaused;
			internal static event LifecycleHandler OnLifecycleResumed;
			internal static event LifecycleHandler OnLifecycleQuit;
			internal static event LevelLoadedHandler OnLifecycleLevelLoaded;

			internal static void Paused() {
				if(OnLifecyclePaused != null) OnLifecyclePaused();
			}

			internal static void Resumed() {
				if(OnLifecycleResumed != null) OnLifecycleResumed();
			}

			internal static void Quit() {
				if(OnLifecycleQuit != null) OnLifecycleQuit();
			}

			internal static void LevelLoaded(int level) {
				if(OnLifecycleLevelLoaded != null) OnLifecycleLevelLoaded(level);
			}
		}
	}
}
