/*
 * Turns downloaded ad images into textures, one at a time. UseCampaign creates one Cachable per
 * ad. Download notifications and RequestCachingForID append 1-based IDs to a queue, and the
 * updater coroutine, started by the constructor, checks the head of the queue twice a second. A
 * cached head is dropped, and an idle head starts ProcessCachingRequest, which loads the file,
 * stores the texture, removes the head and raises the cached events. UseCampaign must run before
 * any ID is queued or looked up, because cachables is null until then. Quitting the app stops the
 * updater and empties the queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Torlara.Utils;
using Torlara.Domain.Ads;

namespace Torlara.Runtime.Caching
{
    /// <summary>
    /// Caches an ad resource.
    /// </summary>
    class Cache
    {
        Task updaterTask;
        CoRoutine cachingCoRoutine;       // Cache Sequence
        List<int> requestedIDs;     // Id's which are cachables, yielding the cachable array index by subtracting 1 from it.
        
        /// <summary>
        /// One entry per ad, indexed by ID minus 1; null before UseCampaign and after Clear.
        /// </summary>
        Cachable[]  cachables;


        /// <summary>
        /// The updater runs from construction, but it touches cachables only when the queue is
        /// non-empty, so it does nothing before a campaign is set.
        /// </summary>
        internal Cache() {
            requestedIDs = new List<int>();
            StartUpdater();
            
            // Event subscriptions
            LifecycleHelper.Events.OnLifecycleQuit += HandleOnLifecycleQuit;

        }

        internal void UseCampaign(Campaign campaign) {
            CreateCachables(campaign);
        }

        internal void Clear() {
            cachables = null;
            requestedIDs.Clear();
        }

        void CreateCachables(Campaign campaign) {
            IngameAd[] ads = campaign.Ads;

            // Sized from AdCount, so Ads must hold at least that many entries.
            cachables = new Cachable[campaign.AdCount];

            for (int idx = 0; idx < cachables.Length; idx++) {
                cachables[idx] = new Cachable(ads[idx].LocalPath, campaign.Message);
            }
        }


        // Caching queuing Event Hooks
        internal void HandleOnAdImageDownloaded( int index) {

            // Enqueue for Caching
            cachables[index].OnDownloaded();
            // Converts the 0-based index to an ID: index 0 queues ID 1.
            requestedIDs.Add(index + 1);

        }


        // Caching termination event hooks
        internal void HandleOnLifecycleQuit() {
            // Unsubscribes first, so this handler runs only once.
            LifecycleHelper.Events.OnLifecycleQuit -= HandleOnLifecycleQuit;
            Terminate();
        }
        


        void StartUpdater() {
            if (updaterTask != null && updaterTask.Running) return;
            updaterTask = new Task(Updater(2));
            updaterTask.Start();
        }

        void StopUpdater() {
            if (updaterTask != null && updaterTask.Running) {
                updaterTask.Stop();
                updaterTask = null;
            }
        }

        IEnumerator Updater(float frequency) {
            // Frequency is checks per second: 2 gives a 0.5-second wait.
            float duration = 1 / frequency;
            while (true) {
                // Drops a head that is already cached, such as a duplicate request, so the next ID
                // can be checked on the following line in the same pass.
                if (requestedIDs.Count != 0 && cachables[requestedIDs[0]-1].IsCached) requestedIDs.RemoveAt(0);
                // Starts a load only for an idle head; while it loads, IsCaching keeps later ticks
                // from starting another load for it.
                if (requestedIDs.Count != 0 && !cachables[requestedIDs[0]-1].IsCached && !cachables[requestedIDs[0]-1].IsCaching) {

                    cachingCoRoutine = new CoRoutine();
                    cachingCoRoutine.LazyCreate(ProcessCachingRequest(), "AdLoadForIndex : " + requestedIDs[0]);
                }
                yield return new WaitForSeconds(duration);
            }
        }

		IEnumerator ProcessCachingRequest() {

            // Reads the head again instead of taking a parameter; the head stays in place until
            // the load ends.
            int indexToBeCached = requestedIDs[0] - 1;
            int idToBeCached = indexToBeCached + 1;

            Console.Log("Caching ad ID : " + idToBeCached);


            // Marked before yielding, so the updater sees this head as in progress for the whole
            // load.
            cachables[indexToBeCached].OnCaching();

            WWW imageLoader = new WWW(cachables[indexToBeCached].LocalPath);
            yield return imageLoader;

            if (string.IsNullOrEmpty(imageLoader.error))
            {
                Texture2D cachedTexture = new Texture2D(1, 1, TextureFormat.DXT5, false);
                // The placeholder texture is destroyed and replaced by the loader's non-readable
                // texture.
                Object.Destroy(cachedTexture);
                cachedTexture = imageLoader.textureNonReadable;

                cachables[indexToBeCached].OnCached(cachedTexture);
                // The head is removed when its load ends: here on success, below on error.
                requestedIDs.RemoveAt(0);
                
                Console.Log("Remaing caching request count : " + requestedIDs.Count);
                Console.Log("Cached ad ID : " + idToBeCached);


                // Raised after the head is removed, so handlers see the updated queue.
                Cache.Events.AdCached(idToBeCached, cachables[indexToBeCached]);
            }

            else {
                Console.Error("Error caching from drive for ID " + idToBeCached);
                // Back to downloaded, so a later request for this ID loads it again.
                cachables[indexToBeCached].OnDownloaded();
                requestedIDs.RemoveAt(0);
            }
            imageLoader.Dispose();
		}


        /// <summary>
        /// Leaves cachables in place; only the updater and the queue are cleared.
        /// </summary>
        void Terminate() {
            Console.Log("Torlara cache terminating...");
            StopUpdater();
            requestedIDs.Clear();
        }

        /// <summary>
        /// IDs are 1-based: ID 1 reads element 0, and ID 0 is out of range.
        /// </summary>
        internal bool IsAdCachedForID(int id) {
            return cachables[id - 1].IsCached;
        }

        internal Cachable GetCachableByID(int id) {
            return cachables[id - 1];
        }

        /// <summary>
        /// Takes an ID, not an index, and accepts duplicates; a duplicate of a cached ID is dropped
        /// by the updater.
        /// </summary>
        internal void RequestCachingForID(int id) {
            requestedIDs.Add(id);
        }

        public class Events {
            internal delegate void AdCachedEventHandler(int id, Cachable cachable);
            internal static event AdCachedEventHandler OnAdCached;

            /// <summary>
            /// Raises the package-wide event first, then the pipeline event when it has
            /// subscribers.
            /// </summary>
            internal static void AdCached(int id, Cachable cachable) {
                // Vessle Event
                Torlara.Events.AdCached(id);

                // Pipeline Event
                if (OnAdCached != null) OnAdCached(id, cachable);
            }
        }


    }
}
