// Stand-in for the Unity engine (UnityEngine), written for this project: WWW loads file:// URLs from disk and
// other URLs through WebClient (which honours the http_proxy setting), on a background thread.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWW
	{
		readonly string _url;
		byte[] _bytes = new byte[0];
		string _error;
		volatile bool _done;

		public WWW(string url)
		{
			_url = url;
			Thread loader = new Thread(Load);
			loader.IsBackground = true;
			loader.Start();
		}

		void Load()
		{
			try
			{
				if (_url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					_bytes = File.ReadAllBytes(LocalPath(_url));
				else
					using (WebClient client = new WebClient()) _bytes = client.DownloadData(_url);
			}
			catch (WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				_error = response != null ? (int)response.StatusCode + " " + response.StatusDescription : e.Message;
			}
			catch (Exception e)
			{
				_error = e.Message;
			}
			finally
			{
				_done = true;
			}
		}

		// file: followed by any number of slashes, then the path.
		static string LocalPath(string url)
		{
			string path = url.Substring(5).TrimStart('/');
			if (!(path.Length > 1 && path[1] == ':')) path = "/" + path;
			return File.Exists(path) ? path : Uri.UnescapeDataString(path);
		}

		public bool isDone { get { return _done; } }

		// null on success.
		public string error { get { return _error; } }

		public string text { get { return Encoding.UTF8.GetString(_bytes); } }

		// A new texture on each read, as in Unity.
		public Texture2D texture { get { return Texture2D.FromImage(_bytes); } }

		public Texture2D textureNonReadable { get { return Texture2D.FromImage(_bytes); } }

		// Nothing native is held here.
		public void Dispose() { }
	}
}
