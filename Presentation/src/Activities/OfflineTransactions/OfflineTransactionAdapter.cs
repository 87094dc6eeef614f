/*
 * Binds stored offline transactions to list rows that show the end time, item count and gross
 * amount. A row tap reports the transaction and the row's view to the listener given by the owning
 * fragment.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Utils.Utils;
using System;
using System.Collections.Generic;

namespace Presentation.Activities.OfflineTransactions
{
    public class OfflineTransactionAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Called with the clicked transaction and the row view. The owning fragment uses it to
        /// open the detail dialog.
        /// </summary>
        private Action<OffLineTransaction, View> itemClickedListener;

        public OfflineTransactionAdapter(Action<OffLineTransaction, View> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        private List<OffLineTransaction> items;
        /// <summary>
        /// Replaces the whole list reference and redraws every row, with no per-item change
        /// notices.
        /// </summary>
        public void SetItems(List<OffLineTransaction> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override int ItemCount
        {
            get
            {
                // Before SetItems is first called the list is null, and the adapter reports no
                // rows.
                if (items == null)
                {
                    return 0;
                }
                return items.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = items[position];
            var viewHolder = holder as OfflineTransactionViewHolder;

            if (item != null && viewHolder != null)
            {
                // "f" is the full date with short time pattern. A transaction with no end time
                // leaves the text null.
                viewHolder.TransactionDateTime.Text = item.RetailTransaction.EndDateTime?.ToString("f");
                viewHolder.NumberOfItems.Text = string.Format(viewHolder.NumberOfItems.Context.GetString(Resource.String.transaction_number_of_items), item.RetailTransaction.NumberOfItems);
                // A voided transaction shows a voided label in place of its amount.
                if (item.RetailTransaction.Voided)
                {
                    viewHolder.Amount.Text = viewHolder.Amount.Context.GetString(Resource.String.only_transaction_voided);
                }
                else
                {
                    viewHolder.Amount.Text = item.RetailTransaction.GrossAmount.RoundForDisplay();
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.offline_transaction_item, parent, true);
            // The item is looked up at click time from the holder's current position, so a click
            // after SetItems gives the transaction now shown in that row.
            return new OfflineTransactionViewHolder(view, position => itemClickedListener(items[position], view));
        }

        private class OfflineTransactionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView TransactionDateTime { get; private set; }
            public TextView NumberOfItems { get; private set; }
            public TextView Amount { get; private set; }

            public OfflineTransactionViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                TransactionDateTime = itemView.FindViewById<TextView>(Resource.Id.transactionDateTimeTextView);
                NumberOfItems = itemView.FindViewById<TextView>(Resource.Id.transactionNumberOfItemsTextView);
                Amount = itemView.FindViewById<TextView>(Resource.Id.transactionAmountTextView);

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
