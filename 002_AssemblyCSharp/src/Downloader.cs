/*
 * Wraps the App42 upload service to fetch files. The four-argument constructor immediately
 * requests all files of the named user with an UploaderResponse, and FetchImagesUrl repeats that
 * request. FetchIPlRewardImage fetches the "IPLReward" file and hands the result to
 * IplRewardResponse.
 */
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;

public class Downloader {
	ServiceAPI sp;
	UploadService uploadService;
	TeamFlag teamflag;
	string _Name;
	public static Downloader _Downloader;
	public Downloader (ServiceAPI newSp, string Name, TeamFlag _teamFlag)
	{
		teamflag = _teamFlag;
		sp = newSp;
		uploadService=sp.BuildUploadService();
		uploadService.GetAllFilesByUser(Name , new UploaderResponse(teamflag, this,Name));
		_Name = Name;
	}
	/// <summary>
	/// This constructor leaves teamflag and _Name null, so calling FetchImagesUrl on such an
	/// instance passes a null user name.
	/// </summary>
	public Downloader () {
		sp = GameManager.sp;
		uploadService=sp.BuildUploadService();
	}
	public static Downloader GetDownloader() {
		return GenerateSingleton<Downloader>.GetInstance();
	}
	public void FetchImagesUrl () {
		uploadService.GetAllFilesByUser(_Name , new UploaderResponse(teamflag, this,_Name));
	}
	public void FetchIPlRewardImage() {
		uploadService.GetFileByUser("IPLReward","IPLReward", new IplRewardResponse());
	}
}
