namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators
{
    /// <summary>Prices of the local master data.</summary>
    public interface IPriceRepository
    {
        /// <summary>The unit price with VAT of an item (its variant and unit of measure when given; null/empty: the item's own price); null if the item has no price.</summary>
        decimal? GetItemPrice(string storeId, string itemId, string variantId, string unitOfMeasureId);
    }

    /// <summary>Discounts (offers) of the local master data.</summary>
    public interface IDiscountRepository
    {
        /// <summary>The discount percentage an offer gives the item (its variant when given) in the store now; 0 without one.</summary>
        decimal GetItemDiscountPercentage(string storeId, string itemId, string variantId);
    }

    /// <summary>VAT setup of the local master data.</summary>
    public interface ITaxRepository
    {
        /// <summary>The VAT percentage of the item in the store (e.g. 24 for 24 %); 0 without VAT.</summary>
        decimal GetItemTaxPercentage(string storeId, string itemId);
    }
}
