/*
 * Voids a card payment line on a transaction, either through whichever EFT device the settings
 * expose or, with no payment provider configured, by treating the void as approved locally. Void
 * builds a VoidRequest from the tender line. A PED device is driven within a session and returns a
 * response directly. A PIS device is handed off to an Android activity, and its result returns
 * later through HandlePisResponse, which works on the shared AppData.Transaction. The approved and
 * local paths end in HandleVoidResponseAsync, which records the void, voids the original line,
 * saves retail transactions and offers a receipt, or shows a failure dialog.
 */
using Android.App;
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Factory;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using LSRetail.Omni.GUIExtensions.Android.Dialog;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using Plugin.Settings;
using Presentation.Models;
using Presentation.Utils;
using Presentation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace PaymentService
{
    public class VoidService : BaseService
    {
        /// <summary>
        /// Used only to persist RetailTransaction instances after a successful void.
        /// </summary>
        private readonly TransactionService transactionService;


        public VoidService(global::Android.Content.Context context, SettingsService settingsService) : base(settingsService, context)
        {

            transactionService = new TransactionService(new TransactionRepository());
        }



        public async Task Void(PayableTransaction payableTransaction, Terminal terminal, PaymentLine tenderLine, bool printReceipts)
        {
            var voidRequest = new VoidRequest
            {
                TransactionId = tenderLine.Payment.TransactionId,
                EFTTransactionId = tenderLine.Payment.EFTTransactionId,
                TenderType = (MelveDex.Engine.Domain.EFT.TenderType)Enum.Parse(typeof(MelveDex.Engine.Domain.EFT.TenderType), tenderLine.Payment.CardType),
                CardNumberShort = tenderLine.Payment.CardNumber?.Substring(tenderLine.Payment.CardNumber.Length - 4),
                AmountBreakdown = new AmountBreakdown()

            };
            voidRequest.AmountBreakdown.TotalAmount = tenderLine.Payment.Amount.Value;

           TransactionResponse voidResponse = null;

            // Without a provider, the else branch builds an approved response itself, so the void
            // is recorded without any device.
            if (SettingsService.GetPaymentServiceProvider() != ExternalAccessoryType.None)
            {
                var eft = SettingsService.GetEaManagement().GetEFT();

                // If the device is neither IPED nor IPIS, voidResponse stays null and
                // HandleVoidResponseAsync takes its failure branch.
                if (eft is IPED ped)
                {
                    voidResponse = await HandlePedRequest(ped, payableTransaction, voidRequest);
                    // Null means HandlePedRequest has already shown the error, so no failure
                    // dialog is added.
                    if (voidResponse == null)
                    {
                        return;
                    }
                }
                else if (eft is IPIS pis)
                {
                    // The PIS outcome arrives asynchronously via HandlePisResponse, so nothing is
                    // recorded here.
                    await HandlePisRequest(pis, voidRequest);
                    return;
                }
            }
            else
            {
                // The response echoes the request's EFT id and the original amount, so the
                // recorded void mirrors the payment being reversed.
                voidResponse = new TransactionResponse();
                voidResponse.EFTTransactionId = voidRequest.EFTTransactionId;
                voidResponse.AuthorizationStatus = MelveDex.Engine.Domain.EFT.AuthorizationStatus.Success;
                voidResponse.AmountBreakdown = new AmountBreakdown();
                voidResponse.AmountBreakdown.TotalAmount = tenderLine.Payment.Amount.Value;
            }
            await HandleVoidResponseAsync(voidResponse, payableTransaction, terminal, tenderLine, printReceipts);
        }

        private async Task<TransactionResponse> HandlePedRequest(IPED ped, PayableTransaction transaction, VoidRequest voidRequest)
        {
            try
            {
                // Each void opens its own session with a fresh GUID as the session id.
                await ped.StartSessionAsync(Guid.NewGuid().ToString());
            }
            catch (Exception ex)
            {
                await HandleError(ex);
                return null;
            }

            TransactionResponse transactionResponse;
            try
            {
                transactionResponse = await ped.VoidAsync(voidRequest);
            }
            catch (Exception ex)
            {
                // A timeout means the device may have processed the void without reporting back,
                // so the transaction is flagged for possible lost payment data.
                if (ex is MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException && ((MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException)ex).ErrorCode == MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException.EAErrorCode.RequestTimedOut)
                {
                    transaction.CouldHaveLostPaymentData = true;
                }
                // The session is closed before the error is reported, and a failure to close is
                // ignored so that the original exception reaches HandleError.
                try
                {
                    await ped.FinishSessionAsync();
                }
                catch (Exception)
                {
                }

                await HandleError(ex);
                return null;
            }

            // Closing errors after a successful void are ignored so the device's response is still
            // returned and recorded.
            try
            {
                await ped.FinishSessionAsync();
            }


            catch (Exception)
            {
            }


            return transactionResponse;
        }

        private async Task HandlePisRequest(IPIS pis, VoidRequest voidRequest)
        {
            // The named response activity receives the device result. The method returns once the
            // activity is started.
            Intent intent = (Intent)pis.GetVoidInitiationService(voidRequest, Application.Context.PackageName, "DordaVia.MelveDexPisResponseActivity");
            Context.StartActivity(intent);
        }

        public async Task HandlePisResponse(TransactionResponse transactionResponse)
        {
            var eft = SettingsService.GetEaManagement().GetEFT();

            if (eft is IPIS)
            {
                // A missing response or an Unknown status leaves the void outcome undetermined, so
                // only the lost-data flag is set.
                if (transactionResponse != null && transactionResponse.AuthorizationStatus != MelveDex.Engine.Domain.EFT.AuthorizationStatus.Unknown)
                {
                    // Finds the original deposit payment or income/expense line by EFT transaction
                    // id first, then falls back to the plain transaction id.
                    var tenderLine = AppData.Transaction.TenderLines.FirstOrDefault(x => x.Payment.EFTTransactionId == transactionResponse.EFTTransactionId && x.Payment.TenderType.Function == TenderTypeFunction.Deposit && (x.Payment.TransactionType == PaymentTransactionType.Payment || x.Payment.TransactionType == PaymentTransactionType.IncomeExpense));

                    if (tenderLine == null)
                    {
                        tenderLine = AppData.Transaction.TenderLines.FirstOrDefault(x => x.Payment.TransactionId == transactionResponse.TransactionId && x.Payment.TenderType.Function == TenderTypeFunction.Deposit && (x.Payment.TransactionType == PaymentTransactionType.Payment || x.Payment.TransactionType == PaymentTransactionType.IncomeExpense));
                    }

                    await HandleVoidResponseAsync(transactionResponse, AppData.Transaction, AppData.TerminalGetCurrent(Context), tenderLine, true);
                    // Any definite status, approved or declined, clears the flag because the
                    // device outcome is now known.
                    AppData.Transaction.CouldHaveLostPaymentData = false;
                }
                else
                {
                    AppData.Transaction.CouldHaveLostPaymentData = true;
                }
            }
        }

        public async Task HandleVoidResponseAsync(TransactionResponse transactionResponse, PayableTransaction payableTransaction, Terminal terminal, PaymentLine tenderLine, bool printReceipts)
        {
            if (transactionResponse?.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.Success)
            {
                // Stores the EFT id of the last approved void in app settings under
                // "LastEftTransactionIdKey".
                CrossSettings.Current.AddOrUpdateValue("LastEftTransactionIdKey", transactionResponse.EFTTransactionId);

                // Adds a new tender line of type void using the amount the device reports, in the
                // store's currency; the blank strings fill card detail fields not supplied by the
                // response.
                AddCardTender(new Money(transactionResponse.AmountBreakdown.TotalAmount, payableTransaction.Terminal.Store.Currency),
                    payableTransaction, terminal, tenderLine.Payment.TenderType,
                    "", "", "",
                    "", transactionResponse.EFTTransactionId, transactionResponse.TransactionId, transactionResponse.VerificationMethod, transactionResponse.AuthorizationStatus,
                    PaymentTransactionType.TransactionTypeVoid, transactionResponse.CustomerReceipt, transactionResponse.MerchantReceipt);

                if (payableTransaction is RetailTransaction)
                {
                    // An income/expense line whose TenderLineReference equals the original EFT id
                    // is voided together with the payment.
                    var incomeExpenseLine = ((RetailTransaction)payableTransaction).IncomeExpenseLines.Find(x => x.TenderLineReference == tenderLine.Payment.EFTTransactionId);
                    if (incomeExpenseLine != null)
                        incomeExpenseLine.Void();
                }

                // The original payment line is voided by its line number after the void tender has
                // been added.
                payableTransaction.VoidTenderLine(tenderLine.LineNumber);

                if (payableTransaction is RetailTransaction)
                {
                    // Only retail transactions are saved here; other payable transactions are left
                    // unsaved by this method.
                    await SaveTransaction((RetailTransaction)payableTransaction, transactionService);
                }
                if (printReceipts)
                {
                    // printReceipts false skips the receipt prompt on success, whereas a failure
                    // always shows its dialog.
                    await PrintVoidReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Success, tenderLine);
                }
            }
            else
            {
                await PrintVoidReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Failed, tenderLine);
            }

        }

        private async Task PrintVoidReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus authorizationStatus, PaymentLine paymentLine)
        {

            if (authorizationStatus == LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Success)
            {
                var dialog = new AsyncDialog(Context);
                dialog.SetMessage(Resource.String.printing_receipt_question)
                    .SetPositiveButton(Resource.String.yes)
                    .SetNegativeButton(Resource.String.no);
                if (await dialog.Show() == AsyncDialog.PosDialogResult.Ok)
                {
                    // Prints the last tender line of AppData.Transaction as a customer receipt,
                    // rather than the paymentLine passed in.
                    await PrintModel.PrintTenderLineReceipt(AppData.Transaction.TenderLines.Last(), false, PrintModel.ReceiptType.Customer);
                }
            }
            else
            {
                var dialog = new AsyncDialog(Context);
                dialog.SetMessage(Resource.String.void_failed);
                dialog.SetPositiveButton(Resource.String.ok);
                await dialog.Show();
            }
        }

        private async Task HandleError(Exception exception)
        {
            // Device errors from session start, void and PIS handling all go through the shared UI
            // exception handler.
            await PrintModel.HandleUIExceptionAsync(exception, true);
        }
    }
}
