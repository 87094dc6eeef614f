/*
 * Shows the payment lines of a transaction in a RecyclerView, one row per line with tender name
 * and formatted amount. Deposit lines also show the card number, and voided lines get a red
 * background and a visible voided label. SetItems keeps the caller's list and redraws every row.
 * Each view holder reports its adapter position on click, and the adapter looks up the line at
 * that position and passes it with the row view to the click callback.
 */
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Utils.Utils;
using System;
using System.Collections.Generic;

namespace Presentation.Activities.TenderLine
{
    class TenderLineAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Receives the tapped line and the row view that was inflated for it. It may be null, and
        /// clicks are then ignored.
        /// </summary>
        Action<PaymentLine, View> itemClickedListener;
        /// <summary>
        /// Stays null until SetItems is called, and ItemCount reports zero until then.
        /// </summary>
        List<PaymentLine> items;

        public TenderLineAdapter(Action<PaymentLine, View> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
        }

        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, and redraws every row instead
        /// of diffing.
        /// </summary>
        public void SetItems(List<PaymentLine> items)
        {
            this.items = items;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var tenderLine = items[position];

            // Null entries leave the recycled row showing whatever it was last bound to.
            if (tenderLine != null && holder is TenderLineViewHolder viewHolder)
            {
                // Deposit rows add the card number on a second line, giving "Name - amount", a
                // newline, then the card number.
                if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Deposit)
                {
                    viewHolder.ItemTitle.Text = tenderLine.Payment.TenderType.Name + " - " +
                                                tenderLine.Payment.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemTitle.Context)) + Environment.NewLine +
                                                tenderLine.Payment.CardNumber;
                }
                else
                {
                    viewHolder.ItemTitle.Text = tenderLine.Payment.TenderType.Name + " - " +
                                tenderLine.Payment.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemTitle.Context));
                }

                // Both branches set the background and label visibility, because holders are
                // reused and a row must not keep a previous line's voided state.
                if (tenderLine.Voided)
                {
                    viewHolder.ItemView.SetBackgroundResource(Resource.Color.light_red);
                    viewHolder.ItemVoided.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.ItemView.SetBackgroundResource(Resource.Color.pos_button);
                    viewHolder.ItemVoided.Visibility = ViewStates.Gone;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The inflate call is given the parent for layout parameters, and the view is returned
            // for the holder.
            var view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.tenderline_item, parent);
            // The position is looked up in items only when the click happens, so a later SetItems
            // changes which line a click reports.
            return new TenderLineViewHolder(view, position =>
            {
                var tenderLine = items[position];
                itemClickedListener?.Invoke(tenderLine, view);
            });
        }

        /// <summary>
        /// A null list counts as empty, so the RecyclerView asks for no rows before SetItems.
        /// </summary>
        public override int ItemCount => items == null ? 0 : items.Count;
    }

    public class TenderLineViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public TextView ItemTitle { get; }

        public TextView ItemVoided { get; }

        System.Action<int> onItemClicked;

        public TenderLineViewHolder(View itemView, System.Action<int> onItemClicked) : base(itemView)
        {
            this.onItemClicked = onItemClicked;
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.line);
            ItemVoided = itemView.FindViewById<TextView>(Resource.Id.voided);
            itemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            // AdapterPosition is read at click time, so it follows rows that moved after binding.
            onItemClicked.Invoke(AdapterPosition);
        }
    }
}
