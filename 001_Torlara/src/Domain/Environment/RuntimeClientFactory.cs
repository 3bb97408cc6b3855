/*
 * Maps the runtime environment to its client subclass: Android, IOS, WinEditor and OSXEditor each
 * get their own client, and any other value gets NullRuntimeClient.
 */
namespace Torlara.Domain.Environment{
	internal class RuntimeClientFactory{
		internal static RuntimeClient Create(SDK.RuntimeEnvironment environment){
			switch(environment){
				case SDK.RuntimeEnvironment.Android:
				return new AndroidRuntimeClient();

				case SDK.RuntimeEnvironment.IOS:
				return new IOSRuntimeClient();

				case SDK.RuntimeEnvironment.WinEditor:
				return new WinEditorRuntimeClient();

				case SDK.RuntimeEnvironment.OSXEditor:
				return new OSXEditorRuntimeClient();
			}

			return new NullRuntimeClient();
		}
	}
}
