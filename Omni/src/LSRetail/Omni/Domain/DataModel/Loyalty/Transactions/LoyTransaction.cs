using System;
using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;

namespace LSRetail.Omni.Domain.DataModel.Loyalty.Transactions
{
    /// <summary>A posted sale as the server keeps it (member history, return by receipt); amounts come formatted.</summary>
    public class LoyTransaction
    {
        public string Id { get; set; }
        public string ReceiptNumber { get; set; }
        public string TransactionNumber { get; set; }
        public Store Store { get; set; }
        public string Terminal { get; set; }
        public DateTime? Date { get; set; }
        public string Amount { get; set; }
        public string NetAmount { get; set; }
        public string VatAmount { get; set; }
        public string DiscountAmount { get; set; }
        public List<LoySaleLine> SaleLines { get; set; } = new List<LoySaleLine>();
        public List<LoyTenderLine> TenderLines { get; set; } = new List<LoyTenderLine>();
    }

    /// <summary>A line of a posted sale; ReturnQuantity is what may still be returned.</summary>
    public class LoySaleLine
    {
        public int LineNo { get; set; }
        public Item Item { get; set; }
        public VariantRegistration VariantReg { get; set; }
        public UnitOfMeasure Uom { get; set; }
        public decimal Quantity { get; set; }
        public decimal ReturnQuantity { get; set; }
        public string Amount { get; set; }
        public decimal DiscountAmt { get; set; }
        public string DiscountAmount { get; set; }
    }

    public class LoyTenderLine
    {
        /// <summary>The tender type id.</summary>
        public string Type { get; set; }
        public string Amount { get; set; }
    }
}
