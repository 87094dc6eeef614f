/*
 * Runs the return-by-receipt screen. The activity hosts RetailPosReturnFragment, handing it the
 * launching intent's extras, and offers a drawer with Void and Tender Lines. Both Back and Void go
 * through a confirmed void that, on success, returns to RetailHomeActivity. RetailPosReturnAdapter
 * lists the sale lines of a loyalty transaction set through SetTransaction. For each line it finds
 * the matching line of the current AppData.Transaction by OriginalTransactionLineNo and shows that
 * line's quantity, price and discount. Item images load asynchronously, and row clicks are turned
 * from adapter positions into a LoySaleLine plus a click type.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Activities.Base;
using Presentation.Activities.Customer;
using Presentation.Activities.RetailHome;
using Presentation.Activities.TenderLine;
using Presentation.Adapters;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Presentation.Activities.RetailPosReturn
{
    [Activity(Label = "@string/ReturnByReceiptTitle")]
    public class RetailPosReturnActivity : PosDrawerActivity
    {
        /// <summary>
        /// The values are stored as int in the drawer items' ActionType and cast back in
        /// ItemSelected. No drawer item here uses None.
        /// </summary>
        private enum PosReturnActionTypes
        {
            None    = 0,
            Void    = 1,
            TenderLines = 2
        };

        private TransactionModel transactionModel;

        protected override int WindowBackgroundColor
        {
            get { return Resource.Color.YellowBackground; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate so the flag is in place when the base activity runs.
            HasConnectionBanner = true;
            base.OnCreate(bundle);

            // No refresh listener is passed, unlike the sale fragment which passes itself.
            transactionModel = new TransactionModel(this, null);

            // The fragment is only added on first creation, since the fragment manager restores it
            // after recreation. It receives whatever extras launched this activity.
            if (bundle == null)
            {
                RetailPosReturnFragment frag = new RetailPosReturnFragment();
                frag.Arguments = Intent.Extras;
                var transaction = SupportFragmentManager.BeginTransaction();                
                transaction.Replace(ContentId, frag);
                transaction.Commit();
            }
        }

        /// <summary>
        /// Base back handling is never called, so the screen can only be left by confirming the
        /// void; declining keeps the user here.
        /// </summary>
        public override void OnBackPressed()
        {
            VoidTransaction();
        }

        /// <summary>
        /// Waits for the user's confirmation and the void. On success, ClearTop with SingleTop
        /// brings back an existing RetailHomeActivity in the task, dropping the screens above it
        /// instead of stacking a new home.
        /// </summary>
        private async void VoidTransaction()
        {
            if (await transactionModel.VoidTransactionWithConfirmation())
            {
                Intent intent = new Intent();
                intent.SetClass(this, typeof(RetailHomeActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Header items carry no ActionType; the two action items carry the enum value that
        /// ItemSelected switches on.
        /// </summary>
        protected override List<RetailPosDrawerAdapter.DrawerMenuItem> CreateItems()
        {
            List<RetailPosDrawerAdapter.DrawerMenuItem> menuItems = new List<RetailPosDrawerAdapter.DrawerMenuItem>();

            menuItems.Add(new RetailPosDrawerAdapter.DrawerMenuItem() { Title = this.Resources.GetString(Resource.String.ControlsTitle), IsHeader = true });
            menuItems.Add(new RetailPosDrawerAdapter.DrawerMenuItem() { Title = this.Resources.GetString(Resource.String.Void), Image = Resource.Drawable.ic_remove, ActionType = (int)PosReturnActionTypes.Void, IsEnabled = true });
            menuItems.Add(new RetailPosDrawerAdapter.DrawerMenuItem() { Title = this.Resources.GetString(Resource.String.Transaction), IsHeader = true });
            menuItems.Add(new RetailPosDrawerAdapter.DrawerMenuItem() { Title = this.Resources.GetString(Resource.String.TenderLines), Image = Resource.Drawable.ic_tender_line, ActionType = (int)PosReturnActionTypes.TenderLines, IsEnabled = true });

            return menuItems;
        }

        protected override void ItemSelected(int actionType)
        {
            // Values without a case do nothing.
            PosReturnActionTypes action = (PosReturnActionTypes)actionType;

            switch (action)
            {
                case PosReturnActionTypes.Void:
                    VoidTransaction();
                    break;

                case PosReturnActionTypes.TenderLines:
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(TenderLineActivity));
                    StartActivity(intent);
                    break;
            }
        }        
    }

    #region Adapter

    /// <summary>
    /// Adapter for the original receipt's lines. Each row combines the original line, which
    /// supplies the name, variant and returnable quantity, with its counterpart in the current
    /// return transaction, which supplies the quantity, price and discount.
    /// </summary>
    public class RetailPosReturnAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The listener receives the LoySaleLine itself rather than a position, as mapped in
        /// OnCreateViewHolder.
        /// </summary>
        private Action<LoySaleLine, ItemClickType> itemClickedListener;

        private RetailItemModel itemModel;

        private class RetailPosReturnViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
        {
            public TextView ItemName { get; private set; }
            public TextView ItemQty { get; private set; }
            public TextView ItemPrice { get; private set; }
            public TextView ItemVariant { get; private set; }
            public TextView ItemDiscount { get; private set; }
            public TextView ItemReturn { get; private set; }
            public ColoredButton DecreaseQty { get; private set; }
            public ColoredButton IncreaseQty { get; private set; }
            public Android.Widget.ImageView Image { get; private set; }

            private Action<int, ItemClickType> itemClicked;

            public RetailPosReturnViewHolder(View itemView, Action<int, ItemClickType> itemClicked) : base(itemView)
            {
                ItemName        = itemView.FindViewById<TextView>(Resource.Id.txtItemName);
                ItemQty         = itemView.FindViewById<TextView>(Resource.Id.txtItemQty);
                ItemPrice       = itemView.FindViewById<TextView>(Resource.Id.txtItemPrice);
                ItemVariant     = itemView.FindViewById<TextView>(Resource.Id.txtItemVariant);
                ItemDiscount    = itemView.FindViewById<TextView>(Resource.Id.txtItemDiscount);
                ItemReturn      = itemView.FindViewById<TextView>(Resource.Id.txtItemReturn);
                DecreaseQty     = itemView.FindViewById<ColoredButton>(Resource.Id.btnDecreaseQty);
                IncreaseQty     = itemView.FindViewById<ColoredButton>(Resource.Id.btnIncreaseQty);
                Image           = itemView.FindViewById<Android.Widget.ImageView>(Resource.Id.itemImage);

                this.itemClicked = itemClicked;

                DecreaseQty.SetOnClickListener(this);
                IncreaseQty.SetOnClickListener(this);
                itemView.SetOnClickListener(this);
            }

            public void OnClick(View v)
            {
                // Each quantity button maps to its click type, and a tap anywhere else on the row
                // reports Normal. AdapterPosition is read at click time, so it reflects the row's
                // current place.
                switch (v.Id)
                {
                    case Resource.Id.btnDecreaseQty:
                        {
                            itemClicked(AdapterPosition, ItemClickType.DecreaseQuantity);
                            return;
                        }

                    case Resource.Id.btnIncreaseQty:
                        {
                            itemClicked(AdapterPosition, ItemClickType.IncreaseQuantity);
                            return;
                        }
                }
                itemClicked(AdapterPosition, ItemClickType.Normal);
            }
        }
        
        public RetailPosReturnAdapter(Context context, Action<LoySaleLine, ItemClickType> itemClickedListener)
        {
            this.itemClickedListener = itemClickedListener;
            itemModel = new RetailItemModel(context);
        }

        /// <summary>
        /// Stays null until SetTransaction is called; ItemCount then reports 0, as it does when
        /// SaleLines is null.
        /// </summary>
        private LoyTransaction transaction = null;
        /// <summary>
        /// Replaces the whole transaction and redraws every row.
        /// </summary>
        public void SetTransaction(LoyTransaction transaction)
        {
            this.transaction = transaction;
            NotifyDataSetChanged();
        }

        public override int ItemCount
        {
            get { return transaction?.SaleLines == null ? 0 : transaction.SaleLines.Count; }
        }

        /// <summary>
        /// The method is async void, so rows bind immediately and only the image arrives later.
        /// </summary>
        public async override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            RetailPosReturnViewHolder saleLineViewHolder = holder as RetailPosReturnViewHolder;
            var saleLine = transaction.SaleLines[position];
            
            if (saleLine == null || saleLineViewHolder == null)
                return;

            decimal quantity = 0;
            Money itemPrice = null;
            Money discountPrice = null;

            // Links the receipt line to the current transaction line created from it. With no
            // match the quantity stays 0 and the price and discount are zero in the terminal
            // store's currency.
            SaleLine line = Presentation.Utils.AppData.Transaction.SaleLines.FirstOrDefault(x => x.OriginalTransactionLineNo == saleLine.LineNo);
            if (line != null)
            {
                quantity        = line.Quantity;
                itemPrice       = line.GrossAmount;
                discountPrice   = line.LineDiscount.Amount;
            }
            else
            {
                itemPrice = new Money(0, AppData.TerminalGetCurrent(saleLineViewHolder.ItemPrice.Context).Store.Currency);
                discountPrice = new Money(0, AppData.TerminalGetCurrent(saleLineViewHolder.ItemDiscount.Context).Store.Currency);
            }

            // Every row gets the same green background.
            saleLineViewHolder.ItemView.SetBackgroundResource(Resource.Color.GreenButtonBackground);
            saleLineViewHolder.ItemPrice.Text = itemPrice.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemPrice.Context));

            // A return line shows its quantity with a minus prefix in the negative colour;
            // quantity 2 is shown as "-2" in the quantity template.
            if (line != null && line.IsReturnLine)
            {
                saleLineViewHolder.ItemQty.Text = string.Format(saleLineViewHolder.ItemQty.Context.GetString(Resource.String.Template_Qty), "-" + quantity);
                saleLineViewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemQty.Context, Resource.Color.NegativeTextColor)));
            }
            else
            {
                saleLineViewHolder.ItemQty.Text = string.Format(saleLineViewHolder.ItemQty.Context.GetString(Resource.String.Template_Qty), quantity);
                saleLineViewHolder.ItemQty.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemQty.Context, Resource.Color.PositiveTextColor)));
            }

            // The price turns the negative colour when the current line is voided or a return.
            if (line != null && (line.Voided || line.IsReturnLine))
                saleLineViewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.NegativeTextColor)));
            else
                saleLineViewHolder.ItemPrice.SetTextColor(new Color(ContextCompat.GetColor(saleLineViewHolder.ItemPrice.Context, Resource.Color.PositiveTextColor)));

            // discountPrice is always set by the branches above, so a zero discount simply hides
            // the discount text.
            if (discountPrice.Value == 0)
                saleLineViewHolder.ItemDiscount.Visibility = ViewStates.Gone;
            else
            {
                saleLineViewHolder.ItemDiscount.Visibility = ViewStates.Visible;
                saleLineViewHolder.ItemDiscount.Text = string.Format(saleLineViewHolder.ItemDiscount.Context.GetString(Resource.String.Template_MoneyDiscountAmount), discountPrice.RoundForDisplay(true, Utils.Utils.DecimalUtils.GetDecimalFormat(saleLineViewHolder.ItemDiscount.Context)));
            }

            // ReturnQuantity comes from the receipt line and does not take into account what is
            // already in the current transaction.
            saleLineViewHolder.ItemReturn.Text = "Can Return: " + saleLine.ReturnQuantity;

            if (saleLine.Item != null)
            {
                saleLineViewHolder.ItemName.Text = saleLine.Item.Description;
                if (saleLine.VariantReg != null)
                {
                    saleLineViewHolder.ItemVariant.Visibility = ViewStates.Visible;
                    saleLineViewHolder.ItemVariant.Text = saleLine.VariantReg.ToString();
                }
                else
                {
                    saleLineViewHolder.ItemVariant.Visibility = ViewStates.Gone;
                }
                
                // Views are recycled, so the tag is set to the item id before the await. After the
                // load the image is only applied if the tag still holds that id. If the holder was
                // rebound to another item in the meantime, the tag differs and the late image is
                // dropped.
                saleLineViewHolder.Image.Tag = string.Empty;
                Presentation.Utils.Utils.ImageUtils.ClearImageView(saleLineViewHolder.Image);
                saleLineViewHolder.Image.Tag = saleLine.Item.Id;
                // Requests a 100 by 100 image.
                int size = 100;

                LSRetail.Omni.Domain.DataModel.Base.Retail.ImageView imageView = await itemModel.ImageGetByRetailItemId(saleLine.Item.Id, saleLine.VariantReg?.FrameworkCode, new ImageSize(size, size));
                if (imageView != null)
                {
                    if (saleLineViewHolder?.Image != null && saleLineViewHolder.Image.Tag?.ToString() == saleLine.Item.Id)
                    {
                        saleLineViewHolder.Image.Tag = null;                        
                        var image = ImageUtils.DecodeImage(imageView.Image, true);
                        var circleDrawable = new ImageUtils.CircleDrawable(image);
                        saleLineViewHolder.Image.SetImageDrawable(circleDrawable);
                    }
                }
                else
                {
                    if (saleLineViewHolder?.Image != null && saleLineViewHolder.Image.Tag?.ToString() == saleLine.Item.Id)
                    {
                        saleLineViewHolder.Image.Tag = null;
                    }
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
           // The lambda looks up SaleLines[position] at click time, so it uses whatever
           // transaction was last set.
           return new RetailPosReturnViewHolder(Presentation.Utils.Utils.ViewUtils.Inflate(LayoutInflater.From(parent.Context), Resource.Layout.RetailPosReturnDetailLine, parent, true), 
                           (position, clickType) => { itemClickedListener(transaction.SaleLines[position], clickType); }); 
        }
    }

    #endregion

}
