using System;
using System.Text;
using UnityEngine;
using Torlara.Utils;


namespace Torlara {
	///<summary>The TORLARA Console. How to use:<br/>
	///-By default, debug messages will not show in the console. To enable the console for your device, call Console.Enable();<br/>
	///-Once the console has been enabled, the callstack for various TORLARA events will appear.<br/>
	///</summary>
	public class Console {

		/// <summary>
		/// This is false by default, so Log and Warning only buffer until Enable is called.
		/// </summary>
		static bool showConsole;
		static StringBuilder stringBuilder;

		/// <summary>Enable the TorlaraConsole</summary>
		public static void Enable() {
			showConsole = true;
			EnsureBuilder();
		}

		/// <summary>Disable the TorlaraConsole</summary>
		public static void Disable() {
			showConsole = false;
		}

		/// <summary>
		/// Every message is buffered whether it is shown or not, and nothing in this class ever
		/// clears the buffer. The message must not be null, because ToString is called on it.
		/// </summary>
		internal static void Log(object message) {
			AddToBuilder(message.ToString());
			if(showConsole) {
				UnityEngine.Debug.Log("TORLARA : " + message);
			}
		}

		/// <summary>
		/// The Force variants and Error print even while the console is disabled.
		/// </summary>
		internal static void ForceLog(string message) {
			AddToBuilder(message);
			UnityEngine.Debug.Log("TORLARA :  " + message);
		}

		internal static void Warning(string message) {
			AddToBuilder(message);
			if(showConsole) {
				UnityEngine.Debug.LogWarning("TORLARA : " + message);
			}
		}

		internal static void ForceWarning(string message) {
			AddToBuilder(message);
			UnityEngine.Debug.LogWarning(message);
		}

		internal static void Error(string message) {
			AddToBuilder(message);
			UnityEngine.Debug.LogError(message);
		}

			
		private static void AddToBuilder(string s) {
			EnsureBuilder();
			stringBuilder.Append(s);
			stringBuilder.Append('\n');
		}

		private static void EnsureBuilder() {
			if(stringBuilder == null) {
				stringBuilder = new StringBuilder();
			}
		}

		/// <summary>
		/// This assumes the builder exists, meaning something has been logged or Enable has been
		/// called.
		/// </summary>
		private static void AddEndMarker() {
			stringBuilder.Append("***TORLARA_SESSION_ENDED AT " + BerkleyTime.GetUTCNow().ToString() + "***");
		}

		/// <summary>
		/// Every call appends another end marker, so calling it twice yields two markers.
		/// </summary>
		internal static string GetBuilderContents() {
			AddEndMarker();
			return stringBuilder.ToString();
		}

		/// <summary>DEPRECATED - USE ENABLE()/DISABLE()</summary>
		[Obsolete]
		public static void SetProductionMode(bool status) {
			showConsole = !status;
		}

	}
}
