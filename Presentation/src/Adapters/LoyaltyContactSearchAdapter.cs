/*
 * Shows a list of member contacts as rows of name and email in a RecyclerView and reports taps
 * back to the owner. SetItems stores the list and triggers a full rebind. OnCreateViewHolder gives
 * each holder a callback that turns the tapped row's adapter position into the contact from the
 * current list and passes it to the listener supplied at construction.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    public class LoyaltyContactSearchAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Invoked with the contact of a tapped row; it is called without a null check, so a
        /// listener must be supplied.
        /// </summary>
        private Action<MemberContact> itemClickedListener;
        private List<MemberContact> items;

        public LoyaltyContactSearchAdapter(Action<MemberContact> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps a reference to the caller's list, not a copy, and redraws every row; passing null
        /// shows no rows because ItemCount then reports 0.
        /// </summary>
        public void SetItems(List<MemberContact> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount
        {
            get
            {
                if (items == null)
                {
                    return 0;
                }

                return items.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            MemberContact item = items[position];
            LoyaltyContactSearchViewHolder typeHolder = holder as LoyaltyContactSearchViewHolder;
            if (item != null && typeHolder != null)
            {
                typeHolder.ItemTitle.Text = item.Name;
                typeHolder.ItemSubtitle.Text = item.Email;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactSearchItem, parent, true);
            // The lambda reads items at click time, so a tap resolves against whatever list
            // SetItems last set.
            return new LoyaltyContactSearchViewHolder(view, (position) =>
            {
                itemClickedListener(items[position]);
            });
        }

        /// <summary>
        /// Registers itself as click listener of the whole row and forwards the row's current
        /// adapter position to the adapter's callback.
        /// </summary>
        public class LoyaltyContactSearchViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, IDisposable
        {
            private Action<int> itemClicked;
            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }
            public LoyaltyContactSearchViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                ItemTitle = itemView.FindViewById<TextView>(Resource.Id.titleTextView);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.subtitleTextView);
                this.itemClicked = itemClicked;
                itemView.SetOnClickListener(this);
            }
            public void OnClick(View v)
            {
                itemClicked(AdapterPosition);
            }
        }

    }
}
