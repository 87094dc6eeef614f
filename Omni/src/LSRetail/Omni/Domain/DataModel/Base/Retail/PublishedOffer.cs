using LSRetail.Omni.Domain.DataModel.Base.Loyalty;

namespace LSRetail.Omni.Domain.DataModel.Base.Retail
{
    /// <summary>An offer or coupon published to a member; Selected marks the coupons chosen for the sale.</summary>
    public class PublishedOffer
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Details { get; set; }
        public OfferType Type { get; set; }
        public bool Selected { get; set; }
    }
}
