/*
 * Exercises RetailTransaction's totals, discount limits, rounding, tendering and voiding, with
 * Calculation reading prices and VAT from an in-memory MasterData. Each sale gets its own master
 * data and a EUR store. Every line's price and VAT are stored before the line is added. Payments
 * use either the Cash tender, with 0.05 rounding and capped over-tendering, or ad-hoc tender types
 * built in a test.
 */
using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Payments.Exception;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.Services.Pos.Calculation;
using Newtonsoft.Json;
using Xunit;

namespace Tests.Domain
{
    /// <summary>The sale rules of RetailTransaction, calculated offline by Calculation over in-memory master data.</summary>
    public class TransactionRulesTests
    {
        /// <summary>Prices (with VAT), offer discounts and VAT rates by item id.</summary>
        private class MasterData : IPriceRepository, IDiscountRepository, ITaxRepository
        {
            /// <summary>
            /// Keyed by item id only; store, variant and unit are ignored, and an unknown item has
            /// no price (null).
            /// </summary>
            public Dictionary<string, decimal> Prices = new Dictionary<string, decimal>();
            public Dictionary<string, decimal> Vat = new Dictionary<string, decimal>();

            public decimal? GetItemPrice(string storeId, string itemId, string variantId, string unitOfMeasureId)
            {
                return Prices.TryGetValue(itemId, out var price) ? price : (decimal?)null;
            }

            /// <summary>
            /// Always 0, so the only discounts in these tests are the manual ones they set.
            /// </summary>
            public decimal GetItemDiscountPercentage(string storeId, string itemId, string variantId)
            {
                return 0;
            }

            public decimal GetItemTaxPercentage(string storeId, string itemId)
            {
                return Vat.TryGetValue(itemId, out var vat) ? vat : 0;
            }
        }

        /// <summary>
        /// RoundOffAmount 0.01 rounds the currency to cents.
        /// </summary>
        private static readonly Currency Eur = new Currency("EUR") { Prefix = "€", RoundOffAmount = 0.01m };

        /// <summary>
        /// Cash rounds to the nearest 0.05 and allows paying up to 50 above the balance.
        /// </summary>
        private static readonly TenderType Cash = new TenderType("1")
        {
            Name = "Cash", RoundOff = 0.05m, RoundOffType = RoundingMethod.Nearest, OvertenderAllowed = true, MaximumOvertenderAmount = 50
        };

        /// <summary>
        /// One MasterData object fills all three repository roles of Calculation. The items get
        /// line numbers from 1 in the order given, which the tests use to address lines.
        /// </summary>
        private static RetailTransaction Sale(params (string id, decimal price, decimal vat, decimal qty)[] items)
        {
            var data = new MasterData();
            var terminal = new Terminal("P0001") { Store = new Store("S0001") { Currency = Eur }, Staff = new Staff("101") };
            var transaction = new RetailTransaction(terminal, new Calculation(data, data, data));
            foreach (var item in items)
            {
                data.Prices[item.id] = item.price;
                data.Vat[item.id] = item.vat;
                transaction.AddSaleLine(new RetailItem(item.id), item.qty, 0);
            }
            return transaction;
        }

        private static Payment Pay(TenderType tender, decimal amount)
        {
            return new Payment { Amount = new Money(amount, Eur), TenderType = tender };
        }

        [Fact]
        public void TotalsWithLineAndTotalDiscountsAndVatIncluded()
        {
            // Gross before the total discount is 2 x 10 + 4.50 = 24.50, since the voided line C is
            // excluded.
            var sale = Sale(("A", 10m, 25m, 2), ("B", 5m, 25m, 1), ("C", 4m, 0m, 1));
            sale.SetManualDiscountPercentage(2, 10);   // B: 5.00 - 0.50
            sale.VoidLine(3);                          // C does not count
            sale.SetManualDiscountPercentage(10);      // 10 % of 24.50 = 2.45, spread 2.00 / 0.45

            // 24.50 - 2.45 = 22.05. The total discount of 2.95 is the 0.50 line discount plus the
            // 2.45, and the net amount of 17.64 is 22.05 - 4.41. NumberOfItems is 3: two of A and
            // one of B.
            Assert.Equal(22.05m, sale.GrossAmount.Value);
            Assert.Equal(2.95m, sale.TotalDiscount.Value);
            Assert.Equal(4.41m, sale.TaxAmount.Value);       // 18.00 * 25/125 + 4.05 * 25/125
            Assert.Equal(17.64m, sale.NetAmount.Value);
            Assert.Equal(3m, sale.NumberOfItems);
            Assert.Equal(22.05m, sale.BalanceAmount.Value);
            Assert.True(sale.IsDirty);

            // The flag applies to one line only: the next line added becomes a return line with a
            // negative amount (-10 for one A), and the flag clears itself.
            sale.ReturnNextSaleLine = true;
            sale.AddSaleLine(new RetailItem("A"), 1, 0);
            Assert.True(sale.GetSaleLine(4).IsReturnLine);
            Assert.False(sale.ReturnNextSaleLine);
            Assert.Equal(-10m, sale.GetSaleLine(4).GrossAmount.Value);

            // A JSON round trip keeps the gross amount and all 4 lines, the voided one included.
            var copy = JsonConvert.DeserializeObject<RetailTransaction>(JsonConvert.SerializeObject(sale));
            Assert.Equal(sale.GrossAmount.Value, copy.GrossAmount.Value);
            Assert.Equal(4, copy.NumberOfSaleLines);
        }

