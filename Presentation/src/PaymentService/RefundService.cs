/*
 * Sends a card refund to the payment device and records the result on the transaction. RefundAsync
 * builds a RefundRequest that splits tax and cashback out of the transaction's totals. It then
 * runs the request on a PED inside a session, hands it to a PIS app through an activity, or, with
 * no provider selected, makes a successful response locally. The PED and local routes go straight
 * to HandleRefundResponseAsync, which stores the EFT id in settings, adds a negative card tender
 * line, prints receipts through the controller and saves the transaction. PIS results arrive later
 * through HandlePisResponse, which works on AppData.Transaction.
 */
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using Plugin.Settings;
using Presentation.Utils;
using System;
using System.Threading.Tasks;
using AuthorizationStatus = MelveDex.Engine.Domain.EFT.AuthorizationStatus;
using Payments = LSRetail.Omni.Domain.DataModel.Pos.Payments;
using TenderType = LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType;

namespace PaymentService
{
    public class RefundService : BaseService
    {
        /// <summary>
        /// Held weakly so this service does not keep the controller alive; RefundController returns
        /// null once the target has been collected.
        /// </summary>
        private readonly WeakReference<IRefundController> refundController;
        private readonly Terminal terminal;
        private readonly TransactionService transactionService;

        private IRefundController RefundController
        {
            get
            {
                if (refundController.TryGetTarget(out IRefundController target))
                {
                    return target;
                }
                return null;
            }
        }

        public RefundService(Context context, IRefundController refundController,
            SettingsService settingsService, Terminal terminal) : base(settingsService, context)
        {
            // Each RefundService builds its own TransactionService over a new
            // TransactionRepository. It is used when saving the transaction and adding surcharge
            // lines.
            transactionService = new TransactionService(new TransactionRepository());
            this.refundController = new WeakReference<IRefundController>(refundController);
            this.terminal = terminal;
        }

        public async Task RefundAsync(PayableTransaction transaction, TenderType cardTenderType, decimal amount)
        {
            // The request's currency code comes from the terminal's store currency id; the
            // recorded tender amount uses the same store currency.
            MelveDex.Engine.Domain.Services.CurrencyCode currencyCode = MelveDex.Engine.Domain.Services.CurrencyCodeService.Instance.GetCurrencyCode(terminal.Store.Currency.Id);
            RefundRequest request = new RefundRequest();

            AmountBreakdown breakdown = new AmountBreakdown();
            if (transaction is RetailTransaction retailTransaction)
            {
                // The tax rate is tax divided by gross minus income/expense, and 0 when those two
                // are equal, which avoids dividing by zero. Example: gross 110, income/expense 10
                // and tax 20 give 20 / 100 = 0.2.
                decimal taxRate = retailTransaction.GrossAmount.Value == retailTransaction.IncomeExpenseAmount.Value ? 0 : (retailTransaction.TaxAmount.Value) / (retailTransaction.GrossAmount.Value - retailTransaction.IncomeExpenseAmount.Value);
                // Any part of the amount above the absolute balance is cashback and carries no
                // tax. Example: balance -50 and amount 60 at rate 0.2 give cashback 10 and tax 0.2
                // * 50 = 10; amount 40 gives tax 8 and no cashback.
                if (amount > Math.Abs(retailTransaction.BalanceAmount.Value))
                {
                    breakdown.CashbackAmount = amount - Math.Abs(retailTransaction.BalanceAmount.Value);
                    breakdown.TaxAmount = taxRate * Math.Abs(retailTransaction.BalanceAmount.Value);
                }
                else
                {
                    breakdown.TaxAmount = taxRate * Math.Abs(amount);
                }
            }
            // Non-retail transactions get only the total and the currency, with no tax or cashback
            // split.
            breakdown.TotalAmount = amount;
            breakdown.CurrencyCode = currencyCode;
            request.AmountBreakdown = breakdown;
            request.TransactionId = "123456";
            TransactionResponse transactionResponse = null;
            if (SettingsService.GetPaymentServiceProvider(MelveDex.Engine.Factory.ExternalAccessoryType.None) != MelveDex.Engine.Factory.ExternalAccessoryType.None)
            {
                MelveDex.Engine.Domain.EFT.IEFT eft;
                try
                {
                    // Only an EAException raised while getting the device is shown as a dialog and
                    // ends the refund; other exceptions reach the caller.
                    eft = SettingsService.GetEaManagement().GetEFT();
                }
                catch (MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException ex)
                {
                    await PrintModel.ShowDialogAsync(ex.Message);
                    return;
                }

                if (eft is MelveDex.Engine.Domain.EFT.IPED ped)
                {
                    // A null response means HandlePedRequest has already reported the error, so
                    // nothing is recorded.
                    transactionResponse = await HandlePedRequest(ped, transaction, request);
                    if (transactionResponse == null)
                    {
                        return;
                    }
                }
                else if (eft is MelveDex.Engine.Domain.EFT.IPIS pis)
                {
                    // The PIS app runs the refund in its own activity, so nothing is recorded
                    // here; HandlePisResponse applies the result later.
                    HandlePisRequest(pis, request);
                    return;
                }
            }
            else
            {
                // Without a provider, the refund is treated as approved for the requested
                // breakdown; this code sets no EFT id and no receipts on the response.
                transactionResponse = new TransactionResponse();
                transactionResponse.AmountBreakdown = request.AmountBreakdown;
                transactionResponse.AuthorizationStatus = AuthorizationStatus.Success;
            }

            // Also reached with a null response when the device is neither a PED nor a PIS, which
            // HandleRefundResponseAsync reports as a warning.
            await HandleRefundResponseAsync(transactionResponse, transaction, cardTenderType);
        }

