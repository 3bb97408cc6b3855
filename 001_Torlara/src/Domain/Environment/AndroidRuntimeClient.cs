/*
 * Android variant of the runtime client; its platform step logs progress and creates an
 * AndroidSession for the game ID.
 */
using Torlara.Runtime.Info;

namespace Torlara.Domain.Environment{
	internal sealed class AndroidRuntimeClient : RuntimeClient{
		protected override void InitSub(string gameID){
			Console.Log("Initializing android client...");
			Console.Log("Creating TORLARA session...");
			session = new AndroidSession(gameID);
		}
	}
}
