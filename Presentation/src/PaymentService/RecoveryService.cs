/*
 * Works out, after an interruption, whether the card device completed an operation that the open
 * transaction has not recorded, and records it if so. Recover reads the EFT id stored in settings
 * under LastEftTransactionIdKey, which RefundService writes when it handles a response. It then
 * asks the device for its last transaction and passes the reply to HandleTransactionResponseAsync,
 * which hands it to the purchase, refund or void service. A PIS device answers later through an
 * activity, so Recover only launches that activity, and HandlePisResponse finishes the work on
 * AppData.Transaction. The outcome ends up in the transaction's CouldHaveLostPaymentData flag.
 */
using Android.Content;
using MelveDex.Engine.Domain.EFT;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using Presentation.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Settings;

namespace PaymentService
{
    public class RecoveryService : BaseService
    {
        /// <summary>
        /// Held weakly so this service does not keep the controller alive; RecoveryController
        /// returns null once the target has been collected.
        /// </summary>
        private readonly WeakReference<IRecoveryController> recoveryController;
        private PurchaseService purchaseService;
        private RefundService refundService;
        private VoidService voidService;

        private IRecoveryController RecoveryController
        {
            get
            {
                if (recoveryController.TryGetTarget(out IRecoveryController target))
                {
                    return target;
                }
                return null;
            }
        }

        public RecoveryService(Context context, IRecoveryController recoveryController,
            SettingsService settingsService, PurchaseService purchaseService, RefundService refundService, VoidService voidService) : base(settingsService, context)
        {
            this.recoveryController = new WeakReference<IRecoveryController>(recoveryController);
            this.purchaseService = purchaseService;
            this.voidService = voidService;
            this.refundService = refundService;
        }

        /// <summary>
        /// Returns true when nothing can be missing from the transaction. Returns false when
        /// recovery failed, is still waiting on a PIS device, or found an unrecorded operation it
        /// could not settle.
        /// </summary>
        public async Task<bool> Recover(LSRetail.Omni.Domain.DataModel.Pos.Transactions.PayableTransaction transaction, LSRetail.Omni.Domain.DataModel.Base.Setup.Terminal terminal, LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType cardTenderType)
        {
            // With no payment provider selected there is no device to ask, so the flag is cleared
            // and recovery counts as done.
            if (SettingsService.GetPaymentServiceProvider(MelveDex.Engine.Factory.ExternalAccessoryType.None) == MelveDex.Engine.Factory.ExternalAccessoryType.None)
            {
                transaction.CouldHaveLostPaymentData = false;
                return true;
            }

            bool success = false;
            // An empty stored id means no EFT operation has been recorded in settings, so there is
            // nothing to compare against and success is true.
            if (!string.IsNullOrEmpty(CrossSettings.Current.GetValueOrDefault("LastEftTransactionIdKey", string.Empty)))
            {
                TransactionResponse lastPayment = null;
                try
                {
                    MelveDex.Engine.Domain.EFT.IEFT eft = SettingsService.GetEaManagement().GetEFT();
                    if (eft is MelveDex.Engine.Domain.EFT.IPED ped)
                    {
                        // The result is handled as the device's last transaction.
                        lastPayment = await ped.GetTransactionAsync("");
                    }
                    else if (eft is MelveDex.Engine.Domain.EFT.IPIS pis)
                    {
                        // Returns false at once without touching CouldHaveLostPaymentData;
                        // HandlePisResponse sets the flag when the activity reports back.
                        return HandlePisRequest(pis);
                    }
                }
                catch (Exception ex)
                {
                    // A device error ends recovery with false and leaves the flag as it was.
                    await RecoveryController.HandleError(ex);
                    return false;
                }

                // If the device is neither a PED nor a PIS, lastPayment is still null here, so the
                // handler returns false and the transaction is marked as possibly missing payment
                // data.
                success = await HandleTransactionResponseAsync(lastPayment, transaction, terminal, cardTenderType);
            }
            else
            {
                success = true;
            }

            transaction.CouldHaveLostPaymentData = !success;
            return success;
        }

        private bool HandlePisRequest(MelveDex.Engine.Domain.EFT.IPIS pis)
        {
            // Asks the PIS for an intent that sends the last transaction back to this app's
            // response activity, then starts it; returning false tells Recover the answer is not
            // in yet.
            Intent intent = (Intent)pis.GetLastTransaction(Android.App.Application.Context.PackageName,
                        "DordaVia.MelveDexPisResponseActivity");
            Context.StartActivity(intent);
            return false;
        }
        /// <summary>
        /// Callback for the PIS route. A null response or one with Unknown status is ignored and
        /// leaves CouldHaveLostPaymentData unchanged.
        /// </summary>
        public async Task HandlePisResponse(TransactionResponse transactionResponse, LSRetail.Omni.Domain.DataModel.Base.Setup.Terminal terminal, LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType tenderType)
        {
            if (transactionResponse != null && transactionResponse.AuthorizationStatus != AuthorizationStatus.Unknown)
            {
                bool success = await HandleTransactionResponseAsync(transactionResponse, AppData.Transaction, terminal, tenderType);
                AppData.Transaction.CouldHaveLostPaymentData = !success;
            }
        }

