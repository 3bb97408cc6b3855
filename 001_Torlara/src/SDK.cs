using System;
using Torlara.Domain.Environment;
using Torlara;
using Torlara.DataAccess;
using Torlara.Utils;
using Torlara.Runtime.Caching;
using UnityEngine;



namespace Torlara {
	///<summary>The SDK class contains the TORLARA RUNTIME initialization methods and TORLARA SDK API access utilities.</summary>
	///<example>
	/// <code>
	/// using System.Collections;
	/// using System.Text;
	/// using System.Collections.Generic;
	/// using UnityEngine;
	/// using UnityEngine.UI;
	///
	/// using Torlara;
	/// using Torlara.Runtime.Caching;
	/// using Torlara.Domain.Ads;
	/// using Torlara.Utils;
	/// 
	/// 
	/// public class ExampleInitializer : MonoBehaviour {
	/// 
	/// 	void Start () {
	/// 		SDK.InitForAndroid("_____GameID_____");
	/// 	}
	/// }
	/// </code>
	/// </example>
	public class SDK {
		///<summary>The current version of the TORLARA SDK.</summary>
		public static string SDKVersion { get { return sdkVersion; } }
		///<summary>Contact email for the TORLARA.</summary>
		public static string ContactEmail { get { return contactEmail; } }
		///<summary>The Github URL.</summary>
		public static string GithubURL { get { return githubURL; } } 

		/// <summary>
		/// These are exposed read-only through the static properties above.
		/// </summary>
		static string sdkVersion = "4.5.1p1";
		static string contactEmail = "info@sdk-vendor.example";
		static string githubURL = "http://code.sdk-vendor.example";

		static RuntimeClient runtimeClient;
		/// <summary>
		/// The SDK starts Uninitialized. Every change should go through SetSDKState so that it is
		/// logged and raises the state-changed event.
		/// </summary>
		static SDKState sdkState = SDKState.Uninitialized;
		static string gameID;


		///<summary>Initialize the TORLARA SDK for Android.</summary>
		///<param name="gameID">Your TORLARA Game ID. This is provided when you sign up for using TORLARA.</param>
		public static void InitForAndroid(string gameID) {
			Init(gameID, RuntimeEnvironment.Android);
		}

		///<summary>Initialize the TORLARA SDK for Windows editor testing.</summary>
		///<param name="gameID">Your TORLARA Game ID. This is provided when you sign up for using TORLARA.</param>
		public static void InitForWinEditor(string gameID) {
			Init(gameID, RuntimeEnvironment.WinEditor);
		}

		///<summary>Initialize the TORLARA SDK for IOS.</summary>
		///<param name="gameID">Your TORLARA Game ID. This is provided when you sign up for using TORLARA.</param>
		public static void InitForIOS(string gameID) {
			Init(gameID, RuntimeEnvironment.IOS);
		}

		///<summary>Initialize the TORLARA SDK for OSX editor testing.</summary>
		///<param name="gameID">Your TORLARA Game ID. This is provided when you sign up for using TORLARA.</param>
		public static void InitForOSXEditor(string gameID) {
			Init(gameID, RuntimeEnvironment.OSXEditor);
		}



		/// <summary>
		/// Only the first call, made while Uninitialized, does any work. Any later call, including
		/// one made after Terminated, just logs and returns, so the platform chosen first stays
		/// fixed.
		/// </summary>
		private static void Init(string gameID, RuntimeEnvironment runtimeEnvironment) {
			if(IsSDKState(SDKState.Uninitialized)) {
				Console.Log(
					"Torlara Inititializing with ID " + gameID + 
					". The SDK version is " + sdkVersion +
					". The runtime environment is " + (runtimeEnvironment).ToString()
				);

			} else {
				Console.Log("Torlara already initialized");
				return;
			}

			// The state is set to Initializing before the client is created. A QuitGame that
			// arrives during client start-up therefore takes the ForceQuit path.
			SetSDKState(SDKState.Initializing);

			SDK.gameID = gameID;

			runtimeClient = RuntimeClientFactory.Create(runtimeEnvironment);
			runtimeClient.Init(gameID);
		}

		/// <summary>
		/// This reuses the gameID stored by Init. It needs runtimeClient, so Init must have run
		/// first, and it does nothing once Terminated.
		/// </summary>
		internal static void ReInit() {
			if(!IsSDKState(SDKState.Terminated)) {
				SetSDKState(SDKState.Initializing);
				runtimeClient.ReInit(gameID);
			}
		}


