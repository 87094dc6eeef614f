/*
 * Drives a sale through the device and the server. The local repository given to the constructor
 * holds the open sale and the receipt numbers. Through Attach, it also serves as the price,
 * discount and tax source of every transaction read back from storage or the server. The journal
 * and offline methods use the repository passed to each call instead. A sale starts in
 * CreateRetailTransaction, which reserves the next receipt number. While open it is kept as the
 * unfinished sale. It is then either posted to the server, or queued and posted later by
 * PostOffLineRetailTransactionRemotelyAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Infrastructure.Data.SQLite;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Loyalty.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.Replication;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Calculators.Price;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions.Exceptions;
using LSRetail.Omni.Domain.Services.Pos.Terminals;
using LSRetail.Omni.Domain.Services.Pos.TenderTypes;

namespace LSRetail.Omni.Domain.Services.Pos.Transactions
{
    /// <summary>
    /// The life of a sale: created with the next receipt number, lines and tenders added, kept on the device
    /// while open, then posted to the server (or queued offline), suspended and recalled, printed and e-mailed.
    /// </summary>
    public class TransactionService
    {
        /// <summary>
        /// Used for the unfinished sale and the receipt numbers, and passed as all three data
        /// sources of each Calculation that Attach creates.
        /// </summary>
        private readonly ILocalTransactionRepository localRepository;

        public TransactionService(ILocalTransactionRepository localRepository)
        {
            this.localRepository = localRepository;
        }

        #region Creating and changing

        /// <summary>A new sale for the terminal with the next receipt number of the terminal (asked from the server when the device does not know the last one).</summary>
        public Task<RetailTransaction> CreateRetailTransaction(Terminal terminal, IRemoteTerminalRepository remoteTerminalRepository, TransactionCalculator calculator)
        {
            return Task.Run(() =>
            {
                // The device's own last number is preferred; the server is asked only when the
                // device has none stored for this terminal.
                string last = localRepository.GetLastReceiptNumber(terminal.Id);
                if (string.IsNullOrEmpty(last))
                {
                    try
                    {
                        // Any failure reaching the server is swallowed. The last number then
                        // becomes empty, its sequence is 0, and numbering starts again at 1.
                        last = remoteTerminalRepository.GetLastReceiptId(terminal.Id);
                    }
                    catch (Exception)
                    {
                        last = string.Empty;
                    }
                }
                // Example: for terminal "P0001" with last receipt "P000100000041", the sequence is
                // 41. The new sale gets transaction number 42 and receipt "P000100000042", since
                // D8 pads the number to eight digits.
                long number = ReceiptSequence(last) + 1;
                var transaction = new RetailTransaction(terminal, calculator)
                {
                    TransactionNumber = number.ToString(),
                    ReceiptNumber = terminal.Id + number.ToString("D8")
                };
                // The number is saved right away, before the sale ends, so a sale that is later
                // abandoned still uses up its number.
                localRepository.SaveLastReceiptNumber(terminal.Id, transaction.ReceiptNumber);
                return transaction;
            });
        }

        public void AddItemToRetailTransaction(RetailTransaction transaction, RetailItem item, decimal qty, int originalTransactionLineNo)
        {
            transaction.AddSaleLine(item, qty, originalTransactionLineNo);
        }

        public RetailTransaction AddIncomeExpenseToRetailTransaction(RetailTransaction transaction, string accountNo, decimal amount, string tenderLineReference)
        {
            // The same instance that was given is changed in place and returned.
            transaction.AddIncomeExpenseLine(accountNo, amount, tenderLineReference);
            return transaction;
        }

        /// <summary>Whether a card payment of the amount is allowed by the card tender's rules (throws the tendering exceptions when not).</summary>
        public bool ValidateCardTenderCanBeAddedToTransaction(TenderTypeService tenderTypeService, RetailTransaction transaction, Money amount, string storeId)
        {
            // If the store has no Deposit tender, an UnknownTenderType is validated instead. The
            // method either returns true or throws; it never returns false.
            TenderType card = tenderTypeService.GetTenderTypeByName(TenderTypeName.Card, storeId);
            transaction.ValidateTender(card, amount.Value);
            return true;
        }

        public void ValidateTransactionCanBeSuspendedRemotely(RetailTransaction transaction)
        {
            // Null is checked before the line count, so each case throws its own exception.
            if (transaction == null)
                throw new SuspendNullTransactionException();
            if (transaction.SaleLines.Count == 0)
                throw new SuspendWithNoSaleLinesException();
        }

        #endregion

        #region The open sale on the device

        public Task SaveUnfinishedTransactionAsync(RetailTransaction transaction) => Task.Run(() => localRepository.SaveUnfinishedTransaction(transaction));

        public Task DeleteUnfinishedTransactionAsync(string id, ServiceContext context) => Task.Run(() => localRepository.DeleteUnfinishedTransaction(id, context));

        /// <summary>
        /// Passes a new, empty ServiceContext.
        /// </summary>
        public Task DeleteUnfinishedTransactionAsync(string id) => DeleteUnfinishedTransactionAsync(id, new ServiceContext());

        /// <summary>The sale left open on the device, ready to calculate again; null if none.</summary>
        public RetailTransaction GetUnfinishedTransaction(ServiceContext context) => Attach(localRepository.GetUnfinishedTransaction(context));

        #endregion

        #region Journal and offline queue

        /// <summary>
        /// This and the rest of this region use the repository passed in, not the one held by the
        /// service.
        /// </summary>
        public Task SaveTransactionToJournalAsync(ILocalTransactionRepository repository, RetailTransaction transaction) =>
            Task.Run(() => repository.SaveJournalTransaction(transaction));

        public Task<List<RetailTransaction>> LoadTransactionsFromJournalAsync(ILocalTransactionRepository repository) =>
            Task.Run(() => repository.GetJournalTransactions());

        /// <summary>
        /// A single journal sale gets the local calculator through Attach; the list returned by
        /// LoadTransactionsFromJournalAsync does not go through Attach.
        /// </summary>
        public Task<RetailTransaction> LoadTransactionFromJournalAsync(ILocalTransactionRepository repository, string id) =>
            Task.Run(() => Attach(repository.GetJournalTransaction(id)));

        /// <summary>Finishes the sale offline: it is queued to be posted when the server can be reached.</summary>
        public void PostRetailTransactionLocally(ILocalTransactionRepository repository, IRemoteTerminalRepository remoteTerminalRepository, OffLineTransaction offLineTransaction)
        {
            RetailTransaction transaction = offLineTransaction.RetailTransaction;
            // An end time already set is kept; it is only filled in when missing.
            transaction.EndDateTime = transaction.EndDateTime ?? DateTime.Now;
            transaction.OfflinePosted = true;
            // Marking the sale unposted is what makes PostOffLineRetailTransactionRemotelyAsync
            // send it later.
            offLineTransaction.Posted = false;
            repository.SaveOffLineTransaction(offLineTransaction);
        }

        public Task<List<OffLineTransaction>> GetOffLineTransactionsAsync(ILocalTransactionRepository repository) =>
            Task.Run(() => repository.GetOffLineTransactions());

        public Task<OffLineTransaction> GetOffLineTransactionAsync(ILocalTransactionRepository repository, string id) =>
            Task.Run(() => repository.GetOffLineTransaction(id));

        /// <summary>Keeps the e-mail address the receipt of an offline sale goes to once it is posted.</summary>
        public void UpdateTransactionEmail(ILocalTransactionRepository repository, RetailTransaction transaction, string email)
        {
            OffLineTransaction offLine = repository.GetOffLineTransaction(transaction.Id);
            offLine.Email = email;
            repository.SaveOffLineTransaction(offLine);
        }

        /// <summary>Posts a queued sale (and sends its receipt e-mail); a sale already posted is left alone.</summary>
        public async Task PostOffLineRetailTransactionRemotelyAsync(ILocalTransactionRepository localRepository, IRemoteTransactionRepository remoteRepository, OffLineTransaction offLineTransaction)
        {
            // The Posted flag makes later calls with the same queued sale do nothing; null is
            // ignored.
            if (offLineTransaction == null || offLineTransaction.Posted)
                return;
            // If the post throws, the flag stays false and nothing is saved, so the sale stays
            // queued.
            RetailTransaction posted = await remoteRepository.PostAsync(offLineTransaction.RetailTransaction);
            if (!string.IsNullOrEmpty(offLineTransaction.Email))
                await remoteRepository.EmailReceiptAsync(posted ?? offLineTransaction.RetailTransaction, offLineTransaction.Email);
            offLineTransaction.Posted = true;
            // Saved through the localRepository parameter, which hides the field of the same name
            // inside this method.
            localRepository.SaveOffLineTransaction(offLineTransaction);
        }

        #endregion

        #region Server

        public async Task<RetailTransactionResult> PostRetailTransactionRemotelyAsync(IRemoteTransactionRepository remoteRepository, IRemoteTerminalRepository remoteTerminalRepository, RetailTransaction transaction)
        {
            // The end time is set before the call, so the server receives it.
            transaction.EndDateTime = transaction.EndDateTime ?? DateTime.Now;
            // The reply takes the original's terminal and a new local calculator. A null reply
            // stays null inside the result.
            return new RetailTransactionResult(Attach(await remoteRepository.PostAsync(transaction), transaction));
        }

        public async Task<RetailTransactionResult> CalculateRetailTransactionRemotelyAsync(IRemoteTransactionRepository remoteRepository, RetailTransaction transaction)
        {
            return new RetailTransactionResult(Attach(await remoteRepository.CalculateAsync(transaction), transaction));
        }

        public async Task<RetailTransaction> PostRefundTransactionAsync(ILocalTransactionRepository localRepository, IRemoteTransactionRepository remoteRepository, IRemoteTerminalRepository remoteTerminalRepository, RetailTransaction transaction)
        {
            transaction.EndDateTime = transaction.EndDateTime ?? DateTime.Now;
            // Same end-time rule and reattachment as a sale post.
            return Attach(await remoteRepository.PostRefundAsync(transaction), transaction);
        }

        public async Task<RetailTransaction> CalculateRefundTransactionAsync(ILocalTransactionRepository localRepository, IRemoteTransactionRepository remoteRepository, RetailTransaction transaction)
        {
            // The calculated refund becomes the open sale in the repository passed in, so a
            // restart resumes from the server's figures.
            RetailTransaction calculated = Attach(await remoteRepository.CalculateRefundAsync(transaction), transaction);
            localRepository.SaveUnfinishedTransaction(calculated);
            return calculated;
        }

        public Task SuspendRetailTransactionRemotelyAsync(IRemoteTransactionRepository remoteRepository, IRemoteTerminalRepository remoteTerminalRepository, RetailTransaction transaction, string identifier)
        {
            // Validation throws before any server call is made.
            ValidateTransactionCanBeSuspendedRemotely(transaction);
            return remoteRepository.SuspendAsync(transaction, identifier);
        }

        public Task<List<SuspendedTransaction>> GetAllSuspendedTransactionsAsync(IRemoteTransactionRepository remoteRepository, string storeId) =>
            remoteRepository.GetSuspendedTransactionsAsync(storeId);

        /// <summary>Recalls a suspended sale into this terminal (its staff and calculator); SuspendedTransactionNotFoundException when there is none.</summary>
        public async Task<RetailTransaction> GetSuspendedRetailTransactionAsync(IRemoteTransactionRepository remoteRepository, string identifier, Terminal terminal)
        {
            // The store id comes from the terminal, and is null if the terminal has no store.
            RetailTransaction transaction = await remoteRepository.RecallSuspendedAsync(identifier, terminal.Store?.Id);
            if (transaction == null)
                throw new SuspendedTransactionNotFoundException("No suspended transaction: " + identifier);
            // The terminal is set before Attach, and no original is passed. The recalled sale is
            // therefore given this terminal, recalculated with local data, and saved as the open
            // sale.
            transaction.Terminal = terminal;
            Attach(transaction);
            transaction.Calculate();
            localRepository.SaveUnfinishedTransaction(transaction);
            return transaction;
        }

        public Task<LoyTransaction> GetTransactionByReceiptNumberAsync(IRemoteTransactionRepository remoteRepository, string receiptNumber) =>
            remoteRepository.GetByReceiptNumberAsync(receiptNumber);

        public Task EmailReceiptAsync(IRemoteTransactionRepository remoteRepository, RetailTransaction transaction, string email) =>
            remoteRepository.EmailReceiptAsync(transaction, email);

        public Task PrintReceiptAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber, bool printPaymentReceipts, bool printTotalReceipt) =>
            remoteRepository.PrintReceiptAsync(storeId, terminalId, transactionNumber, printPaymentReceipts, printTotalReceipt);

        public Task<List<string>> PrintBufferAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string transactionNumber) =>
            remoteRepository.PrintBufferAsync(storeId, terminalId, transactionNumber);

        public Task<string> PrintTenderReceiptAsync(IRemoteTransactionRepository remoteRepository, PaymentLine tenderLine, bool printAsCopy, bool customerReceipt, bool merchantReceipt) =>
            remoteRepository.PrintTenderReceiptAsync(tenderLine, printAsCopy, customerReceipt, merchantReceipt);

        public Task<List<string>> PrintXZReportAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, bool isXReport) =>
            remoteRepository.XZReportAsync(storeId, terminalId, staffId, isXReport);

        public Task ShiftChangeAsync(IRemoteTransactionRepository remoteRepository, string storeId, string terminalId, string staffId, decimal amount, bool isFloatEntry, TenderTypeName tenderTypeName) =>
            remoteRepository.ShiftChangeAsync(storeId, terminalId, staffId, amount, isFloatEntry, tenderTypeName);

        #endregion

        /// <summary>The running number at the end of a receipt number (0 when it has none).</summary>
        private static long ReceiptSequence(string receiptNumber)
        {
            // Takes the last one to eight digits. Example: "P000100000042" gives 42, while "ABC"
            // or an empty string gives 0. Past 99999999 the number is formatted with nine digits,
            // and only its last eight are read back.
            Match digits = Regex.Match(receiptNumber ?? string.Empty, @"(\d{1,8})$");
            return digits.Success ? long.Parse(digits.Value) : 0;
        }

        /// <summary>Gives a transaction read from storage or the server the local calculator (and the terminal it was made on).</summary>
        private RetailTransaction Attach(RetailTransaction transaction, RetailTransaction original = null)
        {
            if (transaction == null)
                return null;
            // The terminal is copied only when an original with a terminal is given; otherwise the
            // transaction keeps its own.
            if (original?.Terminal != null)
                transaction.Terminal = original.Terminal;
            // A new Calculation is made on every call, with the service's own repository as its
            // price, discount and tax source.
            transaction.Calculator = new Calculation.Calculation(localRepository, localRepository, localRepository);
            return transaction;
        }
    }
}
