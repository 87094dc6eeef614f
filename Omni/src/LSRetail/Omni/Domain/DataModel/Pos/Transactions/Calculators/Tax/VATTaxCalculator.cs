/*
 * Looks up an item's VAT percentage through a tax repository, for the store of the transaction's
 * terminal.
 */
using LSRetail.Omni.Domain.DataModel.Pos.Items;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax
{
    /// <summary>The VAT percentage of an item in the transaction's store.</summary>
    public class VATTaxCalculator
    {
        private readonly ITaxRepository taxRepository;

        public VATTaxCalculator(ITaxRepository taxRepository)
        {
            this.taxRepository = taxRepository;
        }

        public decimal GetItemTaxPercentage(RetailItem item, RetailTransaction transaction)
        {
            // The null-conditional chain passes a null store id when the transaction, terminal or
            // store is missing; item itself must not be null, since item.Id is read directly.
            return taxRepository.GetItemTaxPercentage(transaction?.Terminal?.Store?.Id, item.Id);
        }
    }
}
