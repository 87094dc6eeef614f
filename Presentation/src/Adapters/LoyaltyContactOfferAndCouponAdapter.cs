/*
 * Lists a member's published offers and coupons by description, using the view holder and row
 * layout of LoyaltyContactSearchAdapter. Each row's subtitle shows the offer details, or the
 * DialogDeselect string when the offer is selected. A tap passes the row's offer to the click
 * listener.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    /// <summary>A member's offers and coupons: description, and details or "selected" for a chosen coupon.</summary>
    public class LoyaltyContactOfferAndCouponAdapter : RecyclerView.Adapter
    {
        private readonly Action<PublishedOffer> itemClickedListener;
        private List<PublishedOffer> items;
        /// <summary>
        /// Kept only to look up the DialogDeselect string while binding.
        /// </summary>
        private Context context;

        public LoyaltyContactOfferAndCouponAdapter(Action<PublishedOffer> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// The context must be supplied with the items because binding a selected offer needs it.
        /// </summary>
        public void SetItems(Context context, List<PublishedOffer> items)
        {
            this.context = context;
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount => items?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var typeHolder = (LoyaltyContactSearchAdapter.LoyaltyContactSearchViewHolder)holder;
            PublishedOffer offer = items[position];
            typeHolder.ItemTitle.Text = offer.Description;
            // A selected offer shows the deselect text in place of its details.
            typeHolder.ItemSubtitle.Text = offer.Selected ? context.GetString(Resource.String.DialogDeselect) : offer.Details;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactSearchItem, parent, true);
            // The offer is looked up by position when the row is tapped, so it comes from the
            // current list.
            return new LoyaltyContactSearchAdapter.LoyaltyContactSearchViewHolder(view, position => itemClickedListener(items[position]));
        }
    }
}
