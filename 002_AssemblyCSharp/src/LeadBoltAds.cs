/*
 * Calls an Android ad wrapper through JNI. Start caches the current Unity activity when not
 * running in the editor. Each public method builds a wrapper Java object with that activity and
 * calls a load or destroy method, disposing the object at the end of its using block. Update only
 * records the latest completed over count that is a nonzero multiple of three.
 */
using UnityEngine;

public class LeadBoltAds : MonoBehaviour {

	private static LeadBoltAds _instance = null;
	/// <summary>
	/// Looks the component up once and caches it. The result is null if none exists in the scene.
	/// </summary>
	public static LeadBoltAds SharedInstance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(LeadBoltAds)) as LeadBoltAds;
			}
			return _instance;
		}
	}
	
	 AndroidJavaClass jc;
	 AndroidJavaObject jo;
	public int previousAdsoverno;
	// Use this for initialization
 void Start () {
	 
		if(!Application.isEditor)
		{
		 jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		previousAdsoverno=0;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(InGamecontroller.SharedInstance != null){
			// Example: at 3 overs with previousAdsoverno 0 it becomes 3, at 4 nothing changes, and
			// at 6 it becomes 6.
			if((InGamecontroller.SharedInstance.NoOfOversDone % 3 == 0) && (InGamecontroller.SharedInstance.NoOfOversDone != 0) && (previousAdsoverno < InGamecontroller.SharedInstance.NoOfOversDone))
			{
				previousAdsoverno = InGamecontroller.SharedInstance.NoOfOversDone;
			}
		}
	}

	void OnGUI () {
	}
	
	 public void FullScrenAdd (){
	 	
    	 	 if(!Application.isEditor)
		{
	     	 using(AndroidJavaObject leadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo)){
		 		leadBolt.Call ("loadAd","YOUR_LEADBOLT_FULLSCREEN_SECTION_ID");
		 	}
	 	 }
	 }
	 
	 /// <summary>
	 /// This method and those below have no editor check. They use the activity cached in Start,
	 /// which is only set outside the editor.
	 /// </summary>
	 public void DestroyFullScreenAds() {

		using(AndroidJavaObject leadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo)){
			leadBolt.Call ("destroyAd");
		}
		
	 }
	 
	 public void AppWall(){
	     using(AndroidJavaObject leadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo)){
			leadBolt.Call ("loadAd","YOUR_LEADBOLT_APPWALL_SECTION_ID");
		 }
	 }
	 
	 public void AlertAds(){
	     using(AndroidJavaObject leadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo)){
			leadBolt.Call ("loadAd","YOUR_LEADBOLT_ALERT_SECTION_ID");
		 }
	 }
	 public void AudioAds(){
	     using(AndroidJavaObject leadBolt = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", jo)){
			leadBolt.Call ("loadAudioAd","YOUR_LEADBOLT_AUDIO_SECTION_ID");
		 }
	 }
}
