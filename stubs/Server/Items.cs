// Stand-in for the back-office server's item operations: images, stock per store, price check (in the
// terminal's store and inside a sale) and cross-sell items, answered from the seed's ItemImages,
// ItemStock, CrossSellItems and price rows.
using System;
using System.Collections.Generic;
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Items
    {
        public static void Register(Dictionary<string, Func<JObject, JToken>> operations, JObject seed)
        {
            var prices = new SeedPrices(seed);
            operations["ImagesGetByItemId"] = args => new JArray(seed["ItemImages"]
                .Where(i => (string)i["ItemId"] == (string)args["itemId"] && Same(i["VariantId"], args["variantId"]))
                .OrderBy(i => string.IsNullOrEmpty((string)i["VariantId"])));
            operations["ItemsInStockGet"] = args => new JArray(seed["ItemStock"]
                .Where(s => (string)s["ItemId"] == (string)args["itemId"] && Same(s["VariantId"], args["variantId"]))
                .Where(s => string.IsNullOrEmpty((string)args["storeId"]) || (string)s["StoreId"] == (string)args["storeId"]));
            operations["ItemPriceCheck"] = args => Price(prices, (string)args["storeId"], Item(args));
            operations["ItemPriceCheckInTransaction"] = args =>
                Price(prices, OmniJson.Deserialize<RetailTransaction>(args["transaction"].ToString()).Terminal?.Store?.Id, Item(args));
            operations["CrossSellItemIdsGet"] = args => seed["CrossSellItems"][(string)args["itemId"]] ?? new JArray();
        }

        /// <summary>A record's variant fits the asked one; a record of no variant fits any.</summary>
        private static bool Same(JToken recorded, JToken asked) =>
            string.IsNullOrEmpty((string)recorded) || (string)recorded == (string)asked;

        private static RetailItem Item(JObject args) => OmniJson.Deserialize<RetailItem>(args["item"].ToString());

        /// <summary>The unit price with VAT in the store, less the item's offer discount there.</summary>
        private static decimal Price(SeedPrices prices, string storeId, RetailItem item)
        {
            decimal price = prices.GetItemPrice(storeId, item.Id, item.SelectedVariant?.Id, item.UnitOfMeasure?.Id) ?? 0m;
            return Math.Round(price * (100 - prices.GetItemDiscountPercentage(storeId, item.Id, item.SelectedVariant?.Id)) / 100, 2);
        }
    }
}