        /// <summary>
        /// Runs one refund inside a device session. After reporting any failure to the controller
        /// it returns null. Errors while finishing the session are ignored on both paths, so they
        /// do not replace the refund result.
        /// </summary>
        private async Task<TransactionResponse> HandlePedRequest(MelveDex.Engine.Domain.EFT.IPED ped, PayableTransaction transaction, RefundRequest refundRequest)
        {
            try
            {
                await ped.StartSessionAsync("123456");
            }
            catch (Exception ex)
            {
                await RefundController.HandleError(ex);
                return null;
            }
            TransactionResponse transactionResponse;

            try
            {
                transactionResponse = await ped.RefundAsync(refundRequest);
            }
            catch (Exception ex)
            {
                if (ex is MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException eaEx
                    && eaEx.ErrorCode == MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException.EAErrorCode.RequestTimedOut)
                {
                    // After a timeout it is unknown whether the device refunded the card, so the
                    // transaction is flagged for recovery.
                    transaction.CouldHaveLostPaymentData = true;
                }
                try
                {
                    // The session is closed before the error is reported, whatever the refund
                    // failure was.
                    await ped.FinishSessionAsync();
                }
                catch (Exception)
                {
                }
                await RefundController.HandleError(ex);
                return null;
            }

            try
            {
                await ped.FinishSessionAsync();
            }
            catch (Exception)
            {
            }

            return transactionResponse;
        }
        /// <summary>
        /// Starts the PIS app's refund activity with the request, naming this package and the
        /// response activity to return to.
        /// </summary>
        private void HandlePisRequest(MelveDex.Engine.Domain.EFT.IPIS pis, RefundRequest refundRequest)
        {
            Intent intent = (Intent)pis.GetRefundInitiationService(refundRequest, Android.App.Application.Context.PackageName,
                "DordaVia.MelveDexPisResponseActivity");
            Context.StartActivity(intent);
        }

        /// <summary>
        /// Acts only while the current device is a PIS. A usable response is recorded and then
        /// clears CouldHaveLostPaymentData; a null or Unknown one sets the flag so recovery will
        /// ask the device later.
        /// </summary>
        public async Task HandlePisResponse(TransactionResponse transactionResponse, TenderType tenderType)
        {
            if (SettingsService.GetEaManagement().GetEFT() is MelveDex.Engine.Domain.EFT.IPIS)
            {
                if (transactionResponse != null && transactionResponse.AuthorizationStatus != AuthorizationStatus.Unknown)
                {
                    await HandleRefundResponseAsync(transactionResponse, AppData.Transaction, tenderType);
                    AppData.Transaction.CouldHaveLostPaymentData = false;
                }
                else
                {
                    AppData.Transaction.CouldHaveLostPaymentData = true;
                }
            }
        }

