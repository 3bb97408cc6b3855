// Stand-in for the Unity engine (UnityEngine), written for this project: the application runs as on its
// Android device; the data folder is Engine.PersistentDataPath.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = Engine.PersistentDataPath;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static bool isEditor { get { return false; } }

		public static bool runInBackground { get; set; }

		// OnApplicationQuit to every script, once, and the loop stops.
		public static void Quit() { Engine.Quit(); }
	}

	public static class SystemInfo
	{
		static string id;

		// A stable identifier of this machine, in place of the device's.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (id == null)
				{
					using (SHA1 sha = SHA1.Create())
					{
						byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
						id = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
					}
				}
				return id;
			}
		}
	}
}