		static void Refresh() {
			SetSDKState(SDKState.Initializing);
			runtimeClient.Refresh();
		}

		/// <summary>
		/// Refresh drops the state back to Initializing while the client reloads, unless the SDK is
		/// already Terminated.
		/// </summary>
		internal static void OnCampaignFullyConsumed() {
			if(!IsSDKState(SDKState.Terminated)) {
				Refresh();
			}
		}


		/**<summary>Call this method whenever the game quits to ensure delivery of play analytics.</summary>
		<example>
			<code>
				void OnApplicationQuit() {
					SDK.QuitGame();
				}
			</code>
		</example>
		*/
		public static void QuitGame() {
			// Terminated has no case, and Closing deliberately does nothing. Repeated QuitGame
			// calls during shutdown, or after it, are therefore ignored.
			switch(GetSDKState()) {
				case SDKState.Uninitialized: {
					DirectQuit();
					break;
				}
				case SDKState.Initializing: {
					ForceQuit();
					break;
				}
				case SDKState.Initialized: {
					// Passing true makes the client quit the app after the session has ended.
					AttemptEndSession(true);
					break;
				}
				case SDKState.Closing: {
					break;
				}
				case SDKState.Standby: {
					DirectQuit();
					break;
				}
			}
			
		} // QuitGame()


		internal static void AttemptEndSession(bool doQuit) {
			// Standby and Terminated are skipped. Standby never reaches here from QuitGame, which
			// sends it to DirectQuit instead.
			if(IsSDKState(SDKState.Standby) || IsSDKState(SDKState.Terminated)) {
				return; 
			}
			SetSDKState(SDKState.Closing);
			runtimeClient.EndSession(doQuit);
		}

		internal static void ForceQuit() {
			runtimeClient.ForceQuit();
		}

		internal static void DirectQuit() {
			// Terminated is set before quitting, so ReInit and campaign refresh become no-ops from
			// here on. Application.Quit has no effect in the Unity editor.
			SetSDKState(SDKState.Terminated);
			Console.Log("DIRECT UNITY QUIT");
			Application.Quit();
		}


		internal static string GetGameID() {
			return gameID;
		}

		internal static NetworkState GetNetworkState() {
			return runtimeClient.GetNetworkState();
		}




		internal static SDKState GetSDKState() {
			return sdkState;
		}

		internal static bool IsSDKState(SDKState compareState) {
			return sdkState == compareState;
		}

		/// <summary>
		/// The state-changed event fires even when the new state equals the current one.
		/// </summary>
		internal static void SetSDKState(SDKState nextState) {
			sdkState = nextState;
			Console.Log("SDK state changed to" + sdkState);
			Events.SDKStageChanged(sdkState);
		}

		internal static void SetNetworkState(NetworkState nextState) {
			runtimeClient.SetNetworkState(nextState);
		}


		
		#region CALLS FOR REMOTECLIENT

		internal static Cachable GetOrRequestCachedAdForID(int id) {
			// Only this call is guarded against use before Init. The other client calls
			// dereference runtimeClient directly.
			if(runtimeClient == null) { return null; }
			return runtimeClient.GetOrRequestCachedAdForID(id);
		}

		internal static void ConsumeCampaign(float viewDuration) {
			runtimeClient.ConsumeCampaign(viewDuration);
		}

		internal static float GetSessionLength() {
			return runtimeClient.GetSessionLength();
		}

		#endregion


		#region INTERNAL ENUMS

		internal enum RuntimeEnvironment {
			Undetermined = 0,
			Android,
			IOS,
			WinEditor,
			OSXEditor
		}

		internal enum SDKState {
			Uninitialized = 0,
			Initializing,
			Initialized,
			Closing,
			Standby,
			Terminated
		}

		internal enum NetworkState {
			Undetermined = 0,
			Offline, 
			LowBandwidth,
			HighBandwidth
		}

		#endregion


		/// <summary>
		/// Inside SDK, the name Events resolves to this nested class, not to Torlara.Events.
		/// </summary>
		internal class Events {

			//sdk state
			internal static event SDKStateChangedHandler OnSDKStateChanged;
			internal delegate void SDKStateChangedHandler(SDKState newState);
			internal static void SDKStageChanged(SDKState newState) {
				if(OnSDKStateChanged != null) {
					OnSDKStateChanged(newState);
				}
			}

			//quit game
			internal static event QuitGameHandler OnTerminate;
			internal delegate void QuitGameHandler();
			internal static void QuitGame() {
				if(OnTerminate != null) {
					OnTerminate();
				}
			}

		}

	}
}
