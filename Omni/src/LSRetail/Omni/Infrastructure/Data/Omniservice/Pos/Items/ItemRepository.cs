/*
 * Asks the web service for item images, stock, prices and cross-sell ids, one operation per
 * method. The anonymous object's property names become the JSON argument names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Items;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Items
{
    public class ItemRepository : IRemoteItemRepository
    {
        /// <summary>
        /// ImageSize is sent flattened into separate width and height arguments rather than as an
        /// object.
        /// </summary>
        public Task<List<ImageView>> GetImagesAsync(string itemId, string variantId, ImageSize imageSize) =>
            WebService.CallAsync<List<ImageView>>("ImagesGetByItemId", new { itemId, variantId, width = imageSize.Width, height = imageSize.Height });

        public Task<List<InventoryResponse>> GetStockAsync(string storeId, string terminalId, string itemId, string variantId) =>
            WebService.CallAsync<List<InventoryResponse>>("ItemsInStockGet", new { storeId, terminalId, itemId, variantId });

        /// <summary>
        /// An empty reply comes back as 0 through CallAsync's default(T).
        /// </summary>
        public Task<decimal> PriceCheckAsync(RetailItem item, string storeId, string terminalId) =>
            WebService.CallAsync<decimal>("ItemPriceCheck", new { item, storeId, terminalId });

        /// <summary>
        /// Sends the whole transaction along with the item, both serialized through OmniJson.
        /// </summary>
        public Task<decimal> PriceCheckInTransactionAsync(RetailItem item, RetailTransaction transaction) =>
            WebService.CallAsync<decimal>("ItemPriceCheckInTransaction", new { item, transaction });

        public Task<List<string>> GetCrossSellItemIdsAsync(string storeId, string itemId) =>
            WebService.CallAsync<List<string>>("CrossSellItemIdsGet", new { storeId, itemId });
    }
}
