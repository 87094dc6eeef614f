/*
 * Prints payment slips, whole transaction receipts and X/Z reports, either on a device printer
 * driven by the app or by asking the server to print. IsMobilePrinter reads the stored printer
 * choice and picks the path for each call. On the device path, InitPrinter lazily builds the
 * shared AppData.Printer, Print connects it on demand and sends the lines, and every failure
 * becomes a false result. The public print methods turn a false result into an exception so that
 * one catch block can show an error dialog. When the user presses OK there, the method calls
 * itself again to retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Bixolon;
using Infrastructure.Devices.Printer.LinkOS;
using Infrastructure.Devices.Printer.ZQ110;
using Infrastructure.Devices.Printer.PedPrinter;
using MelveDex.Engine.Factory;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.SystemSettings;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using Presentation.Dialogs;
using Presentation.Utils;
using Presentation.Utils.Utils;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using LSRetail.Omni.Domain.DataModel.Pos;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Tax;
using LSRetail.Omni.Domain.Services.Pos.SystemSettings;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Transactions;
using LSRetail.Omni.OfflinePrintManager;

namespace Presentation.Models
{
    public class PrintModel : BaseModel
    {
        /// <summary>
        /// Backed by the local SQLite transaction repository; the print calls below also receive
        /// the remote repository so the service can reach the server.
        /// </summary>
        private readonly TransactionService transactionService;
        private readonly IRemoteTransactionRepository remoteTransactionRepository;

        public PrintModel(Context context) : base(context, null, true)
        {
            transactionService = new TransactionService(new LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions.TransactionRepository());
            remoteTransactionRepository = new LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Transactions.TransactionRepository();
        }

        /// <summary>
        /// Builds the shared AppData.Printer only when none exists, so an already created printer
        /// is kept whatever the stored choice now says. The "SelectedPrinter" preference (default
        /// 0) is cast to PrinterTypes, and only four types map to a driver. Any other value leaves
        /// AppData.Printer null, so callers must check for null or handle the resulting exception.
        /// </summary>
        private void InitPrinter(Context context)
        {
            if (AppData.Printer == null)
            {
                PrinterTypes printerType = (PrinterTypes)PreferenceUtils.GetInt(context, "SelectedPrinter", 0);

                if (printerType == PrinterTypes.BixolonSRP350)
                    AppData.Printer = new Infrastructure.Devices.Printer.Bixolon.Printer();

                if (printerType == PrinterTypes.ZQ110Printer)
                    AppData.Printer = new Infrastructure.Devices.Printer.ZQ110.Printer();

                if (printerType == PrinterTypes.AptorPinpadPrinterModule)
                    AppData.Printer = new Infrastructure.Devices.Printer.PedPrinter.Printer(AppData.SettingsService.GetEaManagement());

                if (printerType == PrinterTypes.AptorLinkOSPrinterRs232EthBlBh)
                    AppData.Printer = new Infrastructure.Devices.Printer.LinkOS.Printer(PreferenceUtils.GetInt(context, "PrinterPrintWidth", 48));
            }
        }

        /// <summary>
        /// Picks the argument for Connect from the printer's connection type, so AppData.Printer
        /// must already be set. External and Folder printers get the SytaRen font path only when
        /// that accessory is selected, and an empty string otherwise. Bluetooth printers get the
        /// stored device address, and Network printers get the font path. Any other connection type
        /// returns false without trying to connect.
        /// </summary>
        private async Task<bool> ConnectPrinter()
        {
            bool printConnect = false;

            if (AppData.Printer.ConnectionType == PrinterConnectionTypes.External || AppData.Printer.ConnectionType == PrinterConnectionTypes.Folder)
            {
                if (PreferenceUtils.GetInt(Context, "SelectedExternalAccessory", 0) == (int)ExternalAccessoryType.SytaRen)
                {
                    string fontFilename = PreferenceUtils.GetString(Context, "SytaRenFontPath", "");
                    printConnect = await AppData.Printer.Connect(fontFilename);
                }
                else
                {
                    printConnect = await AppData.Printer.Connect("");
                }

            }
            else if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Bluetooth)
            {
                string printerAddress = PreferenceUtils.GetString(Context, "PrinterBluetoothAddress", "");
                printConnect = await AppData.Printer.Connect(printerAddress);
            }
            else if (AppData.Printer.ConnectionType == PrinterConnectionTypes.Network)
            {
                string fontFilename = PreferenceUtils.GetString(Context, "SytaRenFontPath", "");

                printConnect = await AppData.Printer.Connect(fontFilename);

            }

            return printConnect;
        }

        /// <summary>
        /// Answers a settings question by briefly building the configured printer, reading its flag
        /// and then discarding it through ClearPrinter. The next Print call therefore builds a
        /// fresh instance from the current preference. Returns false when the stored type has no
        /// driver.
        /// </summary>
        public bool PrinterUsesPrintWidth(PrinterTypes type, Context context)
        {
            InitPrinter(context);

            if (AppData.Printer == null)
            {
                return false;
            }

            bool usesWidth = AppData.Printer.UsesPrinterWidth;

            ClearPrinter();

            return usesWidth;
        }

        /// <summary>
        /// Disconnects before dropping the reference so the shared printer is not left holding its
        /// connection. Setting it to null lets InitPrinter rebuild from the latest preference.
        /// </summary>
        public void ClearPrinter()
        {
            if (AppData.Printer != null)
            {
                AppData.Printer.Disconnect();

                AppData.Printer = null;
            }
        }

        /// <summary>
        /// Works the same way as PrinterUsesPrintWidth, building, reading and clearing the printer.
        /// It falls back to External when the stored type has no driver.
        /// </summary>
        public PrinterConnectionTypes PrinterConnectionType(PrinterTypes type, Context context)
        {
            InitPrinter(context);

            if (AppData.Printer == null)
            {
                return PrinterConnectionTypes.External;
            }

            PrinterConnectionTypes result = AppData.Printer.ConnectionType;

            ClearPrinter();
            return result;
        }
        
        /// <summary>
        /// Prints one payment slip of the chosen kind and returns the printer name reported by the
        /// server. On the device path the name stays empty. The progress dialog is dismissed only
        /// after any retry has finished, so during a retry a second progress dialog is shown on top
        /// of this one.
        /// </summary>
        public async Task<string> PrintTenderLineReceipt(PaymentLine tenderLine, bool printAsCopy,
            ReceiptType receiptType)
        {
            string printerName = string.Empty;
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.receipt_printing));
            progressDialog.Show();
            try
            {
                if (IsMobilePrinter())
                {
                    bool retVal = true;

                    // Merchant receipt
                    if (receiptType == ReceiptType.Merchant)
                    {
                        // The slip text is looked up by key, and FirstOrDefault with ?. hands null
                        // to Print when no ReceiptInfo entry has that key.
                        retVal = await Print(
                            tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "MerchantReceiptInfo")?.Value);
                    }

                    // Customer receipt
                    if (receiptType == ReceiptType.Customer)
                    {
                        retVal = await Print(
                            tenderLine.Payment.ReceiptInfo.FirstOrDefault(x => x.Key == "CustomerReceiptInfo")?.Value);
                    }
                        
                    // A false result is turned into an exception only to reach the shared retry
                    // dialog below.
                    if (retVal == false)
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    // The receipt type is mapped to the service's separate customer and merchant
                    // flags, and exactly one of them is true.
                    bool customer = receiptType == ReceiptType.Customer;
                    bool merchant = receiptType == ReceiptType.Merchant;

                    printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository,
                        tenderLine,
                        printAsCopy, customer, merchant);
                }
            }
            catch (Exception ex)
            {
                AsyncDialog errorDialog = new AsyncDialog(Context);
                errorDialog.SetMessage(Context.GetString(Resource.String.error_printing_tender_receipt))
                    .SetPositiveButton(Resource.String.ok)
                    .SetNegativeButton(Resource.String.cancel);
                AsyncDialog.PosDialogResult errorDialogResult = await errorDialog.Show();
                if (errorDialogResult == AsyncDialog.PosDialogResult.Ok)
                {
                    // OK retries the whole slip recursively, and each refusal ends the chain with
                    // an empty printer name.
                    printerName = await PrintTenderLineReceipt(tenderLine, printAsCopy, receiptType);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();
            return printerName;
        }

        /// <summary>
        /// Prints one slip of the chosen kind for each payment line in order and returns the
        /// printer name from the last server print. A retry resumes after the slips that already
        /// succeeded instead of reprinting them.
        /// </summary>
        public async Task<string> PrintTenderLineReceipts(List<PaymentLine> tenderLines, bool printAsCopy,
            ReceiptType receiptType)
        {
            string printerName = string.Empty;
            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.GetString(Resource.String.receipt_printing));
            progressDialog.Show();
            // Counts the lines that printed completely and marks the resume point for a retry.
            int printed = 0;
            try
            {
                foreach (PaymentLine tenderLine in tenderLines)
                {
                    if (IsMobilePrinter())
                    {
                        // Merchant receipt
                        if (receiptType == ReceiptType.Merchant)
                        {
                            if (await Print(tenderLine.Payment.ReceiptInfo
                                    .FirstOrDefault(x => x.Key == "MerchantReceiptInfo")?.Value) == false)
                            {
                                throw new Exception();
                            }
                        }

                        // Customer receipt
                        if (receiptType == ReceiptType.Customer)
                        {
                            if (await Print(tenderLine.Payment.ReceiptInfo
                                    .FirstOrDefault(x => x.Key == "CustomerReceiptInfo")?.Value) == false)
                            {
                                throw new Exception();
                            }
                        }
                    }
                    else
                    {
                        // Merchant receipt
                        if (receiptType == ReceiptType.Merchant)
                        {
                            printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository,
                                tenderLine,
                                printAsCopy, false, true);
                        }

                        // Customer receipt
                        if (receiptType == ReceiptType.Customer)
                        {
                            printerName = await transactionService.PrintTenderReceiptAsync(remoteTransactionRepository,
                                tenderLine,
                                printAsCopy, true, false);
                        }
                    }
                    // This is reached only after a line's slip printed without throwing, so a
                    // failing line is not counted.
                    printed++;
                }
            }
            catch (Exception ex)
            {
                AsyncDialog errorDialog = new AsyncDialog(Context);
                errorDialog.SetMessage(Context.GetString(Resource.String.error_printing_tender_receipt))
                    .SetPositiveButton(Resource.String.ok)
                    .SetNegativeButton(Resource.String.cancel);
                AsyncDialog.PosDialogResult errorDialogResult = await errorDialog.Show();
                if (errorDialogResult == AsyncDialog.PosDialogResult.Ok)
                {
                    // Resumes from the first unprinted line. For example, with 3 lines and a
                    // failure on the second, printed is 1 and GetRange(1, 2) retries the second
                    // and third lines.
                    printerName = await PrintTenderLineReceipts(tenderLines.GetRange(printed, tenderLines.Count - printed), printAsCopy, receiptType);
                }
                else
                {
                    printerName = string.Empty;
                }
            }

            progressDialog.Dismiss();
            return printerName;
        }

        /// <summary>
        /// Prints a finished transaction, optionally together with its deposit payment slips, on
        /// the device or through the server. The printOffline flag forces the locally templated
        /// receipt instead of the server's print buffer. The method returns true when no retry is
        /// chosen, whether or not the print succeeded, and a retry returns the recursive call's
        /// result.
        /// </summary>
        public async Task<bool> PrintTransactionReceipt(RetailTransaction transaction,
            bool printOffline)
        {
            bool printCustomerPaymentReceipt = false;
            bool printMerchantPaymentReceiptCopy = false;

            // A single preference switches the customer slips and the merchant copies on or off
            // together.
            if (PreferenceUtils.GetBool(Context, "PrinterPrintReceiptsWithTransactionReceipt", false))
            {
                printCustomerPaymentReceipt = true;
                printMerchantPaymentReceiptCopy = true;
            }
            else
            {
                printCustomerPaymentReceipt = false;
                printMerchantPaymentReceiptCopy = false;
            }

            PosProgressDialog progressDialog = new PosProgressDialog(Context);
            progressDialog.SetMessage(Context.Resources.GetString(Resource.String.transaction_receipt_printing));
            progressDialog.Show();

            try
            {
                if (IsMobilePrinter())
                {
                    if (printCustomerPaymentReceipt)
                    {
                        foreach (PaymentLine tenderLine in transaction.TenderLines)
                        {
                            // Only deposit tenders get their slips printed here. The customer text
                            // is taken by position, as ReceiptInfo[0], rather than by key as in
                            // PrintTenderLineReceipt.
                            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Deposit)
                            {
                                // Customer receipt
                                if (await Print(tenderLine.Payment.ReceiptInfo[0].Value) == false)
                                {
                                    throw new Exception();
                                }
                            }
                        }
                    }

                    // Merchant receipt
                    if (printMerchantPaymentReceiptCopy)
                    {
                        foreach (PaymentLine tenderLine in transaction.TenderLines)
                        {
                            if (tenderLine.Payment.TenderType.Function == TenderTypeFunction.Deposit)
                            {
                                // Merchant receipt
                                if (await Print(tenderLine.Payment.ReceiptInfo[1].Value) == false)
                                {
                                    throw new Exception();
                                }
                            }
                        }
                    }

                    // Print transaction receipt
                    if (printOffline || !AppData.NetworkManagerGetCurrent(Context).IsConnected)
                    {
                        if (await PrintOfflineReceipt(transaction) == false)
                        {
                            throw new Exception();
                        }
                    }
                    else
                    {
                        // The server returns the receipt as ready-formatted text lines. These are
                        // wrapped as normal-size lines with a feed-and-cut appended, which is the
                        // same shape that Print(List<string>) builds.
                        List<string> mobileTransactionReceipt = await transactionService.PrintBufferAsync(
                            remoteTransactionRepository, transaction.Terminal.Store.Id, transaction.Terminal.Id,
                            transaction.TransactionNumber);
                        List<PrintLine> printLines = new List<PrintLine>();

                        foreach (string line in mobileTransactionReceipt)
                        {
                            printLines.Add(new PrintLine
                            {
                                Text = line, LineType = PrintLineType.Normal, FontSize = FontSize.Normal,
                                FontType = FontType.Normal
                            });
                        }

                        printLines.Add(new PrintLine {LineType = PrintLineType.FeedAndCut});

                        if (await Print(printLines) == false)
                        {
                            throw new Exception();
                        }
                    }
                }
                else
                {
                    // On the server path the server prints the receipt and the optional slips in
                    // one call, with the same two flags.
                    await transactionService.PrintReceiptAsync(remoteTransactionRepository,
                        transaction.Terminal.Store.Id,
                        transaction.Terminal.Id, transaction.TransactionNumber,
                        printCustomerPaymentReceipt, printMerchantPaymentReceiptCopy);
                }
            }
            catch (Exception ex)
            {
                AsyncDialog errorDialog = new AsyncDialog(Context);
                errorDialog.SetMessage(Resource.String.error_printing_transaction_receipt);
                errorDialog.SetPositiveButton(Resource.String.ok);
                errorDialog.SetNegativeButton(Resource.String.cancel);
                if (await errorDialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    // The retry passes transaction.OfflinePosted rather than the original
                    // printOffline argument, so the offline choice for the retry comes from the
                    // transaction itself.
                    return await PrintTransactionReceipt(transaction, transaction.OfflinePosted);
                }
            }
            finally
            {
                // The finally block dismisses the dialog on every path. During a retry, the inner
                // call's dialog is dismissed first and then this one.
                progressDialog.Dismiss();
            }

            return true;
        }

        /// <summary>
        /// Only the EpsonTMEPOSM1023 choice counts as a server-side printer. Every other value,
        /// including the default 0 when nothing is stored, goes through the device path.
        /// </summary>
        private bool IsMobilePrinter()
        {
            if (PreferenceUtils.GetInt(Context, "SelectedPrinter", 0) == (int)PrinterTypes.EpsonTMEPOSM1023)
                return false;
            return true;
        }

        /// <summary>
        /// With a server-side printer the report is not printed here and true is returned at once.
        /// The || operator skips the device print in that case.
        /// </summary>
        public async Task<bool> PrintXZReport(List<string> xzreport)
        {
            return !IsMobilePrinter() || await Print(xzreport);
        }

        /// <summary>
        /// Converts raw text into normal-size print lines with trailing whitespace trimmed, then
        /// appends a feed-and-cut so each job ends with a cut.
        /// </summary>
        private async Task<bool> Print(List<string> textList)
        {
            List<PrintLine> printLines = new List<PrintLine>();

            foreach (string item in textList)
            {
                printLines.Add(new PrintLine
                {
                    Text = item.TrimEnd(),
                    FontType = FontType.Normal,
                    FontSize = FontSize.Normal
                });
            }

            printLines.Add(new PrintLine {LineType = PrintLineType.FeedAndCut});

            return await Print(printLines);
        }

        /// <summary>
        /// Single device-output routine used by all the device paths, and it never throws.
        /// Exceptions, including a null AppData.Printer when no driver matches, become false. Null
        /// or empty input counts as success because there is nothing to print.
        /// </summary>
        private async Task<bool> Print(List<PrintLine> printLines)
        {
            if (printLines == null || printLines.Count == 0)
            {
                return true;
            }

            bool retVal = true;

            try
            {
                InitPrinter(Context);
                bool print = true;

                // For this Epson type nothing is sent to a device. The normal lines are joined and
                // shown in a dialog, the user confirms with the "printed" button, and the result
                // is always true.
                if (PreferenceUtils.GetInt(Context, "SelectedPrinter", 0) == (int)PrinterTypes.EpsonFPhzRS232EthBhBl)
                {
                    string report = "";

                    printLines.ForEach(x =>
                    {
                        // Control lines such as feed-and-cut have no text to show and are
                        // therefore skipped.
                        if (x.LineType == PrintLineType.Normal)
                        {
                            report += x.Text.TrimEnd() + Environment.NewLine;
                        }
                    });

                    AsyncDialog printDialog = new AsyncDialog(Context);
                    printDialog.SetMessage(report.TrimEnd()).SetPositiveButton(Resource.String.printed);
                    await printDialog.Show();

                    retVal = true;
                }
                else
                {
                    // Connects lazily, only when the printer is not already connected. A failed
                    // connect skips printing and returns false.
                    if (!(await AppData.Printer.IsConnected()))
                    {
                        print = await ConnectPrinter();
                    }

                    if (print)
                    {
                        retVal = await AppData.Printer.PrintReceipt(printLines);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
            }
            catch (Exception ex)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Builds the receipt text locally from a print template stored in system settings and then
        /// prints it through Print(List&lt;string&gt;). Tokens in brackets in the template are
        /// replaced with transaction values, and item rows are expanded once for each sale line.
        /// Unlike Print, this method logs and rethrows exceptions, which PrintTransactionReceipt
        /// then turns into its retry dialog.
        /// </summary>
        public async Task<bool> PrintOfflineReceipt(RetailTransaction transaction)
        {
            List<OfflinePrintLine> printLines = new List<OfflinePrintLine>();

            try
            {
                SystemSettingsService systemSettingsService =
                    new SystemSettingsService(new SystemSettingsRepository());
                string printTemplate = systemSettingsService.GetSystemSettingValueById(
                    AppSettingsKey.PrinterUsePrintTemplatesForOfflineReceipts.ToString());

                OfflinePrintXml NAVPrintXml = new OfflinePrintXml();

                // Only the "Receipt" section of the template is parsed into lines. An empty result
                // means there is no template to use, and the method returns true without printing.
                printLines = NAVPrintXml.FormatPrintTemplateXml(printTemplate, "Receipt");

                if (printLines.Count == 0)
                {
                    return true;
                }

                VATTaxCalculator taxCalc =
                    new VATTaxCalculator(new LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions.TransactionRepository());
                string taxRate = string.Empty;
                // The VAT percentage is taken from the first sale line only and formatted with
                // "0.##". For example, 20.50 becomes "20.5" and 7 becomes "7", while an empty sale
                // list leaves an empty string.
                if (transaction.SaleLines != null && transaction.SaleLines.Count > 0)
                {
                    decimal taxRateD = taxCalc.GetItemTaxPercentage(transaction.SaleLines[0].Item as RetailItem, transaction);
                    taxRate = taxRateD.ToString("0.##");
                }

                NAVPrintXml.ReplaceText(printLines, "[RN]", transaction.ReceiptNumber);
                NAVPrintXml.ReplaceText(printLines, "[SN]", transaction.Terminal.Store.Description);
                NAVPrintXml.ReplaceText(printLines, "[ST]", transaction.Terminal.Staff.FirstName);
                NAVPrintXml.ReplaceText(printLines, "[CC]", transaction.Terminal.Store.Currency.Id);

                // The tender type name also comes only from the first tender line, and the [TTN]
                // token is left as it is when there are no tender lines.
                if (transaction != null && transaction.TenderLines != null && transaction.TenderLines.Count > 0)
                {
                    NAVPrintXml.ReplaceText(printLines, "[TTN]", transaction.TenderLines[0].Payment.TenderType.Name);
                }

                NAVPrintXml.ReplaceText(printLines, "[TAMT]", transaction.GrossAmount.ValueFormattedForReceipt);
                NAVPrintXml.ReplaceText(printLines, "[TPAMT]", transaction.PaymentAmount.ValueFormattedForReceipt);
                NAVPrintXml.ReplaceText(printLines, "[VATP]", taxRate);
                NAVPrintXml.ReplaceText(printLines, "[DAMT]", transaction.TotalDiscount.ValueFormattedForReceipt);
                NAVPrintXml.ReplaceText(printLines, "[NAMT]", transaction.NetAmount.ValueFormattedForReceipt);
                NAVPrintXml.ReplaceText(printLines, "[VAMT]", transaction.TaxAmount.ValueFormattedForReceipt);

                foreach (OfflinePrintLine oline in printLines)
                {
                    string lineText = string.Empty;

                    // Item-line templates expand into one row for each non-voided sale line, and
                    // all rows are joined with newlines into this single line's text.
                    if (oline.LineType == LineType.ItemLines)
                    {
                        // The original column templates are saved before the loop because the
                        // Column Text is overwritten for each sale line. Each sale line must start
                        // again from the token text, and after the loop the columns hold the last
                        // sale line's values.
                        string col1Text = oline.Column1.Text;
                        string col2Text = oline.Column2.Text;
                        string col3Text = oline.Column3.Text;

                        foreach (SaleLine sLine in transaction.SaleLines)
                        {
                            if (sLine.Voided == false)
                            {
                                string variant = string.Empty;
                                RetailItem rItem = sLine.Item as RetailItem;
                                if (rItem != null)
                                {
                                    // A retail item always adds a leading space, even when it has
                                    // no variant, because " " plus null is " ". For example,
                                    // "Shirt" with variant "L" and quantity 2 becomes "Shirt
                                    // L(2)". With no variant it becomes "Shirt (2)", and a
                                    // non-retail item gives "Shirt(2)".
                                    variant += " " + rItem.SelectedVariant?.Dimension1;
                                }
                                if (col1Text.Contains("[TLD]"))
                                {
                                    oline.Column1.Text = col1Text.Replace("[TLD]", sLine.Item.Description);
                                    oline.Column1.Text += variant;
                                    oline.Column1.Text += "(" + sLine.Quantity.ToString() + ")";
                                }
                                // [TLP] is replaced with the line's gross amount, and because this
                                // starts from the saved template it overrides any [TLD] result in
                                // the same column.
                                if (col1Text.Contains("[TLP]"))
                                {
                                    oline.Column1.Text = col1Text.Replace("[TLP]", sLine.GrossAmount.ValueFormattedForReceipt);
                                }

                                if (col2Text.Contains("[TLD]"))
                                {
                                    oline.Column2.Text = col2Text.Replace("[TLD]", sLine.Item.Description);
                                    oline.Column2.Text += variant;
                                    oline.Column2.Text += "(" + sLine.Quantity.ToString() + ")";
                                }
                                if (col2Text.Contains("[TLP]"))
                                {
                                    oline.Column2.Text = col2Text.Replace("[TLP]", sLine.GrossAmount.ValueFormattedForReceipt);
                                }

                                if (col3Text.Contains("[TLD]"))
                                {
                                    oline.Column3.Text = col3Text.Replace("[TLD]", sLine.Item.Description);
                                    oline.Column3.Text += variant;
                                    oline.Column3.Text += "(" + sLine.Quantity.ToString() + ")";
                                }
                                if (col3Text.Contains("[TLP]"))
                                {
                                    oline.Column3.Text = col3Text.Replace("[TLP]", sLine.GrossAmount.ValueFormattedForReceipt);
                                }

                                lineText += NAVPrintXml.FormatTextColumns(oline.Column1, oline.Column2,
                                    oline.Column3) + Environment.NewLine;
                            }
                        }
                    }
                    else
                    {
                        // A line with no active columns is formatted as a single text line, and
                        // any other line is laid out in columns.
                        if (oline.Column1.InUse == false && oline.Column2.InUse == false &&
                            oline.Column3.InUse == false)
                        {
                            lineText += NAVPrintXml.FormatTextLine(oline);
                        }
                        else
                        {
                            lineText += NAVPrintXml.FormatTextColumns(oline.Column1, oline.Column2,
                                oline.Column3);
                        }
                    }

                    oline.LineText = lineText;
                }

                List<string> values = new List<string>();

                foreach (OfflinePrintLine line in printLines)
                {
                    values.Add(line.LineText);
                }

                // Each template line becomes one string for Print(List<string>). There, TrimEnd
                // removes the trailing newline of an item block, while the newlines inside it are
                // kept.
                return await Print(values);
            }
            catch (Exception e)
            {
                LogError(e, "");
                throw;
            }
        }

        /// <summary>
        /// Chooses which copy of a payment slip to print, and each print call handles one kind at a
        /// time.
        /// </summary>
        public enum ReceiptType
        {
            Merchant = 0,
            Customer = 1,
        }
    }
}
