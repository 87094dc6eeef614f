using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Discounts;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>A numbered line of a transaction; voided lines stay in the transaction.</summary>
    public abstract class BaseLine
    {
        public int LineNumber { get; set; }
        public bool Voided { get; set; }
    }

    /// <summary>An item sold (or returned) with its price, discounts and VAT. Quantity is never negative; a return line counts negative.</summary>
    public class SaleLine : BaseLine
    {
        public RetailItem Item { get; set; }
        public VariantRegistration VariantReg { get; set; }
        public decimal Quantity { get; set; }
        public bool IsReturnLine { get; set; }
        /// <summary>The line of the original sale this line returns (return by receipt), 0 otherwise.</summary>
        public int OriginalTransactionLineNo { get; set; }
        /// <summary>The unit price with VAT.</summary>
        public decimal Price { get; set; }
        public bool PriceOverridden { get; set; }
        /// <summary>The offer discount in percent the calculator found.</summary>
        public decimal PeriodicDiscountPercentage { get; set; }
        public decimal TaxPercentage { get; set; }
        /// <summary>The manual line discount; null without one.</summary>
        public Discount LineDiscount { get; set; }
        /// <summary>The line's share of the transaction's manual discount.</summary>
        public decimal TotalDiscountAmount { get; set; }

        // Amounts set by RetailTransaction's calculation (negative on return lines).
        public Money UnitPriceWithTax { get; set; }
        public Money GrossAmount { get; set; }
        public Money TaxAmount { get; set; }
        public Money NetAmount { get; set; }
        public Money DiscountAmount { get; set; }
    }

    /// <summary>A tender line: one payment.</summary>
    public class PaymentLine : BaseLine
    {
        public Payment Payment { get; set; }
    }

    /// <summary>An amount booked to an income/expense account (e.g. a card surcharge), referencing the tender it belongs to.</summary>
    public class IncomeExpenseLine : BaseLine
    {
        public string AccountNo { get; set; }
        public Money Amount { get; set; }
        public string TenderLineReference { get; set; }

        public void Void()
        {
            Voided = true;
        }
    }
}
