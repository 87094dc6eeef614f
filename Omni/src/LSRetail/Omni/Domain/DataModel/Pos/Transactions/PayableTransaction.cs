using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Payments.Exception;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;

namespace LSRetail.Omni.Domain.DataModel.Pos.Transactions
{
    /// <summary>A transaction that is paid with tender lines: the tendering rules, cash rounding and change.</summary>
    public abstract class PayableTransaction
    {
        public string Id { get; set; }
        public Terminal Terminal { get; set; }
        public List<PaymentLine> TenderLines { get; set; } = new List<PaymentLine>();
        /// <summary>Set while a card payment's result may have been lost; the payment screen recovers it first.</summary>
        public bool CouldHaveLostPaymentData { get; set; }
        /// <summary>What cash rounding added to (or took from) the amount to pay.</summary>
        public decimal RoundingAmount { get; set; }

        /// <summary>The amount to pay, in the store currency, before tenders.</summary>
        protected abstract decimal AmountDue { get; }

        /// <summary>Recomputes the stored totals after a change.</summary>
        protected abstract void CalculateTotals();

        [JsonIgnore]
        protected Currency StoreCurrency
        {
            get { return Terminal?.Store?.Currency; }
        }

        /// <summary>The decimals of the store currency (the scale of its RoundOffAmount), 2 without one.</summary>
        protected int CurrencyDecimals()
        {
            var roundOff = StoreCurrency?.RoundOffAmount ?? 0;
            return roundOff > 0 ? (decimal.GetBits(roundOff)[3] >> 16) & 0xFF : 2;
        }

        protected decimal Round(decimal value)
        {
            return Math.Round(value, CurrencyDecimals(), MidpointRounding.AwayFromZero);
        }

        /// <summary>A payment's amount in the store currency: foreign currency and points convert at the payment's rate.</summary>
        public decimal AmountInStoreCurrency(Payment payment)
        {
            var value = payment.Amount?.Value ?? 0;
            if (payment.CurrencyExchRate != null)
            {
                value *= payment.CurrencyExchRate.CurrencyFactor;
            }
            return Round(value);
        }

        /// <summary>Whether a tender line paid: a voided line, a declined, failed or cancelled card payment and the record of a card void stay on the sale but paid nothing.</summary>
        public static bool Paid(PaymentLine l)
        {
            return !l.Voided && l.Payment.TransactionType != PaymentTransactionType.TransactionTypeVoid
                   && l.Payment.AuthorizationStatus != AuthorizationStatus.Declined && l.Payment.AuthorizationStatus != AuthorizationStatus.Failed
                   && l.Payment.AuthorizationStatus != AuthorizationStatus.Aborted;
        }

        /// <summary>The sum of the tender lines that paid, in the store currency.</summary>
        protected decimal TenderedAmount()
        {
            return TenderLines.Where(Paid).Sum(l => AmountInStoreCurrency(l.Payment));
        }

        /// <summary>The open amount before tenders are taken off, with the rounding already made.</summary>
        protected decimal OpenAmount()
        {
            return Round(AmountDue + RoundingAmount - TenderedAmount());
        }

        /// <summary>
        /// Checks the tender type's rules for an amount (store currency) against the open balance rounded to
        /// the tender's unit: paying less than it needs UndertenderAllowed; paying more needs OvertenderAllowed
        /// and stays within MaximumOvertenderAmount (0: no limit). Refunds (negative balance) are mirrored.
        /// </summary>
        public void ValidateTender(TenderType tenderType, decimal amount)
        {
            var balance = RoundedBalance(tenderType, OpenAmount());
            var direction = balance >= 0 ? 1 : -1;
            var difference = direction * (amount - balance);
            if (difference < 0 && !tenderType.UndertenderAllowed)
            {
                throw new UndertenderingNotAllowedException();
            }
            if (difference > 0)
            {
                if (!tenderType.OvertenderAllowed)
                {
                    throw new OvertenderingNotAllowedException();
                }
                if (tenderType.MaximumOvertenderAmount > 0 && difference > tenderType.MaximumOvertenderAmount)
                {
                    throw new OvertenderingExceedsAllowedLimitException();
                }
            }
        }

