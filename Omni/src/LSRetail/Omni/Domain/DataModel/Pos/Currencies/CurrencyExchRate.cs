namespace LSRetail.Omni.Domain.DataModel.Pos.Currencies
{
    /// <summary>The rate of a currency: one unit of it is worth CurrencyFactor in the store currency.</summary>
    public class CurrencyExchRate
    {
        public string CurrencyCode { get; set; }
        public decimal CurrencyFactor { get; set; } = 1;
    }

    /// <summary>A currency a store takes as tender.</summary>
    public class StoreTenderTypeCurrency
    {
        public string Id { get; set; }
        public string StoreId { get; set; }
        public string TenderTypeId { get; set; }
    }
}
