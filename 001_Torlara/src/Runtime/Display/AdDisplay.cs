/*
 * A Unity component that shows an ad texture on its renderer for the slot given by id, shows the
 * renderer's own texture when no ad is cached, and counts visible time. Init, run from Start and
 * OnEnable, records the renderer and its default texture, subscribes to lifecycle events and
 * activates. Activation opens a viewership set, takes the cached ad from SDK or waits for
 * Cache.Events.OnAdCached, and starts a coroutine that times the current viewership while visible.
 * Disable, destroy, pause and quit all deactivate, which unhooks events, passes the set to
 * Events.OnAdDisplayDeactivatedEvent and stops the coroutine, while resume, level load and
 * campaign exhaustion activate again.
 */
using UnityEngine;
using System.Collections;

using Torlara.Runtime.Caching;
using Torlara.Runtime.Display.Data;

using Torlara.Utils;

namespace Torlara.Runtime.Display
{
    public class AdDisplay : MonoBehaviour
    {

        /// <summary>
        /// Treated as 1-based: viewerships and Index use id - 1, while SDK and the cache event
        /// receive id itself.
        /// </summary>
        [SerializeField]
        private int id;

        /// <summary>
        /// When set, Fallback hides the renderer while the default texture is shown, so the display
        /// only appears once an ad is set.
        /// </summary>
        [SerializeField]
        private bool visibleOnlyOnAdLoad;

        private Texture2D _defaultTexture;
        private Renderer _renderer;
        private string _gameObjectName;
        private DisplayViewershipSet viewershipSet;

        /// <summary>
        /// Starts true so the first Init runs. DeActivate returns early while it is true, so
        /// repeated deactivation does nothing.
        /// </summary>
        private bool isDeactivated = true;
        /// <summary>
        /// StartUpdater won't start a second coroutine while this one reports Running.
        /// </summary>
        private Task updaterTask;

        #region Event Subscriptions
        private void SubscribeToLifecycleEvents()
        {
            LifecycleHelper.Events.OnLifecyclePaused += HandleOnLifecyclePaused;
            LifecycleHelper.Events.OnLifecycleResumed += HandleOnLifecycleResumed;
            LifecycleHelper.Events.OnLifecycleQuit += HandleOnLifecycleQuit;
            LifecycleHelper.Events.OnLifecycleLevelLoaded += HandleOnLifecycleLevelLoaded;
        }

        private void UnsubscribeToLifecycleEvents()
        {
            LifecycleHelper.Events.OnLifecyclePaused -= HandleOnLifecyclePaused;
            LifecycleHelper.Events.OnLifecycleResumed -= HandleOnLifecycleResumed;
            LifecycleHelper.Events.OnLifecycleQuit -= HandleOnLifecycleQuit;
            LifecycleHelper.Events.OnLifecycleLevelLoaded -= HandleOnLifecycleLevelLoaded;
        }
        #endregion

        #region MonoBehaviour Methods
        void Start()
        {
            Init();
        }

        void OnEnable()
        {
            Init();
        }
        #endregion

        #region Init Methods
        private void Init()
        {
            // OnEnable and then Start both call this on the first enable; an active display stays
            // as it is.
            if (!isDeactivated)
                return;

            SaveConfig();
            SubscribeToLifecycleEvents();
            Activate();
        }

        private void SaveConfig()
        {
            _renderer = GetComponent<Renderer>();
            _gameObjectName = gameObject.name;
            // The texture assigned in the scene; the as cast leaves it null when the main texture
            // is not a Texture2D.
            _defaultTexture = _renderer.material.mainTexture as Texture2D;
        }

        private void Activate()
        {
            isDeactivated = false;

            // A set is kept until it is reported, so each report holds only the time since the last.
            viewershipSet = viewershipSet ?? new DisplayViewershipSet();
            // Added first so the default sits at index 0, the entry ChangeToDefaultViewership
            // selects. On a reused set the default already exists, so this only adds its zero
            // duration.
            viewershipSet.AddViewership(new DisplayViewership(id - 1, _defaultTexture));

            // A non-null result is shown at once; otherwise the default is shown and the display
            // waits for the cache event.
            Cachable cachedAd = SDK.GetOrRequestCachedAdForID(id);

            if (cachedAd != null)
            {
                SetAd(cachedAd.AdTexture, cachedAd.CampaignID);
            }
            else
            {
                Fallback();
                // Removing before adding keeps a single subscription when Activate runs again
                // without DeActivate, such as after a level load.
                Cache.Events.OnAdCached -= HandleOnAdCached;
                Cache.Events.OnAdCached += HandleOnAdCached;
            }

            StartUpdater();
        }

        private void HandleOnAdCached(int id, Cachable cachable)
        {
            // Every waiting display hears this shared event; only the one whose id matches
            // unsubscribes and shows the ad.
            if(id == this.id)
            {
                Cache.Events.OnAdCached -= HandleOnAdCached;
                SetAd(cachable.AdTexture, cachable.CampaignID);
            }
        }
        #endregion

        #region Ad Methods
        private void SetAd(Texture2D texture, string adName)
        {
            // The campaign ID becomes the viewership name, so showing the same campaign again
            // merges into its existing entry.
            DisplayViewership ad = new DisplayViewership(id - 1, adName, texture);

            viewershipSet.AddViewership(ad);
            // Head moves to the entry with this name, which may be an earlier one that
            // AddViewership just extended.
            viewershipSet.SetAsCurrentViewership(ad);
            UpdateTextureFromCurrentViewership();
            Enable();

            // Remove-then-add keeps one subscription however often an ad is set.
            Domain.Ads.Campaign.Events.OnImpressionsFullyConsumed -= HandleOnCampaignExhausted;
            Domain.Ads.Campaign.Events.OnImpressionsFullyConsumed += HandleOnCampaignExhausted;
        }

