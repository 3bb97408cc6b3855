/*
 * Posts one session JSON string to the oracle endpoint through a WebClient and reports the outcome
 * to one OnDoneHandler. UploadSession stores the handler, subscribes the completion handler, sets
 * a JSON content type and starts the async upload. The completion handler turns the reply into a
 * SessionUploadResponse.
 */
using System.Net;
using Torlara.Utils;
using Torlara.Domain;

namespace Torlara.Remote.SessionUpload{
	internal class SessionUploadExecutor{
		private WebClient webClient;
		private Subscriptions.OnDoneHandler onDoneHandler;

		internal SessionUploadExecutor(){
			webClient = new WebClient();
		}

		/// <summary>
		/// The other executor is ignored; only a new WebClient is created, which gives each upload
		/// its own client.
		/// </summary>
		internal SessionUploadExecutor(SessionUploadExecutor otherExecutor){
			webClient = new WebClient();
		}

		internal void UploadSession(string sessionJSON, Subscriptions.OnDoneHandler onDoneHandler){
			this.onDoneHandler = onDoneHandler;

			// A second call on the same executor would add a second subscription to this client.
			webClient.UploadStringCompleted += HandleOnUploadStringCompleted;
			webClient.Headers.Add("Content-Type","application/json");
			webClient.UploadStringAsync(new System.Uri(TorlaraRemoteGlossary.oracleApi), sessionJSON);

		}

		/// <summary>
		/// Anything but "success" equal to "true", including an error, a cancel or an empty reply,
		/// counts as a failure.
		/// Non-empty replies are passed on as content.
		/// </summary>
		private void HandleOnUploadStringCompleted(object sender, UploadStringCompletedEventArgs e){
			if(e.Error == null && !e.Cancelled && !string.IsNullOrEmpty(e.Result)){
				JSONObject json = new JSONObject(e.Result);

				if(json["success"].ToString() == "true"){
					OnSuccessfulUpload(e.Result);
				}else{
					OnUnseccessfulUpload(e.Result);
				}
			}else{
				OnUnseccessfulUpload();
			}
		}

		/// <summary>
		/// Content stays null when the reply was missing, failed or cancelled.
		/// </summary>
		private void OnSuccessfulUpload(string response = null){
			onDoneHandler(SessionUploadResponse.Success(response));
		}

		private void OnUnseccessfulUpload(string response = null){
			onDoneHandler(SessionUploadResponse.Failure(response));
		}

		internal class Subscriptions{
			internal delegate void OnDoneHandler(SessionUploadResponse response);
		}
	}
}
