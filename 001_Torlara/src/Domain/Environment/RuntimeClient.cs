/*
 * Drives one game's SDK lifecycle. Init runs the platform step, which may create the session,
 * prepares local folders, a lifecycle helper and an ad cache, then starts a network speed test.
 * The result sets networkState and picks a path: fast connections fetch a campaign from the ad
 * server, offline devices load the stored campaign, and online devices also upload stored
 * sessions. A usable campaign gets the cache, marks the SDK Initialized and starts downloading;
 * otherwise an empty campaign is set. EndSession saves impressions, then stores or uploads the
 * session according to networkState and whether the game quits.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections.Specialized;

using Torlara.Domain.Ads;

using Torlara.Runtime;
using Torlara.Runtime.Info;
using Torlara.Runtime.Caching;

using Torlara.DataAccess;

using Torlara.Remote;
using Torlara.Remote.SessionUpload;
using Torlara.Remote.AdServer;

using Torlara.NetSpeedTestTools;

using System.Threading;

namespace Torlara.Domain.Environment{
	internal abstract class RuntimeClient{
		/// <summary>
		/// Set by the speed-test callback or SetNetworkState, and reset to Undetermined at the end
		/// of a non-empty EndSession.
		/// </summary>
		private SDK.NetworkState networkState;
		/// <summary>
		/// Only platform subclasses assign this in InitSub; SaveCurrentSession sets it to null, and
		/// the session methods below use it without a null check.
		/// </summary>
		protected ASession session;
		/// <summary>
		/// Null after Refresh or EndSession until a campaign path assigns it again; only the two ad
		/// lookups check for null.
		/// </summary>
		private Campaign campaign;
		private LifecycleHelper helper;
		private Cache cache;

		/// <summary>
		/// Threshold in Mbps that the measured speed must exceed: 0.5 gives HighBandwidth, while
		/// 0.192 itself or 0.1 gives LowBandwidth.
		/// </summary>
		private float minNetSpeedRequired = 0.192f;

		private Thread threadedUploadJob;

		/// <summary>
		/// Every client that RuntimeClientFactory creates overrides this, so this body runs only
		/// for other subclasses.
		/// </summary>
		protected virtual void InitSub(string gameID){
			Debug.Log("Attempting initialize in an unknown environment. The SDK will stop!");
		}

		/// <summary>
		/// The helper and cache are created before the speed test because the test's callback can
		/// build a campaign that receives the cache.
		/// </summary>
		internal void Init(string gameID){
			Console.Log("Initializing base client...");
			// Unity stops updating the app while it is not in focus.
			Application.runInBackground = false;

			Console.Log("Initializing platform client...");
			InitSub(gameID);

			Console.Log("Ensuring directory structure...");
			LocalPaths.EnsureLocalStructure(gameID);

			Console.Log("Creating lifecycle helper...");
			helper = LifecycleHelper.Create();

			cache = new Cache();

			Console.Log("Starting network speed tests...");
			DetermineNetworkStatus();
		}

		/// <summary>
		/// Repeats only the platform step and the speed test; the folders, helper and cache from
		/// Init are reused, so Init must have run first.
		/// </summary>
		internal void ReInit(string gameID){
			Console.Log("Initializing platform client...");
			InitSub(gameID);

			Console.Log("Starting network speed tests...");
			DetermineNetworkStatus();
		}

		/// <summary>
		/// Needs a non-null campaign. No new speed test is run; the last networkState decides again
		/// which campaign path to take.
		/// </summary>
		internal void Refresh(){
			campaign.ClearCache();
			campaign.SaveImpressions();
			campaign = null;			

			OnNetworkStatusDetermined();
		}

		/// <summary>
		/// The callback sets networkState before calling OnNetworkStatusDetermined; a failed test
		/// counts as Offline whatever speed it reports.
		/// </summary>
		internal void DetermineNetworkStatus(){
			NetSpeedTestResource speedTester = new NetSpeedTestResource();
			speedTester.RunSpeedTest(
			  NetSpeedTestOptions.Default(),
			  new SpeedTestResult{
			    resultValues = (NetSpeedTestResultValues result) => {
			    	if(result.success == false){
			    		networkState = SDK.NetworkState.Offline;
			    	}else{
			    		if(result.speedInMbps > minNetSpeedRequired){
			    			networkState = SDK.NetworkState.HighBandwidth;
			    		}else{
			    			networkState = SDK.NetworkState.LowBandwidth;
						}
					}
			    	OnNetworkStatusDetermined();
			    }
			  }
			);
		}

		/// <summary>
		/// A slow connection neither fetches nor loads a campaign and only uploads stored sessions;
		/// offline skips the session upload.
		/// </summary>
		private void OnNetworkStatusDetermined(){
			if(networkState != SDK.NetworkState.Offline){
				if(networkState == SDK.NetworkState.HighBandwidth){
					Console.Log("Device is online on a fast connection. All features will be carried out.");
					AttemptCreateOnlineCampaign();
				}else if(networkState == SDK.NetworkState.LowBandwidth){
					Console.Log("Device is online on a slow connection. Partial features will be carried out");
				}

				ManageOfflineSessions();
			}else{
				Console.Log("The device is offline, no network based operations will be carried out");
				AttemptCreateStoredCampaign();
			}
		}

		private void ManageOfflineSessions(){
			Console.Log("The SDK will now attempt to upload stored sessions...");

			BackupReadResult backupReadResult = LocalData.ReadBackup();

			// The backup is cleared before its result is checked, so corrupt or unreadable files
			// are dropped too and parsed content survives only in memory.
			LocalData.ClearBackup();

			switch(backupReadResult.resultScenario){
				case BackupReadResultScenario.FileCorrupted:
				    Console.Log("Offline sessions file corrupted!");
				break;

				case BackupReadResultScenario.FileReadFailed:
					Console.Log("Offline sessions file read failed");
				break;

				case BackupReadResultScenario.FileNotFound:
				    Console.Log("Offline session file not found!");
				break;

				case BackupReadResultScenario.FileParsingSuccess:
				    Console.Log("Offline session file found! Uploading it...");
					UploadOfflineSessionInfo(backupReadResult.content);
				break;
			}
		}

		/// <summary>
		/// Null or empty entries are skipped and the logged index counts only kept entries: ["a",
		/// "", "b"] logs indices 0 and 1. With none kept, no upload starts and no callback runs.
		/// </summary>
		private static void UploadOfflineSessionInfo(string[] offlineSessions){
			List<string> validOfflineSessions = new List<string>();

			for(int i = 0; i < offlineSessions.Length; i++){
				if(!string.IsNullOrEmpty(offlineSessions[i])){
					validOfflineSessions.Add(offlineSessions[i]);
					Console.Log("Uploadable offline session " + offlineSessions[i] + 
						" with Index " + (validOfflineSessions.Count-1));
				}
			}

			Console.Log("Total uploadable offline sessions : " + validOfflineSessions.Count);

			if(validOfflineSessions.Count > 0){
				SessionUploadResource resource = new SessionUploadResource();
				resource.UploadSessionJSONs(
				  validOfflineSessions.ToArray(),
				  HandleOnOfflineSessionsUploaded
				);
			}
		}

		private static void HandleOnOfflineSessionsUploaded(SessionUploadResponse response){
			if(response.GetScenario() == SessionUploadResponse.Scenario.Fail){
				Console.Log("Some offline sessions could not upload. They have been backed up and their upload will be attempted again.");
			}else{
				Console.Log("All offline sessin uploaded successfully.");					
			}
		}

		private void AttemptCreateOnlineCampaign(){
			AdServerRequestExecutor reqExecutor = new AdServerRequestExecutor();

			Console.Log("Requesting ad list...");
			NameValueCollection values = new NameValueCollection();
			values.Add("Game_ID", SDK.GetGameID());
			values.Add("imei", Device.GetDeviceIdentifier());
			values.Add("flake", Device.GetAllAsString(false));
			values.Add("SDK_version", SDK.SDKVersion);
			reqExecutor.UploadValues(values, OnReceivedResponseHandler);
		}

		/// <summary>
		/// Only a Success case parses a campaign; Fail, Timeout, NoInventory or an invalid campaign
		/// fall back to the stored campaign.
		/// </summary>
		private void OnReceivedResponseHandler(AdServerResponse response)
		{
			if(response.responseValues.ResponseCase == HermesResponseCase.Success){
				LocalData.ClearStoredCampaign();

				campaign = Campaign.CreateFromJSONResponse(response.responseValues.JSONResponse);
				campaign.CheckForInconsistencies();

				if(IsCampaignValid()){
					campaign.InjectCache(cache);
					campaign.CreateRuntimeObjects();
					SDK.SetSDKState(SDK.SDKState.Initialized);
					Events.CampaignFetch(campaign.AdCount);
					AttemptCampaignDownload();
				}else{
					Console.Log("Attempting to load offline cmapaigns");
					AttemptCreateStoredCampaign();
				}
			}else{
				AttemptCreateStoredCampaign();
			}
		}

		/// <summary>
		/// On failure the campaign becomes an empty object rather than null, and the SDK is still
		/// marked Initialized.
		/// </summary>
		private void AttemptCreateStoredCampaign(){
			campaign = Campaign.CreateFromStoredFiles();
			campaign.CheckForInconsistencies();

			if(IsCampaignValid()){
				campaign.InjectCache(cache);
				campaign.CreateRuntimeObjects();
				SDK.SetSDKState(SDK.SDKState.Initialized);
				Events.CampaignFetch(campaign.AdCount);
				AttemptCampaignDownload();			
			}else{
				campaign = Campaign.CreateEmpty();
				SDK.SetSDKState(SDK.SDKState.Initialized);
				Events.CampaignNotAvailable();
			}
		}

		/// <summary>
		/// Checks run in order (has ads, not expired, FrequencyCap above zero); the first failing
		/// check logs and returns false.
		/// </summary>
		private bool IsCampaignValid(){
			if(!campaign.IsEmpty){
				if(!campaign.DetermineIfExpired()){
					if(campaign.FrequencyCap > 0){
						Console.Log("Campaign passed all checks");
						return true;
					}else{
						Console.Log("Campaign has been exhausted for the day");
						return false;
					}
				}else{
					Console.Error("UTC is out of campaign date range! This shouldn't happen and can be fixed. Please contact us.");
					return false;
				}
			}else{
				Console.Error("The campaign has no ads.");
				return false;
			}
		}

		private void AttemptCampaignDownload(){
			Debug.Log("Starting campaign download...");
			TorlaraCampaignDownloadResource campaignDownload = new TorlaraCampaignDownloadResource(campaign);
			campaignDownload.DownloadCampaign();
		}

		internal void ConsumeCampaign(float viewDuration){
			campaign.ConsumeCampaign(viewDuration);
		}

		/// <summary>
		/// With zero levels it returns early: the campaign stays, the session is neither saved nor
		/// uploaded and networkState is kept. Otherwise impressions are saved before the cache is
		/// cleared.
		/// </summary>
		internal void EndSession(bool doQuit){
			if(doQuit)
				helper.Quit();

			session.PullLevelStats();

			int levelCount = session.GetLevelCount();

			if(levelCount == 0){
				Console.Log("No ads were shown in this session.");
				return;
			}

			Console.Log(levelCount + " levels in the session showed ads.");

			campaign.SaveImpressions();
			campaign.ClearCache();
			campaign = null;

			if(networkState == SDK.NetworkState.Offline){
				if(doQuit){
					QuitGameInOfflineMode();
				}else{
					PauseGameInOfflineMode();
				}
			}else{
				if(doQuit){
					QuitGameInOnlineMode();
				}else{
					PauseGameInOnlineMode();
				}
			}

			// Reset right away, even though online uploads finish later in their callbacks.
			networkState = SDK.NetworkState.Undetermined;
		}

		private void QuitGameInOfflineMode(){
			SaveCurrentSession();
			SaveCurrentLogs();
			RequestForTermination();			
		}

		/// <summary>
		/// Standby is set at once, unlike the online pause, where it is set in the upload callback.
		/// </summary>
		private void PauseGameInOfflineMode(){
			SaveCurrentSession();
			SaveCurrentLogs();
			SDK.SetSDKState(SDK.SDKState.Standby);			
		}

		private void QuitGameInOnlineMode(){
			UploadCurrentSession(TerminateOnCurrentSessionUploaded);
		}

		/// <summary>
		/// The thread is kept in threadedUploadJob so ManageUploadThreadOnQuit can abort and join
		/// it.
		/// </summary>
		private void PauseGameInOnlineMode(){
			threadedUploadJob = new Thread(()=>{
				UploadCurrentSession(StandbyOnUploadCurrentSessionUploaded);
			});

			threadedUploadJob.Start();
		}

		/// <summary>
		/// The session's JSON is read when this is called, so the session must still be non-null.
		/// </summary>
		private void UploadCurrentSession(SessionUploadResource.Subscriptions.OnDoneHandler onUploaded){
			SessionUploadResource sessionUpload = new SessionUploadResource();
			sessionUpload.UploadSessionJSON(session.GetAsJSON(), onUploaded);
		}

		/// <summary>
		/// A failed upload is saved locally, where ManageOfflineSessions can pick it up on a later
		/// start; logs are saved in both cases.
		/// </summary>
		private void TerminateOnCurrentSessionUploaded(SessionUploadResponse response){
			if(response.GetScenario() == SessionUploadResponse.Scenario.Success){
				Console.Log("Current session info upload attempt successful.");
			}else{
				Console.Log("Failed to upload session data");
				SaveCurrentSession();
			}

			SaveCurrentLogs();
			SDK.SetSDKState(SDK.SDKState.Terminated);
		}

		private void StandbyOnUploadCurrentSessionUploaded(SessionUploadResponse response){
			if(response.GetScenario() == SessionUploadResponse.Scenario.Success){
				Console.Log("Current session info upload attempt successful.");
			}else{
				Console.Log("Failed to upload session data");
				SaveCurrentSession();
			}

			ManageUploadThreadOnQuit();
			SaveCurrentLogs();
			SDK.SetSDKState(SDK.SDKState.Standby);			
		}

		/// <summary>
		/// Any exception is swallowed, and session becomes null either way, so a later upload needs
		/// InitSub to create a new one.
		/// </summary>
		private void SaveCurrentSession(){
			Console.Log("Saving session data offline...");
			try{
				LocalData.WriteSessionJSON(session.GetAsJSON());
				Console.Log("Offline session save success.");
			}catch{
				Console.Log("Offline session save failed!");
			}	

			session = null;
		}
		private void SaveCurrentLogs(){
			Console.Log("Saving logs...");
			try{
				LocalData.WriteLogs();
				Console.Log("Log saving success.");
			}catch{
				Console.Log("Log saving failed!");
			}
		}

		/// <summary>
		/// Join waits for the aborted thread to end, and clearing the field makes a second call do
		/// nothing.
		/// </summary>
		private void ManageUploadThreadOnQuit(){
			if(threadedUploadJob!=null){
				threadedUploadJob.Abort();

				threadedUploadJob.Join();

				threadedUploadJob = null;
			}
		}

		private void RequestForTermination(){
			Console.Log("Request Monitor to termination");
		}

		/// <summary>
		/// Unlike EndSession, this neither saves nor uploads anything.
		/// </summary>
		internal void Quit(){
			helper.Quit();
			session.PullLevelStats();
		}

		/// <summary>
		/// Logs are written before the session, and the session is null afterwards.
		/// </summary>
		internal void ForceQuit(){
			SaveCurrentLogs();
			SaveCurrentSession();
			RequestForTermination();
		}

		internal SDK.NetworkState GetNetworkState(){return networkState;}

		internal void SetNetworkState(SDK.NetworkState state){networkState = state;}

		/// <summary>
		/// Null for no campaign, for an id above AdCount, or for an ad not yet cached; the last
		/// case also requests caching, so a later call may succeed. With AdCount 3, ids up to 3
		/// pass the bound check.
		/// </summary>
		internal Cachable GetOrRequestCachedAdForID(int id){
			if(campaign != null){
				if(campaign.AdCount >= id){
					if(campaign.IsAdCachedForID(id)){
						return campaign.GetCachableByID(id);
					}else{
						campaign.RequestCachingForID(id);
						return null;
					}
				}else{
					return null;
				}
			}else{
				return null;
			}
		}

		/// <summary>
		/// With two ads, index 2 returns null.
		/// </summary>
		internal IngameAd GetAdByIndex(int index){
			if(campaign != null && campaign.Ads.Length > index){
				return campaign.Ads[index];
			}
			return null;
		}

		internal float GetSessionLength(){
			return session.GetSessionLength();
		}
	}
}