        private void Fallback()
        {
            viewershipSet.ChangeToDefaultViewership();
            UpdateTextureFromCurrentViewership();

            if (visibleOnlyOnAdLoad)
                Disable();
            else
                Enable();
        }

        private void UpdateTextureFromCurrentViewership()
        {
            _renderer.material.mainTexture = viewershipSet.GetCurrentViewership().Texture;
        }
        #endregion

        #region Updater Methods
        private void StartUpdater()
        {
            // Keeps one coroutine per display when Activate runs again while it is still running.
            if (updaterTask != null && updaterTask.Running)
                return;

            updaterTask = new Task(Updater(10f), false);
            updaterTask.Start();
        }

        private void StopUpdater()
        {
            if (updaterTask != null && updaterTask.Running) 
            {
                updaterTask.Stop();
                updaterTask = null;
            }
        }

        private IEnumerator Updater(float updaterFrequency)
        {
            // Frequency 10 gives 0.1 s per tick. Each visible tick adds 0.1 s to the current
            // viewership and consumes 0.1 s of campaign time for an ad, so time is counted in
            // fixed steps rather than measured.
            float updaterDuration = 1 / updaterFrequency;
            while (true)
            {
                // Renderer.isVisible is true only while some camera renders it, so time spent
                // off-screen is not counted.
                if(_renderer != null && _renderer.isVisible)
                {
                    viewershipSet.GetCurrentViewership().IncrementDuration(updaterDuration);

                    if(!viewershipSet.GetCurrentViewership().IsDefault)
                        SDK.ConsumeCampaign(updaterDuration);
                }

                yield return new WaitForSeconds(updaterDuration);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Unsubscribes before Activate, which asks SDK again for this id and subscribes anew if an
        /// ad is set.
        /// </summary>
        private void HandleOnCampaignExhausted()
        {
            Domain.Ads.Campaign.Events.OnImpressionsFullyConsumed -= HandleOnCampaignExhausted;
            Activate();
        }

        /// <summary>
        /// OnDisable and OnDestroy can both run, and the isDeactivated guard makes the second
        /// DeActivate do nothing.
        /// </summary>
        void OnDestroy()
        {
            UnsubscribeToLifecycleEvents();
            DeActivate();
        }

        void OnDisable()
        {
            UnsubscribeToLifecycleEvents();
            DeActivate();
        }

        private void HandleOnLifecycleSceneUnloading()
        {
            UnsubscribeToLifecycleEvents();
            DeActivate();
        }

        private void HandleOnLifecycleLevelLoaded(int level)
        {
            Activate();
        }

        private void HandleOnLifecyclePaused()
        {
            Console.Log(_gameObjectName + " detected paused");
            DeActivate();
        }

        /// <summary>
        /// Pause already deactivated the display and reported its set, so this activation starts a
        /// fresh set.
        /// </summary>
        private void HandleOnLifecycleResumed()
        {
            Activate();
        }

        private void HandleOnLifecycleQuit()
        {
            UnsubscribeToLifecycleEvents();
            DeActivate();
        }
        #endregion

        private void DeActivate()
        {
            if (isDeactivated)
                return;

            isDeactivated = true;

            // Unhooking keeps campaign exhaustion and late cache events from reactivating or
            // changing a deactivated display.
            Domain.Ads.Campaign.Events.OnImpressionsFullyConsumed -= HandleOnCampaignExhausted;
            Cache.Events.OnAdCached -= HandleOnAdCached;
            // Listeners receive the set of this activation; the next activation starts a new one.
            Events.AdDisplayDeactivated(viewershipSet);
            viewershipSet = null;

            StopUpdater();
        }

        /// <summary>
        /// Only toggles the renderer; timing, events and the coroutine keep running.
        /// </summary>
        public void Disable()
        {
            _renderer.enabled = false;
        }

        public void Enable() 
        {
            _renderer.enabled = true;
        }

        #region properties
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public bool VisibleOnlyOnAdLoad
        {
            get { return visibleOnlyOnAdLoad; }
            set { visibleOnlyOnAdLoad = value; }
        }

        /// <summary>
        /// Zero-based slot index, the same adIndex the viewerships carry.
        /// </summary>
        internal int Index { get { return id - 1; } }
        #endregion

        /// <summary>
        /// Static hooks raised through null checks, so raising them without listeners does nothing.
        /// </summary>
        internal class Events
        {
            internal delegate void AdDisplayActivatedHandler(AdDisplay display);
            internal delegate void AdDisplayDeactivatedHandler(DisplayViewershipSet set);

            internal static AdDisplayActivatedHandler OnAdDisplayActivatedEvent;
            internal static AdDisplayDeactivatedHandler OnAdDisplayDeactivatedEvent;

            internal static void AdDisplayActivated (AdDisplay display)
            {
                if(OnAdDisplayActivatedEvent != null)
                    OnAdDisplayActivatedEvent(display);
            }

            internal static void AdDisplayDeactivated (DisplayViewershipSet set)
            {
                if (OnAdDisplayDeactivatedEvent != null)
                    OnAdDisplayDeactivatedEvent(set);
            }
        }
    }
}
