/*
 * Shows one retail item's description, variant, detail, image, price and stock, and lets the user
 * put the item into the transaction. The item is looked up synchronously in OnCreateView, where
 * the image load also starts. Price and stock are requested from NetworkChangedAsync, and only
 * while those fields are still empty. Stock results are kept in inventories, so tapping the stock
 * text can open the per-store stock screen with them serialized as JSON. Selecting the item adds
 * one unit to the retail transaction and brings the retail POS activity to the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using Presentation.Activities.Base;
using Presentation.Activities.RetailHome;
using Presentation.Activities.RetailItemStock;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using ImageSize = LSRetail.Omni.Domain.DataModel.Base.Retail.ImageSize;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using ImageView = LSRetail.Omni.Domain.DataModel.Base.Retail.ImageView;

namespace Presentation.Activities.RetailItemLookupDetail
{
    public class RetailItemLookupDetailFragment : PosFragment, View.IOnClickListener
    {
        private TransactionModel transactionModel;

        private RetailItemModel retailItemModel;

        private RetailItem retailItem;

        /// <summary>
        /// Stays null until a stock load succeeds; the stock click does nothing while it is null or
        /// empty.
        /// </summary>
        private List<InventoryResponse> inventories;

		private TextView pricePerUnit;

		private TextView itemStock;

		private Android.Widget.ImageView itemImage;

        /// <summary>
        /// Stays null when no variant is selected and is then passed as null to the stock query.
        /// </summary>
        private string variantId;

        public static RetailItemLookupDetailFragment NewInstance()
        {
            return new RetailItemLookupDetailFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            retailItemModel = new RetailItemModel(Activity);
            retailItem = retailItemModel.GetRetailItemById(Arguments.GetString("RetailItemId"));

            // An unknown item closes the screen and returns an empty placeholder view, which skips
            // the rest of the setup.
            if (retailItem is UnknownRetailItem)
            {
                Activity.Finish();
                return new View(Activity);
            }

            // FirstOrDefault leaves SelectedVariant null when no variant has the given id, for
            // example the empty id the search screen sends for items without variants.
            if (Arguments.ContainsKey("RetailItemVariantId"))
            {
                retailItem.SelectedVariant =
                    retailItem.Variants.FirstOrDefault(
                        x => x.Id == Arguments.GetString("RetailItemVariantId"));
            }

            transactionModel = new TransactionModel(Activity);
            var view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.RetailItemLookupDetail, null);
            view.FindViewById<TextView>(Resource.Id.itemDescription).Text = retailItem.Description;
            var variantDescription = view.FindViewById<TextView>(Resource.Id.variantDescription);
            if (retailItem.SelectedVariant == null)
            {
                variantDescription.Visibility = ViewStates.Gone;
            }
            else
            {
                variantDescription.Text = retailItem.SelectedVariant.ToString();
            }
            view.FindViewById<TextView>(Resource.Id.itemDetail).Text = retailItem.Detail.Trim();
			pricePerUnit = view.FindViewById<TextView>(Resource.Id.pricePerUnit);
            var selectItemButton = view.FindViewById<ColoredButton>(Resource.Id.selectItemButton);
            selectItemButton.SetOnClickListener(this);
			itemImage = view.FindViewById<Android.Widget.ImageView>(Resource.Id.itemImage);
            itemStock = view.FindViewById<TextView>(Resource.Id.itemStock);

            // The image request starts right away, while price and stock wait for the network
            // callback.
            LoadImage();

            if (retailItem.SelectedVariant != null)
            {
                variantId = retailItem.SelectedVariant.Id;
            }
            
            itemStock.SetOnClickListener(this);

            return view;
        }

        private async void LoadImage()
        {
            var maxSize = Resources.GetDimensionPixelSize(Resource.Dimension.pos_item_max_image_size);
            // Requests an image bounded by the max image size on both sides, for the selected
            // variant if there is one.
            var retailItemImage = await retailItemModel.ImageGetByRetailItemId(retailItem.Id, retailItem.SelectedVariant?.Id, new ImageSize(maxSize, maxSize));
            if (retailItemImage != null)
            {
                itemImage.SetImageBitmap(Utils.Utils.ImageUtils.DecodeImage(retailItemImage.Image, true));
            }
        }

        private async void LoadPriceCheck()
        {
            var price = await retailItemModel.ItemPriceCheck(retailItem);

            // A zero price is shown as plain zero money, without the per-unit format even when the
            // item has a unit of measure.
            if (price == 0)
            {
                pricePerUnit.Text = new Money(0, AppData.TerminalGetCurrent(Activity).Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity));
            }
            else if (retailItem.UnitOfMeasure == null)
            {
                pricePerUnit.Text = new Money(price, AppData.TerminalGetCurrent(Activity).Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity));
            }
            else
            {
                // Items with a unit of measure show the rounded price and the unit description
                // through the pos_perunitprice format.
                pricePerUnit.Text = string.Format(Resources.GetString(Resource.String.pos_perunitprice),
                    new Money(price, AppData.TerminalGetCurrent(Activity).Store.Currency).RoundForDisplay(true, DecimalUtils.GetDecimalFormat(Activity)),
                    retailItem.UnitOfMeasure.Description);
            }
        }

        private async void LoadStock()
        {
            // When offline, nothing is requested and the stock text stays empty, so the next
            // reconnect in NetworkChangedAsync tries again.
            if (!AppData.NetworkManagerGetCurrent(Context).IsConnected)
            {
                return;
            }

            var items = await retailItemModel.RetailItemsInStockGet(retailItem.Id, variantId);
            if (items != null)
            {
                inventories = items;
                // Only the terminal's own store decides the text; the other stores' rows are kept
                // for the stock screen. A missing row and a quantity of zero or less both show out
                // of stock.
                var currentStoreInventory = items.FirstOrDefault(inv => inv.StoreId == AppData.TerminalGetCurrent(Activity).Store.Id);
                if (currentStoreInventory != null)
                {
                    if (currentStoreInventory.QtyActualInventory > 0)
                    {
	                    itemStock.Text = string.Format(GetString(Resource.String.pos_instocknow), currentStoreInventory.QtyActualInventory);
                    }
                    else
                    {
                        itemStock.Text = Resources.GetString(Resource.String.pos_outofstock);
                    }
                }
                else
                {
                    itemStock.Text = Resources.GetString(Resource.String.pos_outofstock);
                }
            }
        }

        /// <summary>
        /// On reconnect, price and stock are fetched only when their text is still empty, so values
        /// already shown are not reloaded, but the image is reloaded every time. On disconnect,
        /// filled fields stay visible and empty ones are hidden.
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
                if (string.IsNullOrEmpty(pricePerUnit.Text))
                {
                    LoadPriceCheck();
                }
				LoadImage();
                itemStock.Visibility = ViewStates.Visible;
                pricePerUnit.Visibility = ViewStates.Visible;
            }
            else
            {
                if (string.IsNullOrEmpty(itemStock.Text))
                {
                    itemStock.Visibility = ViewStates.Gone;
                }
                if (string.IsNullOrEmpty(pricePerUnit.Text))
                {
                    pricePerUnit.Visibility = ViewStates.Gone;
                }
            }
        }

        public async void OnClick(View v)
        {
            switch (v.Id)
            {
				case Resource.Id.itemStock:
                    // Without loaded stock data, tapping the stock text does nothing.
                    if (inventories != null && inventories.Count > 0)
                    {
                        var converter = new GenericJsonConverter<List<InventoryResponse>>();
                        var intent = new Intent();
                        intent.SetClass(Activity, typeof(RetailItemStockActivity));
                        intent.PutExtra("RetailItemDescription", retailItem.Description);
                        intent.PutExtra("RetailItemInventory", converter.SerializeItem(inventories));
                        StartActivity(intent);
                    }
				    break;
				case Resource.Id.selectItemButton:
					// With no transaction, the retail home activity is brought forward first, and
					// ClearTop removes the screens above it. The add and the POS navigation below
					// run in either case.
					if (AppData.Transaction == null)
					{
						var retailHomeIntent = new Intent();
						retailHomeIntent.SetClass(Activity, typeof(RetailHomeActivity));
						retailHomeIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
						StartActivity(retailHomeIntent);
					}
					// Adds one unit of the item with its selected variant. The POS activity is
					// started only after this add completes.
					await transactionModel.AddItemToRetailTransaction(retailItem, retailItem.SelectedVariant, 1, 0);
					var retailPosIntent = new Intent();
					retailPosIntent.SetClass(Activity, typeof(RetailPos.RetailPosActivity));
					retailPosIntent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
					StartActivity(retailPosIntent);
					break;
			}
		}
    }
}
