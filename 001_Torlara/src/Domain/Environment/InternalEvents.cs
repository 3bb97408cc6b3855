/*
 * Static event hub: AdCampaignCreated passes a campaign to every subscriber of OnAdCampaignCreated
 * and does nothing when none are attached.
 */
using Torlara.Runtime.Info;

using Torlara.Domain.Ads;
using Torlara.Domain.Environment;

namespace Torlara.Domain.Environment{
	internal class InternalEvents{
		internal delegate void AdCampaignCreatedHandler(Campaign campaign);
		internal static event AdCampaignCreatedHandler OnAdCampaignCreated;

		public static void AdCampaignCreated(Campaign campaign){
			if(OnAdCampaignCreated != null){
				OnAdCampaignCreated(campaign);
			}
		}
	}
}
