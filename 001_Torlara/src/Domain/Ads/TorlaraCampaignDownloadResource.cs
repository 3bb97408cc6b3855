/*
 * Starts getting a campaign's ad images. Ads already stored locally and still valid are reported
 * at once, while every other ad gets its own TorlaraAdDownloadExecutor, handed this object so it
 * can report back through AdDownloaded. Each report is forwarded to the campaign, which tells its
 * cache the ad's index.
 */
using System.Collections.Generic;
using UnityEngine;
using Torlara;

namespace Torlara.Domain.Ads
{
    internal class TorlaraCampaignDownloadResource
    {
        private Campaign assignedCampaign;
        
        internal TorlaraCampaignDownloadResource(Campaign campaign)
        {
            assignedCampaign = campaign;
        }

        public void DownloadCampaign()
        {
            IngameAd[] campaignAds = assignedCampaign.Ads;
            List<TorlaraAdDownloadExecutor> executorList = new List<TorlaraAdDownloadExecutor>();
    
            for (int i=0;i<campaignAds.Length;i++)
            {
                // An ad stored locally but outside its date range is downloaded again rather than
                // reused.
                if (campaignAds[i].IsDownloaded && campaignAds[i].IsValid)
                {
                    AdDownloaded(campaignAds[i]);
                }
                else
                {
                    executorList.Add(new TorlaraAdDownloadExecutor());

                    #pragma warning disable 
                    Console.Log("Downloading ad ID : " + campaignAds[i].ID);
                    #pragma warning restore

                    executorList[executorList.Count - 1].Download(campaignAds[i], this);
                }
            }
        }

        public void AdDownloaded(IngameAd adDownloaded)
        {
            #pragma warning disable 
            Console.Log("Texture found/downloaded for ID : " + adDownloaded.ID);
            #pragma warning restore
            
            #pragma warning disable 
            assignedCampaign.HandleOnAdImageDownloaded(adDownloaded);
            #pragma warning restore
        }
    }
}