        [Fact]
        public void DiscountLimitsThrow()
        {
            var sale = Sale(("A", 10m, 25m, 2));
            // A line discount over 100 % or above the line's 20.00 is refused. So is a total
            // discount over 100 % or above the 20.00 balance. A total discount on an empty sale
            // has its own exception for a zero gross amount.
            Assert.Throws<LineDiscountPercentageTooHighException>(() => sale.SetManualDiscountPercentage(1, 101));
            Assert.Throws<LineDiscountHigherThanSaleLineAmountException>(() => sale.SetManualDiscountAmount(1, 20.01m));
            Assert.Throws<TotalDiscountPercentageTooHighException>(() => sale.SetManualDiscountPercentage(150));
            Assert.Throws<TotalDiscountHighterThanTransactionBalanceException>(() => sale.SetManualDiscountAmount(21));
            Assert.Throws<TotalDiscountZeroGrossAmountException>(() => Sale().SetManualDiscountPercentage(10));

            // None of the refused calls changed the sale, so a 5.00 discount leaves 20 - 5 = 15.
            sale.SetManualDiscountAmount(5);
            Assert.Equal(15m, sale.BalanceAmount.Value);
        }

        [Fact]
        public void CashIsRoundedAndChangeGivenBack()
        {
            // 10.03 to the nearest 0.05 is 10.05. The display format uses the currency prefix, a
            // point for thousands and a decimal comma.
            Assert.Equal(10.05m, new Money(10.03m, Eur).RoundToUnit(0.05m, RoundingMethod.Nearest));
            Assert.Equal("€1.234,50", new Money(1234.5m, Eur).RoundForDisplay(true, DecimalUtils.DecimalFormat.DecimalComma));

            var exact = Sale(("A", 10.03m, 0m, 1));
            // Paying the Cash-rounded 10.05 on a 10.03 sale leaves a balance of 0, and the sale is
            // Posted.
            exact.AddTenderLine(Pay(Cash, 10.05m));
            Assert.Equal(0m, exact.BalanceAmount.Value);
            Assert.Equal(TransactionStatus.Posted, exact.GetStatus(false));

            var more = Sale(("A", 10.03m, 0m, 1));
            more.AddTenderLine(Pay(Cash, 20m));
            Assert.Equal(TransactionStatus.CashBack, more.GetStatus(false));
            // The change is -(20 - 10.05) = -9.95. Adding it as a tender line turns CashBack into
            // Posted.
            var change = more.GetChangeBackPayment();
            Assert.Equal(-9.95m, change.Amount.Value);
            more.AddTenderLine(change);
            Assert.Equal(TransactionStatus.Posted, more.GetStatus(false));

            var foreign = Sale(("A", 30m, 0m, 1));
            foreign.AddCurrencyTenderLine(new Payment
            {
                Amount = new Money(10m, new Currency("USD")), TenderType = new TenderType("5"),
                CurrencyExchRate = new CurrencyExchRate { CurrencyCode = "USD", CurrencyFactor = 1.5m }
            });
            // 10 USD at factor 1.5 counts as 15 towards the 30 sale, and the status then reads
            // Balanced.
            Assert.Equal(15m, foreign.PaymentAmount.Value);
            Assert.Equal(TransactionStatus.Balanced, foreign.GetStatus(false));
        }

        [Fact]
        public void TenderTypeRulesRefuseUnderAndOvertendering()
        {
            var sale = Sale(("A", 10m, 0m, 1));
            var card = new TenderType("3") { UndertenderAllowed = false, OvertenderAllowed = false };
            // This card tender refuses 5 (under the 10 balance) and 11 (over it). Cash refuses 100
            // because the 90 over exceeds its 50 limit.
            Assert.Throws<UndertenderingNotAllowedException>(() => sale.AddTenderLine(Pay(card, 5m)));
            Assert.Throws<OvertenderingNotAllowedException>(() => sale.AddTenderLine(Pay(card, 11m)));
            Assert.Throws<OvertenderingExceedsAllowedLimitException>(() => sale.AddTenderLine(Pay(Cash, 100m)));
            // Refused payments leave no tender line behind.
            Assert.Empty(sale.TenderLines);

            sale.AddTenderLine(Pay(card, 10m));
            Assert.Equal(TransactionStatus.Posted, sale.GetStatus(false));
        }

        [Fact]
        public void VoidingIsRefusedWhileTenderLinesAreActive()
        {
            var sale = Sale(("A", 10m, 25m, 1));
            sale.AddTenderLine(Pay(Cash, 5m));
            Assert.Throws<VoidingDueToTenderlinesExceptions>(() => sale.VoidTransaction());

            sale.VoidTenderLine(1);
            sale.VoidTransaction();
            Assert.True(sale.Voided);
            Assert.Equal(TransactionStatus.Posted, sale.GetStatus(false));
        }
    }
}
