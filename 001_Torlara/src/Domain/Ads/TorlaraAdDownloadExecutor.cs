/*
 * Downloads one ad file into the local hermes folder and reports the ad back to the campaign
 * download resource that asked for it. A single WebClient is created on first use. Its completion
 * handler reports the ad and then disposes the client. A file name that resolves outside the
 * folder is not fetched, but the ad is still reported.
 */
using System;
using System.IO;
using System.Net;

using Torlara.DataAccess;

namespace Torlara.Domain.Ads{
	internal class TorlaraAdDownloadExecutor{
		private WebClient webClient;

		public TorlaraAdDownloadExecutor(){}

		public void Download(IngameAd torlaraAdToDownload, TorlaraCampaignDownloadResource invokingCampaignDownloadResource)
		{
			string localFilePath = LocalPaths.hermesDirectory + torlaraAdToDownload.FileName;

			// The ad is reported through the same AdDownloaded call used after a download, so the
			// caller hears about it either way.
			if(!IsInsideDirectory(LocalPaths.hermesDirectory, localFilePath)){
				invokingCampaignDownloadResource.AdDownloaded(torlaraAdToDownload);
				return;
			}

			if(webClient == null){
				webClient = new WebClient();
			}
			
			// The handler ignores the event arguments, so a failed or cancelled transfer is
			// reported the same way as a finished one.
			webClient.DownloadFileCompleted += (sender, e) => {
				invokingCampaignDownloadResource.AdDownloaded(torlaraAdToDownload);
				webClient.Dispose();
			};

			webClient.DownloadFileAsync(new System.Uri(torlaraAdToDownload.ServerPath), localFilePath);
		}

		private static bool IsInsideDirectory(string directory, string filePath){
			string basePath = string.IsNullOrEmpty(directory)
				? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
				: Path.GetFullPath(directory);
			string targetPath = Path.GetFullPath(filePath);
			// Requires a strictly longer path with the base as an ordinal, case-sensitive prefix:
			// "/ads/x.png" under "/ads/" passes, while "/ads/" itself fails.
			return targetPath.Length > basePath.Length && targetPath.StartsWith(basePath, StringComparison.Ordinal);
		}
	}
}
