/*
 * A session that always reports its platform as "WinEditor"; all behaviour comes from ASession.
 */
namespace Torlara.Runtime.Info {
	internal sealed class WinEditorSession : ASession {
		internal WinEditorSession(string gameID) : base(gameID, "WinEditor") { }
	}
}
