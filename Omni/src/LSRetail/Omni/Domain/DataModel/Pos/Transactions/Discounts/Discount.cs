using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions.Discounts
{
    public enum DiscountEntryType { Amount, Percentage }

    /// <summary>A manual discount as entered: a percentage or an amount; Amount holds the money it comes to.</summary>
    public class Discount
    {
        public DiscountEntryType EntryType { get; set; }
        public decimal Percentage { get; set; }
        public Money Amount { get; set; }
    }
}
