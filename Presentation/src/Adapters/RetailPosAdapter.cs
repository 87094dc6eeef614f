/*
 * Drives the point-of-sale list for the current transaction held in AppData. When the transaction
 * has a loyalty contact or a customer, an extra contact row sits at position 0 and every sale-line
 * position shifts down by one. Sale lines are shown in reverse order of their transaction index,
 * so the line at index NumberOfSaleLines comes first. Each sale-line row loads its item image
 * asynchronously and uses the image view's Tag to drop results that arrive after the row was
 * rebound. A tapped sale-line row is turned back into a transaction index for itemClickedListener,
 * while the contact row calls loyaltyContactClickedListener.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Retail.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos;
using Presentation.Helpers;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using ImageView = Android.Widget.ImageView;

namespace Presentation.Adapters
{
    public class RetailPosAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Receives the transaction sale-line index of a tapped row, not its adapter position.
        /// </summary>
        private Action<int> itemClickedListener;
        private Action loyaltyContactClickedListener;
        /// <summary>
        /// Fetches item images for sale-line rows during binding.
        /// </summary>
        private RetailItemModel itemModel;

        public RetailPosAdapter(Context context, Action<int> itemClickedListener, Action loyaltyContactClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            this.loyaltyContactClickedListener = loyaltyContactClickedListener;

            itemModel = new RetailItemModel(context);
        }

        /// <summary>
        /// Counts the published offers marked Selected on the loyalty contact, and returns 0 when
        /// there is no contact or its offer list is null or empty.
        /// </summary>
        private int SelectedCouponCount()
        {
            var count = 0;

            if (AppData.Transaction.LoyaltyContact != null && 
                AppData.Transaction.LoyaltyContact.PublishedOffers != null && AppData.Transaction.LoyaltyContact.PublishedOffers.Count > 0)
            {
                count += AppData.Transaction.LoyaltyContact.PublishedOffers.Count(x => x.Selected);
            }

            return count;
        }

        /// <summary>
        /// Decides whether the contact row exists. ItemCount, GetItemViewType, GetItem and the
        /// click mapping all call it, so their offsets stay in step.
        /// </summary>
        private bool HasLoyaltyContactOrCustomer()
        {
            return AppData.Transaction.LoyaltyContact != null || AppData.Transaction.Customer != null;
        }

        /// <summary>
        /// With no transaction the list is empty. Otherwise there is one row per sale line plus one
        /// for the contact row, so 3 lines and a customer give 4 rows.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                if (AppData.Transaction == null)
                {
                    return 0;
                }
                
                var count = AppData.Transaction.NumberOfSaleLines;
                if (HasLoyaltyContactOrCustomer())
                {
                    count++;
                }
                return count;
            }
        }


        /// <summary>
        /// Only position 0 can be the contact row, and only when a contact or customer is present.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0 && HasLoyaltyContactOrCustomer())
            {
                return (int)RetailPosRowType.Contact;
            }

            return (int)RetailPosRowType.SaleLine;
        }


        /// <summary>
        /// Maps an adapter position to a sale line and returns null for the contact row. With 3
        /// lines and a contact, position 1 becomes 0 and reads index 3, and position 3 reads index
        /// 1; without a contact, position 0 reads index 3.
        /// </summary>
        public SaleLine GetItem(int position)
        {
            if (HasLoyaltyContactOrCustomer())
            {
                if (position == 0)
                {
                    return null;
                }

                position--;

                return AppData.Transaction.GetSaleLine(AppData.Transaction.NumberOfSaleLines - position);
            }

            return AppData.Transaction.GetSaleLine(AppData.Transaction.NumberOfSaleLines - position);
        }


        /// <summary>
        /// Declared async void so it can await the image load; control returns to the RecyclerView
        /// at the first await, after the text and colors are already set.
        /// </summary>
        public async override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if ((int)RetailPosRowType.SaleLine == holder.ItemViewType)
            {
                var viewHolder = holder as SaleLineViewHolder;

                var saleLine = GetItem(position);
                if (saleLine == null)
                {
                    System.Diagnostics.Debug.WriteLine("return Saleline is null");
                    return;
                }

                // A voided line gets a gray background and the free-price text instead of its
                // gross amount.
                if (saleLine.Voided)
                {
                    viewHolder.ItemView.SetBackgroundResource(Resource.Color.CellBackgroundGrayScale);
                    viewHolder.ItemPrice.Text = viewHolder.ItemPrice.Context.Resources.GetString(Resource.String.FreeItemPrice);
                }
                else
                {
                    viewHolder.ItemView.SetBackgroundResource(Resource.Color.CellBackgroundDefault);
                    viewHolder.ItemPrice.Text = saleLine.GrossAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemPrice.Context));
                }

                // A return line shows its quantity with a minus sign in front, in the highlight
                // color.
                if (saleLine.IsReturnLine)
                {
                    viewHolder.ItemQty.Text = string.Format(viewHolder.ItemQty.Context.GetString(Resource.String.SalelineQty), "-" + saleLine.Quantity);
                    viewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemQty.Context, Resource.Color.highlight)));
                }
                else
                {
                    viewHolder.ItemQty.Text = string.Format(viewHolder.ItemQty.Context.GetString(Resource.String.SalelineQty), saleLine.Quantity);
                    viewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemQty.Context, Resource.Color.blackColor)));
                }
                // The price is highlighted for both voided lines and return lines.
                if (saleLine.Voided || saleLine.IsReturnLine)
                {
                    viewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemPrice.Context, Resource.Color.highlight)));
                }
                else
                {
                    viewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(viewHolder.ItemPrice.Context, Resource.Color.blackColor)));
                }

                // The discount label is hidden when the line discount is zero and shown with the
                // formatted amount otherwise.
                if (saleLine.LineDiscount.Amount.Value == 0)
                {
                    viewHolder.ItemDiscount.Visibility = ViewStates.Gone;
                }
                else
                {
                    viewHolder.ItemDiscount.Visibility = ViewStates.Visible;
                    viewHolder.ItemDiscount.Text = string.Format(viewHolder.ItemDiscount.Context.GetString(Resource.String.FormatDiscount), saleLine.LineDiscount.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(viewHolder.ItemDiscount.Context)));
                }

                if (saleLine.Item != null)
                {
                    viewHolder.ItemName.Text = saleLine.Item.Description;

                    // The variant label is shown only for RetailItem lines that have a selected
                    // variant; otherwise it is hidden so a recycled row does not keep an old
                    // variant.
                    if (saleLine.Item is RetailItem && saleLine.Item.SelectedVariant != null)
                    {
                        viewHolder.ItemVariant.Visibility = ViewStates.Visible;
                        viewHolder.ItemVariant.Text = saleLine.Item.SelectedVariant.ToString();
                    }
                    else
                    {
                        viewHolder.ItemVariant.Visibility = ViewStates.Gone;
                    }

                    // The tag is cleared, then the image is cleared, then the tag is set to the
                    // item Id. This marks the holder as waiting for that item's image, and a later
                    // bind of the same holder replaces the tag.
                    viewHolder.Image.Tag = string.Empty;
                    ImageUtils.ClearImageView(viewHolder.Image);
                    viewHolder.Image.Tag = saleLine.Item.Id;

                    // Requests a 100 by 100 image.
                    var imageSize = new ImageSize(100, 100); 

                    // The selected variant Id, when there is one, is passed along with the item
                    // Id.
                    var image = await itemModel.ImageGetByRetailItemId(saleLine.Item.Id, saleLine.Item.SelectedVariant?.Id, imageSize);

                    if (image == null)
                    {
                        if (viewHolder?.Image != null && viewHolder.Image.Tag.ToString() == saleLine.Item.Id) //If we don't have an image, we don't need a tag
                        {
                            viewHolder.Image.Tag = string.Empty;
                        }
                    }
                    else
                    {
                        if (viewHolder?.Image != null && viewHolder.Image.Tag.ToString() == saleLine.Item.Id) //Set image only if we still need it
                        {
                            viewHolder.Image.Tag = string.Empty; //Set to empty so if the user changes the line while the image is decoded, there will be no image flash while loading it again
                            viewHolder.Image.SetImageDrawable(new ImageUtils.CircleDrawable(ImageUtils.DecodeImage(image.Image, true)));
                        }
                    }
                }
                return;
            }

            if ((int)RetailPosRowType.Contact == holder.ItemViewType)
            {
                var viewHolder = holder as ContactViewHolder;

                // A loyalty contact takes precedence over a customer. The title is set in both
                // branches, but the coupon line shows only for a loyalty contact with selected
                // offers.
                if (AppData.Transaction.LoyaltyContact != null)
                {
                    var selectedCoupons = SelectedCouponCount();
                    // An unknown member is shown with the loyalty guest text instead of a name and
                    // points.
                    if (AppData.Transaction.LoyaltyContact is UnknownMemberContact)
                    {
                        viewHolder.ItemTitle.Text = viewHolder.ItemTitle.Context.GetString(Resource.String.LoyaltyGuest);
                    }
                    else
                    {
                        viewHolder.ItemTitle.Text = AppData.Transaction.LoyaltyContact.Name + " - " + string.Format(viewHolder.ItemTitle.Context.GetString(Resource.String.LoyaltyPointsDisplay),
                            AppData.Transaction.LoyaltyContact.FormatPoints(DecimalUtils.GetDecimalFormat(viewHolder.ItemTitle.Context)));
                    }

                    if (selectedCoupons > 0)
                    {
                        viewHolder.ItemCoupons.Visibility = ViewStates.Visible;
                        viewHolder.ItemCoupons.Text = string.Format(viewHolder.ItemCoupons.Context.GetString(Resource.String.CouponSelected), selectedCoupons);
                    }
                    else
                    {
                        viewHolder.ItemCoupons.Visibility = ViewStates.Gone;
                    }
                }
                else if (AppData.Transaction.Customer != null)
                {
                    // An unknown customer is shown with the guest-transaction text, and the coupon
                    // line is hidden for every customer.
                    if (AppData.Transaction.Customer is UnknownCustomer)
                    {
                        viewHolder.ItemTitle.Text = viewHolder.ItemTitle.Context.GetString(Resource.String.GuestTransaction);
                    }
                    else
                    {
                        viewHolder.ItemTitle.Text = AppData.Transaction.Customer.Name;
                    }
                    viewHolder.ItemCoupons.Visibility = ViewStates.Gone;
                }
                return;
            }
        }

        /// <summary>
        /// Creates one holder type per view type; an unknown view type yields null.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            RecyclerView.ViewHolder viewHolder = null;
            if (viewType == (int)RetailPosRowType.SaleLine)
            {
                viewHolder = new SaleLineViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemRetailPosSaleLine, parent, true), (position) =>
                {
                    var additional = 0;
                    if (HasLoyaltyContactOrCustomer())
                    {
                        additional = 1;
                    }

                    // Reverses GetItem. With a contact row and 3 lines, position 1 gives 3 - 1 + 1
                    // = 3, the same index GetItem reads; without a contact row, position 0 gives
                    // 3.
                    var index = AppData.Transaction.NumberOfSaleLines - position + additional;
                    itemClickedListener.Invoke(index);
                });
            }
            else if (viewType == (int)RetailPosRowType.Contact)
            {
                viewHolder = new ContactViewHolder(ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.ListItemRetailPosContact, parent, true), () =>
                {
                    loyaltyContactClickedListener.Invoke();
                });
            }

            return viewHolder;
        }        
    }


    /// <summary>
    /// Holds the views of a sale-line row and reports each tap as the holder's current
    /// AdapterPosition.
    /// </summary>
    public class SaleLineViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action<int> itemClicked;

        public TextView ItemName { get; private set; }
        public TextView ItemQty { get; private set; }
        public TextView ItemPrice { get; private set; }
        public TextView ItemVariant { get; private set; }
        public TextView ItemDiscount { get; private set; }
        public ImageView Image { get; private set; }


        public SaleLineViewHolder(View itemView, Action<int> itemClicked) : base(itemView)
        {
            ItemName = itemView.FindViewById<TextView>(Resource.Id.itemNameTextView);
            ItemQty = itemView.FindViewById<TextView>(Resource.Id.itemQtyTextView);
            ItemPrice = itemView.FindViewById<TextView>(Resource.Id.itemPriceTextView);
            ItemVariant = itemView.FindViewById<TextView>(Resource.Id.itemVariantTextView);
            ItemDiscount = itemView.FindViewById<TextView>(Resource.Id.itemDiscountTextView);
            Image = itemView.FindViewById<ImageView>(Resource.Id.itemImageView);

            this.itemClicked = itemClicked;

            itemView.SetOnClickListener(this);
        }


        /// <summary>
        /// AdapterPosition is read at tap time, so it reflects any moves since the row was bound.
        /// </summary>
        public void OnClick(View v)
        {
            itemClicked.Invoke(AdapterPosition);
        }
    }


    /// <summary>
    /// Holds the title and coupon views of the contact row; a tap calls the supplied action without
    /// a position.
    /// </summary>
    public class ContactViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Action itemClicked;

        public TextView ItemTitle { get; private set; }
        public TextView ItemCoupons { get; private set; }


        public ContactViewHolder(View itemView, Action itemClicked) : base(itemView)
        {
            ItemTitle = itemView.FindViewById<TextView>(Resource.Id.itemTextView);
            ItemCoupons = itemView.FindViewById<TextView>(Resource.Id.itemCouponTextView);

            this.itemClicked = itemClicked;

            itemView.SetOnClickListener(this);
        }


        public void OnClick(View v)
        {
            itemClicked.Invoke();
        }
    }
}
