/*
 * Fetches the published offers and coupons for a loyalty card through LoyaltyContactService with
 * the remote contact repository. Unlike the other models it shows no progress dialog; on failure
 * it reports through the inherited async handler and returns null.
 */
using Android.Content;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.Services.Pos.LoyaltyContacts;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.LoyaltyContacts;
using Presentation.Dialogs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Models
{
   public class OfferAndCouponModel :BaseModel
    {
        LoyaltyContactService offerAndCouponService;
        ILoyaltyContactRepository loyaltyContactRepository;
        public OfferAndCouponModel(Context context) : base(context)
        {
            offerAndCouponService = new LoyaltyContactService();
            loyaltyContactRepository = new LoyaltyContactRepository();
        }

        /// <summary>
        /// Returns null when the service call throws, after the error alert's task completes. The
        /// empty string is passed to the service unchanged.
        /// </summary>
        public async Task<List<PublishedOffer>> GetOfferAndCoupon(string cardId)
        {
            List<PublishedOffer> publishedOffers = null;
            try
            {
                publishedOffers = await offerAndCouponService.GetPublishedOffersAsync(loyaltyContactRepository, cardId, string.Empty);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex);
            }
            return publishedOffers;
        }
    }
}
