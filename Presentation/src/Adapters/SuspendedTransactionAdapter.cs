/*
 * Lists suspended transactions, each labeled with its search key and date, and returns the tapped
 * SuspendedTransaction through the click listener. SetItems replaces the list and redraws; until
 * it is called the list is null and the adapter reports no rows.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using Presentation.Utils.Utils;

namespace Presentation.Adapters
{
    public class SuspendedTransactionAdapter : RecyclerView.Adapter
    {
        private Action<SuspendedTransaction> itemClickedListener;
        private List<SuspendedTransaction> items;

        public SuspendedTransactionAdapter(Action<SuspendedTransaction> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<SuspendedTransaction> items)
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
            var item = items[position];
            var viewHolder = holder as SuspendedTransactionViewHolder;
            // A row whose item is null, or whose holder is of another type, is left unbound.
            if (item != null && viewHolder != null)
            {
                // The label reads as the key followed by the date in square brackets, using the
                // date's default string form.
                viewHolder.ItemTitle.Text = item.SearchKey + " [" + item.Date + "]";
            }
        }


        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The click lambda maps the tapped position to the item in the list that is current at
            // tap time.
            return new SuspendedTransactionViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemSelectPacklist, parent, true), (position) =>
            {
                itemClickedListener.Invoke(items[position]);
            });
        }


        /// <summary>
        /// Holds the title view and reports each tap as the holder's AdapterPosition.
        /// </summary>
        public class SuspendedTransactionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            private Action<int> itemClicked;

            public TextView ItemTitle { get; private set; }


            public SuspendedTransactionViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemTextView);

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }


            public void OnClick(View v)
            {
                itemClicked.Invoke(AdapterPosition);
            }
        }
    }
}
