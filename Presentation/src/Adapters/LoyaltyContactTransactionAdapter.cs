/*
 * Lists a member's loyalty transactions newest first, with each row showing the store description
 * and the formatted transaction date, and reports tapped transactions to the owner. SetItems sorts
 * a copy of the supplied list and triggers a full rebind. Each view holder turns a tap's adapter
 * position into an index in that sorted list before invoking the listener given to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionAdapter : RecyclerView.Adapter
    {
        private Action<LoyTransaction> itemClickedListener;
        private List<LoyTransaction> items;

        public LoyaltyContactTransactionAdapter(Action<LoyTransaction> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<LoyTransaction> items)
        {
            // Builds a new sorted list, so the caller's list keeps its order; a null argument
            // throws from LINQ. Undated transactions compare lower than any date and so end up
            // last, and equal dates keep their input order because the sort is stable.
            this.items = items.OrderByDescending(x=>x.Date).ToList();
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
            LoyTransaction item = items[position];
            LoyaltyContactTransactionViewHolder typeHolder = holder as LoyaltyContactTransactionViewHolder;
            if (item != null && typeHolder != null)
            {
                typeHolder.ItemTitle.Text = item.Store.Description;
                // The "f" format gives the long date with short time in the current culture; a
                // transaction with no date shows an empty subtitle.
                typeHolder.ItemSubtitle.Text = item.Date.HasValue? item.Date.Value.ToString("f") : string.Empty;
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactTransactionItem, parent, true);
            return new LoyaltyContactTransactionViewHolder(view, (position) =>
            {
                // Indexes the sorted list, so the listener receives the transaction shown in that
                // row, not the one at the same index in the caller's list.
                itemClickedListener(items[position]);
            });
        }

        public class LoyaltyContactTransactionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener, IDisposable
        {
            private Action<int> itemClicked;
            public TextView ItemTitle { get; private set; }
            public TextView ItemSubtitle { get; private set; }
            public LoyaltyContactTransactionViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                ItemTitle = itemView.FindViewById<TextView>(Resource.Id.transactionTitleTextView);
                ItemSubtitle = itemView.FindViewById<TextView>(Resource.Id.transactionSubtitleTextView);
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
