/*
 * Reads items, barcodes, variants, units of measure, the PLU menu and barcode masks from the
 * replicated master data, each by its kind and then by key, parent item id or search text.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Replication;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.Services.Pos.Items;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Items
{
    public class ItemRepository : ILocalItemRepository
    {
        /// <summary>
        /// Matches the text anywhere in an item's lower-cased search text and returns at most
        /// maxResults items, in key order.
        /// </summary>
        public List<RetailItem> Search(string text, int maxResults) => MasterData.Search<RetailItem>(Kinds.Item, text, maxResults);

        public RetailItem GetItem(string itemId) => MasterData.Get<RetailItem>(Kinds.Item, itemId);

        public ReplBarcode GetBarcode(string code) => MasterData.Get<ReplBarcode>(Kinds.Barcode, code);

        /// <summary>
        /// Variants and item units are stored with the item id as their parent, so these two calls
        /// list an item's rows in key order.
        /// </summary>
        public List<VariantRegistration> GetVariants(string itemId) => MasterData.ListByParent<VariantRegistration>(Kinds.Variant, itemId);

        public List<ItemUnitOfMeasure> GetItemUnitOfMeasures(string itemId) => MasterData.ListByParent<ItemUnitOfMeasure>(Kinds.ItemUnitOfMeasure, itemId);

        public UnitOfMeasure GetUnitOfMeasure(string id) => MasterData.Get<UnitOfMeasure>(Kinds.UnitOfMeasure, id);

        /// <summary>The PLU menu slots with their items as replicated (slots of items not on the device left out).</summary>
        public List<PLUMenuRetailItem> GetPluMenu() =>
            MasterData.List<PLUMenuRetailItem>(Kinds.PluMenu)
                .Select(x => { x.Item = GetItem(x.Item?.Id) ?? x.Item; return x; })
                .Where(x => x.Item != null)
                .OrderBy(x => x.PageId).ThenBy(x => x.PageIndex).ToList();
    }

    /// <summary>
    /// Lists every replicated barcode mask in key order.
    /// </summary>
    public class BarcodeMaskRepository : IBarcodeMaskRepository
    {
        public List<ReplBarcodeMask> GetBarcodeMasks() => MasterData.List<ReplBarcodeMask>(Kinds.BarcodeMask);
    }
}
