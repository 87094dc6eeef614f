/*
 * Carries out card transactions on the terminal for the engine's payment calls. Each operation
 * follows the same path. It publishes a progress message and validates the request. It then builds
 * a SaleToPOI request with RequestConstructor, using the POIID and merchant account from settings,
 * and sends it through the manager's shared DAL. Finally it turns the reply into a
 * TransactionResponse with ResponseConstructor. Engine exceptions propagate as they are; any other
 * failure is logged and wrapped as an UnknownError EFTException. A purchase reported as cancelled
 * also sends a cancel request before rethrowing. Only the last transaction can be looked up, and
 * the session calls just wait one second and report success.
 */
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;
using MelveDex.Engine.Plugin.AdyenCom.COM;
using System;
using System.Threading.Tasks;

namespace MelveDex.Engine.Plugin.AdyenCom
{
    public class EFT : IEFT, IPED
	{
        private RequestConstructor requestConstructor;
        private ResponseConstructor responseConstructor;

        /// <summary>
        /// Held as the concrete type so that the internal dal field and the settings service can be
        /// reached.
        /// </summary>
        private EAManagement eaManagement { get; set; }

        public event EFTProgressUpdate ProgressUpdate;

        /// <summary>
        /// Accepts only this plugin's EAManagement; any other implementation throws
        /// UnknownEAManagement. The ReceiptLineWidth setting is read once here, so a later change to it
        /// needs a new EFT.
        /// </summary>
        public EFT(IEAManagement eaManagement)
        {
            if(eaManagement is EAManagement)
            {
                this.eaManagement = eaManagement as EAManagement;
                requestConstructor = new RequestConstructor();
                responseConstructor = new ResponseConstructor(this.eaManagement.settingsService.GetValueInt(SettingType.ReceiptLineWidth));
            }
            else
            {
                throw new Domain.ExternalAccessoryManagement.EAException(Domain.ExternalAccessoryManagement.EAException.EAErrorCode.UnknownEAManagement, "Unknown EAManagement type");
            }
        }

