/*
 * Shows the detail of one loyalty transaction: one row per sale line, followed by four summary
 * rows for net and VAT, subtotal, discount and tenders. SetItems flattens the transaction into a
 * single object list that mixes LoySaleLine entries with lists of label/amount pairs.
 * GetItemViewType tells the two apart by runtime type, and OnCreateViewHolder inflates the
 * matching layout. OnBindViewHolder fills sale-line rows with title, quantity, amount, variant and
 * discount, and fills each summary row by stacking its pairs into two multi-line text columns.
 * Tender names are looked up through a TransactionModel created in the constructor.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Android.Widget;

namespace Presentation.Adapters
{
    public class LoyaltyContactTransactionDetailAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Resolves tender type ids to tender types for the tender summary row.
        /// </summary>
        private TransactionModel transactionModel; 
        private Context context;
        /// <summary>
        /// Holds LoySaleLine objects and List&lt;LoyaltyContactTransactionDetailTotalLine&gt;
        /// groups; the order of this list is the display order.
        /// </summary>
        private List<object> items = new List<object>();

        public LoyaltyContactTransactionDetailAdapter(Context context)
        {
            this.context = context;
            transactionModel = new TransactionModel(context, null);
        }

        /// <summary>
        /// Constructor the Android runtime uses to wrap an existing Java instance; it sets neither
        /// context nor transactionModel.
        /// </summary>
        public LoyaltyContactTransactionDetailAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Replaces the whole content: it clears the list, appends the sale lines in their given
        /// order, then appends the four summary groups. For a transaction with three sale lines,
        /// positions 0 to 2 are sale lines and positions 3 to 6 are the total, subtotal, discount
        /// and tender groups.
        /// </summary>
        public void SetItems(LoyTransaction transaction)
        {
            items.Clear();

            foreach (LoySaleLine item in transaction.SaleLines)
            {
                items.Add(item);
            }

            var currency = AppData.TerminalGetCurrent(context).Store.Currency;

            List<LoyaltyContactTransactionDetailTotalLine> total = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> subtotal = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> discount = new List<LoyaltyContactTransactionDetailTotalLine>();
            List<LoyaltyContactTransactionDetailTotalLine> tender = new List<LoyaltyContactTransactionDetailTotalLine>();

            total.Add(new LoyaltyContactTransactionDetailTotalLine { Description = context.GetString(Resource.String.order_detail_net), Amount = transaction.NetAmount });
            total.Add(new LoyaltyContactTransactionDetailTotalLine { Description = context.GetString(Resource.String.order_detail_vat), Amount = transaction.VatAmount });
            subtotal.Add(new LoyaltyContactTransactionDetailTotalLine { Description = context.GetString(Resource.String.order_detail_subtotal), Amount = transaction.Amount });
            discount.Add(new LoyaltyContactTransactionDetailTotalLine { Description = context.GetString(Resource.String.order_detail_discount), Amount = transaction.DiscountAmount });
            // Adds one summary pair per tender line; a type id the model cannot resolve gets the
            // unknown-tender label instead of a name.
            foreach (LoyTenderLine line in transaction.TenderLines)
            {
                TenderType tType = transactionModel.GetTenderTypeById(line.Type);
                tender.Add(new LoyaltyContactTransactionDetailTotalLine { Description = tType != null ? tType.Name + ":" : context.GetString(Resource.String.order_detail_unknown_tender), Amount = line.Amount });
            }

            items.Add(total);
            items.Add(subtotal);
            items.Add(discount);
            items.Add(tender);

            NotifyDataSetChanged();
        }

        /// <summary>
        /// Only sale lines get type 0; every other entry, meaning each summary group, gets type 1,
        /// and OnCreateViewHolder handles exactly these two values.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (items[position] is LoySaleLine)
            {
                return 0; //Item
            }

            return 1; 
        }

        //Setup the items and their values
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var currency = AppData.TerminalGetCurrent(context).Store.Currency;

            object item = items[position];
            // Both the entry type and the holder type are checked, so a holder that does not match
            // its entry is left unbound.
            if (item is LoySaleLine && holder is LoyaltyContactTransactionDetailViewHolder)
            {
                LoyaltyContactTransactionDetailViewHolder itemHolder = holder as LoyaltyContactTransactionDetailViewHolder;
                LoySaleLine transactionSaleLine = item as LoySaleLine;
                itemHolder.ItemTitle.Text = transactionSaleLine.Item.Description;
                // G29 prints the quantity without trailing zeros, for example 2.500 as 2.5.
                itemHolder.ItemQty.Text = transactionSaleLine.Quantity.ToString("G29");
                itemHolder.ItemTotal.Text = transactionSaleLine.Amount;

                // Joins the non-blank dimensions in order and puts a comma and space before every
                // dimension from the second onward; for example, Dimension1 "Blue" and Dimension3
                // "L" give "Blue, L".
                if (transactionSaleLine.VariantReg != null)
                {
                    itemHolder.ItemVariant.Visibility = ViewStates.Visible;
                    string variantString = string.Empty;
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension1))
                    {
                        variantString += transactionSaleLine.VariantReg.Dimension1;
                    }
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension2))
                    {
                        variantString += ", " + transactionSaleLine.VariantReg.Dimension2;
                    }
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension3))
                    {
                        variantString += ", " + transactionSaleLine.VariantReg.Dimension3;
                    }
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension4))
                    {
                        variantString += ", " + transactionSaleLine.VariantReg.Dimension4;
                    }
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension5))
                    {
                        variantString += ", " + transactionSaleLine.VariantReg.Dimension5;
                    }
                    if (!string.IsNullOrWhiteSpace(transactionSaleLine.VariantReg.Dimension6))
                    {
                        variantString += ", " + transactionSaleLine.VariantReg.Dimension6;
                    }

                    itemHolder.ItemVariant.Text = variantString;
                }
                else
                {
                    // Recycled holders can carry text and visibility from an earlier sale line, so
                    // the variant view is cleared and hidden explicitly.
                    itemHolder.ItemVariant.Text = string.Empty;
                    itemHolder.ItemVariant.Visibility = ViewStates.Gone;
                }

                // The discount is shown only when DiscountAmt is positive; its text is
                // DiscountAmount inserted into the localized pattern.
                if (transactionSaleLine.DiscountAmt > 0)
                {
                    itemHolder.ItemDiscount.Visibility = ViewStates.Visible;
                    string discountText = string.Empty;
                    string discountDescPattern = itemHolder.ItemDiscount.Context.Resources.GetString(Resource.String.order_detail_item_discount);
                    discountText += string.Format(discountDescPattern, transactionSaleLine.DiscountAmount);
                    // TrimEnd removes any trailing run of newline characters.
                    itemHolder.ItemDiscount.Text = discountText.TrimEnd(Environment.NewLine.ToCharArray());
                }
                else
                {
                    itemHolder.ItemDiscount.Text = string.Empty;
                    itemHolder.ItemDiscount.Visibility = ViewStates.Gone;
                }

            }
            else if (item is List<LoyaltyContactTransactionDetailTotalLine> && holder is LoyaltyContactTransactionDetailTotalViewHolder)
            {
                LoyaltyContactTransactionDetailTotalViewHolder itemHolder = holder as LoyaltyContactTransactionDetailTotalViewHolder;
                List<LoyaltyContactTransactionDetailTotalLine> lines = item as List<LoyaltyContactTransactionDetailTotalLine>;

                string description = string.Empty;
                string amount = string.Empty;

                // Each pair adds one line to both columns, so description and amount stay aligned
                // row by row; for example, the total group yields two lines in each column, net
                // then VAT.
                foreach (LoyaltyContactTransactionDetailTotalLine line in lines)
                {
                    description += line.Description + Environment.NewLine;
                    amount += line.Amount + Environment.NewLine;
                }

                // Trimming drops the newline after the last pair; an empty group, such as a
                // transaction without tender lines, yields empty text.
                itemHolder.ItemDescription.Text = description.TrimEnd(Environment.NewLine.ToCharArray());
                itemHolder.ItemAmount.Text = amount.TrimEnd(Environment.NewLine.ToCharArray());
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder holder = null;

            // Inflates the layout for each view type; the holder types created here are the ones
            // the checks in OnBindViewHolder expect.
            if (viewType == 0)// Item
            {
                View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactTransactionDetailItem, parent, true);
                holder = new LoyaltyContactTransactionDetailViewHolder(view);
            }
            else if (viewType == 1) //Total
            {
                View view = ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.LoyaltyContactTransactionDetailTotal, parent, true);
                holder = new LoyaltyContactTransactionDetailTotalViewHolder(view);
            }

            return holder;
        }

        public override int ItemCount
        {
            get
            {
                if (items != null)
                {
                    return items.Count;
                }

                return 0;
            }
        }
    }

    /// <summary>
    /// One label/amount pair of a summary row; Amount is already text and is shown as it is.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalLine
    {
        public string Description { get; set; }
        public string Amount { get; set; }
    }

    /// <summary>
    /// Holds the two multi-line columns of a summary row.
    /// </summary>
    public class LoyaltyContactTransactionDetailTotalViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemDescription { get; private set; }
        public TextView ItemAmount { get; private set; }
        public LoyaltyContactTransactionDetailTotalViewHolder(View itemView) : base(itemView)
        {
            ItemDescription = itemView.FindViewById<TextView>(Resource.Id.descriptionTextView);
            ItemAmount = itemView.FindViewById<TextView>(Resource.Id.amountTextView);
        }
    }

    /// <summary>
    /// Holds the text views of a sale-line row; the variant and discount views are shown or hidden
    /// on each bind.
    /// </summary>
    public class LoyaltyContactTransactionDetailViewHolder : RecyclerView.ViewHolder
    {
        public TextView ItemTitle { get; private set; }
        public TextView ItemQty { get; private set; }
        public TextView ItemTotal { get; private set; }
        public TextView ItemVariant { get; private set; }
        public TextView ItemDiscount { get; private set; }
        public LoyaltyContactTransactionDetailViewHolder(View itemView) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemTitleTextView);
            ItemQty = itemView.FindViewById<TextView>(Resource.Id.qtyTextView);
            ItemTotal = itemView.FindViewById<TextView>(Resource.Id.totalTextView);
            ItemVariant = itemView.FindViewById<TextView>(Resource.Id.variantTextView);
            ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.discountTextView);
        }
    }
}
