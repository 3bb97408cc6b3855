/*
 * Obsolete base for WebClient uploads, holding the client and a Response callback for subclasses.
 * Response is made through its nested Builder, which fills a single instance.
 * Events.UploadCompleted passes an executor and its response to subscribers of a private static
 * event.
 */
using System.Net;
using Torlara.Utils;
using System;
using Torlara.Domain.Environment;

namespace Torlara.Remote{
	[Obsolete]
	internal abstract class AsyncUploadExecutor{
		protected WebClient webClient;
		protected Action<Response> response;

		public class Response{
			bool success;
			string content;

			Response(){}

			public class Builder{
				Response responseBeingBuilt;

				public Builder(){
					responseBeingBuilt = new Response();
				}

				public Builder SetSuccess(bool successState){
					responseBeingBuilt.success = successState;
					return this;
				}

				public Builder SetContent(string content){
					responseBeingBuilt.content = content;
					return this;
				}

				/// <summary>
				/// Build hands back the same instance every time, so later setter calls change a
				/// response already returned.
				/// </summary>
				public Response Build(){
					return responseBeingBuilt;
				}
			}
		}

		public class Events{
			delegate void UploadCompletedHandler(AsyncUploadExecutor executor, Response response);

			static event UploadCompletedHandler OnUploadCompleted;

			public static void UploadCompleted(AsyncUploadExecutor executor, Response response){
				if(OnUploadCompleted != null){
					OnUploadCompleted(executor, response);
				}
			}
		}
	}
}
