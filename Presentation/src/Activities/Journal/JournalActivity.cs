/*
 * Shows a list of retail transactions in a scrolling list. JournalActivity is a shell that places
 * a JournalFragment in its content area and makes the toolbar Up button act as Back.
 * JournalAdapter feeds a RecyclerView from a list handed to it through SetItems. Each row shows
 * the end time, an item count, and either the gross amount or a voided label. A tap travels from
 * the row's view holder, as an adapter position, back to the listener given to the adapter's
 * constructor, along with the tapped transaction and the row view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using System;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Android.Graphics;
using Presentation.Dialogs;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Views.InputMethods;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using Infrastructure.Replication;

namespace Presentation.Activities.Journal
{
    [Activity]
    public class JournalActivity : PosActivity
    {
        protected override int WindowBackgroundColor { get { return Resource.Color.light_gray; } }

        protected override void OnCreate(Bundle bundle)
        {
            HasConnectionBanner = true;
            base.OnCreate(bundle);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);            
            // The fragment is added only on a fresh start. After recreation the fragment manager
            // restores the existing fragment, and replacing it here would discard its state.
            if (bundle == null)
            {
                var ft = SupportFragmentManager.BeginTransaction();
                ft.Replace(ContentId, new JournalFragment());
                ft.Commit();
            }
        }      

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            // The toolbar Up arrow behaves exactly like the Back key.
            if (id == Android.Resource.Id.Home)
            {
                this.OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }

    public class JournalAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Receives the tapped transaction and its row view. It is called directly on every click,
        /// so it must not be null.
        /// </summary>
        private Action<RetailTransaction, View> itemClickedListener;
        private List<RetailTransaction> items;


        private class JournalViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public TextView TransactionDateTime { get; private set; }
            public TextView NumberOfItems { get; private set; }
            public TextView Amount { get; private set; }

            private Action<int> itemClicked;

            public JournalViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
            {
                TransactionDateTime = itemView.FindViewById<TextView>(Resource.Id.codeunits_list_externaldatetime);
                NumberOfItems = itemView.FindViewById<TextView>(Resource.Id.codeunits_list_entryorpostingtype);
                Amount = itemView.FindViewById<TextView>(Resource.Id.tendertypes_list_description);

                this.itemClicked = itemClicked;

                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // AdapterPosition is read at click time, so the holder reports the row it
                // currently shows even after it has been rebound to another item.
                itemClicked(AdapterPosition);
            }
        }

        public JournalAdapter(Action<RetailTransaction, View> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        public void SetItems(List<RetailTransaction> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Until SetItems is called the list is null, and the adapter reports zero rows.
        /// </summary>
        public override int ItemCount { get { return items == null ? 0 : items.Count; } }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RetailTransaction item = this.items[position];
            JournalViewHolder viewHolder = holder as JournalViewHolder;

            if (item != null && viewHolder != null)
            {
                // EndDateTime is nullable, and a missing date leaves the text null. The "f"
                // pattern formats a present date as the full date with a short time in the current
                // culture.
                viewHolder.TransactionDateTime.Text = item.EndDateTime?.ToString("f");
                viewHolder.NumberOfItems.Text = string.Format(viewHolder.NumberOfItems.Context.GetString(Resource.String.trans_entries_log_entries), item.NumberOfItems);
                // A voided transaction shows the voided label in place of its gross amount.
                if (item.Voided)
                {
                    viewHolder.Amount.Text = viewHolder.Amount.Context.GetString(Resource.String.journal_entry_voided);
                }
                else
                {
                    viewHolder.Amount.Text = item.GrossAmount.RoundForDisplay(true);
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.Codeunits_List_Fragment_Row, parent, true);
            // The lambda reads the items field when a row is tapped, not when the holder is
            // created, so existing holders use a list replaced later through SetItems.
            return new JournalViewHolder(view, (position) =>
            {
                itemClickedListener(items[position], view);
            });
        }
    }
}
