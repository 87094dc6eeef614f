/*
 * Sends retail transactions to the web service to be calculated, posted, refunded, suspended and
 * recalled, and asks it for receipts, tender receipts and X/Z reports. Each method posts one
 * operation, with its arguments named by the anonymous object's properties. Methods typed plain
 * Task ignore the reply body, while the rest deserialize it through OmniJson.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Transactions
{
    public class TransactionRepository : IRemoteTransactionRepository
    {
        /// <summary>
        /// The calculated transaction is a new object built from the reply. Callers have to
        /// continue with it, because the one passed in is only serialized, not updated.
        /// </summary>
        public Task<RetailTransaction> CalculateAsync(RetailTransaction transaction) =>
            WebService.CallAsync<RetailTransaction>("TransactionCalculate", new { transaction });

        public Task<RetailTransaction> PostAsync(RetailTransaction transaction) =>
            WebService.CallAsync<RetailTransaction>("TransactionPost", new { transaction });

        /// <summary>
        /// Refunds use their own operations but follow the same pattern as sales: the transaction
        /// goes out and the server's version comes back.
        /// </summary>
        public Task<RetailTransaction> CalculateRefundAsync(RetailTransaction transaction) =>
            WebService.CallAsync<RetailTransaction>("RefundCalculate", new { transaction });

        public Task<RetailTransaction> PostRefundAsync(RetailTransaction transaction) =>
            WebService.CallAsync<RetailTransaction>("RefundPost", new { transaction });

        public Task<LoyTransaction> GetByReceiptNumberAsync(string receiptNumber) =>
            WebService.CallAsync<LoyTransaction>("TransactionGetByReceiptNo", new { receiptNumber });

        /// <summary>
        /// Suspending sends the transaction with an identifier. RecallSuspendedAsync sends an
        /// identifier together with a store id.
        /// </summary>
        public Task SuspendAsync(RetailTransaction transaction, string identifier) =>
            WebService.CallAsync("TransactionSuspend", new { transaction, identifier });

        public Task<List<SuspendedTransaction>> GetSuspendedTransactionsAsync(string storeId) =>
            WebService.CallAsync<List<SuspendedTransaction>>("SuspendedTransactionsGet", new { storeId });

        public Task<RetailTransaction> RecallSuspendedAsync(string identifier, string storeId) =>
            WebService.CallAsync<RetailTransaction>("SuspendedTransactionRecall", new { identifier, storeId });

        public Task EmailReceiptAsync(RetailTransaction transaction, string email) =>
            WebService.CallAsync("ReceiptEmail", new { transaction, email });

        public Task PrintReceiptAsync(string storeId, string terminalId, string transactionNumber, bool printPaymentReceipts, bool printTotalReceipt) =>
            WebService.CallAsync("ReceiptPrint", new { storeId, terminalId, transactionNumber, printPaymentReceipts, printTotalReceipt });

        /// <summary>
        /// The reply is read as a list of strings; an empty reply gives null.
        /// </summary>
        public Task<List<string>> PrintBufferAsync(string storeId, string terminalId, string transactionNumber) =>
            WebService.CallAsync<List<string>>("ReceiptPrintBuffer", new { storeId, terminalId, transactionNumber });

        public Task<string> PrintTenderReceiptAsync(PaymentLine tenderLine, bool printAsCopy, bool customerReceipt, bool merchantReceipt) =>
            WebService.CallAsync<string>("TenderReceiptPrint", new { tenderLine, printAsCopy, customerReceipt, merchantReceipt });

        /// <summary>
        /// The isXReport flag picks between the two reports, and the reply is read as a list of
        /// strings.
        /// </summary>
        public Task<List<string>> XZReportAsync(string storeId, string terminalId, string staffId, bool isXReport) =>
            WebService.CallAsync<List<string>>("XZReport", new { storeId, terminalId, staffId, isXReport });

        /// <summary>
        /// tenderTypeName is sent as its enum name and the amount as a JSON number.
        /// </summary>
        public Task ShiftChangeAsync(string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName) =>
            WebService.CallAsync("ShiftChange", new { storeId, terminalId, staffId, amount, isFloatEntry, tenderTypeName = tenderTypeName.ToString() });
    }
}
