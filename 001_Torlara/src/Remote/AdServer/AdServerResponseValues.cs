/*
 * Result of an ad server request: a response case plus optional reply text. The private
 * constructor means values come only from the four factories, all through CreateResponseValues.
 * Success and NoInventory keep the JSON text; Fail and Timeout leave it null. Readers see both
 * fields only through the two getters.
 */
using Torlara.Runtime.Caching;
using Torlara.Utils;

namespace Torlara.Remote.AdServer{
	class AdServerResponseValues{
		private HermesResponseCase responseCase;
		private string responseAsJson;

		private AdServerResponseValues(){}

		internal static AdServerResponseValues Success(string jsonResponse){
			return CreateResponseValues(HermesResponseCase.Success, jsonResponse);
		}

		internal static AdServerResponseValues Fail(){
			return CreateResponseValues(HermesResponseCase.Fail);
		}

		internal static AdServerResponseValues Timeout(){
			return CreateResponseValues(HermesResponseCase.Timeout);
		}

		internal static AdServerResponseValues NoInventory(string jsonResponse){
			return CreateResponseValues(HermesResponseCase.NoInventory, jsonResponse);
		}

		private static AdServerResponseValues CreateResponseValues(HermesResponseCase responseCase, string jsonResponse = null){
			return new AdServerResponseValues(){responseCase = responseCase, responseAsJson = jsonResponse};
		}

		internal string JSONResponse{
			get{return responseAsJson;}
		}

		internal HermesResponseCase ResponseCase{
			get{return responseCase;}
		}
	}
}
