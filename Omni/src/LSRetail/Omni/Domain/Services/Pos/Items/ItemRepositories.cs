using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Replication;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;

namespace LSRetail.Omni.Domain.Services.Pos.Items
{
    /// <summary>Items replicated to the device.</summary>
    public interface ILocalItemRepository
    {
        /// <summary>Items whose id or description holds the text (all items for an empty text), at most maxResults.</summary>
        List<RetailItem> Search(string text, int maxResults);
        RetailItem GetItem(string itemId);
        /// <summary>The barcode record of a code; null if no item has it.</summary>
        ReplBarcode GetBarcode(string code);
        List<VariantRegistration> GetVariants(string itemId);
        List<ItemUnitOfMeasure> GetItemUnitOfMeasures(string itemId);
        UnitOfMeasure GetUnitOfMeasure(string id);
        List<PLUMenuRetailItem> GetPluMenu();
    }

    public interface IBarcodeMaskRepository
    {
        List<ReplBarcodeMask> GetBarcodeMasks();
    }

    /// <summary>Item information only the server has: images, stock, prices in context, cross-sell links.</summary>
    public interface IRemoteItemRepository
    {
        Task<List<ImageView>> GetImagesAsync(string itemId, string variantId, ImageSize imageSize);
        Task<List<InventoryResponse>> GetStockAsync(string storeId, string terminalId, string itemId, string variantId);
        Task<decimal> PriceCheckAsync(RetailItem item, string storeId, string terminalId);
        Task<decimal> PriceCheckInTransactionAsync(RetailItem item, RetailTransaction transaction);
        Task<List<string>> GetCrossSellItemIdsAsync(string storeId, string itemId);
    }
}
