/*
 * Fetches reward entries from the upload service and downloads their images into
 * RewardAPI.RewardList. FetchRewards asks for all files. RewardResponse.OnSuccess hides the
 * loader, keeps files with one fixed user name, and turns each into a new RewardAPI that
 * LoadReward downloads in a coroutine. A reward is added to the list only when its image arrives
 * without error, so the list fills later and in download-completion order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using com.shephertz.app42.paas.sdk.csharp;
using System.Security.Cryptography;
using com.shephertz.app42.paas.sdk.csharp.upload;



public class RewardAPI :IReward{
	static RewardAPI _reward;
	com.shephertz.app42.paas.sdk.csharp.ServiceAPI sp;
	UploadService uploadService;
	public class RewardResponse : App42CallBack
	{
		string url1=string.Empty;
		public static string url=string.Empty;
		public void OnSuccess(object upload)
		{
			Upload uploadObj =(Upload)upload;
			
			IList<Upload.File> fileList = uploadObj.GetFileList();
			if(IGameLoading._loadingmanager!=null){
				IGameLoading._loadingmanager.SetLoader(false);
			}
			
			for (int i=0;i<fileList.Count;i++)
			{	
				if(fileList[i].userName=="SYRENIX"){
					
					RewardAPI _reward=new RewardAPI ();
					// Files whose description starts with the SDK package prefix are skipped even
					// under the matching user name.
					if(fileList[i].description.StartsWith("com.shephertz.app42"))
						continue;
					_reward.ServerAddressOfRewardImage=fileList[i].GetUrl();
					// The static url and RewardDatabase.RewardName are overwritten per file, so
					// after the loop they hold the last kept file's values.
					url=fileList[i].GetUrl();
					_reward.RewardName=fileList[i].name;
					RewardDatabase.RewardName = _reward.RewardName;
					_reward.RewardUserName=fileList[i].userName;
					_reward.RewardDescription=fileList[i].GetDescription();
					LoadReward.loadImage.LoadImage1(fileList[i].GetUrl(),_reward);
					
				}
			}
		}
		public void OnException(System.Exception e)
		{
			if(IGameLoading._loadingmanager!=null){
				IGameLoading._loadingmanager.SetLoader(false);
			}
			if(IGameLoading._loadingmanager!=null){
				IGameLoading._loadingmanager.SetLoaderForIPL(false);
			}
		}
		public string GetURL(){
			return url1;
		}
	}
	/// <summary>
	/// The first instance built this way becomes myreward; each one also resets the shared static
	/// RewardList.
	/// </summary>
	public RewardAPI(com.shephertz.app42.paas.sdk.csharp.ServiceAPI newsp)
	{
		sp=newsp;
		RewardCoins=0;
		RewardDescription=string.Empty;
		RewardPic=null;
		ServerAddressOfRewardImage=string.Empty;
		RewardList=new List<IReward>();
		if(_reward==null){
			_reward=this;
		}
	}
	/// <summary>
	/// Used for per-file reward records; it sets no sp, so only the data properties are meaningful.
	/// </summary>
	public RewardAPI()
	{
	}
	#region IReward implementation
	public int RewardCoins {
		get;
		set;
	}
	public string RewardDescription {
		get;
		set;
	}
	public UnityEngine.Texture2D RewardPic {
		get;
		set;
	}
	public string ServerAddressOfRewardImage {
		get;
		set;
	}
	public static List<IReward> RewardList {
		get;
		set;
	}
	public string RewardName {
		get;
		set;
	}
	public string RewardUserName {
		get;
		set;
	}
	public string DaysLefttoGetReward {
		get;
		set;
	}
	
	public static RewardAPI myreward{
		get{
			return _reward;
		}
	}
	public void FetchRewards(){
	    uploadService = sp.BuildUploadService();
		uploadService.GetAllFiles(new RewardResponse());
		// The list is cleared after the request is issued; entries arrive later through the image
		// downloads.
		RewardList=new List<IReward>();
		
	}
	#endregion
}
public class LoadReward : MonoBehaviour {
	public static LoadReward loadImage;
	public static bool IsRewardPicLoad =false;
	public static bool IsRewardListLoad =false;
	
	static Texture2D image = null;
	void Awake(){
		if(null==loadImage ){
			loadImage=this;
		}
		image = new Texture2D(100,100);
	}
	public void LoadImage1(string url,RewardAPI reward){
		try {
			StartCoroutine (LoadImages(url,reward));
		}
		catch (Exception)
		{
		}

	}
	IEnumerator LoadImages(string url,RewardAPI reward)
	{
		IEnumerator e = LoadImage(url, reward);
		while(e.MoveNext())
		{
			yield return e.Current;
		}
	}
	IEnumerator LoadImage(string url,RewardAPI reward)
	{

		WWW imgresponse = new WWW (url);

		yield return imgresponse;
		while (!imgresponse.isDone) {
			yield return null;
		}
		// Failed downloads are dropped without adding the reward or reporting anything.
		if (imgresponse.error == null) {
				image = imgresponse.texture;
				reward.RewardPic=imgresponse.texture;
				RewardAPI.RewardList.Add(reward);
		}
	}
}
