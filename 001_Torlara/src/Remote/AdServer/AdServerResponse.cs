/*
 * Wraps the values that an ad server request passes to its callback.
 */
namespace Torlara.Remote.AdServer{
	class AdServerResponse{
		public AdServerResponseValues responseValues;

		internal AdServerResponse(AdServerResponseValues values){
			this.responseValues = values;
		}
	}
}
