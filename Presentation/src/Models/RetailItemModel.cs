/*
 * Connects item-related screens of an Android POS to ItemService. Each call passes the service the
 * right repository: local database, remote service, barcode masks or transactions. Terminal or
 * store ids come from AppData where needed. Most methods catch every exception and report it as a
 * dialog, a toast or through the base model's UI exception handling, then return a fallback (null,
 * zero, false, an empty list or an UnknownRetailItem). Barcode lookups feed
 * AddItemToTransactionByItemBarcode, which hands the found item to a new TransactionModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Items;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Barcodes;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.Services.Pos.Items;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using Presentation.Utils;

namespace Presentation.Models
{
    public class RetailItemModel : BaseModel
    {
        /// <summary>
        /// Built once in the constructor and shared by every call. The local repositories come from
        /// the SQLite namespaces and remoteItemRepository from the Omniservice one, so only methods
        /// passing remoteItemRepository go over the network.
        /// </summary>
        private ItemService itemService;
        private ILocalItemRepository localItemRepository;
        private IRemoteItemRepository remoteItemRepository;
        private IBarcodeMaskRepository barcodeMaskRepository;
        private ILocalTransactionRepository transactionRepository;

        public RetailItemModel(Context context) : base(context)
        {
            itemService = new ItemService();
            localItemRepository = new ItemRepository();
            remoteItemRepository = new LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Items.ItemRepository();
            barcodeMaskRepository = new BarcodeMaskRepository();
            transactionRepository = new TransactionRepository();
        }

        public async Task<List<RetailItem>> RetailItemSearch(string query)
        {
            List<RetailItem> items = null;
            // The indicator is turned off after the catch, so it is cleared on success and failure
            // alike; a failed search returns null rather than an empty list.
            ShowIndicator(true);

            try 
            {
                items = await itemService.RetailItemSearchAsync(localItemRepository, query);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }

            ShowIndicator(false);
            return items;
        }

        public async Task<BarcodeLookupResult> GetRetailItemByBarcode(string code, bool showErrors = true)
        {
            BarcodeLookupResult result = null;
            try 
            {
                result = await itemService.GetRetailItemByBarcodeAsync(localItemRepository, barcodeMaskRepository, transactionRepository, AppData.TerminalGetCurrent(Context).Store.Id, code);
                // No match shows up either as null or as an UnknownRetailItem. The toast names the
                // scanned code, but the result is still returned, so callers must make the same
                // check.
                if (showErrors && (result == null || result.RetailItem is UnknownRetailItem))
                {
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.warning_item_barcode_not_found), code));
                }
            }
            catch (Exception ex)
            {
                // With showErrors false every exception is swallowed and null returned. Otherwise
                // not-found and blocked items get their own dialogs, matched on the inner
                // exception, and anything else goes to the generic handler.
                if (showErrors)
                {
                    if (GetInnerException(ex) is ItemNotFoundException)
                    {
                        ShowDialog(Resource.String.warning_item_not_found);
                    }
                    else if (GetInnerException(ex) is ItemBlockedException)
                    {
                        ShowDialog(Resource.String.warning_item_blocked);
                    }
                    else HandleUIException(ex);
                }
            }
            return result;
        }

        /// <summary>
        /// All or nothing: codes are looked up one by one in list order. For codes A, B, C where B
        /// is unknown, one dialog is shown and null returned; C is never looked up and A's result
        /// is dropped. An empty list returns an empty result.
        /// </summary>
        public async Task<List<BarcodeLookupResult>> GetRetailItemsByBarcodes(List<string> codes)
        {
            List<BarcodeLookupResult> result = new List<BarcodeLookupResult>();
            try
            {
                foreach (var code in codes)
                {
                    var item = await itemService.GetRetailItemByBarcodeAsync(localItemRepository, barcodeMaskRepository, transactionRepository, AppData.TerminalGetCurrent(Context).Store.Id, code);
                    if (item == null || item.RetailItem is UnknownRetailItem)
                    {
                        await ShowDialogAsync(Resource.String.warning_items_barcode_not_found);
                        return null;
                    }
                    else result.Add(item);
                }   
            }
            catch (Exception ex)
            {
                // Any exception, blocked item or not, also makes the whole call return null.
                if (GetInnerException(ex) is ItemBlockedException)
                {
                    ShowDialog(Resource.String.warning_item_blocked);
                }
                else HandleUIException(ex);
                result = null;
            }
            return result;
        }

        public async Task AddItemToTransactionByItemBarcode(string code, int qty = 1)
        {
            // GetRetailItemByBarcode already shows its own toast or dialog on failure, so nothing
            // more is reported when res is null or unknown.
            var res = await GetRetailItemByBarcode(code);
            if (res != null
                && !(res.RetailItem is UnknownRetailItem))
            {
                // OnlineTablet terminals never add the item here; they get the same not-found
                // toast as an unknown barcode.
                if (AppData.TerminalGetCurrent(Context).TerminalType != TerminalType.OnlineTablet)
                {
                    var transactionModel = new TransactionModel(Context);
                    // Uses the variant and quantity resolved by the barcode lookup.
                    await transactionModel.AddItemToRetailTransaction(res.RetailItem, res.RetailItem.SelectedVariant, res.Qty);
                }
                else
                {
                    ShowToast(string.Format(Context.Resources.GetString(Resource.String.warning_item_barcode_not_found), code));
                }
            }
        }

        public async Task<ImageView> ImageGetByRetailItemId(string itemId, string variantId, ImageSize imageSize)
        {
            // A zero dimension means no limit and is replaced with int.MaxValue before the
            // request.
            if (imageSize.Height == 0) imageSize.Height = int.MaxValue;
            if (imageSize.Width == 0) imageSize.Width = int.MaxValue;
            try
            {
                ImageView image;
                if (string.IsNullOrEmpty(variantId))
                {
                    // The last argument is true when the network manager reports no connection, so
                    // the service is told it is offline. The variant overload returns a list, of
                    // which only the first image is kept.
                    image = await itemService.ImageGetByRetailItemIdAsync(remoteItemRepository, itemId, imageSize, !AppData.NetworkManagerGetCurrent(Context).IsConnected);
               }
                else
                {
                    image = (await itemService.ImageGetByRetailItemIdAsync(remoteItemRepository, itemId, variantId, imageSize, !AppData.NetworkManagerGetCurrent(Context).IsConnected)).FirstOrDefault();
                }
                // An image whose Image string is null or empty counts as no image. Any exception
                // also yields null, with no message shown.
                return string.IsNullOrEmpty(image?.Image) ? null : image;
            }
            catch { return null; }
        }

        /// <summary>
        /// On failure the dialog gets onError as its callback. It returns an UnknownRetailItem with
        /// the requested id instead of null, so callers can test the type.
        /// </summary>
        public RetailItem GetRetailItemById(string itemId, Action onError = null)
        {
            try
            {
                return itemService.GetRetailItemById(localItemRepository, itemId);
            }
            catch (Exception ex)
            {
                if (GetInnerException(ex) is ItemNotFoundException)
                {
                    ShowDialog(Resource.String.warning_item_not_found, onError);
                }
                else if (GetInnerException(ex) is ItemBlockedException)
                {
                    ShowDialog(Resource.String.warning_item_blocked, onError);
                }
                else HandleUIException(ex, true, null, onError);
            }
            return new UnknownRetailItem(itemId);
        }

        public async Task<List<InventoryResponse>> RetailItemsInStockGet(string itemId, string variantId)
        {
            List<InventoryResponse> inventories = null;
            try
            {
                // Queried remotely with an empty string as the first argument and the current
                // terminal's id; returns null on failure.
                inventories = await itemService.RetailItemsInStockGetAsync(remoteItemRepository, string.Empty, AppData.TerminalGetCurrent(Context).Id, itemId, variantId);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }
            return inventories;
        }

        public async Task<decimal> ItemPriceCheck(RetailItem retailItem) 
        {
            decimal price = 0;
            try
            {
                // With no transaction, or an empty one, the price is checked against the terminal.
                // Otherwise it is checked within the current transaction. On failure 0 is
                // returned.
                if (AppData.Transaction == null || AppData.Transaction.IsEmpty() == true) price = await itemService.RetailItemPriceCheckAsync(remoteItemRepository, retailItem, AppData.TerminalGetCurrent(Context));
                else price = await itemService.RetailItemPriceCheckInTransactionAsync(remoteItemRepository, retailItem, AppData.Transaction);
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }
            return price;
        }

        public async Task<List<RetailItem>> GetCrossSellItems(string storeId, string retailItemId)
        {
            List<RetailItem> items = null;
            try
            {
                // Ids come from the remote repository and are resolved locally, dropping unknown
                // items. If the remote call throws, null is returned. If resolving throws partway,
                // the items already added are returned.
                var itemIds = await itemService.GetCrossSellItemIdsAsync(remoteItemRepository, storeId, retailItemId);
                items = new List<RetailItem>();
                foreach (var itemId in itemIds)
                {
                    var item = itemService.GetRetailItemById(localItemRepository, itemId);
                    if (!(item is UnknownRetailItem)) items.Add(item);
                }
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }
            return items;
        }

        /// <summary>
        /// Returns an empty list, never null, when the lookup throws.
        /// </summary>
        public List<VariantRegistration> GetVariantsByItemId(string itemId)
        {
            try
            {
                return itemService.GetVariantsByItemId(localItemRepository, itemId);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, true, null, null);
            }
            return new List<VariantRegistration>();
        }

        public bool RetailItemHasVariant(string itemId)
        {
            try
            {
                var variants = itemService.GetVariantsByItemId(localItemRepository, itemId);
                // True only for a non-null, non-empty variant list; false also after an error.
                return variants != null && variants.Count > 0;
            }
            catch (Exception ex)
            {
                HandleUIException(ex, true, null, null);
            }
            return false;
        }

        public UnitOfMeasure UnitOfMeasureGetById(string id)
        {
            UnitOfMeasure unitOfMeasure = null;
            try
            {
                // Stays null when the lookup throws.
                unitOfMeasure = itemService.UnitOfMeasureGetById(localItemRepository, id);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, true, null, null);
            }
            return unitOfMeasure;
        }

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(string itemId)
        {
            try
            {
                // Returns an empty list when the lookup throws.
                return itemService.ItemUnitOfMeasuresGetByItemId(localItemRepository, itemId);
            }
            catch (Exception ex)
            {
                HandleUIException(ex, true, null, null);
            }
            return new List<ItemUnitOfMeasure>();
        }

        public async Task<List<PLUMenuRetailItem>> GetPluMenuRetailItems()
        {
            List<PLUMenuRetailItem> pluMenuRetailItems = null;
            try
            {
                // Read from the local repository only; null on failure.
                pluMenuRetailItems = await itemService.PluMenuRetailItemsGetAsync(localItemRepository);                
            }
            catch (Exception ex)
            {
                await HandleUIExceptionAsync(ex, true);
            }
            return pluMenuRetailItems;
        }
    }
}
