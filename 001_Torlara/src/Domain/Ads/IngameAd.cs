/*
 * Describes one ad image whose file name carries its metadata as underscore-separated ID, start
 * time, end time, frequency cap and name. FromImageFilePath parses those tokens, then checks
 * whether the image already exists in the hermes folder and whether the current system UTC time
 * falls within the ad's dates. Campaign sums the caps and sorts by ID, and the download resource
 * uses IsDownloaded and IsValid to choose between reusing and fetching the image.
 */
using UnityEngine;
using System;
using System.IO;
using Torlara.DataAccess;
using Torlara.Utils;

namespace Torlara.Domain.Ads
{
    [Serializable]
    internal class IngameAd
    {
        #region VARIABLES

        //string
        private string serverPath;
        private string fileName;

        //int
        private int id;
        private int frequencyCap;

        //DateTime 
        private DateTime startDate;
        private DateTime endDate;

        //string
        private string adName;

        //bool
        private bool isValid;
        private bool isDownloaded;

        #endregion

        private IngameAd() { }

        /// <summary>
        /// Copies every field; isValid is read through its property, which returns the same field.
        /// </summary>
        public IngameAd(IngameAd ad)
        {
            serverPath = ad.serverPath;
            fileName = ad.fileName;
            id = ad.id;
            startDate = ad.startDate;
            endDate = ad.endDate;
            frequencyCap = ad.frequencyCap;
            adName = ad.adName;
            isValid = ad.IsValid;
            isDownloaded = ad.isDownloaded;
        }

        #region STATIC INITIALIZER

        public static IngameAd FromImageFilePath(string serverPath)
        {
            IngameAd ad = new IngameAd();
            // Only the last slash-separated segment is kept as the file name, so server URLs and
            // local paths are handled alike.
            string[] serverTokens =  serverPath.Split('/');

            ad.serverPath = serverPath;
            ad.fileName = serverTokens[serverTokens.Length - 1];

            // The name needs at least five underscore tokens, or indexing throws, and a
            // non-numeric ID or cap token makes int.Parse throw. Only the fifth token becomes
            // adName, so a name ending in _promo.png gives promo.png, extension included, and
            // anything after a further underscore is dropped.
            string[] tokens = ad.fileName.Split('_');
            ad.id = int.Parse(tokens[0]);
            ad.startDate = TimeManip.ToHumanTime(tokens[1]);
            ad.endDate = TimeManip.ToHumanTime(tokens[2]);
            ad.frequencyCap = int.Parse(tokens[3]);
            ad.adName = tokens[4];

            ad.DetermineIfDownloaded();
            ad.DetermineIfValid();

            return ad;
        }

        #endregion

        /// <summary>
        /// Compares name, file name and dates only, so ads with different IDs, caps or server paths
        /// can still match. As an overload and not an override, object.Equals and collections do
        /// not use it.
        /// </summary>
        public bool Equals( IngameAd otherAd )
        {
            if(adName!=otherAd.adName ||
               fileName!=otherAd.fileName ||
               startDate!=otherAd.startDate ||
               endDate!=otherAd.endDate)
            {
                return false;//cannot be the same
            }

            return true;
        }

        #region Checkers
        internal void DetermineIfDownloaded()
        {
            isDownloaded = File.Exists(this.LocalPath);
        }

        internal void DetermineIfValid()
        {
            // Uses the system clock, not the synced BerkleyTime used for impressions in Campaign.
            isValid = TimeManip.IsDateInRange(DateTime.UtcNow, startDate, endDate);
        }
        #endregion

        #region Recalculations
        internal void AdjustFrequencyCap(int reduction)
        {
            // The cap is lowered without a floor, so it can fall below zero.
            this.frequencyCap -= reduction;
        }
        #endregion

        #region Utilities
        public override string ToString()
        {
            return "Server path: " + serverPath + " " + "\nFile name : " + FileName + " " + "\nIs Valid : "
                + isValid + "\nID : " + id + " " + "\nStart date : " + startDate + " " +
                "\nEnd date: " + endDate + " " + "\nFrequency cap : " + frequencyCap + " " +
                "\nCampaign name : " + adName;
        }
        #endregion

        #region Getters
        #region String
        public string ServerPath
        {
            get
            {
                return serverPath;
            }
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
        }
        public string AdName
        {
            get
            {
                return adName;
            }
        }
        #endregion

        #region Int
        public int ID
        {
            get
            {
                return id;
            }
        }
        public int Index
        {
            get
            {
                // Zero-based slot derived from the ID, so ID 1 is index 0; the cache is addressed
                // by this value.
                return this.id - 1;
            }
        }
        public int FrequencyCap
        {
            get
            {
                return this.frequencyCap;
            }
        }
        #endregion

        #region DateTime
        public DateTime StartDate
        {
            get
            {
                return startDate;
            }
        }
        public DateTime EndDate
        {
            get
            {
                return endDate;
            }
        }
        #endregion

        #region Bool
        public bool IsValid
        {
            get
            {
                return isValid;
            }
        }

        public bool IsDownloaded
        {
            get
            {
                return isDownloaded;
            }
        }
        #endregion

        public string LocalPath
        {
            get
            {
                #pragma warning disable
                // Downloaded images sit in the hermes folder under their server file name, and
                // DetermineIfDownloaded checks this exact path.
                return LocalPaths.hermesDirectory + fileName;
                #pragma warning restore
            }
        }

        #endregion
    }
}
