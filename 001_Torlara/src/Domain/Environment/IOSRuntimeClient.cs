/*
 * iOS variant of the runtime client; its platform step only writes a log line and creates no
 * session.
 */
using Torlara.Runtime.Info;

using Torlara.DataAccess;
using Torlara.Domain.Ads;
using Torlara.Runtime;

namespace Torlara.Domain.Environment{
	internal sealed class IOSRuntimeClient : RuntimeClient{
		protected override void InitSub(string gameID){
			UnityEngine.Debug.Log("Initializing android runtime client");
		}
	}
}
