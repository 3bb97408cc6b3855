using System.Net;
using System.Collections.Specialized;
using Torlara.Utils;
using System.Text;

namespace Torlara.Remote.AdServer{
	/// <summary>
	/// Requests the ad campaign from the hermes API with a form post and hands the reply to a
	/// callback.
	/// </summary>
	class AdServerRequestExecutor{
		private WebClient webClient;
		private bool done;
		public AdServerRequestExecutor(){
			webClient = new WebClient();
		}
		private OnRecevedResponseHandler response;
		internal delegate void OnRecevedResponseHandler(AdServerResponse adServerResponse);

		public void UploadValues(NameValueCollection values, OnRecevedResponseHandler response){
			this.response = response;
			webClient.UploadValuesCompleted += HandleOnUploadValuesCompleted;

			webClient.UploadValuesAsync(new System.Uri(TorlaraRemoteGlossary.hermesApi), values);
		}

		/// <summary>
		/// An error or a cancel, or a "success" value of "true" or "false", invokes the callback. On
		/// success the full reply text is kept so the campaign can be parsed from it.
		/// </summary>
		private void HandleOnUploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e){
			if(e.Error != null || e.Cancelled){
				response(new AdServerResponse(AdServerResponseValues.Fail()));
				return;
			}
			string responseAsString = Encoding.UTF8.GetString(e.Result);
			Console.Log(responseAsString);
			JSONObject json = new JSONObject(responseAsString);
			if(json["success"].ToString() == "true"){
				response(new AdServerResponse(AdServerResponseValues.Success(responseAsString)));
			}else if(json["success"].ToString() == "false"){
				response(new AdServerResponse(AdServerResponseValues.Fail()));
			}
		}
	}
}
