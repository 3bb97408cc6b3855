/*
 * Windows editor client; its platform step logs and creates a WinEditorSession for the game ID, so
 * editor runs have a session to record.
 */
using Torlara.Runtime.Info;
using UnityEngine;

using System.Timers;

using Torlara.DataAccess;

using Torlara.Remote.SessionUpload;

namespace Torlara.Domain.Environment{
	internal sealed class WinEditorRuntimeClient : RuntimeClient{
		protected override void InitSub(string gameID){
			Console.Log("Initializing editor mock client...");
			Console.Log("Creating TORLARA session...");
			session = new WinEditorSession(gameID);
		}
	}
}
