/*
 * Receives the IPLReward file lookup and passes each file's URL to PhotoPicker.InvokeIPLReward.
 * Files whose description starts with "com.shephertz.app42" are skipped. Exceptions are only
 * logged.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.upload;
using System.Collections.Generic;
using System.IO;

public class IplRewardResponse : com.shephertz.app42.paas.sdk.csharp.App42CallBack
{
	public IplRewardResponse ()
	{
	}
	void App42CallBack.OnSuccess (object response)
	{
		Upload uploadObj = (Upload)response;
		IList<Upload.File> FileList = uploadObj.GetFileList();
		// Each file that is not skipped causes its own InvokeIPLReward call, so several matching
		// files produce several calls.
		for(int cntr = 0; cntr < FileList.Count; cntr ++) {
			if(FileList[cntr].description.StartsWith("com.shephertz.app42")) continue;
			string url = FileList[cntr].GetUrl();

			PhotoPicker._photopicker.InvokeIPLReward(url);
		}
	}
	void App42CallBack.OnException (System.Exception ex)
	{
		Debug.Log("ExceptionOccurs" + ex.Message);
	}
}