        /// <summary>
        /// Compares the device's reply with the stored last EFT id. An equal id means the operation
        /// is already on record, so the result is success with no change. A different id means the
        /// transaction lacks the operation, and it is applied now. Null replies and types other
        /// than purchase, refund and void give false.
        /// </summary>
        public async Task<bool> HandleTransactionResponseAsync(TransactionResponse transactionResponse, LSRetail.Omni.Domain.DataModel.Pos.Transactions.PayableTransaction transaction,
            LSRetail.Omni.Domain.DataModel.Base.Setup.Terminal terminal, LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderType cardTenderType)
        {
            bool success = false;
            string lastEftTransactionId = CrossSettings.Current.GetValueOrDefault("LastEftTransactionIdKey", string.Empty);

            if (transactionResponse == null)
            {
                success = false;
            }
            else if (transactionResponse.TransactionType == TransactionType.Purchase)
            {
                // Example: stored id "A" and reply id "B" mean the purchase never reached the
                // transaction, so it is applied now; reply id "A" goes straight to success.
                if (transactionResponse.EFTTransactionId != lastEftTransactionId)
                {
                    // A successful reply with neither receipt is applied with false as the last
                    // argument. Any other reply is applied with true and counts as success.
                    if (transactionResponse.AuthorizationStatus == AuthorizationStatus.Success && transactionResponse.CustomerReceipt == null
                        && transactionResponse.MerchantReceipt == null)
                    {
                        await purchaseService.HandlePurchaseResponseAsync(transactionResponse, transaction, cardTenderType, false);
                        // Success stays false on this path if, after applying the reply, no
                        // deposit tender line carries its EFT id; if one does, the last tender
                        // line is voided.
                        if (transaction.TenderLines.FirstOrDefault((x) => x.Payment.TenderType.Function == LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderTypeFunction.Deposit && x.Payment.EFTTransactionId == transactionResponse.EFTTransactionId) != null)
                        {
                            await voidService.Void(transaction, terminal, transaction.TenderLines.Last(), true);
                            success = true;
                        }
                    }
                    else
                    {
                        await purchaseService.HandlePurchaseResponseAsync(transactionResponse, transaction, cardTenderType, true);
                        success = true;
                    }
                }
                else
                {
                    success = true;
                }

            }
            else if (transactionResponse.TransactionType == TransactionType.Refund)
            {
                if (transactionResponse.EFTTransactionId != lastEftTransactionId)
                {
                    if (transactionResponse.AuthorizationStatus == AuthorizationStatus.Success && transactionResponse.CustomerReceipt == null
                        && transactionResponse.MerchantReceipt == null)
                    {
                        // Mirrors the purchase branch, passing false for acceptSignature.
                        await refundService.HandleRefundResponseAsync(transactionResponse, transaction, cardTenderType, false);
                        if (transaction.TenderLines.FirstOrDefault((x) => x.Payment.TenderType.Function == LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderTypeFunction.Deposit && x.Payment.EFTTransactionId == transactionResponse.EFTTransactionId) != null)
                        {
                            await voidService.Void(transaction, terminal, transaction.TenderLines.Last(), true);
                            success = true;
                        }
                    }
                    else
                    {
                        // Relies on the default acceptSignature value of true.
                        await refundService.HandleRefundResponseAsync(transactionResponse, transaction, cardTenderType);
                        success = true;
                    }
                }
                else
                {
                    success = true;
                }
            }
            else if (transactionResponse.TransactionType == TransactionType.Void)
            {
                // A void reply is applied only to a deposit line with the same EFT id that was a
                // payment or refund and is not yet voided.
                var tenderLine = transaction.TenderLines.FirstOrDefault((x) => x.Payment.EFTTransactionId == transactionResponse.EFTTransactionId && x.Payment.TenderType.Function == LSRetail.Omni.Domain.DataModel.Pos.TenderTypes.TenderTypeFunction.Deposit && (x.Payment.TransactionType == LSRetail.Omni.Domain.DataModel.Pos.Payments.PaymentTransactionType.Payment || x.Payment.TransactionType == LSRetail.Omni.Domain.DataModel.Pos.Payments.PaymentTransactionType.Refund));
                if (tenderLine != null && !tenderLine.Voided)
                {
                    await voidService.HandleVoidResponseAsync(transactionResponse, transaction, terminal, tenderLine, true);
                    success = true;
                }
                else
                {
                    // A reply with no matching line, or for a line that is already voided, still
                    // counts as success with nothing to do.
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Implemented by the caller to show errors raised during recovery.
        /// </summary>
        public interface IRecoveryController
        {
            Task HandleError(Exception exception);
        }
    }
}
