using Torlara.Domain.Ads;


namespace Torlara {
	/**<summary>Events API</summary>
	<example>
		<code>
			using UnityEngine;
			using System.Collections.Generic;
			using Torlara;
			using Torlara.Domain.Ads;

			public class DemoEvents : MonoBehaviour {
				#region Camapaign Fetched
				/// <summary>Clue when a campaign is fetched successfully.</summary>
				/// <param name="adCount">The amount of ads for which loading instructions were received.</param>
				public void OnCampaignFetch(int adCount) {
					// Do what you need to do.
				}

				#endregion

				#region Ad Cached 
				///<summary>Clue when an ad is cached successfully.</summary>
				///<param name="id">The id of the ad that was cached.</param>
				public void OnAdCached(int id) {
					// Do what you need to do.
				}

				#endregion 

				#region Campaign Not Available
				/// <summary>Clue when a campaign is not available.</summary>
				public void OnCampaignNotAvailable() {
					
					// For the non-availability of campaigns, please check the following :
					// you must not have a development rating that has not been accepted yet
					// your num high quality ads should be sufficiently high

					// Do what you need to do.
				}
				#endregion
			}
		</code>
	</example>
	*/
	public class Events {

		///<summary>Invoked when the campaign is fetched successfully.</summary>
		///<param name="adCount">The amount of ads for which loading instructions were received.</param>
		public delegate void CampaignFetchedHandler(int adCount);
		///<summary>Invoked when the ad is cached successfully.</summary>
		///<param name="id">The id of the ad that was cached.</param>
		public delegate void AdCachedHandler(int id);
		///<summary>Invoked when the campaign is not available.</summary>
		public delegate void CampaignNotAvailableHandler();


		/// <summary>
		/// Internal delegates and events carry notifications between the SDK's own components; game
		/// code cannot subscribe to them.
		/// </summary>
		internal delegate void AdDownloadedHandler(IngameAd ad);
		internal delegate void GameQuitHandler();
		internal delegate void SceneLoadHandler();




		///<summary>Invoked when the campaign is fetched successfully.Subscribe to it using += notation</summary>
		public static event CampaignFetchedHandler OnCampaignFetched;
		///<summary>Invoked when the ad is cached successfully. Subscribe to it using += notation.</summary>
		public static event AdCachedHandler OnAdCached;
		///<summary>Invoked when the campaign is not available. Subscribe to it using += notation</summary>
		public static event CampaignNotAvailableHandler OnCampaignNotAvailable;



		#region Internal Events
		internal static event AdDownloadedHandler OnAdDownloaded;
		internal static event GameQuitHandler OnGameQuit;
		internal static event SceneLoadHandler OnSceneLoaded;
		#endregion

		#region Internal Event Triggers


		/// <summary>
		/// Each trigger checks for null because raising an event with no subscribers throws a
		/// NullReferenceException.
		/// </summary>
		internal static void AdDownloaded(IngameAd ad) {
			if(OnAdDownloaded != null) {
				OnAdDownloaded(ad);
			}
		}

		/// <summary>
		/// This only notifies internal subscribers. Game code quits through SDK.QuitGame, which is
		/// a separate path.
		/// </summary>
		internal static void QuitGame() {
			if(OnGameQuit != null) {
				OnGameQuit();
			}
		}

		internal static void SceneLoaded() {
			if(OnSceneLoaded != null) {
				OnSceneLoaded();
			}
		}



		#endregion

		/// <summary>
		/// These triggers are internal, so only SDK code raises the public events. The game can
		/// subscribe, but it cannot fire them.
		/// </summary>
		internal static void CampaignFetch(int adCount) {
			if(OnCampaignFetched != null) {
				OnCampaignFetched(adCount);
			}
		}

		/// <summary>
		/// The id is passed through as given. Nothing here checks that it matches a campaign that
		/// was fetched earlier.
		/// </summary>
		internal static void AdCached(int id) {
			if(OnAdCached != null) {
				OnAdCached(id);
			}
		}

		/// <summary>
		/// Handlers receive no reason, so any cause has to be looked up elsewhere.
		/// </summary>
		internal static void CampaignNotAvailable() {
			if(OnCampaignNotAvailable != null) {
				OnCampaignNotAvailable();
			}
		}

	}
}