        /// <summary>
        /// Validation runs before anything is sent, so a bad amount or a missing TransactionId
        /// fails without contacting the terminal. The first progress message is published even when
        /// validation then throws.
        /// </summary>
        public async Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest)
        {
            Logger.Log(LoggingLevel.Trace, "PurchaseAsync()");

            try
            {
                PublishProgressUpdate("Initialize purchase request");

                Logger.Log(LoggingLevel.Debug, purchaseRequest.ToString());
                ValidateRequestData(purchaseRequest);

                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructPaymentRequest(purchaseRequest,
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                // Awaits the terminal's reply, which is then mapped with the Purchase transaction
                // type.
                Adyen.EcommLibrary.Model.Nexo.SaleToPOIResponse response = await eaManagement.dal.ProcessTransactionAsync(request);

                PublishProgressUpdate("Received purchase response");

                TransactionResponse transactionResponse = responseConstructor.ConstructTransactionResponse(response, TransactionType.Purchase);
                Logger.Log(LoggingLevel.Debug, transactionResponse.ToString());

                return transactionResponse;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    // A TransactionCancelled error first triggers a separate cancel request, then
                    // the original exception is rethrown. If the cancel itself throws, that
                    // exception propagates instead of the original one.
                    if(e is Domain.ExternalAccessoryManagement.EAException && ((Domain.ExternalAccessoryManagement.EAException)e).ErrorCode == Domain.ExternalAccessoryManagement.EAException.EAErrorCode.TransactionCancelled)
                    {
                        await CancelAsync();
                    }
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
                
            }
        }

        /// <summary>
        /// Only the amount breakdown is checked. Unlike a purchase, no TransactionId is required.
        /// </summary>
        public async Task<TransactionResponse> RefundAsync(RefundRequest refundRequest)
        {
            Logger.Log(LoggingLevel.Trace, "RefundAsync()");

            try
            {
                PublishProgressUpdate("Initialize refund request");

                Logger.Log(LoggingLevel.Debug, refundRequest.ToString());
                ValidateRequestData(refundRequest);

                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructRefundRequest(refundRequest,
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                Adyen.EcommLibrary.Model.Nexo.SaleToPOIResponse response = await eaManagement.dal.ProcessTransactionAsync(request);

                PublishProgressUpdate("Received refund response");

                // Mapped as a Refund, so the response constructor labels it differently from a
                // purchase built from the same kind of reply.
                TransactionResponse transactionResponse = responseConstructor.ConstructTransactionResponse(response, TransactionType.Refund);
                Logger.Log(LoggingLevel.Debug, transactionResponse.ToString());
                return transactionResponse;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Needs only a non-empty EFTTransactionId; no amount check is made.
        /// </summary>
        public async Task<TransactionResponse> VoidAsync(VoidRequest voidRequest)
        {
            Logger.Log(LoggingLevel.Trace, "VoidAsync()");

            try
            {
                PublishProgressUpdate("Initialize void request");

                Logger.Log(LoggingLevel.Debug, voidRequest.ToString());
                ValidateRequestData(voidRequest);

                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructVoidRequest(voidRequest,
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                Adyen.EcommLibrary.Model.Nexo.SaleToPOIResponse response = await eaManagement.dal.ProcessTransactionAsync(request);

                PublishProgressUpdate("Received void response");

                TransactionResponse transactionResponse = responseConstructor.ConstructTransactionResponse(response, TransactionType.Void);
                Logger.Log(LoggingLevel.Debug, transactionResponse.ToString());
                return transactionResponse;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// The built request carries no ID, so the terminal returns its last transaction, and the
        /// ID filter is applied afterwards to the reply.
        /// </summary>
        public async Task<TransactionResponse> GetTransactionAsync(string EFTTransactionId = "")
        {
            Logger.Log(LoggingLevel.Trace, "GetTransactionAsync()");

            try
            {
                PublishProgressUpdate("Initialize get transaction request");
                Logger.Log(LoggingLevel.Debug, "EFTTransactionId=" + EFTTransactionId);

                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructGetTransactionRequest(
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                Adyen.EcommLibrary.Model.Nexo.SaleToPOIResponse response = await eaManagement.dal.ProcessTransactionAsync(request);

                PublishProgressUpdate("Received get transaction response");

                TransactionResponse transactionResponse = responseConstructor.ConstructStatusResponse(response);
                Logger.Log(LoggingLevel.Debug, transactionResponse.ToString());

                // A null or empty ID accepts whatever comes back. For example, asking for A when
                // the last transaction was B throws NotSupported, and the message names both IDs.
                if (String.IsNullOrEmpty(EFTTransactionId) || transactionResponse.EFTTransactionId == EFTTransactionId)
                    return transactionResponse;
                else
                {
                    Logger.Log(LoggingLevel.Warning, "Adyen only supports getting last transaction. Last EFTTransactionId: " + transactionResponse.EFTTransactionId + ". EFTTransactionId sent in: " + EFTTransactionId);
                    throw new EFTException(EFTException.EFTErrorCode.NotSupported, "Adyen only supports getting last transaction. Last EFTTransactionId: " + transactionResponse.EFTTransactionId + ". EFTTransactionId sent in: " + EFTTransactionId);
                }
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Sends the same last-transaction request but returns the reply text unparsed, with no ID
        /// check and no mapping.
        /// </summary>
        public async Task<string> GetLastRawTransactionDataAsync()
        {
            Logger.Log(LoggingLevel.Trace, "GetLastRawTransactionDataAsync()");

            try
            {
                PublishProgressUpdate("Initialize get raw last transaction request");

                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructGetTransactionRequest(
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                string response = await eaManagement.dal.ProcessTransactionRawAsync(request);

                PublishProgressUpdate("Received get raw last transaction response");
                return response;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Sends a cancel for the configured terminal. The raw reply is discarded, so success only
        /// means that no exception occurred.
        /// </summary>
        public async Task CancelAsync()
        {
            Logger.Log(LoggingLevel.Trace, "PurchaseAsync()");

            try
            {
                PublishProgressUpdate("Initialize cancel request");
                // Cancel needs no request data, so there is no validation step.
                Adyen.EcommLibrary.Model.Nexo.Message.SaleToPOIRequest request = requestConstructor.ConstructCancelRequest(eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.POIID),
                    eaManagement.settingsService.GetValueString(MelveDex.Engine.Domain.ExternalAccessoryManagement.SettingType.MerchantAccount));

                await eaManagement.dal.ProcessTransactionRawAsync(request);

                PublishProgressUpdate("Received cancel response");
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Contacts no terminal: it only waits one second.
        /// </summary>
        [Obsolete("Method will be depricated in version 2.0, use functions in IReport")]
        public async Task SendBatch()
        {
            Logger.Log(LoggingLevel.Trace, "PurchaseAsync()");

            try
            {
                await Task.Run(async () => 
                {
                    await Task.Delay(1000);
                    return;
                });
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Contacts no terminal: it waits one second and always returns Success.
        /// </summary>
        public async Task<SessionResponse> StartSessionAsync(string clientReferenceId)
        {
            Logger.Log(LoggingLevel.Trace, "PurchaseAsync()");

            try
            {
                PublishProgressUpdate("Sending start session");

                await Task.Run(async () => {
                    await Task.Delay(1000);
                    return;
                });
                PublishProgressUpdate("Received session start response");
                return SessionResponse.Success;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Like StartSessionAsync, it only waits one second and always returns Success.
        /// </summary>
        public async Task<SessionResponse> FinishSessionAsync()
        {
            Logger.Log(LoggingLevel.Trace, "PurchaseAsync()");

            try
            {
                PublishProgressUpdate("Send end session request");

                await Task.Run(async () => {
                    await Task.Delay(1000);
                    return;
                });

                PublishProgressUpdate("Received end session response");

                return SessionResponse.Success;
            }
            catch (Exception e)
            {
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    Logger.Log(LoggingLevel.Error, "Unknown exception: " + e.Message);
                    throw new EFTException(EFTException.EFTErrorCode.UnknownError, "Unknown exception", e);
                }
            }
        }

        /// <summary>
        /// Subscribers run synchronously on the caller's thread, so a slow handler delays the
        /// transaction. With no subscribers the message is dropped.
        /// </summary>
        public void PublishProgressUpdate(string message)
        {
            ProgressUpdate?.Invoke(message);
        }

        /// <summary>
        /// The amount is checked before the TransactionId, so when both are bad the amount error is
        /// the one reported.
        /// </summary>
        private void ValidateRequestData(PurchaseRequest purchaseRequest)
        {
            ValidateAmountBreakdown(purchaseRequest.AmountBreakdown);
            ValidateTransactionId(purchaseRequest.TransactionId);
        }

        private void ValidateRequestData(VoidRequest voidRequest)
        {
            ValidateEFTTransactionId(voidRequest.EFTTransactionId);
        }

        private void ValidateRequestData(RefundRequest refundRequest)
        {
            ValidateAmountBreakdown(refundRequest.AmountBreakdown);
        }

        /// <summary>
        /// Checks run in order: null breakdown, zero total, negative total, positive surcharge,
        /// then currency. The first failing check throws. For example, a total of 0 with a
        /// surcharge of 5 reports the zero total, not the surcharge.
        /// </summary>
        private void ValidateAmountBreakdown(Domain.EFT.AmountBreakdown amountBreakdown)
        {
            if (amountBreakdown == null)
            {
                Logger.Log(LoggingLevel.Error, "AmountBreakdown needs to have a value");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.Amount, "AmountBreakdown needs to have a value");
            }
            else
            {
                // Both the zero and the negative total use InputArgumentMissing with
                // ParamName.TotalAmount; only the message tells them apart.
                if (amountBreakdown.TotalAmount == 0)
                {
                    Logger.Log(LoggingLevel.Error, "TotalAmount cannot be zero");
                    throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.TotalAmount, "TotalAmount cannot be zero");
                }
                if (amountBreakdown.TotalAmount < 0)
                {
                    Logger.Log(LoggingLevel.Error, "TotalAmount cannot be lower than zero");
                    throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.TotalAmount, "TotalAmount cannot be lower than zero");
                }
                // Only positive surcharges are refused; a surcharge of zero or less passes.
                if (amountBreakdown.SurchargeAmount > 0)
                {
                    Logger.Log(LoggingLevel.Error, "Surcharge sent in, thowing exception");
                    throw new EFTArgumentException(EFTException.EFTErrorCode.NotSupported, ParamName.UnknownSurchargeAmountType, "Adyen does not support surcharge");
                }

                ValidateCurrencyCode(amountBreakdown.CurrencyCode);
            }
        }

        private void ValidateCurrencyCode(CurrencyCode currencyCode)
        {
            // Unset is the only currency value refused here.
            if (currencyCode.Equals(CurrencyCode.Unset))
            {
                Logger.Log(LoggingLevel.Error, "Currency code is missing");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.CurrencyCode, "Currency code is missing");
            }
        }

        private void ValidateTransactionId(string transactionId)
        {
            // Null or empty fails; a whitespace-only ID passes.
            if(transactionId == null || transactionId.Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "TransactionId missing for the request");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.TransactionId, "TransactionId missing for the request");
            }
        }

        private void ValidateEFTTransactionId(string eftTransactionId)
        {
            // Same rule as for TransactionId: null or empty fails, whitespace passes.
            if (eftTransactionId == null || eftTransactionId.Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "EFTTransactionId missing for the request");
                throw new EFTArgumentException(EFTException.EFTErrorCode.InputArgumentMissing, ParamName.EFTTransactionId, "EFTTransactionId missing for the request");
            }
        }
    }
}
