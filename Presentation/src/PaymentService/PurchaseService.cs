/*
 * Runs a card purchase against the payment device chosen in settings and records the outcome on
 * the transaction. PurchaseAsync builds a PurchaseRequest with a tax and cashback split. It then
 * waits on a PED device through HandlePedRequest, hands off to an IPIS device by starting an
 * Android activity, or, with no provider configured, builds an approved credit response itself.
 * PED and no-provider responses go straight to HandlePurchaseResponseAsync, while IPIS results
 * arrive later through HandlePisResponse, which feeds the same method. The transaction's
 * CouldHaveLostPaymentData flag is set when a device outcome is unclear and makes the next
 * PurchaseAsync run recovery instead of charging again.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Payments;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using Plugin.Settings;
using Presentation.Models;
using Presentation.Utils;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using MelveDex.Engine.Factory;
using TenderType = LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType;

namespace PaymentService
{
    public class PurchaseService : BaseService
    {
        /// <summary>
        /// The controller is held weakly so the service does not keep it alive. PurchaseController
        /// yields null once the target has been collected.
        /// </summary>
        private readonly WeakReference<IPurchaseController> purchaseController;
        private readonly Terminal terminal;
        private readonly TransactionService transactionService;
        private IPurchaseController PurchaseController => purchaseController.TryGetTarget(out var controller) ? controller : null;

        public PurchaseService(
            Context context,
            IPurchaseController purchaseController,
            SettingsService settingsService,
            Terminal terminal)
            : base(settingsService, context)
        {
            // Each service gets its own TransactionService over a new repository, and every save
            // in this class goes through it.
            transactionService = new TransactionService(new TransactionRepository());
            this.purchaseController = new WeakReference<IPurchaseController>(purchaseController);
            this.terminal = terminal;
        }

        public async Task PurchaseAsync(PayableTransaction transaction, TenderType cardTenderType, decimal amount)
        {
            // A previous attempt may have charged the card without the result being recorded, so
            // recovery runs instead of sending a second charge.
            if (transaction.CouldHaveLostPaymentData)
            {
                await PurchaseController.RecoverTransaction();
                return;
            }

            var currencyCode = CurrencyCodeService.Instance.GetCurrencyCode(terminal.Store.Currency.Id);
            var request = new PurchaseRequest
            {
                AmountBreakdown = new AmountBreakdown()
            };

            TransactionResponse transactionResponse;
            if (transaction is RetailTransaction posTransaction)
            {
                // The tax rate is computed over the part of the gross that is not income/expense,
                // and is 0 when the gross is all income/expense, which also avoids dividing by
                // zero. Example: gross 110, income/expense 0 and tax 10 give 10/110, about 0.0909.
                decimal taxPct = posTransaction.GrossAmount.Value == posTransaction.IncomeExpenseAmount.Value ? 0 : posTransaction.TaxAmount.Value / (posTransaction.GrossAmount.Value - posTransaction.IncomeExpenseAmount.Value);
                // Any amount beyond the outstanding balance is cashback and carries no tax.
                // Example: balance -110 and amount 130 give cashback 20 and tax 0.0909 × 110 = 10.
                // An amount of 50 gives no cashback and tax of about 4.55.
                if (amount > Math.Abs(posTransaction.BalanceAmount.Value))
                {
                    request.AmountBreakdown.CashbackAmount = amount - Math.Abs(posTransaction.BalanceAmount.Value);
                    request.AmountBreakdown.TaxAmount = taxPct * Math.Abs(posTransaction.BalanceAmount.Value);
                }
                else
                {
                    request.AmountBreakdown.TaxAmount = taxPct * Math.Abs(amount);
                }
            }
            request.AmountBreakdown.TotalAmount = amount; // Amount should always include tax
            request.AmountBreakdown.CurrencyCode = currencyCode;
            request.TransactionId = Guid.NewGuid().ToString();

            transactionResponse = null;
            // -1 is passed as the default for when no provider has been chosen, and the same value
            // is tested to tell that case apart.
            ExternalAccessoryType externalAccessoryType = SettingsService.GetPaymentServiceProvider((ExternalAccessoryType)(-1));
            if (externalAccessoryType != (ExternalAccessoryType)(-1))
            {
                IEFT eft;
                try
                {
                    // An EAException here is shown as a dialog and ends the purchase without
                    // touching the transaction.
                    eft = SettingsService.GetEaManagement().GetEFT();
                }
                catch (EAException ex)
                {
                    await PrintModel.ShowDialogAsync(ex.Message);
                    return;
                }
                if (eft is IPED ped)
                {
                    transactionResponse = await HandlePedRequest(ped, transaction, request);
                    // Null means HandlePedRequest has already reported an error, so nothing is
                    // recorded.
                    if (transactionResponse == null)
                        return;
                }
                else if (eft is IPIS pis)
                {
                    // No response is available yet, so this returns at once. The IPIS result is
                    // handled later by HandlePisResponse.
                    HandlePisRequest(pis, request);
                    return;
                }
            }
            else
            {
                // With no device configured, the request is treated as approved: a credit response
                // echoes the request amounts and has an empty EFT transaction id.
                transactionResponse = new TransactionResponse
                {
                    AmountBreakdown = request.AmountBreakdown,
                    TenderType = MelveDex.Engine.Domain.EFT.TenderType.credit,
                    EFTTransactionId = "",
                    AuthorizationStatus = MelveDex.Engine.Domain.EFT.AuthorizationStatus.Success
                };
            }
            await HandlePurchaseResponseAsync(transactionResponse, transaction, cardTenderType, true);
            return;
        }

        private async Task<TransactionResponse> HandlePedRequest(IPED ped, PayableTransaction transaction, PurchaseRequest purchaseRequest)
        {
            try
            {
                await ped.StartSessionAsync("123456");
            }
            catch (Exception ex)
            {
                await HandleError(ex);
                return null;
            }

            TransactionResponse transactionResponse;
            try
            {
                transactionResponse = await ped.PurchaseAsync(purchaseRequest);
            }
            catch (Exception ex)
            {
                // After a timeout it is unknown whether the card was charged, so the flag makes
                // the next PurchaseAsync attempt recovery rather than a new purchase.
                if (ex is EAException && ((EAException)ex).ErrorCode == EAException.EAErrorCode.RequestTimedOut)
                {
                    transaction.CouldHaveLostPaymentData = true;
                }
                // The session is closed on a best-effort basis. Errors from closing are ignored so
                // that the purchase error is the one shown.
                try
                {
                    await ped.FinishSessionAsync();
                }
                catch (Exception) { }
                await HandleError(ex);
                return null;
            }

            try
            {
                await ped.FinishSessionAsync();
            }
            catch (Exception) { }

            return transactionResponse;
        }

        private void HandlePisRequest(IPIS pis, PurchaseRequest purchaseRequest)
        {
            // Builds the device's start intent for this request, naming this app's package and an
            // activity as the target for the result.
            var intent = (Intent)pis.GetPurchaseInitiationService(purchaseRequest, Application.Context.PackageName, "DordaVia.MelveDexPisResponseActivity");
            Context.StartActivity(intent);
        }

        public async Task HandlePisResponse(TransactionResponse transactionResponse, TenderType tenderType)
        {
            // Acts only while the configured EFT is an IPIS, and otherwise leaves the transaction
            // untouched. It works on AppData.Transaction rather than on a transaction passed in.
            if (SettingsService.GetEaManagement().GetEFT() is IPIS)
            {
                if (transactionResponse != null && transactionResponse.AuthorizationStatus != MelveDex.Engine.Domain.EFT.AuthorizationStatus.Unknown)
                {
                    await HandlePurchaseResponseAsync(transactionResponse, AppData.Transaction, tenderType);
                    // The flag is cleared only after handling finishes, so an exception from it
                    // leaves the flag as it was.
                    AppData.Transaction.CouldHaveLostPaymentData = false;
                }
                else
                {
                    // A missing or Unknown result is not reported as an error here. Only the flag
                    // is set, so the next PurchaseAsync goes to recovery.
                    AppData.Transaction.CouldHaveLostPaymentData = true; //Payment might have been successful
                }
            }
        }

        public async Task HandlePurchaseResponseAsync(TransactionResponse transactionResponse, PayableTransaction transaction, TenderType cardTenderType, bool acceptSignature = true)
        {
            // Null or Unknown responses are reported as NoPOSResponse with the device message, if
            // any, and nothing is recorded.
            if (transactionResponse == null || transactionResponse.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.Unknown)
            {
                await HandleError(new EAException(EAException.EAErrorCode.NoPOSResponse, transactionResponse?.EftMessage));
                return;
            }

            // The EFT transaction id is stored in settings before the tender is added, so it is
            // kept even if adding the tender fails.
            CrossSettings.Current.AddOrUpdateValue(Constants.LastEftTransactionIdKey, transactionResponse.EFTTransactionId);

            try
            {
                // The total reported by the device, not the requested amount, is recorded. The
                // name of the engine tender-type value becomes the card type text.
                AddCardTender(
                    new LSRetail.Omni.Domain.DataModel.Base.Retail.Money(transactionResponse.AmountBreakdown.TotalAmount, terminal.Store.Currency),
                    transaction,
                    terminal,
                    cardTenderType,
                    "",
                    transactionResponse.MaskedCardNumber,
                    Enum.GetName(typeof(MelveDex.Engine.Domain.EFT.TenderType), transactionResponse.TenderType),
                    "",
                    transactionResponse.EFTTransactionId,
                    transactionResponse.TransactionId,
                    transactionResponse.VerificationMethod,
                    transactionResponse.AuthorizationStatus,
                    PaymentTransactionType.Payment,
                    transactionResponse.CustomerReceipt,
                    transactionResponse.MerchantReceipt);
            }
            catch (Exception ex)
            {
                await HandleError(ex);
                // When the charge could not be recorded, it is handed to the controller to void by
                // its EFT transaction id.
                PurchaseController.Void(transactionResponse.EFTTransactionId);
                return;
            }

            // Each status prints receipts with the matching domain status and then saves the
            // transaction. PendingOriginalTransaction prints as Aborted.
            if (transactionResponse.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.Cancelled)
            {
                await PurchaseController.PrintReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Aborted);

                if (transaction is RetailTransaction retailTransaction)
                {
                    await this.SaveTransaction(retailTransaction, transactionService);
                }
            }
            else if (transactionResponse.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.Failed)
            {
                await PurchaseController.PrintReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Failed);

                if (transaction is RetailTransaction retailTransaction)
                {
                    await this.SaveTransaction(retailTransaction, transactionService);
                }
            }
            else if (transactionResponse.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.Success)
            {
                await PurchaseController.PrintReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Success);

                // Only a positive surcharge adds an income/expense line, tagged with the EFT
                // transaction id. The helper casts to RetailTransaction.
                if (transactionResponse.AmountBreakdown.SurchargeAmount > decimal.Zero)
                {
                    AddIncomeExpenseToTransaction(transaction, transactionService, "1", transactionResponse.AmountBreakdown.SurchargeAmount, transactionResponse.EFTTransactionId);
                }

                if (transaction is RetailTransaction)
                {
                    await this.SaveTransaction((RetailTransaction)transaction, transactionService);
                }

                // Signature, PINAndSignature and NYC need a signature capture unless
                // acceptSignature is false. Otherwise the flow goes straight to the status check.
                if (acceptSignature && (transactionResponse.VerificationMethod == EFTVerificationMethod.Signature || transactionResponse.VerificationMethod == EFTVerificationMethod.PINAndSignature || transactionResponse.VerificationMethod == EFTVerificationMethod.NYC))
                {
                    PurchaseController.SignatureScreen();
                }
                else
                {
                    await OnSignatureDone(true);
                }
            }
            else if (transactionResponse.AuthorizationStatus == MelveDex.Engine.Domain.EFT.AuthorizationStatus.PendingOriginalTransaction)
            {
                await PurchaseController.PrintReceipts(LSRetail.Omni.Domain.DataModel.Pos.Payments.AuthorizationStatus.Aborted);

                if (transaction is RetailTransaction retailTransaction)
                {
                    await this.SaveTransaction(retailTransaction, transactionService);
                }
            }
        }

        public async Task OnSignatureDone(bool success)
        {
            // Ends the purchase flow by asking the controller to check the transaction status.
            PurchaseController.CheckTransactionStatus();
        }

        private async Task HandleError(System.Exception exception)
        {
            // Errors in this class share BaseService's PrintModel path, which shows them to the
            // user.
            await PrintModel.HandleUIExceptionAsync(exception, true);
        }
    }
}
