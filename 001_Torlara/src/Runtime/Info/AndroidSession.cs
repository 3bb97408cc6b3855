/*
 * A session that always reports its platform as "Android"; all behaviour comes from ASession.
 */
namespace Torlara.Runtime.Info {
	internal sealed class AndroidSession : ASession {
		internal AndroidSession(string gameID) : base(gameID, "Android") { }
	}
}
