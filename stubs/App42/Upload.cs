// Stand-in for the App42 service's upload API: listing the files the stand-in was given (the game never uploads).
using System.Collections.Generic;
using System.Linq;
using com.shephertz.app42.paas.sdk.csharp.StandIn;

namespace com.shephertz.app42.paas.sdk.csharp.upload
{
	public class Upload
	{
		readonly List<File> files;

		internal Upload(List<File> files) { this.files = files; }

		public IList<File> GetFileList() { return files; }

		public class File
		{
			public string name, userName, description;
			readonly string url, tinyUrl;

			internal File(StoredFile stored)
			{
				name = stored.Name;
				userName = stored.UserName;
				description = stored.Description;
				url = stored.Url;
				tinyUrl = stored.TinyUrl;
			}

			public string GetName() { return name; }
			public string GetDescription() { return description; }
			public string GetUrl() { return url; }
			public string GetTinyUrl() { return tinyUrl; }
		}
	}

	public class UploadService
	{
		internal UploadService() { }

		public void GetAllFiles(App42CallBack callBack) { Answer(f => true, callBack); }

		public void GetAllFilesByUser(string userName, App42CallBack callBack) { Answer(f => f.UserName == userName, callBack); }

		public void GetFileByUser(string fileName, string userName, App42CallBack callBack)
		{
			Answer(f => f.Name == fileName && f.UserName == userName, callBack);
		}

		static void Answer(System.Func<StoredFile, bool> match, App42CallBack callBack)
		{
			List<Upload.File> found;
			lock (App42StandIn.Gate)
				found = App42StandIn.Files.Where(match).Select(f => new Upload.File(f)).ToList();
			if (found.Count == 0)
				App42StandIn.Fail(callBack, App42StandIn.NoFile, 404, "File(s) not found.");
			else
				App42StandIn.Succeed(callBack, new Upload(found));
		}
	}
}
