// Stand-in for the Unity engine (UnityEngine), written for this project: Resources.Load reads the files of
// Engine.ResourcesPath. Images become textures, .mat files materials, any other file a TextAsset.
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Resources
	{
		// As in Unity the path names the asset without its extension; null when there is none.
		public static Object Load(string path)
		{
			string full = Path.Combine(Engine.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string asset = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(file) != asset || file.EndsWith(".meta")) continue;
				string ext = Path.GetExtension(file).ToLowerInvariant();
				Object loaded;
				if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") loaded = Texture2D.FromImage(File.ReadAllBytes(file));
				else if (ext == ".mat") loaded = new Material();
				else loaded = new TextAsset(File.ReadAllBytes(file));
				loaded.name = asset;
				return loaded;
			}
			return null;
		}
	}
}
