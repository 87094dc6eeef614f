/*
 * Records one payment of a sale: its amount and tender type, where and by whom it was taken, and
 * for card payments the device's authorization result, verification method, identifiers and
 * receipts. Foreign-currency and point payments also carry the rate to the store currency. The
 * enums list the authorization states, payment kinds and cardholder verification methods a payment
 * can hold.
 */
using System;
using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;

namespace LSRetail.Omni.Domain.DataModel.Pos.Payments
{
    /// <summary>
    /// Undecided is the first member, so it is the status of a new payment until a result is set.
    /// </summary>
    public enum AuthorizationStatus { Undecided, Success, Declined, Failed, Aborted, PendingOriginalTransaction, SignatureNeeded }

    public enum PaymentTransactionType { Payment, Refund, TransactionTypeVoid, IncomeExpense }

    /// <summary>
    /// Undecided is also the default here, meaning no verification method has been recorded.
    /// </summary>
    public enum VerificationMethod { Undecided, Card, NYC, PIN, PINAndSignature, Signature, UID }

    /// <summary>A receipt a payment device made, by key ("CustomerReceiptInfo", "MerchantReceiptInfo").</summary>
    public class ReceiptInfo
    {
        public string Key { get; set; }
        public List<PrintLine> Value { get; set; }

        public ReceiptInfo() { }

        public ReceiptInfo(string key, List<PrintLine> value)
        {
            Key = key;
            Value = value;
        }
    }

    /// <summary>One payment of a sale: its amount in the tender's currency, and for cards the device's answer.</summary>
    public class Payment
    {
        /// <summary>
        /// This amount is in the tender's currency. With CurrencyExchRate set, Value times
        /// CurrencyFactor gives the store amount; e.g. 10 at factor 1.5 is 15.
        /// </summary>
        public Money Amount { get; set; }
        public TenderType TenderType { get; set; }
        public DateTime DateTime { get; set; }
        public string StoreId { get; set; }
        public string TerminalId { get; set; }
        public string StaffId { get; set; }
        public string AuthenticationCode { get; set; }
        public string CardNumber { get; set; }
        public string CardType { get; set; }
        public string EFTMessage { get; set; }
        public string EFTTransactionId { get; set; }
        public string TransactionId { get; set; }
        public VerificationMethod VerificationMethod { get; set; }
        public AuthorizationStatus AuthorizationStatus { get; set; }
        public PaymentTransactionType TransactionType { get; set; }
        /// <summary>
        /// Starts as an empty list, so receipts from the device can be added without a null check;
        /// each entry holds one receipt's print lines under its key.
        /// </summary>
        public List<ReceiptInfo> ReceiptInfo { get; set; } = new List<ReceiptInfo>();
        /// <summary>Set for foreign-currency and point tenders: the rate to the store currency.</summary>
        public CurrencyExchRate CurrencyExchRate { get; set; }
    }
}
