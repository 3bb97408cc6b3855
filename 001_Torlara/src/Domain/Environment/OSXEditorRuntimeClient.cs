/*
 * macOS editor client; its platform step only logs and creates no session.
 */
using UnityEngine;

namespace Torlara.Domain.Environment{
	internal sealed class OSXEditorRuntimeClient : RuntimeClient{
		protected override void InitSub(string gameID){
			Debug.Log("Initializing OSX editor runtime client");
		}
	}
}
