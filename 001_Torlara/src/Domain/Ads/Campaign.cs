/*
 * Represents one ad campaign, built either from a server JSON response or from image files in the
 * stub or stored-offline folder, and tracks how much of its daily frequency cap remains. After
 * construction the caller runs CheckForInconsistencies, which sorts ads by ID and subtracts
 * impressions already saved for today, and then CreateRuntimeObjects, whose buffer is sized from
 * the cap at that moment. ConsumeCampaign feeds view time into the buffer, and SaveImpressions
 * writes the running count to a per-campaign file named after the message. A texture cache is
 * injected separately and is told about downloads by ad index.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Torlara.DataAccess;
using Torlara.Utils;
using Torlara.Runtime.Caching;

namespace Torlara.Domain.Ads
{
    internal class Campaign
    {
        //priv
        #region Variable Declarations

        //string
        private string serverDate;
        /// <summary>
        /// Serves as the campaign identifier: it names the impressions file and is stored in
        /// campaign.txt so that later offline builds reuse it.
        /// </summary>
        private string message; //used as ID for campaigns
        //int
        private int adCount;
        /// <summary>
        /// Starts as the sum of each ad's cap; RecalculateFrequencyCap then lowers it by
        /// impressions already recorded today.
        /// </summary>
        private int frequencyCap;

        //IngameAd entity
        private IngameAd[] torlaraAds;

        //private class
        private Campaign.ShownImpressionsSet oldImpressionsSet;
        /// <summary>
        /// Null until CreateRuntimeObjects runs; ConsumeCampaign and SaveImpressions do nothing
        /// while it is null.
        /// </summary>
        private ImpressionBuffer campaignBuffer;
        private Cache cache;

        #endregion

        internal Campaign()
        {

        }

        #region CONSTRUCTION METHODS
        internal static Campaign CreateEmpty()
        {
            return new Campaign();
        }

        //construct from json
        internal static Campaign CreateFromJSONResponse(string json)
        {
            // Each value's JSON text keeps its quotes, so Split on the quote character and index 1
            // takes the text between them. total_images must therefore arrive as a quoted string,
            // for example the text "3" in quotes parses to 3, and images must hold at least that
            // many entries.
            Utils.JSONObject decodedJSON = new Utils.JSONObject(json);

            Campaign campaign = new Campaign();

            campaign.serverDate = decodedJSON["serverDate"].ToString().Split('"')[1];
            campaign.message = decodedJSON["message"].ToString().Split('"')[1];
            campaign.adCount = int.Parse(decodedJSON["total_images"].ToString().Split('"')[1]);
            campaign.torlaraAds = new IngameAd[campaign.adCount];
            campaign.frequencyCap = 0;
            for (int i = 0; i < campaign.adCount; i++)
            {
                campaign.torlaraAds[i] = IngameAd.FromImageFilePath(decodedJSON["images"][i]["image"].ToString().Split('"')[1]);
                campaign.frequencyCap += campaign.torlaraAds[i].FrequencyCap;
            }

            // Persisting the message lets CreateFromLocalFiles pick up the same identifier later,
            // and with it the same impressions file.
            File.WriteAllText(LocalPaths.prophetDirectory + "campaign.txt", campaign.message);
			BerkleyTime.SyncWithCorrectTimestamp(campaign.serverDate);

            return campaign;
        }

        //construct from the stub server
        internal static Campaign CreateFromStubServer()
        {
            return CreateFromLocalFiles(LocalPaths.stubServerDirectory, "serverStubUsed", "stub ads found");
        }

        //construct from stored offline campaign
        internal static Campaign CreateFromStoredFiles()
        {
            return CreateFromLocalFiles(LocalPaths.hermesDirectory, "offlineStoredCampaignFound", "saved offline ads found");
        }

        //construct from directory
        private static Campaign CreateFromLocalFiles(string directoryPath, string fakeResponseMessage, string successMessage)
        {
            string[] filePaths = Directory.GetFiles(directoryPath);

            // Keeps paths that contain jpg, png or jpeg anywhere in the string, not only as the
            // extension.
            List<string> imageList = new List<string>();
            for (int i = 0; i < filePaths.Length; i++)
            {
                if (filePaths[i].Contains("jpg") || filePaths[i].Contains("png") || filePaths[i].Contains("jpeg"))
                {
                    imageList.Add(filePaths[i]);
                }
            }
            filePaths = imageList.ToArray();

            if (filePaths.Length != 0)
            {
                Console.Log(filePaths.Length + " " + successMessage + " :");
            }
            for (int i = 0; i < filePaths.Length; i++)
            {
                // Paths are reduced to bare file names here and rejoined with directoryPath below,
                // which relies on the folder paths ending in a slash.
                filePaths[i] = Path.GetFileName(filePaths[i]);
                Console.Log(filePaths[i]);
            }

            Campaign campaign = new Campaign();

            campaign.serverDate = "";
            // Prefers the message saved from the last server response, so impressions keep
            // counting against that campaign; otherwise the caller's placeholder message becomes
            // the ID.
            if (File.Exists(LocalPaths.prophetDirectory + "campaign.txt"))
            {
                campaign.message = File.ReadAllText(LocalPaths.prophetDirectory + "campaign.txt");
            }
            else
            {
                campaign.message = fakeResponseMessage;
            }
            campaign.torlaraAds = new IngameAd[filePaths.Length];
            campaign.adCount = campaign.torlaraAds.Length;
            campaign.frequencyCap = 0;
            for (int i = 0; i < filePaths.Length; i++)
            {
                campaign.torlaraAds[i] = IngameAd.FromImageFilePath(directoryPath + filePaths[i]);
                campaign.frequencyCap += campaign.torlaraAds[i].FrequencyCap;
            }

			// Called without a server timestamp, since none exists when building from local files.
			BerkleyTime.SyncWithCorrectTimestamp();

            return campaign;
        }
        #endregion

        #region METHODS USED BY AD SERVER ACCESS LOGIC

        //updte stuff, remove outdated, update frequency cap, etc
        internal void CheckForInconsistencies()
        {
            // Must run before CreateRuntimeObjects, because the impression buffer copies the
            // frequency cap computed here.
            EnsureAdOrder();
            RecalculateFrequencyCap();
        }

        //sort ads in campaign by ID
        void EnsureAdOrder()
        {
            // Exchange sort ascending by ID: each position i is compared with every later position
            // and swapped when it holds the larger ID. For IDs 3, 1, 2, pass i=0 gives 1, 3, 2 and
            // pass i=1 gives 1, 2, 3.
            IngameAd tempAd;

            for (int i = 0; i < torlaraAds.Length - 1; i++)
            {
                for (int j = i + 1; j < torlaraAds.Length; j++)
                {
                    if (torlaraAds[i].ID > torlaraAds[j].ID)
                    {
                        tempAd = torlaraAds[i];
                        torlaraAds[i] = torlaraAds[j];
                        torlaraAds[j] = tempAd;
                    }
                }
            }
        }

        void RecalculateFrequencyCap()
        {
            // A null path means the message would put the file outside the prophet folder, and is
            // handled like a missing file.
            string path = ImpressionsPath(message);

            if (path != null && File.Exists(path))
            {
                this.oldImpressionsSet = Campaign.ShownImpressionsSet.FromJSON(File.ReadAllText(path));

                #pragma warning disable
                DateTime currentTime = BerkleyTime.GetUTCNow();
                #pragma warning restore
				
                DateTime parsedTime = TimeManip.ToHumanTime(this.oldImpressionsSet.sessionEndTimeStamp);

                // If the stored timestamp falls on the same calendar date as the synced current
                // time, the cap drops by the impressions already shown, floored at zero: a cap of
                // 12 with 5 shown leaves 7, and with 15 shown leaves 0.
                if (currentTime.Date == parsedTime.Date && currentTime.Month == parsedTime.Month && currentTime.Year == parsedTime.Year)
                {
                    if (this.oldImpressionsSet.impressionsShown >= this.FrequencyCap)
                    {
                        this.frequencyCap = 0;
                        return;
                    }
                    else
                    {
                        this.frequencyCap -= this.oldImpressionsSet.impressionsShown;
                        return;
                    }
                }
                // Reached only when the stored impressions come from another day; the file is
                // deleted so the full cap applies, and a failed delete is logged while the old set
                // is still discarded.
                try
                {
                    File.Delete(path);
                }
                catch
                {
                    Console.Log("Could not delete outdated impressions file. Check hard disk access.");
				}
                this.oldImpressionsSet = null;
            }
            else
            {
                Console.Log("No existng impressions found");
                this.oldImpressionsSet = null;
                return;
            }
        }

        internal void CreateRuntimeObjects()
        {
            // The buffer's available duration is fixed from the cap at this point, so later cap
            // changes do not reach it.
            campaignBuffer = ImpressionBuffer.FromCampaign(this);
        }

        internal bool DetermineIfExpired()
        {
            // Returns true as soon as any ad lies outside its date range; an empty ad array yields
            // false.
            for (int i = 0; i < torlaraAds.Length; i++)
            {
                if (!(torlaraAds[i].IsValid))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region USED BY IMPRESSION LOGIC
        internal void ConsumeCampaign(float viewDuration)
        {
            if (campaignBuffer != null)
            {
                campaignBuffer.Consume(viewDuration);
            }
        }
        #endregion

        #region USED WHEN CLOSED
        internal void SaveImpressions()
        {
            // Only a session that built a buffer writes. The new record adds this session's
            // impressions to the loaded set and keeps that set's timestamp, so the file stays
            // dated to its first day. A null path or a write error is logged, not thrown.
            if (campaignBuffer != null)
            {
                string impressionsPath = ImpressionsPath(message);

                ShownImpressionsSet currentImpressions = ShownImpressionsSet.CreateForThisSession(oldImpressionsSet, campaignBuffer);

                try
                {
                    if (impressionsPath == null)
                    {
                        Console.Log("Could not write updated impressions file.");
                        return;
                    }
                    File.WriteAllText(impressionsPath, currentImpressions.ToString());
                }
                catch
                {
                    Console.Log("Could not write updated impressions file.");
				}
            }
        }
        #endregion

        internal void ClearCache()
        {
            if (cache != null)
            {
                cache.Clear();
            }
        }

        internal void InjectCache(Cache cache)
        {
            Console.Log("Creating ad texture cache...");
            this.cache = cache;
            this.cache.UseCampaign(this);
        }

        #region USED BY THE CACHE
        internal void HandleOnAdImageDownloaded(IngameAd ad)
        {
            // Passes the zero-based Index, so ID 1 maps to cache slot 0. The cache must already
            // have been set through InjectCache, as must be true for the lookups below.
            cache.HandleOnAdImageDownloaded(ad.Index);
        }
        #endregion

        #region UTILITIES
        //impressions file of a campaign, or null if it would lie outside the prophet directory
        private static string ImpressionsPath(string campaignMessage)
        {
            // Resolves both the candidate and the prophet folder to full paths and accepts the
            // candidate only if it starts with the folder; a message of ../x resolves into the
            // torlara folder and yields null. An empty folder path falls back to the working
            // folder.
            string path = LocalPaths.prophetDirectory + campaignMessage + ".txt";
            try
            {
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(LocalPaths.prophetDirectory) ? "." : LocalPaths.prophetDirectory);
                // A trailing separator is ensured so that a sibling folder such as prophetOld does
                // not pass the prefix test.
                char last = baseFull[baseFull.Length - 1];
                if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
                {
                    baseFull += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.Ordinal) ? path : null;
            }
            catch
            {
                // Any path error, such as invalid characters in the message, also yields null.
                return null;
            }
        }

        public override string ToString()
        {
            StringBuilder toString = new StringBuilder();

            // The message is written directly before the first ad with no separator, and each ad
            // is followed by a newline.
            toString.Append(message);

            for (int i = 0; i < torlaraAds.Length; i++)
            {
                toString.Append(torlaraAds[i].ToString());
                toString.Append('\n');
            }

            return toString.ToString();
        }

        #endregion

        #region PUBLIC DATA
        internal IngameAd[] Ads
        {
            get
            {
                return torlaraAds;
            }
        }

        internal int AdCount
        {
            get
            {
                return adCount;
            }
        }

        internal string Message
        {
            get
            {
                return message;
            }
        }
        internal bool IsEmpty
        {
            get
            {
                // Counts as empty when no ad array was built, as with CreateEmpty, or when it has
                // no entries.
                if (this.Ads == null || this.Ads.Length == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        internal int FrequencyCap
        {
            get
            {
                return this.frequencyCap;
            }
        }
        internal Cachable GetCachableByID(int id)
        {
            return cache.GetCachableByID(id);
        }
        internal bool IsAdCachedForID(int id)
        {
            return this.cache.IsAdCachedForID(id);
        }
        internal void RequestCachingForID(int id)
        {
            cache.RequestCachingForID(id);
        }

        #endregion

        #region Campaign.Events

        internal class Events
        {
            public delegate void ImpressionsFullyConsumedForIDHandler();
            /// <summary>
            /// Static, so its handlers are shared by every campaign; it is raised each time a
            /// buffer goes over its available duration.
            /// </summary>
            public static event ImpressionsFullyConsumedForIDHandler OnImpressionsFullyConsumed;

            public static void ImpressionsFullyConsumed()
            {
                if (OnImpressionsFullyConsumed != null)
                {
                    OnImpressionsFullyConsumed.Invoke();
                }
            }
        }

        #endregion

        #region Nested Classes
        /// <summary>
        /// Per-campaign record persisted as JSON with the keys dateOfImpressions, campaignMessage
        /// and impressionsShown.
        /// </summary>
        private class ShownImpressionsSet
        {
            public string sessionEndTimeStamp;
            public string campaignMessage;
            public int impressionsShown;

            private ShownImpressionsSet() { }

            //static constructors
            public static ShownImpressionsSet FromJSON(string jsonText)
            {
                Utils.JSONObject content = new Utils.JSONObject(jsonText);

                ShownImpressionsSet set = new ShownImpressionsSet();

                // String values are stripped of their quotes, while impressionsShown is parsed as
                // a bare number, matching ToDictionary storing it as an int.
                set.sessionEndTimeStamp = content["dateOfImpressions"].ToString().Split('"')[1];
                set.campaignMessage = content["campaignMessage"].ToString().Split('"')[1];
                set.impressionsShown = int.Parse(content["impressionsShown"].ToString());

                return set;
            }

            public static ShownImpressionsSet CreateForThisSession(ShownImpressionsSet oldImpressionSet, ImpressionBuffer currentSessionBuffer)
            {
                ShownImpressionsSet sessionEndImpressionSet = new ShownImpressionsSet();

                // With an earlier set, its timestamp and message carry over and the counts add up,
                // for example 4 stored plus 2 seen gives 6; otherwise the set is stamped now and
                // holds only this session's impressions.
                if (oldImpressionSet != null)
                {
                    sessionEndImpressionSet.campaignMessage = oldImpressionSet.campaignMessage;
                    sessionEndImpressionSet.sessionEndTimeStamp = oldImpressionSet.sessionEndTimeStamp;
                    sessionEndImpressionSet.impressionsShown = oldImpressionSet.impressionsShown + currentSessionBuffer.ImpressionsSeenThisSession;
                }
                else
                {
                    sessionEndImpressionSet.campaignMessage = currentSessionBuffer.campaignMessage;
                    sessionEndImpressionSet.sessionEndTimeStamp = BerkleyTime.GetUTCNowInMilliseconds().ToString();
                    sessionEndImpressionSet.impressionsShown = currentSessionBuffer.ImpressionsSeenThisSession;
                }

                return sessionEndImpressionSet;
            }

            internal string ToString()
            {
                // Declared on this class, so callers holding a ShownImpressionsSet reference reach
                // this method instead of object.ToString.
                return MiniJSON.Serialize(ToDictionary());
            }

            Dictionary<string, object> ToDictionary()
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();

                dictionary.Add("dateOfImpressions", this.sessionEndTimeStamp);
                dictionary.Add("campaignMessage", this.campaignMessage);
                dictionary.Add("impressionsShown", this.impressionsShown);

                return dictionary;
            }
        }

        private class ImpressionBuffer
        {
            /// <summary>
            /// Each impression counts as 10 units of view duration, so a cap of 3 allows 30.
            /// </summary>
            private float durationAvailable;
            private float durationSeen;
            public string campaignMessage;

            private ImpressionBuffer() { }

            public static ImpressionBuffer FromCampaign(Campaign campaign)
            {
                return new ImpressionBuffer()
                {
                    durationAvailable = campaign.FrequencyCap * 10,
                    durationSeen = 0.0f,
                    campaignMessage = campaign.message
                };
            }

            public void Consume(float duration)
            {
                // With 30 available, consuming 12 twice gives 24, which is two impressions; 10
                // more gives 34, clamped to 30, and both the SDK callback and the static event
                // fire. Once clamped, each further positive duration fires them again.
                this.durationSeen += duration;

                if (durationSeen > durationAvailable)
                {
                    durationSeen = durationAvailable;
                    SDK.OnCampaignFullyConsumed();

                    Campaign.Events.ImpressionsFullyConsumed();
                }
            }

            public int ImpressionsSeenThisSession
            {
                get
                {
                    // Truncates, so 29 units seen count as 2 impressions.
                    return (int)(durationSeen / 10f);
                }
            }
        }

        #endregion

    }
}
