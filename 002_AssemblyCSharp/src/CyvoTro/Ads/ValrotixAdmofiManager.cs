/*
 * Shows interstitial ads through the Admofi Android bridge, with one ad placement for each game
 * screen or moment. A single persistent instance is set up either by Awake or by the first read of
 * instance, and whichever comes first runs initiate once. initiate hooks the click and completion
 * listeners, maps each event to a placement string, registers every placement and then requests an
 * ad for each, so ads can be cached before they are shown. Callers pass an event to
 * ShowInterstatial or to one of the delayed variants, which look up that event's placement and
 * show it. After a click or a completion, the listener requests the same placement again so the
 * next show has an ad ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CyvoTro.Ads 
{
    /// <summary>
    /// Class for Integration With Venison Admofi Advertising Provider 
    /// </summary>
    public class ValrotixAdmofiManager : MonoBehaviour
    {
        /// <summary>
        /// Shared by Awake and the instance getter; whichever sets it first also runs initiate, and
        /// the other then leaves it alone.
        /// </summary>
        private static ValrotixAdmofiManager _instance;

        /// <summary>
        /// Filled by initiate with one placement string per enum value. Dictionary.Add throws on a
        /// repeated key, so initiate must not run twice on the same object.
        /// </summary>
        private Dictionary<ValrotixAdmofiEvents, string> _valrotixAdmofiInterstitialIDs = new Dictionary<ValrotixAdmofiEvents, string>();


        #region Venison Interstatial Types
        /// <summary>
        /// These are all Admofi Ad ddd With Venison Game Events (For Resgistration And ScreenShows)
        /// </summary>
        public enum ValrotixAdmofiEvents
        {
            /// <summary>
            /// Every value here needs a matching Add in initiate, otherwise ShowInterstatial throws
            /// KeyNotFoundException for it.
            /// </summary>
            SPLASH_SCREEN, MAIN_MENU_SCREEN, QUICK_MATCH_SCREEN, QUICK_CHALLENGE_SCREEN, PLAY_AND_EARN_SCREEN,
            TOURNAMENT_SCREEN, HELP_SCREEN, SETTINGS_SCREEN, STORE_SCREEN, REWARDS_SCREEN, PLAY_AND_EARN_SLOT_GAME_RESTART,
            PLAY_AND_EARN_FUN_GAME_RESTART, BATSMAN_EXITGROUND_AFTER_TWO_WICKETS, PLAY_AND_EARN_EXIT, PAUSE_MENU, GAME_EXIT_CONFIRMATION


        }
        #endregion

        /// <summary>
        /// Admofi Singleton Instance 
        /// </summary>
        public static ValrotixAdmofiManager instance
        {
            get
            {
                // Lazy path for callers that read instance before Awake has run; Awake then finds
                // _instance already equal to itself and skips setup.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<ValrotixAdmofiManager>();
                    DontDestroyOnLoad(_instance.gameObject);
                    _instance.initiate();
                }
                return _instance;
            }
        }
        #region MonoBehaviour Methods
        /// <summary>
        /// To Set Singleton  
        /// </summary>
        void Awake()
        {

            // The first instance is kept; any later copy, such as one placed in a scene that loads
            // again, destroys its whole GameObject in the else branch.
            if (_instance == null)
            {

                _instance = this;
                // Keeps the object across scene loads, so the registered placements and hooked
                // listeners stay live.
                DontDestroyOnLoad(this);
                _instance.initiate();
            }
            else if (this != _instance)
            {
                Destroy(gameObject);
            }
        }
        #endregion
        #region Admovi Initiation
        /// <summary>
        /// To Initate The ValrotixAdmofI
        /// </summary>
        private void initiate()
        {
            AdmofiAndroid admofiManager = new AdmofiAndroid();
            // The handlers are subscribed here, before RequestInterstatial runs at the end of
            // initiate, so they are in place for the first ads requested.
            AdmofiAndroid.assignListeners();
            AdmofiAndroidManager.updateOnClick += new AdmofiAndroidManager.onAdmAdClickedEvent(onAdmAdClickedEvent);
            AdmofiAndroidManager.updateOnCompl += new AdmofiAndroidManager.onAdmCompletedEvent(onAdmCompletedEvent);
            #region placements
            // One placement per event; adding an enum value needs its own line here.
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.SPLASH_SCREEN, "ADMOFI_PLACEMENT_ID_01");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.MAIN_MENU_SCREEN, "ADMOFI_PLACEMENT_ID_02");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.QUICK_MATCH_SCREEN, "ADMOFI_PLACEMENT_ID_03");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.QUICK_CHALLENGE_SCREEN, "ADMOFI_PLACEMENT_ID_04");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.PLAY_AND_EARN_SCREEN, "ADMOFI_PLACEMENT_ID_05");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.TOURNAMENT_SCREEN, "ADMOFI_PLACEMENT_ID_06");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.HELP_SCREEN, "ADMOFI_PLACEMENT_ID_07");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.SETTINGS_SCREEN, "ADMOFI_PLACEMENT_ID_08");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.STORE_SCREEN, "ADMOFI_PLACEMENT_ID_09");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.REWARDS_SCREEN, "ADMOFI_PLACEMENT_ID_10");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.PLAY_AND_EARN_SLOT_GAME_RESTART, "ADMOFI_PLACEMENT_ID_11");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.PLAY_AND_EARN_FUN_GAME_RESTART, "ADMOFI_PLACEMENT_ID_12");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.BATSMAN_EXITGROUND_AFTER_TWO_WICKETS, "ADMOFI_PLACEMENT_ID_13");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.PLAY_AND_EARN_EXIT, "ADMOFI_PLACEMENT_ID_14");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.PAUSE_MENU, "ADMOFI_PLACEMENT_ID_15");
            _valrotixAdmofiInterstitialIDs.Add(ValrotixAdmofiEvents.GAME_EXIT_CONFIRMATION, "ADMOFI_PLACEMENT_ID_16");



            #region Admofi Initial Registeration with with AdIDs

            //Admofi Interstatial Registration With Their AppIDs  
            foreach (KeyValuePair<ValrotixAdmofiEvents, string> pair in _valrotixAdmofiInterstitialIDs)
            {
                // All placements are registered before any is requested, and each string is passed
                // once.
                AdmofiAndroid.assignAppIDs(pair.Value.ToString());
            }


            #endregion


            #endregion

            #region Admofi Request 
            // Admofi Ad Request From Catch, Later It will show ad ...
            RequestInterstatial();
            #endregion

        }
        #endregion
        #region Request For Admfo Ad 
        /// <summary>
        /// To Request for Admofi Ad then ad will store in catch and Showed later..
        /// </summary>
        public void RequestInterstatial()
        {
            //Request For all Ad Banners
            foreach (KeyValuePair<ValrotixAdmofiEvents, string> pair in _valrotixAdmofiInterstitialIDs)
            {
                // Requests every placement at once, so each screen's ad can be cached before its
                // show call.
                AdmofiAndroid.requestInterstitalAd(pair.Value);
            }

        }
        #endregion

        #region Play Ads
        /// <summary>
        /// To Show Interstatial Ad ...
        /// </summary>
        public void ShowInterstatial(ValrotixAdmofiEvents admofiEvent)
        {
            // Throws KeyNotFoundException if the event has no entry, for example a value cast from
            // an int outside the enum.
            AdmofiAndroid.showInterstitalAd(_valrotixAdmofiInterstitialIDs[admofiEvent]);
        }
        /// <summary>
        /// To Show Interstatial Ad After A sec only..
        /// </summary>
        private IEnumerator CoroutineShowInterstatialAfterASec(ValrotixAdmofiEvents admofiEvent)
        {

            // WaitForSeconds uses scaled time, so while Time.timeScale is 0 the ad is held back
            // until time runs again.
            yield return new WaitForSeconds(1);
            ShowInterstatial(admofiEvent);


        }
        public void ShowInterstatialAfterASec(ValrotixAdmofiEvents admofiEvent)
        {
            // The coroutine runs on this object, so it stops if the object is disabled or
            // destroyed before the second has passed.
            StartCoroutine(CoroutineShowInterstatialAfterASec(admofiEvent));
        }

        public void CancleInterstatialShow()
        {

        }


        public void ShowVideo(ValrotixAdmofiEvents admofiEvent)
        {
            // Shows the same interstitial placement after the one-second delay; there is no
            // separate video placement for the event.
            ShowInterstatialAfterASec(admofiEvent);

        }
        #endregion


        #region AdmofiListener

        public static void onAdmAdClickedEvent(string appID)
        {
            // Requests the clicked placement again so a fresh ad is cached for its next show.
            AdmofiAndroid.requestInterstitalAd(appID);
        }

        public static void onAdmCompletedEvent(string appID)
        {
            // Requests the finished placement again so it is ready for the next show.
            AdmofiAndroid.requestInterstitalAd(appID);
        }
        #endregion
    }
}
