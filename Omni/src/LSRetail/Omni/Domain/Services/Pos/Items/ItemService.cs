/*
 * Resolves items for a sale from replicated data, and calls the server for images, stock, prices
 * and cross-sell ids. Repositories are passed into each call instead of being held, so the only
 * shared state is the static image cache, which serves every instance until ClearImageCache is
 * called. A scanned code is tried first as a barcode, then against each barcode mask that fits it,
 * and last as an item id. Every item found goes through GetRetailItemById, which rejects missing
 * and blocked items and loads the item's variants and units of measure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Replication;
using LSRetail.Omni.Domain.DataModel.Base.Requests;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Barcodes;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;

namespace LSRetail.Omni.Domain.Services.Pos.Items
{
    /// <summary>Items: local search and lookup (barcodes and barcode masks), and what only the server knows (images, stock, prices, cross-sell).</summary>
    public class ItemService
    {
        /// <summary>
        /// The most results the local search is asked to return.
        /// </summary>
        private const int MaxSearchResults = 200;

        /// <summary>Images fetched this session, so that they still show offline.</summary>
        private static readonly ConcurrentDictionary<string, List<ImageView>> ImageCache = new ConcurrentDictionary<string, List<ImageView>>();

        /// <summary>
        /// After clearing, the next online request fetches images again; while offline, cleared
        /// images are not available until they are fetched again.
        /// </summary>
        public static void ClearImageCache() => ImageCache.Clear();

        /// <summary>
        /// The query is trimmed, and null becomes the empty search, so a null or whitespace-only
        /// query behaves like an empty one.
        /// </summary>
        public Task<List<RetailItem>> RetailItemSearchAsync(ILocalItemRepository repository, string query) =>
            Task.Run(() => repository.Search(query?.Trim() ?? string.Empty, MaxSearchResults));

        /// <summary>The item with its variants and units of measure; ItemNotFoundException or ItemBlockedException.</summary>
        public RetailItem GetRetailItemById(ILocalItemRepository repository, string id)
        {
            RetailItem item = repository.GetItem(id);
            if (item == null)
                throw new ItemNotFoundException("Item not found: " + id);
            // Because ItemByBarcode also comes through here, a scanned barcode of a blocked item
            // throws instead of falling through to the masks.
            if (item.Blocked)
                throw new ItemBlockedException("Item blocked: " + id);
            item.Variants = repository.GetVariants(id);
            item.ItemUnitOfMeasures = repository.GetItemUnitOfMeasures(id);
            return item;
        }

        /// <summary>
        /// The item a scanned code names: a barcode of an item, else a barcode mask the code fits (its item part
        /// looked up as a barcode, then as an item id; a price part gives the quantity at the item's price, a
        /// quantity or weight part the quantity), else an item id. UnknownRetailItem when nothing matches.
        /// </summary>
        public Task<BarcodeLookupResult> GetRetailItemByBarcodeAsync(ILocalItemRepository itemRepository, IBarcodeMaskRepository maskRepository,
            ILocalTransactionRepository transactionRepository, string storeId, string code)
        {
            return Task.Run(() =>
            {
                // A barcode record whose item is missing or blocked throws here, which faults the
                // task, and no mask is tried.
                RetailItem item = ItemByBarcode(itemRepository, code);
                if (item != null)
                    return new BarcodeLookupResult { RetailItem = item, Qty = 1 };

                // Masks are tried in the repository's order. A mask that fits but yields no item
                // is skipped, and the first one that yields an item decides the result.
                foreach (ReplBarcodeMask mask in maskRepository.GetBarcodeMasks().Where(m => Fits(m.Mask, code)))
                {
                    string itemKey = Part(mask.Mask, code, c => char.IsDigit(c) || c == 'I');
                    item = ItemByBarcode(itemRepository, itemKey) ?? ItemById(itemRepository, Part(mask.Mask, code, c => c == 'I'));
                    if (item == null)
                        continue;
                    decimal qty = 1;
                    string price = Part(mask.Mask, code, c => c == 'P');
                    string quantity = Part(mask.Mask, code, c => c == 'Q' || c == 'W');
                    // When a mask has both parts, the quantity or weight part takes precedence
                    // over the price part. In the example, "0150" with 3 decimals gives a quantity
                    // of 0.150.
                    if (quantity.Length > 0)
                        qty = Scaled(quantity, mask.Decimals);
                    else if (price.Length > 0)
                    {
                        // The unit price comes from local price data, for the variant and unit of
                        // measure the barcode set. A missing price counts as zero.
                        decimal unitPrice = transactionRepository.GetItemPrice(storeId, item.Id, item.SelectedVariant?.Id, item.UnitOfMeasure?.Id) ?? 0;
                        // With a zero price the quantity stays 1, so no division by zero happens.
                        // Example: price part "00450" with 2 decimals is 4.50, and at a unit price
                        // of 3.00 that gives a quantity of 1.5, rounded to three places.
                        if (unitPrice != 0)
                            qty = Math.Round(Scaled(price, mask.Decimals) / unitPrice, 3);
                    }
                    return new BarcodeLookupResult { RetailItem = item, Qty = qty };
                }

                item = ItemById(itemRepository, code);
                // The result is never null: an UnknownRetailItem carrying the scanned code is
                // returned when nothing matched.
                return new BarcodeLookupResult { RetailItem = item ?? new UnknownRetailItem(code), Qty = 1 };
            });
        }

        public List<VariantRegistration> GetVariantsByItemId(ILocalItemRepository repository, string itemId) => repository.GetVariants(itemId);

        public List<ItemUnitOfMeasure> ItemUnitOfMeasuresGetByItemId(ILocalItemRepository repository, string itemId) => repository.GetItemUnitOfMeasures(itemId);

        public UnitOfMeasure UnitOfMeasureGetById(ILocalItemRepository repository, string id) => repository.GetUnitOfMeasure(id);

        public Task<List<PLUMenuRetailItem>> PluMenuRetailItemsGetAsync(ILocalItemRepository repository) => Task.Run(() => repository.GetPluMenu());

        public async Task<ImageView> ImageGetByRetailItemIdAsync(IRemoteItemRepository repository, string itemId, ImageSize imageSize, bool offline)
        {
            // Uses an empty variant id, so this is cached apart from variant-specific requests.
            // Returns the first image, or null when there is none.
            return (await ImageGetByRetailItemIdAsync(repository, itemId, string.Empty, imageSize, offline)).FirstOrDefault();
        }

        /// <summary>The item's (variant's) images in the size; offline only those fetched before.</summary>
        public async Task<List<ImageView>> ImageGetByRetailItemIdAsync(IRemoteItemRepository repository, string itemId, string variantId, ImageSize imageSize, bool offline)
        {
            // Item, variant, width and height all go into the key, so each size of each variant is
            // cached separately.
            string key = string.Join("|", itemId, variantId, imageSize.Width, imageSize.Height);
            if (ImageCache.TryGetValue(key, out List<ImageView> cached))
                return cached;
            // An offline miss returns an empty list that is not cached, so the same request is
            // sent to the server once online.
            if (offline)
                return new List<ImageView>();
            // A null reply is cached as an empty list, so an item without images is not requested
            // again this session. If the call throws, nothing is cached.
            List<ImageView> images = await repository.GetImagesAsync(itemId, variantId, imageSize) ?? new List<ImageView>();
            // Two concurrent first requests for one key may both fetch; the write that comes last
            // is kept.
            ImageCache[key] = images;
            return images;
        }

        public Task<List<InventoryResponse>> RetailItemsInStockGetAsync(IRemoteItemRepository repository, string storeId, string terminalId, string itemId, string variantId) =>
            repository.GetStockAsync(storeId, terminalId, itemId, variantId);

        /// <summary>
        /// The terminal must not be null. A terminal without a store sends a null store id.
        /// </summary>
        public Task<decimal> RetailItemPriceCheckAsync(IRemoteItemRepository repository, RetailItem item, Terminal terminal) =>
            repository.PriceCheckAsync(item, terminal.Store?.Id, terminal.Id);

        public Task<decimal> RetailItemPriceCheckInTransactionAsync(IRemoteItemRepository repository, RetailItem item, RetailTransaction transaction) =>
            repository.PriceCheckInTransactionAsync(item, transaction);

        public Task<List<string>> GetCrossSellItemIdsAsync(IRemoteItemRepository repository, string storeId, string itemId) =>
            repository.GetCrossSellItemIdsAsync(storeId, itemId);

        /// <summary>The item of a barcode, with the barcode's variant and unit of measure; blocked items throw.</summary>
        private RetailItem ItemByBarcode(ILocalItemRepository repository, string code)
        {
            ReplBarcode barcode = repository.GetBarcode(code);
            if (barcode == null)
                return null;
            RetailItem item = GetRetailItemById(repository, barcode.ItemId);
            if (!string.IsNullOrEmpty(barcode.VariantId))
                item.SelectedVariant = item.Variants.FirstOrDefault(v => v.Id == barcode.VariantId);
            if (!string.IsNullOrEmpty(barcode.UnitOfMeasureId))
                item.UnitOfMeasure = repository.GetUnitOfMeasure(barcode.UnitOfMeasureId) ?? item.UnitOfMeasure;
            return item;
        }

        private RetailItem ItemById(ILocalItemRepository repository, string id)
        {
            // An empty id returns null without a lookup. Existence is checked first, so a missing
            // item gives null rather than ItemNotFoundException; a blocked item still throws.
            if (string.IsNullOrEmpty(id) || repository.GetItem(id) == null)
                return null;
            return GetRetailItemById(repository, id);
        }

        /// <summary>A code fits a mask of its length whose fixed digits it has, with digits where the mask has letters.</summary>
        private static bool Fits(string mask, string code)
        {
            // The lengths must match exactly, which is also what lets Part index the mask by the
            // code's positions.
            if (string.IsNullOrEmpty(mask) || code == null || mask.Length != code.Length)
                return false;
            for (int i = 0; i < mask.Length; i++)
            {
                // A digit in the mask must appear as is, and any other mask character needs a
                // digit in the code. Example: "22IIII" fits "221234", but not "231234" or
                // "2212A4".
                if (char.IsDigit(mask[i]) ? mask[i] != code[i] : !char.IsDigit(code[i]))
                    return false;
            }
            return true;
        }

        private static string Part(string mask, string code, Func<char, bool> take) =>
            new string(code.Where((c, i) => take(char.ToUpperInvariant(mask[i]))).ToArray());

        /// <summary>
        /// Example: "0150" with 3 decimals is 150 / 1000 = 0.150.
        /// </summary>
        private static decimal Scaled(string digits, int decimals) => decimal.Parse(digits) / (decimal)Math.Pow(10, decimals);
    }
}
