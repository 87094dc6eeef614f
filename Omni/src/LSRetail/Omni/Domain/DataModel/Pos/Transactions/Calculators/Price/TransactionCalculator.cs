namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price
{
    /// <summary>Sets the prices, offer discounts and VAT rates of a transaction's lines from local data.</summary>
    public abstract class TransactionCalculator
    {
        public abstract void Calculate(RetailTransaction transaction);
    }
}
