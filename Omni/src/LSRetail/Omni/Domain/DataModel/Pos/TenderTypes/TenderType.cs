using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.DataModel.Pos.TenderTypes
{
    /// <summary>Normal: cash, currency, points; Deposit: card (EFT) tenders.</summary>
    public enum TenderTypeFunction { Normal, Deposit }

    public enum TenderTypeName { Cash, Card, Point }

    /// <summary>A way of paying in a store, with its rounding and its rules for paying too little or too much.</summary>
    public class TenderType
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public TenderTypeFunction Function { get; set; }
        public bool ValidOnMobilePOS { get; set; }
        /// <summary>The unit amounts of this tender are rounded to (0: none).</summary>
        public decimal RoundOff { get; set; }
        public RoundingMethod RoundOffType { get; set; }
        /// <summary>The currency code of a foreign-currency tender, empty for the store currency.</summary>
        public string CurrencyCode { get; set; }
        /// <summary>The tender change is given back in; null: this tender itself.</summary>
        public TenderType ChangeTenderType { get; set; }
        public bool UndertenderAllowed { get; set; } = true;
        public bool OvertenderAllowed { get; set; }
        /// <summary>The most change this tender may leave; 0: no limit.</summary>
        public decimal MaximumOvertenderAmount { get; set; }

        public TenderType() { }
        public TenderType(string id) { Id = id; }
    }
}
