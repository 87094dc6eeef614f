// Stand-in for the back office's returns and suspended sales: a posted sale found by its receipt number
// with what each line can still return, refunds calculated and posted against it (the returned quantities
// come off what is left), and sales suspended under an identifier for their store, listed and recalled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Returns
    {
        public static void Register(Dictionary<string, Func<JObject, JToken>> operations, Sales sales)
        {
            var suspended = new List<(SuspendedTransaction Key, JToken Transaction)>();
            Func<JObject, JToken> calculate = operations["TransactionCalculate"], post = operations["TransactionPost"];
            operations["TransactionGetByReceiptNo"] = args => Json(Receipt(sales, (string)args["receiptNumber"]));
            operations["RefundCalculate"] = args => calculate(new JObject { ["transaction"] = Json(Refund(sales, args)) });
            operations["RefundPost"] = args => post(new JObject { ["transaction"] = Json(Refund(sales, args)) });
            operations["TransactionSuspend"] = args =>
            {
                RetailTransaction transaction = Transaction(args);
                var key = new SuspendedTransaction { Id = transaction.Id, SearchKey = (string)args["identifier"], Date = DateTime.Now, StoreId = transaction.Terminal.Store.Id };
                if (suspended.Any(s => s.Key.StoreId == key.StoreId && s.Key.SearchKey == key.SearchKey))
                    throw new LSOmniException(StatusCode.Error, "A sale is already suspended as " + key.SearchKey);
                suspended.Add((key, args["transaction"]));
                return null;
            };
            operations["SuspendedTransactionsGet"] = args => Json(suspended.Where(s => s.Key.StoreId == (string)args["storeId"]).Select(s => s.Key).ToList());
            operations["SuspendedTransactionRecall"] = args =>
            {
                int index = suspended.FindIndex(s => s.Key.StoreId == (string)args["storeId"] && s.Key.SearchKey == (string)args["identifier"]);
                if (index < 0)
                    return null;
                JToken transaction = suspended[index].Transaction;
                suspended.RemoveAt(index);
                return transaction;
            };
        }

        private static RetailTransaction Transaction(JObject args) => OmniJson.Deserialize<RetailTransaction>(args["transaction"].ToString());

        private static JToken Json(object value) => value == null ? null : JToken.Parse(OmniJson.Serialize(value));

        private static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static RetailTransaction Original(Sales sales, string receiptNumber) =>
            sales.Posted.FirstOrDefault(t => t.ReceiptNumber == receiptNumber && string.IsNullOrEmpty(t.RefundedReceiptNo) && !t.Voided);

        /// <summary>What is left to return of a line of the sale: its quantity less the lines of refunds posted against it.</summary>
        private static decimal Returnable(Sales sales, RetailTransaction original, SaleLine line) =>
            line.Quantity - sales.Posted.Where(t => t.RefundedReceiptNo == original.ReceiptNumber && !t.Voided)
                .SelectMany(t => t.SaleLines).Where(l => l.IsReturnLine && !l.Voided && l.OriginalTransactionLineNo == line.LineNumber).Sum(l => l.Quantity);

        /// <summary>The posted sale as the back office keeps it, or null (nothing) when no sale has the number.</summary>
        private static LoyTransaction Receipt(Sales sales, string receiptNumber)
        {
            RetailTransaction t = Original(sales, receiptNumber);
            if (t == null)
                return null;
            return new LoyTransaction
            {
                Id = t.TransactionNumber, ReceiptNumber = t.ReceiptNumber, TransactionNumber = t.TransactionNumber, Store = t.Terminal.Store, Terminal = t.Terminal.Id,
                Date = t.EndDateTime, Amount = Amount(t.GrossAmount.Value), NetAmount = Amount(t.NetAmount.Value), VatAmount = Amount(t.TaxAmount.Value), DiscountAmount = Amount(t.TotalDiscount.Value),
                SaleLines = t.SaleLines.Where(l => !l.Voided && !l.IsReturnLine).Select(l => new LoySaleLine
                {
                    LineNo = l.LineNumber, Item = new Item(l.Item.Id) { Description = l.Item.Description }, VariantReg = l.VariantReg, Uom = l.Item.UnitOfMeasure,
                    Quantity = l.Quantity, ReturnQuantity = Returnable(sales, t, l), Amount = Amount(l.GrossAmount.Value),
                    DiscountAmt = l.DiscountAmount?.Value ?? 0, DiscountAmount = Amount(l.DiscountAmount?.Value ?? 0)
                }).ToList(),
                TenderLines = t.TenderLines.Where(l => !l.Voided).Select(l => new LoyTenderLine { Type = l.Payment.TenderType?.Id, Amount = Amount(l.Payment.Amount.Value) }).ToList()
            };
        }

        /// <summary>A refund against a posted sale: each line back at the price it was sold at, no more than is left to return.</summary>
        private static RetailTransaction Refund(Sales sales, JObject args)
        {
            RetailTransaction refund = Transaction(args);
            RetailTransaction original = Original(sales, refund.RefundedReceiptNo)
                ?? throw new LSOmniException(StatusCode.NotFound, "Return transaction not found: " + refund.RefundedReceiptNo);
            foreach (SaleLine line in refund.SaleLines.Where(l => !l.Voided))
            {
                SaleLine sold = original.SaleLines.FirstOrDefault(l => l.LineNumber == line.OriginalTransactionLineNo && !l.Voided && !l.IsReturnLine)
                    ?? throw new LSOmniException(StatusCode.NotFound, "Receipt " + original.ReceiptNumber + " has no line " + line.OriginalTransactionLineNo);
                decimal left = Returnable(sales, original, sold);
                if (!refund.Voided && line.Quantity > left)
                    throw new LSOmniException(StatusCode.Error, "Only " + left.ToString("0.###", CultureInfo.InvariantCulture) + " of " + sold.Item.Description + " can be returned");
                line.Price = sold.Price;
                line.PriceOverridden = true;
            }
            return refund;
        }
    }
}