        private decimal RoundedBalance(TenderType tenderType, decimal balance)
        {
            if (tenderType == null || tenderType.RoundOff <= 0)
            {
                return balance;
            }
            return new Money(balance, StoreCurrency).RoundToUnit(tenderType.RoundOff, tenderType.RoundOffType);
        }

        /// <summary>Adds a payment in the store currency (cash, card, change).</summary>
        public void AddTenderLine(Payment payment)
        {
            AddPaymentLine(payment);
        }

        /// <summary>Adds a payment in a foreign currency; its CurrencyExchRate converts it to the store currency.</summary>
        public void AddCurrencyTenderLine(Payment payment)
        {
            if (payment.CurrencyExchRate == null)
            {
                throw new ArgumentException("A currency tender needs an exchange rate.");
            }
            AddPaymentLine(payment);
        }

        /// <summary>Adds a payment in loyalty points; its CurrencyExchRate gives the money one point is worth.</summary>
        public void AddPointTenderLine(Payment payment)
        {
            if (payment.CurrencyExchRate == null)
            {
                throw new ArgumentException("A point tender needs an exchange rate.");
            }
            AddPaymentLine(payment);
        }

        /// <summary>
        /// Validates the payment against its tender type, then adds it. When it settles the balance rounded to
        /// the tender's RoundOff, the rounding difference is kept in RoundingAmount so the balance comes to zero.
        /// </summary>
        private void AddPaymentLine(Payment payment)
        {
            var amount = AmountInStoreCurrency(payment);
            var balance = OpenAmount();
            if (payment.TenderType != null)
            {
                ValidateTender(payment.TenderType, amount);
                var rounded = RoundedBalance(payment.TenderType, balance);
                if (rounded != balance && Math.Sign(amount) == Math.Sign(rounded) && Math.Abs(amount) >= Math.Abs(rounded))
                {
                    RoundingAmount += rounded - balance;
                }
            }
            if (payment.DateTime == default(DateTime))
            {
                payment.DateTime = DateTime.UtcNow;
            }
            payment.StoreId = payment.StoreId ?? Terminal?.Store?.Id;
            payment.TerminalId = payment.TerminalId ?? Terminal?.Id;
            payment.StaffId = payment.StaffId ?? Terminal?.Staff?.Id;
            TenderLines.Add(new PaymentLine
            {
                LineNumber = TenderLines.Count == 0 ? 1 : TenderLines.Max(l => l.LineNumber) + 1,
                Payment = payment
            });
            CalculateTotals();
        }

        /// <summary>Voids a tender line; the cash rounding made so far no longer holds and is dropped.</summary>
        public void VoidTenderLine(int lineNumber)
        {
            var line = TenderLines.First(l => l.LineNumber == lineNumber);
            line.Voided = true;
            RoundingAmount = 0;
            CalculateTotals();
        }

        /// <summary>
        /// The change for an overpaid transaction: a negative payment of the open balance rounded to the change
        /// tender's unit, in the change tender of the last active tender line (or that tender itself).
        /// </summary>
        public Payment GetChangeBackPayment()
        {
            var lastTender = TenderLines.LastOrDefault(l => !l.Voided)?.Payment.TenderType;
            var changeTender = lastTender?.ChangeTenderType ?? lastTender;
            var amount = RoundedBalance(changeTender, OpenAmount());
            return new Payment
            {
                Amount = new Money(amount, StoreCurrency),
                TenderType = changeTender,
                DateTime = DateTime.UtcNow,
                StoreId = Terminal?.Store?.Id,
                TerminalId = Terminal?.Id,
                StaffId = Terminal?.Staff?.Id,
                TransactionType = PaymentTransactionType.Payment
            };
        }
    }
}
