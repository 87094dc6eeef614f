using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.DataModel.Base.Setup
{
    /// <summary>A currency with its display symbols and rounding.</summary>
    public class Currency
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public string Prefix { get; set; }
        public string Postfix { get; set; }
        /// <summary>The smallest unit shown; its scale is the number of decimals.</summary>
        public decimal RoundOffAmount { get; set; } = 0.01m;
        /// <summary>The unit sale amounts in this currency are rounded to.</summary>
        public decimal RoundOffSales { get; set; }
        public RoundingMethod SaleRoundingMethod { get; set; }

        public Currency()
        {
        }

        public Currency(string id)
        {
            Id = id;
        }
    }
}
