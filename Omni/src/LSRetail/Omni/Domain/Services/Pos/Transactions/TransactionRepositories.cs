using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Data.SQLite;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators;

namespace LSRetail.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>Transactions kept on the device (unfinished sale, journal, offline queue) and the local price, offer and VAT data.</summary>
    public interface ILocalTransactionRepository : IPriceRepository, IDiscountRepository, ITaxRepository
    {
        void SaveUnfinishedTransaction(RetailTransaction transaction);
        void DeleteUnfinishedTransaction(string id, ServiceContext context);
        RetailTransaction GetUnfinishedTransaction(ServiceContext context);

        void SaveJournalTransaction(RetailTransaction transaction);
        List<RetailTransaction> GetJournalTransactions();
        RetailTransaction GetJournalTransaction(string id);

        void SaveOffLineTransaction(OffLineTransaction transaction);
        List<OffLineTransaction> GetOffLineTransactions();
        OffLineTransaction GetOffLineTransaction(string id);

        /// <summary>The last receipt number this device gave the terminal; empty when not known locally.</summary>
        string GetLastReceiptNumber(string terminalId);
        void SaveLastReceiptNumber(string terminalId, string receiptNumber);
    }

    /// <summary>Transactions on the back-office server.</summary>
    public interface IRemoteTransactionRepository
    {
        Task<RetailTransaction> CalculateAsync(RetailTransaction transaction);
        Task<RetailTransaction> PostAsync(RetailTransaction transaction);
        Task<RetailTransaction> CalculateRefundAsync(RetailTransaction transaction);
        Task<RetailTransaction> PostRefundAsync(RetailTransaction transaction);
        Task<LoyTransaction> GetByReceiptNumberAsync(string receiptNumber);
        Task SuspendAsync(RetailTransaction transaction, string identifier);
        Task<List<SuspendedTransaction>> GetSuspendedTransactionsAsync(string storeId);
        /// <summary>The suspended transaction, taken off the server; null if there is none by that identifier.</summary>
        Task<RetailTransaction> RecallSuspendedAsync(string identifier, string storeId);
        Task EmailReceiptAsync(RetailTransaction transaction, string email);
        Task PrintReceiptAsync(string storeId, string terminalId, string transactionNumber, bool printPaymentReceipts, bool printTotalReceipt);
        Task<List<string>> PrintBufferAsync(string storeId, string terminalId, string transactionNumber);
        Task<string> PrintTenderReceiptAsync(PaymentLine tenderLine, bool printAsCopy, bool customerReceipt, bool merchantReceipt);
        Task<List<string>> XZReportAsync(string storeId, string terminalId, string staffId, bool isXReport);
        Task ShiftChangeAsync(string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName);
    }

    /// <summary>A transaction as the server gave it back after calculating or posting.</summary>
    public class RetailTransactionResult
    {
        public RetailTransactionResult(RetailTransaction transaction) { Transaction = transaction; }

        public RetailTransaction Transaction { get; }
    }
}
