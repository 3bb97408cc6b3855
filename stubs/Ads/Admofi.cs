// Stand-in for the Admofi Android ad plugin (global, as the game calls it): calls logged; a requested interstitial
// is ready, showing a ready one reports it completed through AdmofiAndroidManager.updateOnCompl; the host raises a
// click (updateOnClick) with AdmofiAndroidManager.Clicked.
using System.Collections.Generic;
using UnityEngine;

public class AdmofiAndroid
{
	static readonly HashSet<string> ready = new HashSet<string>();

	public static void assignListeners() { Log("assignListeners"); }

	public static void assignAppIDs(string id) { Log("assignAppIDs " + id); }

	public static void requestInterstitalAd(string id)
	{
		Log("requestInterstitalAd " + id);
		ready.Add(id);
	}

	public static void showInterstitalAd(string id)
	{
		Log("showInterstitalAd " + id);
		if (!ready.Remove(id))
			return;
		UnityEngine.StandIn.Engine.Post(() => AdmofiAndroidManager.Completed(id));
	}

	static void Log(string text) { Debug.Log("Admofi stand-in: " + text); }
}

public static class AdmofiAndroidManager
{
	public delegate void onAdmAdClickedEvent(string id);
	public delegate void onAdmCompletedEvent(string id);

	public static event onAdmAdClickedEvent updateOnClick;
	public static event onAdmCompletedEvent updateOnCompl;

	public static void Clicked(string id)
	{
		if (updateOnClick != null)
			updateOnClick(id);
	}

	internal static void Completed(string id)
	{
		if (updateOnCompl != null)
			updateOnCompl(id);
	}
}
