using LitJson;

namespace Torlara.Utils {
	/// <summary>
	/// Writes dictionaries, lists, strings, booleans and numbers as compact, single-line JSON.
	/// </summary>
	internal static class MiniJSON {
		internal static string Serialize(object obj) {
			return JsonMapper.ToJson(obj);
		}
	}
}
