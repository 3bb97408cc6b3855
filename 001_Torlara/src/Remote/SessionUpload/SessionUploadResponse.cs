/*
 * Outcome of a session upload: a scenario and optional reply text. A new instance from the public
 * constructor has scenario Fail, the enum's zero value, and null content.
 */
namespace Torlara.Remote.SessionUpload{
	internal class SessionUploadResponse{
		private Scenario scenario;
		private string content;

		public SessionUploadResponse(){}

		public static SessionUploadResponse Failure(string responseAsJSON = null){
			return new SessionUploadResponse(){content = responseAsJSON, 
				scenario = Scenario.Fail};
		}

		public static SessionUploadResponse Success(string responseAsJson = null){
			return new SessionUploadResponse(){scenario = Scenario.Success, content = responseAsJson};
		}

		public string GetContent()
		{
			return content;
		}

		public Scenario GetScenario()
		{
			return scenario;
		}

		internal enum Scenario{
			Fail,
			Success,
			Timeout
		}
	}
}
