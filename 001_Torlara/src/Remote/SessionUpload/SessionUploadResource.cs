/*
 * Uploads an array of session JSON strings one after another. Each upload starts only after the
 * previous reply, through a new SessionUploadExecutor. The resource tracks the current index and
 * whether any upload failed. After the last element, it calls the handler once with a single
 * Success or Failure summary.
 */
using System;

namespace Torlara.Remote.SessionUpload{
	internal class SessionUploadResource{
		private SessionUploadExecutor executor;
		private string[] jsons;
		private int currentIndex;
		private bool anyFailed;

		private Subscriptions.OnDoneHandler onDoneHandler;

		internal SessionUploadResource(){
			// This executor is only passed to the copy constructor and never uploads itself.
			executor = new SessionUploadExecutor();
			jsons = null;
			currentIndex = 0;
			anyFailed = false;
		}

		public void UploadSessionJSON(string json, Subscriptions.OnDoneHandler handler){
			UploadSessionJSONs(new string[]{json}, handler);
		}

		public void UploadSessionJSONs(string[] offlineSessionJSONs, Subscriptions.OnDoneHandler handler){
			onDoneHandler = handler;
			jsons = offlineSessionJSONs;
			currentIndex = 0;
			anyFailed = false;

			// An empty array throws IndexOutOfRangeException here, since index 0 is read without a
			// length check.
			UploadSession(jsons[currentIndex]);
		}

		private void UploadSession(string json){
			new SessionUploadExecutor(executor).UploadSession(json, HandleOnUploadSession);
		}

		private void HandleOnUploadSession(SessionUploadResponse response){
			if(response.GetScenario() != SessionUploadResponse.Scenario.Success){
				Console.Log("Upload for index " + currentIndex + " failed : " + response.GetContent());
				anyFailed = true;
			}else{
				Console.Log("Successfuly uploaded for index : " + currentIndex);
			}

			// With three JSONs and the second failing, indices 0 to 2 are all tried and the
			// summary is Failure.
			currentIndex++;

			if(currentIndex < jsons.Length){
				UploadSession(jsons[currentIndex]);
			}else{
				if(anyFailed){
					onDoneHandler(SessionUploadResponse.Failure("Failed to upload one or more sessions"));
				}else{
					onDoneHandler(SessionUploadResponse.Success("All sessions uploaded successfully"));
				}
			}
		}

		internal class Subscriptions{
			internal delegate void OnDoneHandler(SessionUploadResponse response);
		}
	}
}
