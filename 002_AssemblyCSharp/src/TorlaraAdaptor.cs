/*
 * Keeps one component alive across scenes that enables the Torlara console, logs campaign and ad
 * events, and starts the Android SDK.
 */
using UnityEngine;
using Torlara;

public class TorlaraAdaptor : MonoBehaviour
{
    // Use this for initialization
    public void Start()
    {
        // Survives scene loads so the handlers subscribed below keep a live target.
        DontDestroyOnLoad(this);

        Torlara.Console.Enable();
        // Handlers are subscribed before the init call, so events raised during initialisation
        // reach them.
        Torlara.Events.OnCampaignFetched += HandleOnCampaignFetch;
        Torlara.Events.OnCampaignNotAvailable += HandleOnTorlaraCampaignNotAvailable;
        Torlara.Events.OnAdCached += HandleOnTorlaraAdLoaded;
        SDK.InitForAndroid("YOUR_TORLARA_APP_ID");

        Debug.Log("Obsaza: " + Application.persistentDataPath);
    }

    void HandleOnCampaignFetch(int id)
    {
        Debug.Log("Campaign fetched " + id);
    }

    void HandleOnTorlaraCampaignNotAvailable()
    {
        Debug.Log("Campaign NotAvailable ");
    }

    void HandleOnTorlaraAdLoaded(int id)
    {
        Debug.Log("Campaign TorlaraAdLoaded " + id);
    }
}
