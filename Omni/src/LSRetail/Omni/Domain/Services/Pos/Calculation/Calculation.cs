/*
 * Gives each sale line its price, periodic discount percentage and tax percentage from local data,
 * acting as the TransactionCalculator of a transaction. The constructor keeps the price and
 * discount repositories and wraps the tax repository in one VATTaxCalculator. Calculate then walks
 * the sale lines once, in order, changing each line in place.
 */
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax;

namespace LSRetail.Omni.Domain.Services.Pos.Calculation
{
    /// <summary>
    /// The offline calculation: each line gets its price (unless overridden), offer discount and VAT rate
    /// from the local master data; the transaction then computes its amounts and totals.
    /// </summary>
    public class Calculation : TransactionCalculator
    {
        private readonly IPriceRepository priceRepository;
        private readonly IDiscountRepository discountRepository;
        /// <summary>
        /// Built once per Calculation in the constructor and reused for every line of every
        /// transaction it calculates.
        /// </summary>
        private readonly VATTaxCalculator taxCalculator;

        public Calculation(IPriceRepository priceRepository, IDiscountRepository discountRepository, ITaxRepository taxRepository)
        {
            this.priceRepository = priceRepository;
            this.discountRepository = discountRepository;
            taxCalculator = new VATTaxCalculator(taxRepository);
        }

        public override void Calculate(RetailTransaction transaction)
        {
            // This is null when the transaction has no terminal or the terminal has no store, and
            // it is passed on as null to the repositories.
            var storeId = transaction.Terminal?.Store?.Id;
            foreach (var line in transaction.SaleLines)
            {
                // A line with no item keeps the price, discount and tax it already has.
                if (line.Item == null)
                {
                    continue;
                }
                var variantId = line.VariantReg?.Id;
                if (!line.PriceOverridden)
                {
                    var price = priceRepository.GetItemPrice(storeId, line.Item.Id, variantId, line.Item.UnitOfMeasure?.Id);
                    // When no local price is found, the line keeps its current price.
                    if (price.HasValue)
                    {
                        line.Price = price.Value;
                    }
                }
                // The discount and tax are refreshed on every pass, even for a line whose price
                // was overridden.
                line.PeriodicDiscountPercentage = discountRepository.GetItemDiscountPercentage(storeId, line.Item.Id, variantId);
                line.TaxPercentage = taxCalculator.GetItemTaxPercentage(line.Item, transaction);
            }
        }
    }
}