        public async Task HandleRefundResponseAsync(TransactionResponse transactionResponse, PayableTransaction transaction, TenderType cardTenderType, bool acceptSignature = true)
        {
            // A null or Unknown response raises a Warning error carrying the device's message, if
            // there is one, and nothing is stored.
            if (transactionResponse == null || transactionResponse.AuthorizationStatus == AuthorizationStatus.Unknown)
            {
                await RefundController.HandleError(new MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException(MelveDex.Engine.Domain.ExternalAccessoryManagement.EAException.EAErrorCode.Warning, transactionResponse?.EftMessage));
                return;
            }
            // Stored before the tender line is added. RecoveryService compares device replies with
            // this id, so a reply carrying it counts as already recorded.
            CrossSettings.Current.AddOrUpdateValue("LastEftTransactionIdKey", transactionResponse.EFTTransactionId);
            try
            {
                // Refunds are recorded as negative money: a total of 25.00 becomes -25.00 in the
                // store currency.
                LSRetail.Omni.Domain.DataModel.Base.Retail.Money refundAmount = new LSRetail.Omni.Domain.DataModel.Base.Retail.Money(transactionResponse.AmountBreakdown.TotalAmount * -1, terminal.Store.Currency);

                AddCardTender(
                    refundAmount,
                    transaction,
                    terminal,
                    cardTenderType,
                    "", "",
                    Enum.GetName(typeof(MelveDex.Engine.Domain.EFT.TenderType), transactionResponse.TenderType),
                    "",
                    transactionResponse.EFTTransactionId,
                    transactionResponse.TransactionId,
                    transactionResponse.VerificationMethod,
                    transactionResponse.AuthorizationStatus,
                    PaymentTransactionType.Refund,
                    transactionResponse.CustomerReceipt,
                    transactionResponse.MerchantReceipt
                    );
            }
            catch (Exception ex)
            {
                // If the tender line cannot be added, the error is shown and Void is called on the
                // controller with the EFT id. No receipts are printed and nothing is saved.
                await RefundController.HandleError(ex);

                RefundController.Void(transactionResponse.EFTTransactionId);
                return;
            }

            // Signature-needed and failed responses still save the transaction with the tender
            // line added above. Only Success goes on to surcharge handling and
            // CheckTransactionStatus, and any other status stops after the tender line.
            if (transactionResponse.AuthorizationStatus == AuthorizationStatus.SignatureNeeded)
            {
                await RefundController.PrintReceipts(Payments.AuthorizationStatus.SignatureNeeded);

                if (transaction is RetailTransaction retailTransaction)
                {
                    await SaveTransaction(retailTransaction, transactionService);
                }
            }
            else if (transactionResponse.AuthorizationStatus == AuthorizationStatus.Failed)
            {
                await RefundController.PrintReceipts(Payments.AuthorizationStatus.Declined);
                if (transaction is RetailTransaction retailTransaction)
                {
                    await SaveTransaction(retailTransaction, transactionService);
                }
            }
            else if (transactionResponse.AuthorizationStatus == AuthorizationStatus.Success)
            {
                await RefundController.PrintReceipts(Payments.AuthorizationStatus.Success);
                // A positive surcharge is added to the transaction as an income/expense line
                // tagged with the EFT id.
                if (transactionResponse.AmountBreakdown.SurchargeAmount > 0)
                {
                    AddIncomeExpenseToTransaction(transaction, transactionService, "1", transactionResponse.AmountBreakdown.SurchargeAmount, transactionResponse.EFTTransactionId);
                }

                if (transaction is RetailTransaction retailTransaction)
                {
                    await SaveTransaction(retailTransaction, transactionService);
                }
                RefundController.CheckTransactionStatus();
            }
        }
    }
}
