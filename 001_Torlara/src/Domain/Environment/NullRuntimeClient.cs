/*
 * Fallback client for an unrecognised platform; its platform step only logs an error.
 */
using UnityEngine;

namespace Torlara.Domain.Environment{
	internal sealed class NullRuntimeClient : RuntimeClient{
		protected override void InitSub(string gameID){
			Debug.LogError("Could not determine the runtime platform! The SDK will terminate");
		}
	}
}
