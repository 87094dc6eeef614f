/*
 * Simulates a card terminal for the engine. The manager keeps a connection status that InitAsync,
 * pairing and TerminateAsync switch between Connected and Disconnected, and it raises
 * ConnectionStatusChanged on each real change. Every EFT it hands out approves purchases, refunds
 * and voids at once. Transactions are numbered from a counter shared by all instances, and only
 * the latest response is kept for lookup. A derived class can change the response by overriding
 * Response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.Demo
{
    /// <summary>
    /// The engine's demo provider: a simulated card terminal that needs no device. It approves every
    /// request, numbers its transactions, and prints receipts built from the request.
    /// </summary>
    public class EAManagement : IEAManagement
    {
        /// <summary>
        /// Each manager owns its settings service, and GetSettingsService hands back this same
        /// instance.
        /// </summary>
        private readonly ISettingsService settingsService = new SettingsService("MelveDex.Engine.Plugin.Demo");
        private ConnectionStatus connectionStatus = ConnectionStatus.NotConnected;
        /// <summary>
        /// Internal so the EFT can log through it in Approve. It stays null until SetLogService is
        /// called, which is why every use goes through ?.
        /// </summary>
        internal ILogService LogService;

        public event PairingEventHandler PairingCodeCreated;
        public event ConnectionStatusChanged ConnectionStatusChanged;

        public Task InitAsync()
        {
            SetStatus(ConnectionStatus.Connected);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Paired means Connected: true after InitAsync or PairDeviceAsync, and false at start and
        /// after TerminateAsync or UnpairDeviceAsync.
        /// </summary>
        public Task<bool> IsPairedAsync() => Task.FromResult(connectionStatus == ConnectionStatus.Connected);

        public async Task<bool> PairDeviceAsync()
        {
            await InitAsync();
            return true;
        }

        public async Task<bool> UnpairDeviceAsync()
        {
            await TerminateAsync();
            return true;
        }

        public void EnteringBackgroundAsync() { }

        public void EnteringForegroundAsync() { }

        public Task<ConnectionStatus> GetConnectionStatusAsync() => Task.FromResult(connectionStatus);

        /// <summary>
        /// Returns a new EFT on each call. Transaction numbers and the last response live in static
        /// fields, so all of these instances see the same state.
        /// </summary>
        public virtual IEFT GetEFT() => new EFT(this);

        public Task<Dictionary<EAMProperties, string>> GetPropertiesAsync() => Task.FromResult(new Dictionary<EAMProperties, string>());

        public ISettingsService GetSettingsService() => settingsService;

        public void SetLogService(ILogService logService) => LogService = logService;

        public Task TerminateAsync()
        {
            SetStatus(ConnectionStatus.Disconnected);
            return Task.CompletedTask;
        }

        public Task<List<InterfaceTypes>> GetPluginFeaturesAsync() => InterfaceService.GetTypesAsync(this);

        private void SetStatus(ConnectionStatus status)
        {
            // Setting the current status again does nothing, so a second InitAsync neither logs
            // nor raises ConnectionStatusChanged.
            if (status == connectionStatus)
                return;
            connectionStatus = status;
            LogService?.Log(DateTime.Now, LoggingLevel.Information, "Connection status changed to: " + status);
            ConnectionStatusChanged?.Invoke(status);
        }
    }

    public class EFT : IEFT, IPED
    {
        /// <summary>
        /// Static, so shared by every EFT in the process, derived ones included; numbering restarts
        /// only with the process.
        /// </summary>
        private static int lastNumber;
        private static TransactionResponse lastTransaction;
        private readonly EAManagement eaManagement;

        public EFT(EAManagement eaManagement)
        {
            this.eaManagement = eaManagement;
        }

        public event EFTProgressUpdate ProgressUpdate;

        public Task<TransactionResponse> PurchaseAsync(PurchaseRequest purchaseRequest) => Approve(TransactionType.Purchase, purchaseRequest);

        public Task<TransactionResponse> RefundAsync(RefundRequest refundRequest) => Approve(TransactionType.Refund, refundRequest);

        public Task<TransactionResponse> VoidAsync(VoidRequest voidRequest) => Approve(TransactionType.Void, voidRequest);

        /// <summary>
        /// Only the latest response is kept. An empty id returns it, and any other id must match
        /// it. So after 000001 and 000002, asking for "000001" throws TransactionNotFound, as does
        /// any call made before the first transaction.
        /// </summary>
        public Task<TransactionResponse> GetTransactionAsync(string EFTTransactionId = "")
        {
            if (lastTransaction == null || (!string.IsNullOrEmpty(EFTTransactionId) && lastTransaction.EFTTransactionId != EFTTransactionId))
                throw new EFTException(EFTException.EFTErrorCode.TransactionNotFound, "Transaction not found: " + EFTTransactionId);
            return Task.FromResult(lastTransaction);
        }

        /// <summary>
        /// Null until a transaction has been made.
        /// </summary>
        public Task<string> GetLastRawTransactionDataAsync() => Task.FromResult(lastTransaction?.ToString());

        public Task CancelAsync() => Task.CompletedTask;

        [Obsolete("Method will be depricated in version 2.0, use functions in IReport")]
        public Task SendBatch() => Task.CompletedTask;

        public Task<SessionResponse> StartSessionAsync(string clientReferenceId) => Task.FromResult(SessionResponse.Success);

        public Task<SessionResponse> FinishSessionAsync() => Task.FromResult(SessionResponse.Success);

        public void PublishProgressUpdate(string message) => ProgressUpdate?.Invoke(message);

        protected virtual TransactionResponse Response(TransactionType type, BaseRequest request, string number)
        {
            // With TotalAmount 12.5 and CurrencyCode EUR this gives "12.50 EUR". With no
            // AmountBreakdown, both parts are null and the text is a single space.
            string amount = request.AmountBreakdown?.TotalAmount.ToString("0.00") + " " + request.AmountBreakdown?.CurrencyCode;
            return new TransactionResponse
            {
                TransactionId = request.TransactionId,
                EFTTransactionId = number,
                TransactionType = type,
                AuthorizationStatus = AuthorizationStatus.Success,
                ResultCode = ResultCode.Success,
                VerificationMethod = EFTVerificationMethod.PIN,
                MaskedCardNumber = "************0000",
                CardIssuer = "Demo",
                TenderType = TenderType.credit,
                AmountBreakdown = request.AmountBreakdown,
                CustomerReceipt = BuildReceipt(Receipt.ReceiptType.Customer, type, amount, number),
                MerchantReceipt = BuildReceipt(Receipt.ReceiptType.Merchant, type, amount, number)
            };
        }

        private static Receipt BuildReceipt(Receipt.ReceiptType copy, TransactionType type, string amount, string number)
        {
            var receipt = new Receipt(copy);
            // Builds five lines. For example, transaction 000003, a refund of 12.50 EUR, gives
            // this customer copy: DEMO REFUND, CUSTOMER COPY, TRANSACTION 000003, AMOUNT 12.50
            // EUR, APPROVED. Only the AMOUNT line is bold.
            foreach (string line in new[] { "DEMO " + type.ToString().ToUpper(), copy.ToString().ToUpper() + " COPY", "TRANSACTION " + number, "AMOUNT " + amount, "APPROVED" })
                receipt.Lines.Add(new ReceiptLine { Line = line, TextSize = TextSize.Medium, TextWeight = line.StartsWith("AMOUNT") ? TextWeight.Bold : TextWeight.Normal });
            return receipt;
        }

        private Task<TransactionResponse> Approve(TransactionType type, BaseRequest request)
        {
            PublishProgressUpdate("Processing " + type);
            eaManagement.LogService?.Log(DateTime.Now, LoggingLevel.Debug, request.ToString());
            // The counter is incremented before formatting, so the first transaction is "000001".
            // The new response replaces the one that GetTransactionAsync returns.
            lastTransaction = Response(type, request, (++lastNumber).ToString("D6"));
            return Task.FromResult(lastTransaction);
        }
    }
}
