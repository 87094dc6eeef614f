/*
 * Tells an offer apart from a coupon.
 */
namespace LSRetail.Omni.Domain.DataModel.Base.Loyalty
{
    public enum OfferType { Offer, Coupon }
}
