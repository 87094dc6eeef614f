/*
 * Shows one sale line of the current POS transaction and lets the user change it. OnCreateView
 * finds the views and reads the line number from the fragment arguments. OnResume and transaction
 * broadcasts call UpdateSaleLine, which re-reads the line from AppData.Transaction and switches to
 * the last line when the line count has grown. LoadSaleLine then fills the fixed texts, calls
 * Update for the price, quantity and discount state, and starts the image and stock loads. Taps
 * open numpad, selector and info activities, and OnActivityResult applies their results through
 * TransactionModel before redrawing with Update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MelveDex.Engine.Domain.BarcodeReader;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Hints;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.Graphics.Drawable;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using Presentation.Activities.Base;
using Presentation.Activities.Numpad;
using Presentation.Activities.RetailItemCrossSell;
using Presentation.Activities.RetailItemStock;
using Presentation.Activities.RetailPos;
using Presentation.Activities.SelectUnitOfMeasure;
using Presentation.Activities.SelectVariant;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using DecimalUtils = Presentation.Utils.Utils.DecimalUtils;
using ImageView = Android.Widget.ImageView;
using PopupMenu = Android.Widget.PopupMenu;

namespace Presentation.Activities.RetailItemDetail
{
    public class RetailItemFragment : PosFragment, View.IOnClickListener, PopupMenu.IOnMenuItemClickListener
    {
        /// <summary>
        /// Request codes route OnActivityResult to the right handler, so each value must stay
        /// distinct from the others.
        /// </summary>
        const int OverrideQtyRequestCode = 0;
        const int OverridePriceRequestCode = 1;
        const int LineDiscountAmountRequestCode = 2;
        const int LineDiscountPercentageRequestCode = 3;
        const int SelectVariantRequestCode = 4;
        const int SelectUomRequestCode = 10;

        TransactionModel m_TransactionModel;
        RetailItemModel retailItemModel;
        HintModel hintModel;

        /// <summary>
        /// LineNumber of the shown line, not a list index. GetSaleLine looks the line up by this
        /// number.
        /// </summary>
        int saleLineNo;
        SaleLine saleLine;
        /// <summary>
        /// Stock rows from the last successful LoadStock. The stock click reuses them, and they
        /// stay null until a load completes while online.
        /// </summary>
        List<InventoryResponse> inventories;

        /// <summary>
        /// Sale line count at the last refresh. A higher count later means an item was added, and
        /// the view then moves to the newest line.
        /// </summary>
        int saleLineCount;

        AppCompatImageButton decreaseButton;
        AppCompatImageButton increaseButton;
        ColoredButton voidButton;
        ColoredButton discountButton;

        TextView retailItemName;
        TextView qty;
        TextView total;
        TextView pricePerUnit;
        ImageView itemImage;
        TextView itemUOM;
        TextView itemDiscount;
        TextView itemStock;
        ImageView crossSell;
        TextView retailItemDetail;
        TextView variant;

        /// <summary>
        /// Arguments are not set here. OnCreateView reads "SaleLineId" from Arguments, so the
        /// caller must supply them before the fragment is created.
        /// </summary>
        public static RetailItemFragment NewInstance(bool hasBarcodeScanner)
        {
            return new RetailItemFragment
            {
                HasBarcodeScanner = hasBarcodeScanner
            };
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The models are created per view. saleLineCount is captured now so that lines added
            // afterwards can be detected in UpdateSaleLine.
            m_TransactionModel = new TransactionModel(this.Activity);
            retailItemModel = new RetailItemModel(this.Activity);
            hintModel = new HintModel(this.Activity);
            saleLineCount = AppData.Transaction.NumberOfSaleLines;
            HasOptionsMenu = true;
            View view = ViewUtils.Inflate(inflater, Resource.Layout.RetailItemView, null, true);

            // Tablets in landscape mode hide the totals frame. Otherwise the totals fragment is
            // added only on first creation, because after recreation the child fragment manager
            // restores it and adding it again would stack a duplicate.
            if (Activity is PosActivity && ((PosActivity)Activity).IsTablet && PreferenceUtils.GetBool(Activity, PreferenceUtils.UseLandscape))
            {
                view.FindViewById(Resource.Id.rightFrame).Visibility = ViewStates.Gone;
            }
            else if (savedInstanceState == null)
            {
                Android.Support.V4.App.FragmentTransaction ft = ChildFragmentManager.BeginTransaction();
                ft.Replace(Resource.Id.rightFrame, PosTotalFragment.NewInstance());
                ft.Commit();
            }

            // GetInt returns 0 when the key is missing, so an absent argument looks up line number
            // 0.
            saleLineNo = Arguments.GetInt("SaleLineId");
            saleLine = AppData.Transaction.GetSaleLine(saleLineNo);

            retailItemName = view.FindViewById<TextView>(Resource.Id.retailItemName);
            variant = view.FindViewById<TextView>(Resource.Id.variant);
            variant.SetOnClickListener(this);
            retailItemDetail = view.FindViewById<TextView>(Resource.Id.retailItemDetail);
            qty = view.FindViewById<TextView>(Resource.Id.retailItemQty);
            total = view.FindViewById<TextView>(Resource.Id.retailItemTotal);
            pricePerUnit = view.FindViewById<TextView>(Resource.Id.retailItemPricePerUnit);

            decreaseButton = view.FindViewById<AppCompatImageButton>(Resource.Id.retailItemDecreaseButton);
            increaseButton = view.FindViewById<AppCompatImageButton>(Resource.Id.retailItemIncreaseButton);
            discountButton = view.FindViewById<ColoredButton>(Resource.Id.retailItemDiscountButton);
            voidButton = view.FindViewById<ColoredButton>(Resource.Id.retailVoidButton);

            decreaseButton.SetOnClickListener(this);
            increaseButton.SetOnClickListener(this);
            discountButton.SetOnClickListener(this);
            voidButton.SetOnClickListener(this);

            crossSell = view.FindViewById<ImageView>(Resource.Id.retailCrossSellButton);
            crossSell.SetOnClickListener(this);
            // Wrap is what lets the tint apply through DrawableCompat on older Android versions.
            DrawableCompat.SetTint(DrawableCompat.Wrap(crossSell.Drawable), new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_green)));

            itemImage = view.FindViewById<ImageView>(Resource.Id.retailItemImage);
            itemUOM = view.FindViewById<TextView>(Resource.Id.retailItemUOM);
            itemDiscount = view.FindViewById<TextView>(Resource.Id.retailItemDiscount);
            itemStock = view.FindViewById<TextView>(Resource.Id.retailItemStock);

            // These text views are also tap targets. They open the quantity numpad, the price
            // numpad, the unit-of-measure selector and the stock list.
            qty.SetOnClickListener(this);
            pricePerUnit.SetOnClickListener(this);
            itemUOM.SetOnClickListener(this);
            itemStock.SetOnClickListener(this);

            return view;
        }

        /// <summary>
        /// Refreshes which line is shown and redraws it. Example: the count was 3 and is now 4, so
        /// saleLineNo becomes SaleLines[3].LineNumber. Even without a new line, the line is fetched
        /// again by number so the view reads the transaction's current object. Then a hint is
        /// tried.
        /// </summary>
        void UpdateSaleLine()
        {
            if (AppData.Transaction.NumberOfSaleLines > saleLineCount)
            {
                saleLineCount = AppData.Transaction.NumberOfSaleLines;
                saleLineNo = AppData.Transaction.SaleLines[saleLineCount - 1].LineNumber;
            }

            saleLine = AppData.Transaction.GetSaleLine(saleLineNo);

            LoadSaleLine();

            // ShowHint returns false when it shows nothing. The quantity hint is tried only in
            // that case, so at most one hint appears per refresh.
            if (!hintModel.ShowHint(Activity, Hint.HintTypes.RetailItemDetailStock, itemStock, Resource.String.hint_retailitemdetail_stock_title, Resource.String.hint_retailitemdetail_stock_text, false))
            {
                hintModel.ShowHint(Activity, Hint.HintTypes.RetailItemDetailQty, qty, Resource.String.hint_retailitemdetail_qty_title, Resource.String.hint_retailitemdetail_qty_text, false);
            }
            
        }

        /// <summary>
        /// Fills the parts that depend on the item itself, then calls Update for the parts that
        /// change with edits. The image and stock text are cleared before the async loads start so
        /// the previous content does not linger while loading.
        /// </summary>
        void LoadSaleLine()
        {
            retailItemName.Text = saleLine.Item.Description;
            // Detail is trimmed without a null check, so items are expected to carry a non-null
            // Detail.
            retailItemDetail.Text = saleLine.Item.Detail.Trim();

            if (saleLine.Item.SelectedVariant == null)
            {
                variant.Visibility = ViewStates.Gone;
            }
            else
            {
                variant.Visibility = ViewStates.Visible;
                variant.Text = saleLine.Item.SelectedVariant.ToString();
            } 

            if(!saleLine.Item.CrossSellingExists)
            {  
                crossSell.Visibility = ViewStates.Gone; 
            }
            else
            {
                crossSell.Visibility = ViewStates.Visible;
            }

            Update();
            ImageUtils.ClearImageView(itemImage);
            itemStock.Text = string.Empty;
            LoadImage();
            LoadStock();
        }

        /// <summary>
        /// Runs on every return from the numpad, selector and other activities, so the view
        /// reflects any transaction changes made meanwhile.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            UpdateSaleLine();
        }

        /// <summary>
        /// Requests a square image sized from the dimension resource. The variant id is null when
        /// no variant is selected. If no image comes back, the view stays cleared by LoadSaleLine.
        /// </summary>
        async void LoadImage()
        {
            int maxImageWidth = Resources.GetDimensionPixelSize(Resource.Dimension.RetailItemImageSize);
            var retailItemImage =await retailItemModel.ImageGetByRetailItemId(saleLine.Item.Id,saleLine.Item.SelectedVariant?.Id, new ImageSize(maxImageWidth, maxImageWidth));
            if (retailItemImage != null)
            {
                    itemImage.SetImageBitmap(ImageUtils.DecodeImage(retailItemImage.Image,true));
            }
        }

        /// <summary>
        /// Offline, this returns early and leaves the stock text empty. NetworkChangedAsync treats
        /// that empty text as the sign to retry.
        /// </summary>
        async void LoadStock()
        {
            if (!AppData.NetworkManagerGetCurrent(Context).IsConnected)
            {
                return;
            }

            // When there is no variant, an empty string rather than null is sent as the variant
            // id.
            string varId = string.Empty;
            if (saleLine.Item.SelectedVariant != null)
            {
                varId = saleLine.Item.SelectedVariant.Id;
            }

            inventories = await retailItemModel.RetailItemsInStockGet(saleLine.Item.Id, varId);

            // If the response is null, the stock text stays empty, so a later reconnect will try
            // again.
            if (inventories != null)
            {
                // Only the current terminal's store is summarised on this screen. The full list is
                // kept in inventories for the stock activity.
                var inventoryResponse = inventories.FirstOrDefault(inv => inv.StoreId == AppData.TerminalGetCurrent(Activity).Store.Id);
                if(inventoryResponse != null)
                {
                    // A zero or negative quantity shows the same not-found text as a store missing
                    // from the list. Example: QtyActualInventory 0 gives the not-found text, and 5
                    // formats 5 into the stock string.
                    if (inventoryResponse.QtyActualInventory > 0)
                    { 
                        itemStock.Text = string.Format(GetString(Resource.String.retailItemSingleStockResponse),inventoryResponse.QtyActualInventory);
                    }
                    else
                    {
                       
                        itemStock.Text = Resources.GetString(Resource.String.retailItemSingleStockResponseNotFound);
                    }
                }
                else
                {
                    itemStock.Text = Resources.GetString(Resource.String.retailItemSingleStockResponseNotFound);
                }

                
            }
        }

        /// <summary>
        /// Both an edited transaction and an added item go through UpdateSaleLine. An added item
        /// raises the line count, so the view switches to the new line.
        /// </summary>
        public override void BroadcastReceived(Intent intent)
        {
            base.BroadcastReceived(intent);

            string action = intent.Action;

            switch (action)
            {
                case BroadcastUtils.TransactionUpdated:
                case BroadcastUtils.RetailItemAddedToTransaction:
                    UpdateSaleLine();
                    break;
            }
        }

        /// <summary>
        /// Redraws the fields that quantity, price, void and discount changes affect. It reads
        /// saleLine and does not fetch it again.
        /// </summary>
        void Update()
        {
           
            if (saleLine.Item.UnitOfMeasure == null)
            {
                // With no unit of measure the bare unit price is shown. Otherwise the unit price
                // is combined with the unit description through a format string.
                pricePerUnit.Text = saleLine.UnitPriceWithTax.RoundForDisplay(true,DecimalUtils.GetDecimalFormat(Activity));
            }
            else
            {  
                pricePerUnit.Text = string.Format(Resources.GetString(Resource.String.retailitem_PriceOverridePerUnit), saleLine.UnitPriceWithTax.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)), saleLine.Item.UnitOfMeasure.Description);
            }

            // A voided line replaces the total with a fixed text, and its quantity buttons are
            // disabled and tinted grey. Not voided, the buttons are re-enabled and recoloured,
            // because this view is reused after a line is un-voided.
            if(saleLine.Voided)
            {
                voidButton.Text = Resources.GetString(Resource.String.retailItemButtonTextVoidedOn);
                total.Text = Resources.GetString(Resource.String.transactionDetailsRetailItemBottomBarButtonText);

                decreaseButton.Enabled = false;
                increaseButton.Enabled = false;
                DrawableCompat.SetTint(decreaseButton.Drawable, new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_gray_light)));
                DrawableCompat.SetTint(increaseButton.Drawable, new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_gray_light)));
            }
            else
            {
                voidButton.Text = Resources.GetString(Resource.String.retailItemButtonTextVoidedOff);
                total.Text = saleLine.GrossAmount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity));

                decreaseButton.Enabled = true;
                increaseButton.Enabled = true;
                DrawableCompat.SetTint(decreaseButton.Drawable, new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_green_dark)));
                DrawableCompat.SetTint(increaseButton.Drawable, new Color(ContextCompat.GetColor(Activity, Resource.Color.ls_green)));
            }

            // Return lines show their quantity with a leading minus. Example: a return of 2 shows
            // "-2" inside the quantity format.
            if (saleLine.IsReturnLine)
            {
                qty.Text = string.Format(Resources.GetString(Resource.String.viewitem_qty), "-" + saleLine.Quantity.ToString());
            }
            else
            {
                qty.Text = string.Format(Resources.GetString(Resource.String.viewitem_qty), saleLine.Quantity.ToString());
            }

            // Line discounts are not offered on voided or return lines.
            if (saleLine.Voided || saleLine.IsReturnLine)
            {
                discountButton.Enabled = false;
            }
            else
            {
                discountButton.Enabled = true;
            }

            // The unit-of-measure label appears only when the item has a non-empty unit list and
            // its selected unit's Id is found in that list. Any other case hides it.
            if (saleLine.Item.ItemUnitOfMeasures == null || saleLine.Item.UnitOfMeasure == null
                               || saleLine.Item.ItemUnitOfMeasures.Count == 0)
            {
                itemUOM.Visibility = ViewStates.Gone;
            }
            else
            {
                var unitOfMeasure = saleLine.Item.ItemUnitOfMeasures.FirstOrDefault(x => x.Id == saleLine.Item.UnitOfMeasure.Id);

                if (unitOfMeasure  == null)
                {
                    itemUOM.Visibility = ViewStates.Gone;
                }
                else
                {
                    itemUOM.Text = unitOfMeasure.Id;
                    itemUOM.Visibility = ViewStates.Visible;
                }
            }

            // A discount amount of 0 or less hides the label and clears its text.
            if (saleLine.LineDiscount.Amount.Value > 0)
            {
                itemDiscount.Text = string.Format(GetString(Resource.String.viewitem_discount), saleLine.LineDiscount.Amount.RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)));
                itemDiscount.Visibility = ViewStates.Visible;
            }
            else
            {
                itemDiscount.Text = string.Empty;
                itemDiscount.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Each scan adds the scanned item with quantity 1. The resulting rise in line count makes
        /// the next UpdateSaleLine show that item's line.
        /// </summary>
        protected override async void BarcodeScanned(string code, BarcodeType type)
        {
            await retailItemModel.AddItemToTransactionByItemBarcode(code, 1);
        }

        public void OnClick(View v)
        {
            // Default numpad amounts are formatted with the culture that matches the app's
            // configured decimal format, so the numpad can read them back.
            CultureInfo cultureInfo = LSRetail.Omni.Domain.DataModel.Base.Utils.DecimalUtils.GetCultureInfo(DecimalUtils.GetDecimalFormat(Activity));
            switch (v.Id)
            {
                case Resource.Id.retailCrossSellButton:

                    Intent crossSellIntent = new Intent();
                    crossSellIntent.SetClass(Activity, typeof(RetailItemCrossSellActivity));
                    crossSellIntent.PutExtra("RetailItemId", saleLine.Item.Id);
                    crossSellIntent.PutExtra("RetailItemDescription", saleLine.Item.Description);
                    StartActivity(crossSellIntent);
                    break;
                case Resource.Id.retailVoidButton:
                    // The void, decrease and increase actions do not call Update here. The view is
                    // redrawn only when BroadcastReceived or OnResume runs UpdateSaleLine.
                    m_TransactionModel.VoidSaleLine(saleLine);
                    break;
                case Resource.Id.retailItemDecreaseButton:
                    m_TransactionModel.DecreaseSaleLineQty(saleLine);
                    break;
                case Resource.Id.retailItemIncreaseButton:
                    m_TransactionModel.IncreaseSaleLineQty(saleLine);
                    break;
                case Resource.Id.retailItemDiscountButton:
                    ShowDiscountPopup(v);
                    break;
                case Resource.Id.retailItemUOM:
                    Intent intentUom = new Intent();
                    intentUom.SetClass(Activity, typeof(SelectUnitOfMeasureActivity));
                    intentUom.PutExtra("RetailItemId", saleLine.Item.Id);
                    StartActivityForResult(intentUom, SelectUomRequestCode);
                    break;
                case Resource.Id.retailItemQty:
                    Intent overrideQtyIntent = new Intent();
                    overrideQtyIntent.SetClass(Activity, typeof(NumpadActivity));
                    overrideQtyIntent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.QtyDecimalPlacesInput);
                    overrideQtyIntent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.numpad_title_changeqty));
                    overrideQtyIntent.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.numpad_prompt_changeqty));
                    // Caps the quantity entry at 10000. The numpad extra takes the limit as a
                    // string.
                    overrideQtyIntent.PutExtra("NumpadMax", 10000.ToString());
                    overrideQtyIntent.PutExtra("NumpadDefaultAmount", saleLine.Quantity.ToString(cultureInfo));
                    StartActivityForResult(overrideQtyIntent, OverrideQtyRequestCode);
                    break;
                case Resource.Id.retailItemPricePerUnit:
                    Intent overridePriceIntent = new Intent();
                    overridePriceIntent.SetClass(Activity, typeof(NumpadActivity));
                    overridePriceIntent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.CurrencyInput);
                    overridePriceIntent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.numpad_title_priceover));
                    overridePriceIntent.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.numpad_prompt_priceover));
                    overridePriceIntent.PutExtra("NumpadDefaultAmount", saleLine.UnitPriceWithTax.Value.ToString(cultureInfo));
                    StartActivityForResult(overridePriceIntent, OverridePriceRequestCode);
                    break;
                // The stock activity opens only after a non-empty stock list has loaded. The list
                // travels to that activity as JSON.
                case Resource.Id.retailItemStock:
                    if (inventories != null && inventories.Count > 0)
                    {
                        var converter = new GenericJsonConverter<List<InventoryResponse>>();
                        Intent stockIntent = new Intent();
                        stockIntent.SetClass(Activity, typeof(RetailItemStockActivity));
                        stockIntent.PutExtra("RetailItemDescription", saleLine.Item.Description);
                        stockIntent.PutExtra("RetailItemInventory", converter.SerializeItem(inventories));
                        StartActivity(stockIntent);
                    }
                    break;
                case Resource.Id.variant:
                    Intent intentVariant = new Intent();
                    intentVariant.SetClass(Activity, typeof(SelectVariantActivity));
                    intentVariant.PutExtra("RetailItemId", saleLine.Item.Id);
                    // ReturnVariantId makes the selector send the chosen id back, which
                    // OnActivityResult handles under SelectVariantRequestCode.
                    intentVariant.PutExtra("VariantMode", (int)SelectVariantFragment.SelectVariantMode.ReturnVariantId);
                    StartActivityForResult(intentVariant, SelectVariantRequestCode);
                    break;
            }
        }

        /// <summary>
        /// On reconnect, stock is reloaded only if none was shown, the image is always reloaded,
        /// and the stock label is shown again. On disconnect the label is hidden only when empty,
        /// so stock text fetched earlier stays visible.
        /// </summary>
        protected override void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);

            if (isConnected)
            {
                if (string.IsNullOrEmpty(itemStock.Text))
                {
                    LoadStock();
                }
                LoadImage();
                itemStock.Visibility = ViewStates.Visible;
            }
            else
            {
                if (string.IsNullOrEmpty(itemStock.Text))
                {
                    itemStock.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Anchors the discount menu to the tapped button. The chosen entry arrives in
        /// OnMenuItemClick.
        /// </summary>
        void ShowDiscountPopup(View v)
        {
            PopupMenu popup = new PopupMenu(Activity, v);
            popup.SetOnMenuItemClickListener(this);
            popup.Inflate(Resource.Menu.transactionDetailDiscountItems);
            popup.Show();
        }

        /// <summary>
        /// Opens the numpad for a percentage or an amount discount. The current value is prefilled
        /// only when the existing discount has the same entry type and is positive, so switching
        /// type starts from an empty entry. Returning false reports the click as not consumed.
        /// </summary>
        public bool OnMenuItemClick(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.LineDiscountPercentage:
                    Intent percentageIntent = new Intent();
                    percentageIntent.SetClass(Activity, typeof(NumpadActivity));
                    if (saleLine.LineDiscount != null && saleLine.LineDiscount.EntryType == DiscountEntryType.Percentage && saleLine.LineDiscount.Percentage > 0)
                    {
                        percentageIntent.PutExtra("NumpadDefaultAmount", saleLine.LineDiscount.Percentage.ToString());
                    }
                    percentageIntent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.PercentageInput);
                    percentageIntent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.numpad_title_linepercentagediscount));
                    percentageIntent.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.numpad_prompt_linediscountpercentagehint));
                    StartActivityForResult(percentageIntent, LineDiscountPercentageRequestCode);
                    break;

                case Resource.Id.LineDiscountAmount:
                    Intent amountIntent = new Intent();
                    amountIntent.SetClass(Activity, typeof(NumpadActivity));
                    if (saleLine.LineDiscount != null && saleLine.LineDiscount.EntryType == DiscountEntryType.Amount && saleLine.LineDiscount.Amount.Value > 0)
                    {
                        amountIntent.PutExtra("NumpadDefaultAmount", saleLine.LineDiscount.Amount.Value.ToString());
                    }
                    amountIntent.PutExtra("NumpadMode", (int)NumpadFragment.NumpadMode.CurrencyInput);
                    amountIntent.PutExtra("NumpadTitle", Resources.GetString(Resource.String.numpad_title_linediscount));
                    amountIntent.PutExtra("NumpadPrompt", Resources.GetString(Resource.String.numpad_prompt_linediscounthint));
                    StartActivityForResult(amountIntent, LineDiscountAmountRequestCode);
                    break;
            }

            return false;
        }

        /// <summary>
        /// Only Ok results are applied, so a cancelled numpad or selector changes nothing. A failed
        /// TryParse leaves the value at 0, so unparseable numpad text applies a quantity, price or
        /// discount of 0.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == (int)Result.Ok)
            {
                if (requestCode == OverrideQtyRequestCode)
                {
                    decimal qty;
                    decimal.TryParse(data.Extras.GetString("NumpadResult"), out qty);

                    // Quantity overrides need no permission check and are redrawn at once.
                    m_TransactionModel.OverrideSaleLineQty(saleLine, qty);
                    Update();
                }
                else if (requestCode == OverridePriceRequestCode)
                {
                    decimal price;
                    decimal.TryParse(data.Extras.GetString("NumpadResult"), out price);
                    PriceOverride(price);
                }
                else if (requestCode == LineDiscountAmountRequestCode)
                {
                    decimal amount;
                    decimal.TryParse(data.Extras.GetString("NumpadResult"), out amount);
                    LineDiscountAmount(amount);
                }
                else if (requestCode == LineDiscountPercentageRequestCode)
                {
                    decimal percent;
                    decimal.TryParse(data.Extras.GetString("NumpadResult"), out percent);
                    LineDiscountPercent(percent);
                }
                else if (requestCode == SelectUomRequestCode)
                {
                    // An unknown unit id makes the lookup return null, and the current unit is
                    // then kept.
                    string uomId = data.Extras.GetString("RetailItemUomId");
                    UnitOfMeasure unitOfMeasure = retailItemModel.UnitOfMeasureGetById(uomId);
                    if (unitOfMeasure != null)
                    {
                        saleLine.Item.UnitOfMeasure = unitOfMeasure;
                        Update();
                    }
                }
                else if (requestCode == SelectVariantRequestCode)
                {
                    string variantId = data.Extras.GetString("RetailItemVariantId");

                    var localRetailItem = saleLine.Item;
                    if (localRetailItem != null)
                    {
                        // If no variant matches the returned id, SelectedVariant becomes null.
                        // Only Update runs, so the variant text, image and stock are not reloaded
                        // here.
                        localRetailItem.SelectedVariant =
                            localRetailItem.Variants.FirstOrDefault(x => x.Id == variantId);
                        Update();
                    }
                }
            }
        }

        /// <summary>
        /// Applies a percentage line discount. A value above the staff maximum needs manager
        /// approval first. Example: a limit of 10 and a request of 15 opens the dialog, and
        /// anything but Ok leaves the line unchanged.
        /// </summary>
        async void LineDiscountPercent(decimal percent)
        {

            if (AppData.TerminalGetCurrent(Context).Staff.MaxDiscountToGivePercent() < percent)
            {
                ManagerPermissionDialog pDialog = new ManagerPermissionDialog(Context, PermissionEntry.LineDiscountPercentageLimit);
                var result = await pDialog.Show();
                if (result != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }

            m_TransactionModel.LineDiscountPercentage(saleLine, percent);
            Update();
        }

        async void LineDiscountAmount(decimal amount)
        {
     
            // Converts the staff percentage limit into an amount of the line's gross total.
            // Example: 10 / 100 * 50 = 5, so an amount of 6 needs a manager. The same
            // percentage-limit permission entry is used as for percentage discounts.
            if (AppData.TerminalGetCurrent(Context).Staff.MaxDiscountToGivePercent()/100*saleLine.GrossAmount.Value < amount)
            {
                ManagerPermissionDialog pDialog = new ManagerPermissionDialog(Context, PermissionEntry.LineDiscountPercentageLimit);
                var result = await pDialog.Show();
                if (result != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }


            m_TransactionModel.LineDiscountAmount(saleLine, amount);
            Update();
        }

        /// <summary>
        /// Checks the staff price-override permission against the current unit price with tax.
        /// NoLimit always passes. UpOnly passes when the new price is at least the current one, and
        /// DownOnly when it is at most the current one. Example: current 10, UpOnly, new 8 fails
        /// and needs a manager. Any other permission value always goes to the dialog.
        /// </summary>
        async void PriceOverride(decimal price)
        {

            var permission = AppData.TerminalGetCurrent(Context).Staff.CanPriceOverride();
            bool withinPermission = permission == PriceOverridePermission.NoLimit ||
                (permission == PriceOverridePermission.UpOnly && price >= saleLine.UnitPriceWithTax.Value) ||
                (permission == PriceOverridePermission.DownOnly && price <= saleLine.UnitPriceWithTax.Value);
            if (!withinPermission)
            {
                ManagerPermissionDialog pDialog = new ManagerPermissionDialog(Context, PermissionEntry.PriceChange);
                var result = await pDialog.Show();
                if (result != AsyncDialog.PosDialogResult.Ok)
                {
                    return;
                }
            }
            m_TransactionModel.OverrideSaleLinePrice(saleLine, price);
            Update();
        }

    }
}
