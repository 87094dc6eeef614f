/*
 * Shows customers found by a search as rows with name and e-mail, using the view holder and row
 * layout of LoyaltyContactSearchAdapter. Each row passes its customer to the click listener given
 * to the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    /// <summary>The customers found by a search: name and e-mail; tapping a row hands its customer on.</summary>
    public class CustomerSearchAdapter : RecyclerView.Adapter
    {
        private readonly Action<Customer> itemClickedListener;
        /// <summary>
        /// Null until SetItems is called, which ItemCount reports as zero rows.
        /// </summary>
        private List<Customer> items;

        public CustomerSearchAdapter(Action<Customer> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<Customer> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount => items?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var typeHolder = (LoyaltyContactSearchAdapter.LoyaltyContactSearchViewHolder)holder;
            typeHolder.ItemTitle.Text = items[position].Name;
            typeHolder.ItemSubtitle.Text = items[position].Email;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactSearchItem, parent, true);
            // The lambda reads items at click time, so after SetItems a tap hands on the customer
            // from the current list.
            return new LoyaltyContactSearchAdapter.LoyaltyContactSearchViewHolder(view, position => itemClickedListener(items[position]));
        }
    }
}
