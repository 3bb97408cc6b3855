/*
 * Keeps one persistent component that configures the Pokkt video ad SDK, caches a video campaign
 * and shows incentivised or non-incentivised videos on request. Awake either claims the shared
 * instance or destroys a duplicate object, then builds the config, subscribes to SDK events and
 * initialises the SDK. PlayVideo passes the stored config, so it relies on InitAd having run
 * first. Closing a video starts caching the next one.
 */
using UnityEngine;
using Pokkt;

public class PokktVideoAdapter : MonoBehaviour
{

    private static PokktVideoAdapter sInstance;
    private PokktConfig _pokktConfig;

    /// <summary>
    /// Falls back to searching the scene when no Awake has run yet, marking a found object
    /// persistent; returns null if no adapter exists.
    /// </summary>
    public static PokktVideoAdapter Instance
    {
        get
        {
            if (sInstance == null)
            {
                if (sInstance == null)
                {
                    sInstance = GameObject.FindObjectOfType<PokktVideoAdapter>();
                    if (sInstance != null)
                        DontDestroyOnLoad(sInstance.gameObject);
                }

            }
            return sInstance;
        }
    }

    void Awake()
    {

        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A later duplicate removes its own GameObject and returns before InitAd, so events
            // are subscribed and the SDK initialised only once.
            if (this != sInstance)
            {
                Destroy(this.gameObject);
                return;
            }
        }

        InitAd();


    }

    void Start()
    {

    }

    void InitAd()
    {
        _pokktConfig = new PokktConfig();
        _pokktConfig.SecurityKey = "YOUR_POKKT_SECURITY_KEY";
        _pokktConfig.ApplicationId = "YOUR_POKKT_APPLICATION_ID";
        _pokktConfig.IntegrationType = PokktIntegrationType.INTEGRATION_TYPE_ALL;
        _pokktConfig.AutoCacheVideo = Storage.getAutoCaching();
        _pokktConfig.ThirdPartyUserId = "123456";
        _pokktConfig.DefaultSkipTime = 10;
        _pokktConfig.SkipEnabled = true;
        _pokktConfig.ScreenName = "sample_screen";

        StartCaching();

        // Caching again after each close keeps a video ready for the next PlayVideo.
        PokktManager.Dispatcher.VideoClosedEvent += message =>
        {
            StartCaching();

        };

        PokktManager.Dispatcher.VideoSkippedEvent += message =>
        {
        };

        PokktManager.Dispatcher.VideoCompletedEvent += message =>
        {
        };

        PokktManager.Dispatcher.VideoGratifiedEvent += message =>
        {
        };

        PokktManager.Dispatcher.VideoDisplayedEvent += message =>
        {
        };

        PokktManager.Dispatcher.DownloadCompletedEvent += OnDownloadCompleted;

        PokktManager.Dispatcher.DownloadFailedEvent += message =>
        {
        };

        PokktManager.InitPokkt();

        // When a video is already available after init, the download handler is called directly
        // with the GetVideoVc result, as if a download had just finished.
        if (PokktManager.IsVideoAvailable())
        {
            UnityEngine.Debug.Log("pokkt videos available");

            var vc = PokktManager.GetVideoVc();
            OnDownloadCompleted(vc.ToString());
        }
        else
        {
            UnityEngine.Debug.Log("Not available");
        }

    }

    private void OnDownloadCompleted(string message)
    {
        UnityEngine.Debug.Log("Video Downloaded " + message);
    }

    public void StartCaching()
    {
        UnityEngine.Debug.Log("Cacheings");
        PokktManager.CacheVideoCampaign();
    }

    /// <summary>
    /// True selects the incentivised request, false the non-incentivised one; both use the config
    /// built in InitAd.
    /// </summary>
    public void PlayVideo(bool incent)
    {
        UnityEngine.Debug.Log("::: inside PlayVideo() :::");
        if (incent)
        {
            UnityEngine.Debug.Log("VideoAdCalled");
            PokktManager.GetVideo(_pokktConfig);
        }
        else
        {
            PokktManager.GetVideoNonIncent(_pokktConfig);
        }
    }

    public void ExportLog()
    {
        PokktManager.ExportLog();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
