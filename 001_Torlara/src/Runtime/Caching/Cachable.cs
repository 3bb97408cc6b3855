/*
 * Tracks one ad image on its way into the cache: the local file path, the campaign ID it belongs
 * to, and a state that OnDownloaded, OnCaching and OnCached move forward. The texture is only
 * stored by OnCached, so AdTexture stays null until then. IsCached and IsCaching just read the
 * current state.
 */
using UnityEngine;

namespace Torlara.Runtime.Caching
{
    internal class Cachable
    {
        private enum State
        {
            Created,
            Downloading,
            Downloaded,
            Caching,
            Cached
        }

        private Texture2D adTexture;

        private string localPath;
        private string campaignID;

        private State state;

        internal Cachable (string localPath, string campaignID)
        {
            state = State.Created;
            this.localPath = localPath;
            this.campaignID = campaignID;
            this.adTexture = null;
        }

        internal void OnDownloaded ()
        {
            state = State.Downloaded;
        }

        internal void OnCaching ()
        {
            state = State.Caching;
        }

        internal void OnCached(Texture2D t)
        {
            adTexture = t;
            state = State.Cached;
        }

        internal string LocalPath { get { return "file:///" + localPath; } }
        internal Texture2D AdTexture { get { return adTexture; } }
        internal string CampaignID { get { return campaignID; } }

        internal bool IsCached { get { return state == State.Cached; } }
        internal bool IsCaching { get { return state == State.Caching; } }
    }
}
