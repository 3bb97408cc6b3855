using Torlara.Utils;
using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace Torlara.Remote{
	[System.Obsolete]
	internal sealed class AsyncValuesUploadExecutor : AsyncUploadExecutor{

		public AsyncValuesUploadExecutor(){
			webClient = new WebClient();
		}

		/// <summary>
		/// Posts the values as a form to uploadPath. The outcome arrives later through
		/// Events.UploadCompleted, not as a return value.
		/// </summary>
		public void Upload(NameValueCollection valuesToUpload, string uploadPath){
			webClient.UploadValuesCompleted += HandleOnUploadValuesCompleted;
			webClient.UploadValuesAsync(new System.Uri(uploadPath), valuesToUpload);
		}

		/// <summary>
		/// If the reply's "success" field is neither "true" nor "false", no event is raised. An
		/// empty reply, an error or a cancel is reported as a failure with empty content.
		/// </summary>
		void HandleOnUploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e){
			string resultAsJson = (e.Error == null && !e.Cancelled) ? Encoding.UTF8.GetString(e.Result) : "";

			JSONObject json = new JSONObject(resultAsJson);

			if(!string.IsNullOrEmpty(resultAsJson)){
				if(json["success"].ToString() == "true"){
					Events.UploadCompleted(this, new Response.Builder().SetSuccess(true).SetContent(resultAsJson).Build());
				}else if(json["success"].ToString() == "false"){
					Events.UploadCompleted(this, new Response.Builder().SetSuccess(false).SetContent(resultAsJson).Build());
				}		
			}else{
				Events.UploadCompleted(this, new Response.Builder().SetSuccess(false).SetContent("").Build());
			}
		}
	}
}
