/*
 * Checks whether the server at connectionTestApi answers, by posting a form field and reading a
 * JSON reply. CheckIfOnline starts the upload with its own WebClient. The completion handler
 * reports true only when the request neither failed nor was cancelled, the body is non-empty and
 * its success field prints as true. The outcome goes out through the static OnTestDone event
 * together with the instance, so subscribers can tell which check finished.
 */
using UnityEngine;
using System.Text;
using System.Net;
using System.Collections.Specialized;
using System;
using Torlara.Utils;

namespace Torlara.Remote
{
    class MongoServerTest
    {
        internal void CheckIfOnline() {
            WebClient webClient = new WebClient();
            webClient.UploadValuesCompleted += WebClient_UploadValuesCompleted;
            NameValueCollection valuesToSend = new NameValueCollection();
            valuesToSend.Add("message", "hi");
            webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            webClient.UploadValuesAsync(new Uri(TorlaraRemoteGlossary.connectionTestApi), valuesToSend);
        }

        private void WebClient_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e) {

            if (e.Error != null || e.Cancelled) {
                Events.TestDone(false, this);
                return;
            }

            Console.Log(Encoding.UTF8.GetString(e.Result));

            if (!string.IsNullOrEmpty(Encoding.UTF8.GetString(e.Result))) {

                JSONObject jobj = new JSONObject(Encoding.UTF8.GetString(e.Result));
                if (jobj["success"].ToString() == "true") {
                    Events.TestDone(true, this);
                }
                else Events.TestDone(false, this);
            }

            else {
                Events.TestDone(false, this);

            }
        }

        internal class Events
        {
            internal delegate void TestDoneHandler(bool result, MongoServerTest mongoServerTest);

            internal static event TestDoneHandler OnTestDone;

            /// <summary>
            /// Does nothing when no handler is subscribed.
            /// </summary>
            internal static void TestDone(bool result, MongoServerTest mongoServerTest) {
                if (OnTestDone != null)
                    OnTestDone(result, mongoServerTest);
            }
        }
    }
}
