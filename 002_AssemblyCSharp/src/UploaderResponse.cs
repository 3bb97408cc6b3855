/*
 * Callback for an upload listing that fills a TeamFlag with tiny URLs for its files, then hands
 * the flag to PhotoPicker for download. Files whose description starts with the SDK package prefix
 * are skipped.
 */
using UnityEngine;
using System.Collections;
using com.shephertz.app42.paas.sdk.csharp.upload;
using System.Collections.Generic;

public class UploaderResponse : com.shephertz.app42.paas.sdk.csharp.App42CallBack {

private bool delay;
private TeamFlag teamFlag;
private Downloader _downloader;
private string _Name;
	public UploaderResponse(TeamFlag _teamFlag,Downloader downloader,string Name)
	{
		this.teamFlag = _teamFlag;
		this._downloader = downloader;
		this._Name = Name;
		this.delay = false;
	}

	void com.shephertz.app42.paas.sdk.csharp.App42CallBack.OnSuccess(object response) {

		Upload upload=(Upload)response;
		
		IList<Upload.File> fileList = upload.GetFileList();
		for(int i=0;i<fileList.Count;i++){
            if(fileList[i].description.StartsWith("com.shephertz.app42"))
                continue;
			string url=fileList[i].GetUrl();
			// With Name "Lion", the file "Lion_ACTIVE" sets urlActive. Every other kept file sets
			// urlNormal, so the last such file in the list wins.
			if(fileList[i].GetName()==_Name+"_ACTIVE"){
				teamFlag.urlActive=fileList[i].GetTinyUrl();
			}else{
				teamFlag.urlNormal=fileList[i].GetTinyUrl();
			}
		}

	    PhotoPicker._photopicker.InvokeFlagDownload(teamFlag);
	}

	void com.shephertz.app42.paas.sdk.csharp.App42CallBack.OnException(System.Exception ex) {
		if (delay == false) {
			delay = true;
		}
	}
}
