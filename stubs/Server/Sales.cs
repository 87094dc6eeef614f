// Stand-in for the back office's sales operations: posted sales (numbered after the terminal's last
// receipt), e-mailed receipts, its own receipt printer (the Epson TM the app names printer 0), X and Z
// reports of a terminal's period and the tender declarations and float entries of its staff. What it
// prints or mails it keeps, and writes to the console of the process it runs in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class Sales
    {
        private readonly JObject seed;
        /// <summary>Posted sales, oldest first; a Z report closes a terminal's period at the count it saw.</summary>
        private readonly List<RetailTransaction> posted = new List<RetailTransaction>();
        private readonly Dictionary<string, int> periodStart = new Dictionary<string, int>();
        private readonly List<JObject> shiftChanges = new List<JObject>();

        public Sales(JObject seed, Dictionary<string, Func<JObject, JToken>> operations)
        {
            this.seed = seed;
            operations["TerminalLastReceiptId"] = args => LastReceipt((string)args["terminalId"])?.ReceiptNumber ?? string.Empty;
            operations["TransactionPost"] = args => Post(Transaction(args));
            operations["ReceiptEmail"] = args => Mail((string)args["email"], Transaction(args));
            operations["ReceiptPrint"] = args => PrintReceipt(Find(args), (bool)args["printPaymentReceipts"]);
            operations["ReceiptPrintBuffer"] = args => new JArray(Receipt(Find(args)));
            operations["TenderReceiptPrint"] = args =>
                Print(TenderReceipt(OmniJson.Deserialize<PaymentLine>(args["tenderLine"].ToString()), (bool)args["customerReceipt"], (bool)args["printAsCopy"]));
            operations["XZReport"] = args => XZReport((string)args["terminalId"], (string)args["staffId"], (bool)args["isXReport"]);
            operations["ShiftChange"] = args => { shiftChanges.Add(args); return null; };
        }

        /// <summary>Each page the back office's printer printed, and each mail it sent (To, Subject, Lines).</summary>
        public List<List<string>> Printed { get; } = new List<List<string>>();
        public List<JObject> Mails { get; } = new List<JObject>();
        public IReadOnlyList<RetailTransaction> Posted => posted;

        private string PrinterName => (string)seed["BackOfficePrinter"];

        private static RetailTransaction Transaction(JObject args) => OmniJson.Deserialize<RetailTransaction>(args["transaction"].ToString());

        private RetailTransaction LastReceipt(string terminalId) => posted.LastOrDefault(t => t.Terminal?.Id == terminalId);

        private RetailTransaction Find(JObject args) =>
            posted.LastOrDefault(t => t.Terminal?.Id == (string)args["terminalId"] && t.TransactionNumber == (string)args["transactionNumber"])
            ?? throw new InvalidOperationException("No posted sale " + args["transactionNumber"] + " on terminal " + args["terminalId"]);

        /// <summary>Keeps the sale under the next receipt number after the terminal's last one.</summary>
        private JToken Post(RetailTransaction transaction)
        {
            string last = LastReceipt(transaction.Terminal.Id)?.ReceiptNumber ?? string.Empty;
            long number = (last.Length > 8 ? long.Parse(last.Substring(last.Length - 8)) : 0) + 1;
            transaction.TransactionNumber = number.ToString();
            transaction.ReceiptNumber = transaction.Terminal.Id + number.ToString("D8");
            posted.Add(transaction);
            return JToken.Parse(OmniJson.Serialize(transaction));
        }

        private JToken Mail(string email, RetailTransaction transaction)
        {
            var mail = new JObject { ["To"] = email, ["Subject"] = "Receipt " + transaction.ReceiptNumber, ["Lines"] = new JArray(Receipt(transaction)) };
            Mails.Add(mail);
            Console.WriteLine("back office mail to " + email + ": " + mail["Subject"] + Environment.NewLine + string.Join(Environment.NewLine, Receipt(transaction)));
            return null;
        }

        private JToken Print(List<string> lines)
        {
            Printed.Add(lines);
            Console.WriteLine("back office printer " + PrinterName + ":" + Environment.NewLine + string.Join(Environment.NewLine, lines));
            return PrinterName;
        }

        /// <summary>The report is printed here and its lines go back for the app's own printer.</summary>
        private JToken XZReport(string terminalId, string staffId, bool isX)
        {
            List<string> report = Report(terminalId, staffId, isX);
            Print(report);
            return new JArray(report);
        }

        private static string Amount(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        private static List<string> Receipt(RetailTransaction t)
        {
            var lines = new List<string> { t.Terminal.Store?.Description, "Receipt " + t.ReceiptNumber, (t.EndDateTime ?? t.BeginDateTime).ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) };
            lines.AddRange(t.SaleLines.Where(l => !l.Voided).Select(l => l.Item.Description + "  " + l.Quantity.ToString("0.###", CultureInfo.InvariantCulture) + " x " + Amount(l.Price) + "  " + Amount(l.GrossAmount.Value)));
            lines.Add("Total " + Amount(t.GrossAmount.Value) + " " + t.GrossAmount.Currency?.Id);
            lines.Add("Discount " + Amount(t.TotalDiscount.Value) + "  VAT " + Amount(t.TaxAmount.Value));
            if (t.RoundingAmount != 0)
                lines.Add("Rounding " + Amount(t.RoundingAmount));
            lines.AddRange(t.TenderLines.Where(PayableTransaction.Paid).Select(l => l.Payment.TenderType?.Name + "  " + Amount(l.Payment.Amount.Value) + " " + l.Payment.Amount.Currency?.Id));
            lines.Add("Staff " + t.Terminal.Staff?.Id);
            return lines;
        }

        /// <summary>The sale's receipt, and with it the customer receipts of its tender lines that have one.</summary>
        private JToken PrintReceipt(RetailTransaction transaction, bool paymentReceipts)
        {
            if (paymentReceipts)
                foreach (PaymentLine line in transaction.TenderLines.Where(l => l.Payment.ReceiptInfo.Count > 0))
                    Print(TenderReceipt(line, true, false));
            return Print(Receipt(transaction));
        }

        private static List<string> TenderReceipt(PaymentLine line, bool customer, bool copy)
        {
            var lines = new List<string> { (customer ? "Customer" : "Merchant") + " receipt" + (copy ? " (copy)" : "") };
            ReceiptInfo info = line.Payment.ReceiptInfo.FirstOrDefault(r => r.Key == (customer ? "CustomerReceiptInfo" : "MerchantReceiptInfo"));
            lines.AddRange(info?.Value?.Where(l => l.Text != null).Select(l => l.Text) ?? Enumerable.Empty<string>());
            lines.Add(line.Payment.TenderType?.Name + "  " + Amount(line.Payment.Amount.Value) + " " + line.Payment.Amount.Currency?.Id);
            return lines;
        }

        /// <summary>The terminal's sales, tenders, floats and declarations since its last Z report; a Z report starts the next period.</summary>
        private List<string> Report(string terminalId, string staffId, bool isX)
        {
            periodStart.TryGetValue(terminalId, out int from);
            List<RetailTransaction> sales = posted.Skip(from).Where(t => t.Terminal.Id == terminalId).ToList();
            List<JObject> shifts = shiftChanges.Where(s => (string)s["terminalId"] == terminalId).ToList();
            var lines = new List<string>
            {
                (isX ? "X report " : "Z report ") + terminalId + "  staff " + staffId,
                "Sales " + sales.Count + "  items " + sales.Sum(t => t.NumberOfItems).ToString("0.###", CultureInfo.InvariantCulture),
                "Total " + Amount(sales.Sum(t => t.GrossAmount.Value)),
                "Discount " + Amount(sales.Sum(t => t.TotalDiscount.Value)) + "  VAT " + Amount(sales.Sum(t => t.TaxAmount.Value))
            };
            lines.AddRange(sales.SelectMany(t => t.TenderLines.Where(PayableTransaction.Paid).Select(l => (l.Payment.TenderType?.Name, Value: t.AmountInStoreCurrency(l.Payment))))
                .GroupBy(p => p.Name).Select(g => g.Key + "  " + Amount(g.Sum(p => p.Value))));
            lines.Add("Float entries " + Amount(shifts.Where(s => (bool)s["isFloatEntry"]).Sum(s => (decimal)s["amount"])));
            lines.Add("Tender declarations " + Amount(shifts.Where(s => !(bool)s["isFloatEntry"]).Sum(s => (decimal)s["amount"])));
            if (!isX)
            {
                periodStart[terminalId] = posted.Count;
                shiftChanges.RemoveAll(s => (string)s["terminalId"] == terminalId);
            }
            return lines;
        }
    }
}
