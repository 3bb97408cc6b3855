/*
 * Posts a string to a URL and reports the outcome through Events.UploadCompleted as a Response
 * whose success flag comes from the reply's JSON.
 */
using System.Net;
using Torlara.Utils;

namespace Torlara.Remote
{
    [System.Obsolete] 
    sealed class AsyncStringUploadExecutor : AsyncUploadExecutor
    {
        public AsyncStringUploadExecutor() {
            webClient = new WebClient();
        }

        public void Upload(string stringToUpload, string uploadPath) {
            webClient.UploadStringCompleted += HandleOnUploadStringCompleted;
            webClient.UploadStringAsync(new System.Uri(uploadPath), stringToUpload);
        }

        void HandleOnUploadStringCompleted(object sender, UploadStringCompletedEventArgs e) {
            // An error or a cancellation collapses to an empty string, which is reported as a
            // failure with empty content. A non-empty reply succeeds only if its success field
            // prints as true, and both non-empty cases carry the reply text.
            string result = (e.Error == null && !e.Cancelled) ? e.Result : "";
            JSONObject jobj = new JSONObject(result);

            if (!string.IsNullOrEmpty(result)) {
                if (jobj["success"].ToString() == "true") {
                    Events.UploadCompleted(this, new Response.Builder().SetSuccess(true).SetContent(result).Build());
                }
                else Events.UploadCompleted(this, new Response.Builder().SetSuccess(false).SetContent(result).Build());
            }
            else Events.UploadCompleted(this, new Response.Builder().SetSuccess(false).SetContent("").Build());
        }
    }
}
