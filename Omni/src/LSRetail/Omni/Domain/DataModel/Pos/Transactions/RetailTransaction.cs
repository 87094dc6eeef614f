using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Members;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Discounts;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>
    /// A sale (or return) at the point of sale: its lines, manual discounts, tenders and totals. Prices
    /// include VAT. The totals are stored and recomputed after every change, so that they travel with the
    /// transaction as JSON; Calculate() also looks up prices, offers and VAT through the calculator.
    /// </summary>
    public class RetailTransaction : PayableTransaction
    {
        public string TransactionNumber { get; set; }
        public string ReceiptNumber { get; set; }
        public DateTime BeginDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public bool Voided { get; set; }
        public bool OfflinePosted { get; set; }
        /// <summary>True after a local change until the server has calculated the transaction.</summary>
        public bool IsDirty { get; set; }
        /// <summary>The next item added becomes a return line.</summary>
        public bool ReturnNextSaleLine { get; set; }

        public string RefundedReceiptNo { get; set; }
        public string RefundedFromStoreNo { get; set; }
        public string RefundedFromTerminalNo { get; set; }
        public string RefundedFromTransNo { get; set; }

        public List<SaleLine> SaleLines { get; set; } = new List<SaleLine>();
        public List<IncomeExpenseLine> IncomeExpenseLines { get; set; } = new List<IncomeExpenseLine>();
        /// <summary>The manual discount on the whole transaction; null without one.</summary>
        public Discount ManualDiscount { get; set; }

        public MemberContact LoyaltyContact { get; set; }
        public Customer Customer { get; set; }

        public Money GrossAmount { get; set; }
        public Money NetAmount { get; set; }
        public Money TaxAmount { get; set; }
        public Money TotalDiscount { get; set; }
        public Money PaymentAmount { get; set; }
        public Money BalanceAmount { get; set; }
        public Money IncomeExpenseAmount { get; set; }
        public decimal NumberOfItems { get; set; }

        /// <summary>Looks up prices, offers and VAT offline; not stored, set again when a transaction is loaded.</summary>
        [JsonIgnore]
        public TransactionCalculator Calculator { get; set; }

        [JsonIgnore]
        public bool IsRefundByReceiptTransaction
        {
            get { return !string.IsNullOrEmpty(RefundedReceiptNo); }
        }

        [JsonIgnore]
        public int NumberOfSaleLines
        {
            get { return SaleLines.Count; }
        }

        public RetailTransaction()
        {
        }

        public RetailTransaction(Terminal terminal, TransactionCalculator calculator)
        {
            Id = Guid.NewGuid().ToString();
            Terminal = terminal;
            Calculator = calculator;
            BeginDateTime = DateTime.UtcNow;
            CalculateTotals();
        }

        public bool IsEmpty()
        {
            return SaleLines.Count == 0;
        }

        public SaleLine GetSaleLine(int lineNumber)
        {
            return SaleLines.First(l => l.LineNumber == lineNumber);
        }

        #region Lines

        /// <summary>
        /// Adds an item (its SelectedVariant) as a new line. A negative quantity, or ReturnNextSaleLine, makes
        /// a return line; ReturnNextSaleLine holds for one line only.
        /// </summary>
        public SaleLine AddSaleLine(RetailItem item, decimal quantity, int originalTransactionLineNo)
        {
            var line = new SaleLine
            {
                LineNumber = SaleLines.Count + 1,
                Item = item,
                VariantReg = item.SelectedVariant,
                Quantity = Math.Abs(quantity),
                IsReturnLine = ReturnNextSaleLine || quantity < 0,
                OriginalTransactionLineNo = originalTransactionLineNo,
                LineDiscount = NoDiscount()
            };
            ReturnNextSaleLine = false;
            SaleLines.Add(line);
            Changed();
            return line;
        }

        /// <summary>Voids a line, or brings a voided line back.</summary>
        public void VoidLine(int lineNumber)
        {
            var line = GetSaleLine(lineNumber);
            line.Voided = !line.Voided;
            Changed();
        }

        public void IncrementQty(int lineNumber)
        {
            GetSaleLine(lineNumber).Quantity += 1;
            Changed();
        }

        /// <summary>Takes one off the quantity, down to zero.</summary>
        public void DecrementQty(int lineNumber)
        {
            var line = GetSaleLine(lineNumber);
            line.Quantity = Math.Max(0, line.Quantity - 1);
            Changed();
        }

        public void SetQty(int lineNumber, decimal quantity)
        {
            GetSaleLine(lineNumber).Quantity = Math.Abs(quantity);
            Changed();
        }

        /// <summary>Sets the unit price with VAT by hand; the calculator no longer changes it.</summary>
        public void PriceOverride(int lineNumber, decimal price)
        {
            var line = GetSaleLine(lineNumber);
            line.Price = price;
            line.PriceOverridden = true;
            Changed();
        }

        /// <summary>A line discount in percent (0 removes it); over 100 % throws LineDiscountPercentageTooHighException.</summary>
        public void SetManualDiscountPercentage(int lineNumber, decimal percentage)
        {
            if (percentage > 100 || percentage < 0)
            {
                throw new LineDiscountPercentageTooHighException();
            }
            GetSaleLine(lineNumber).LineDiscount = new Discount
            {
                EntryType = DiscountEntryType.Percentage,
                Percentage = percentage,
                Amount = new Money(0, StoreCurrency)
            };
            Changed();
        }

        /// <summary>A line discount amount (0 removes it); more than the line's amount throws LineDiscountHigherThanSaleLineAmountException.</summary>
        public void SetManualDiscountAmount(int lineNumber, decimal amount)
        {
            var line = GetSaleLine(lineNumber);
            if (amount > AmountBeforeManualDiscount(line) || amount < 0)
            {
                throw new LineDiscountHigherThanSaleLineAmountException();
            }
            line.LineDiscount = new Discount
            {
                EntryType = DiscountEntryType.Amount,
                Amount = new Money(amount, StoreCurrency)
            };
            Changed();
        }

        #endregion

        #region Transaction

        /// <summary>
        /// A discount in percent on the whole sale (0 removes it). Over 100 % throws
        /// TotalDiscountPercentageTooHighException; nothing to discount throws TotalDiscountZeroGrossAmountException.
        /// </summary>
        public void SetManualDiscountPercentage(decimal percentage)
        {
            if (percentage > 100 || percentage < 0)
            {
                throw new TotalDiscountPercentageTooHighException();
            }
            if (percentage > 0 && DiscountableAmount() == 0)
            {
                throw new TotalDiscountZeroGrossAmountException();
            }
            ManualDiscount = new Discount
            {
                EntryType = DiscountEntryType.Percentage,
                Percentage = percentage,
                Amount = new Money(0, StoreCurrency)
            };
            Changed();
        }

        /// <summary>
        /// A discount amount on the whole sale (0 removes it); more than the balance without this discount
        /// throws TotalDiscountHighterThanTransactionBalanceException.
        /// </summary>
        public void SetManualDiscountAmount(decimal amount)
        {
            var currentDiscount = SaleLines.Where(l => !l.Voided && !l.IsReturnLine).Sum(l => l.TotalDiscountAmount);
            if (amount < 0 || amount > (BalanceAmount?.Value ?? 0) + currentDiscount || amount > DiscountableAmount())
            {
                throw new TotalDiscountHighterThanTransactionBalanceException();
            }
            ManualDiscount = new Discount
            {
                EntryType = DiscountEntryType.Amount,
                Amount = new Money(amount, StoreCurrency)
            };
            Changed();
        }

        /// <summary>Voids the whole sale; not while tender lines are active (VoidingDueToTenderlinesExceptions).</summary>
        public void VoidTransaction()
        {
            if (TenderLines.Any(l => !l.Voided))
            {
                throw new VoidingDueToTenderlinesExceptions();
            }
            Voided = true;
            CalculateTotals();
        }

        /// <summary>
        /// Posted when nothing is left to pay (or the sale is voided); CashBack when overpaid (overrefunded in
        /// refund mode), change is due; Balanced while an amount is open.
        /// </summary>
        public TransactionStatus GetStatus(bool refundMode)
        {
            var balance = Round(BalanceAmount?.Value ?? 0);
            if (Voided || balance == 0)
            {
                return TransactionStatus.Posted;
            }
            var overpaid = refundMode ? balance > 0 : balance < 0;
            return overpaid ? TransactionStatus.CashBack : TransactionStatus.Balanced;
        }

        public void AddLoyaltyContact(MemberContact contact)
        {
            LoyaltyContact = contact;
            IsDirty = true;
        }

        public void RemoveLoyaltyContact()
        {
            LoyaltyContact = null;
            IsDirty = true;
        }

        public void AddCustomer(Customer customer)
        {
            Customer = customer;
            IsDirty = true;
        }

        public void ClearCustomer()
        {
            Customer = null;
            IsDirty = true;
        }

        /// <summary>Books an amount to an income/expense account, referencing a tender (e.g. the card surcharge of an EFT payment).</summary>
        public IncomeExpenseLine AddIncomeExpenseLine(string accountNo, decimal amount, string tenderLineReference)
        {
            var line = new IncomeExpenseLine
            {
                LineNumber = IncomeExpenseLines.Count + 1,
                AccountNo = accountNo,
                Amount = new Money(amount, StoreCurrency),
                TenderLineReference = tenderLineReference
            };
            IncomeExpenseLines.Add(line);
            CalculateTotals();
            return line;
        }

        #endregion

        #region Calculation

        /// <summary>Looks up prices, offers and VAT with the calculator (when there is one) and recomputes the totals.</summary>
        public void Calculate()
        {
            Calculator?.Calculate(this);
            CalculateTotals();
        }

        private void Changed()
        {
            IsDirty = true;
            Calculate();
        }

        private Discount NoDiscount()
        {
            return new Discount { EntryType = DiscountEntryType.Amount, Amount = new Money(0, StoreCurrency) };
        }

        private decimal Sign(SaleLine line)
        {
            return line.IsReturnLine ? -1 : 1;
        }

        private decimal OfferDiscount(SaleLine line)
        {
            return Round(line.Quantity * line.Price * line.PeriodicDiscountPercentage / 100);
        }

        /// <summary>The line's amount after offers, before manual discounts (positive).</summary>
        private decimal AmountBeforeManualDiscount(SaleLine line)
        {
            return Round(line.Quantity * line.Price) - OfferDiscount(line);
        }

        private decimal LineManualDiscount(SaleLine line)
        {
            var discount = line.LineDiscount;
            if (discount == null)
            {
                return 0;
            }
            var before = AmountBeforeManualDiscount(line);
            var amount = discount.EntryType == DiscountEntryType.Percentage
                ? Round(before * discount.Percentage / 100)
                : discount.Amount?.Value ?? 0;
            return Math.Min(amount, before);
        }

        /// <summary>The sum of the active sale lines after line discounts: what a total discount applies to.</summary>
        private decimal DiscountableAmount()
        {
            return SaleLines.Where(l => !l.Voided && !l.IsReturnLine).Sum(l => AmountBeforeManualDiscount(l) - LineManualDiscount(l));
        }

        protected override decimal AmountDue
        {
            get { return Voided ? 0 : GrossAmount?.Value ?? 0; }
        }

        /// <summary>
        /// Computes every line's discounts, gross, VAT (included in the price) and net, spreads the total
        /// manual discount over the sold lines in proportion to their amounts (the rest on the last), and sums
        /// the transaction's totals.
        /// </summary>
        protected override void CalculateTotals()
        {
            var currency = StoreCurrency;
            var active = SaleLines.Where(l => !l.Voided).ToList();
            var discountable = active.Where(l => !l.IsReturnLine).ToList();
            var baseTotal = DiscountableAmount();

            decimal totalDiscount = 0;
            if (ManualDiscount != null && baseTotal > 0)
            {
                totalDiscount = ManualDiscount.EntryType == DiscountEntryType.Percentage
                    ? Round(baseTotal * ManualDiscount.Percentage / 100)
                    : Math.Min(ManualDiscount.Amount?.Value ?? 0, baseTotal);
                if (ManualDiscount.EntryType == DiscountEntryType.Percentage)
                {
                    ManualDiscount.Amount = new Money(totalDiscount, currency);
                }
            }

            decimal spread = 0;
            foreach (var line in SaleLines)
            {
                line.TotalDiscountAmount = 0;
            }
            for (var i = 0; i < discountable.Count; i++)
            {
                var line = discountable[i];
                var lineBase = AmountBeforeManualDiscount(line) - LineManualDiscount(line);
                var share = i == discountable.Count - 1
                    ? totalDiscount - spread
                    : (baseTotal == 0 ? 0 : Round(totalDiscount * lineBase / baseTotal));
                line.TotalDiscountAmount = share;
                spread += share;
            }

            decimal gross = 0, tax = 0, discount = 0, items = 0;
            foreach (var line in SaleLines)
            {
                var sign = Sign(line);
                var manual = LineManualDiscount(line);
                if (line.LineDiscount == null)
                {
                    line.LineDiscount = NoDiscount();
                }
                line.LineDiscount.Amount = new Money(manual, currency);
                var lineDiscount = OfferDiscount(line) + manual + line.TotalDiscountAmount;
                var lineGross = sign * (Round(line.Quantity * line.Price) - lineDiscount);
                var lineTax = Round(lineGross * line.TaxPercentage / (100 + line.TaxPercentage));
                line.UnitPriceWithTax = new Money(line.Price, currency);
                line.GrossAmount = new Money(lineGross, currency);
                line.TaxAmount = new Money(lineTax, currency);
                line.NetAmount = new Money(lineGross - lineTax, currency);
                line.DiscountAmount = new Money(sign * lineDiscount, currency);
                if (!line.Voided)
                {
                    gross += lineGross;
                    tax += lineTax;
                    discount += sign * lineDiscount;
                    items += line.Quantity;
                }
            }

            var incomeExpense = IncomeExpenseLines.Where(l => !l.Voided).Sum(l => l.Amount?.Value ?? 0);
            gross += incomeExpense;

            IncomeExpenseAmount = new Money(incomeExpense, currency);
            GrossAmount = new Money(gross, currency);
            TaxAmount = new Money(tax, currency);
            NetAmount = new Money(gross - tax, currency);
            TotalDiscount = new Money(discount, currency);
            NumberOfItems = items;
            var paid = TenderedAmount();
            PaymentAmount = new Money(paid, currency);
            BalanceAmount = new Money(Round(AmountDue + RoundingAmount - paid), currency);
        }

        #endregion
    }
}
