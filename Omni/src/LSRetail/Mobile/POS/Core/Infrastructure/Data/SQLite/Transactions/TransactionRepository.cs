/*
 * Keeps the device's own sales in three tables, each transaction stored whole as JSON: the
 * unfinished sale, the journal of finished sales and the offline queue. It also keeps each
 * terminal's last receipt number in the master data, and picks an item's price, offer percentage
 * and VAT percentage from the replicated records stored under the item id. Saves go through Run,
 * which turns a SQLite failure into a POSSQLException with a status code; lookups by id throw
 * TransactionNotFound when nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data.SQLite;
using Infrastructure.Replication;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions
{
    /// <summary>
    /// Transactions on the device, stored whole as JSON (unfinished sale, journal, offline queue), and the
    /// replicated prices, offers and VAT the local calculation reads.
    /// </summary>
    public class TransactionRepository : ILocalTransactionRepository
    {
        /// <summary>
        /// Rows are keyed by transaction id, so saving again replaces the earlier copy; the Saved
        /// time decides which row GetUnfinishedTransaction returns.
        /// </summary>
        public void SaveUnfinishedTransaction(RetailTransaction transaction)
        {
            Run(SQLStatusCode.TransactionNotSaved, () => SqliteHelper.Connection.InsertOrReplace(new UnfinishedTransactionRecord
            {
                Id = transaction.Id,
                Saved = DateTime.Now,
                Json = OmniJson.Serialize(transaction)
            }));
        }

        /// <summary>
        /// Goes through the context's connection, or a new ServiceContext's when none is passed.
        /// </summary>
        public void DeleteUnfinishedTransaction(string id, ServiceContext context)
        {
            (context ?? new ServiceContext()).Connection.Delete<UnfinishedTransactionRecord>(id);
        }

        /// <summary>
        /// Returns the most recently saved unfinished sale, or null when there is none.
        /// </summary>
        public RetailTransaction GetUnfinishedTransaction(ServiceContext context)
        {
            UnfinishedTransactionRecord row = (context ?? new ServiceContext()).Connection
                .Query<UnfinishedTransactionRecord>("SELECT * FROM UnfinishedTransactions ORDER BY Saved DESC LIMIT 1").FirstOrDefault();
            return row == null ? null : OmniJson.Deserialize<RetailTransaction>(row.Json);
        }

        /// <summary>
        /// A transaction without an end time is stored with the current time so it still sorts in
        /// the journal.
        /// </summary>
        public void SaveJournalTransaction(RetailTransaction transaction)
        {
            Run(SQLStatusCode.ErrorTransactionSave, () => SqliteHelper.Connection.InsertOrReplace(new JournalRecord
            {
                Id = transaction.Id,
                EndDateTime = transaction.EndDateTime ?? DateTime.Now,
                Json = OmniJson.Serialize(transaction)
            }));
        }

        public List<RetailTransaction> GetJournalTransactions() =>
            SqliteHelper.Connection.Query<JournalRecord>("SELECT * FROM Journal ORDER BY EndDateTime DESC")
                .Select(x => OmniJson.Deserialize<RetailTransaction>(x.Json)).ToList();

        /// <summary>
        /// Throws instead of returning null, unlike the unfinished-sale lookup.
        /// </summary>
        public RetailTransaction GetJournalTransaction(string id)
        {
            JournalRecord row = SqliteHelper.Connection.Find<JournalRecord>(id);
            if (row == null)
                throw new POSSQLException(SQLStatusCode.TransactionNotFound, "Transaction not in the journal: " + id);
            return OmniJson.Deserialize<RetailTransaction>(row.Json);
        }

        /// <summary>
        /// Keeps the first Created time when the transaction is saved again, for example once it is
        /// posted, so its place in the queue does not change.
        /// </summary>
        public void SaveOffLineTransaction(OffLineTransaction transaction)
        {
            OfflineTransactionRecord existing = SqliteHelper.Connection.Find<OfflineTransactionRecord>(transaction.Id);
            Run(SQLStatusCode.ErrorTransactionSave, () => SqliteHelper.Connection.InsertOrReplace(new OfflineTransactionRecord
            {
                Id = transaction.Id,
                Created = existing?.Created ?? DateTime.Now,
                Posted = transaction.Posted,
                Email = transaction.Email,
                Json = OmniJson.Serialize(transaction.RetailTransaction)
            }));
        }

        public List<OffLineTransaction> GetOffLineTransactions() =>
            SqliteHelper.Connection.Query<OfflineTransactionRecord>("SELECT * FROM OfflineTransactions ORDER BY Created DESC")
                .Select(ToOffLineTransaction).ToList();

        public OffLineTransaction GetOffLineTransaction(string id)
        {
            OfflineTransactionRecord row = SqliteHelper.Connection.Find<OfflineTransactionRecord>(id);
            if (row == null)
                throw new POSSQLException(SQLStatusCode.TransactionNotFound, "Offline transaction not found: " + id);
            return ToOffLineTransaction(row);
        }

        /// <summary>
        /// The receipt number is stored as a JSON string under the terminal id; empty text is
        /// returned when none has been saved.
        /// </summary>
        public string GetLastReceiptNumber(string terminalId) => MasterData.Get<string>(Kinds.ReceiptNumber, terminalId) ?? string.Empty;

        public void SaveLastReceiptNumber(string terminalId, string receiptNumber) =>
            MasterData.Put(Kinds.ReceiptNumber, terminalId, terminalId, null, receiptNumber);

        /// <summary>The most specific price: same variant and unit first, then the item's own; the store's before one for all stores.</summary>
        public decimal? GetItemPrice(string storeId, string itemId, string variantId, string unitOfMeasureId)
        {
            // Rows with an empty store, variant or unit match any value; rows that name one must
            // match it. Each remaining row scores variant 4, unit 2 and store 1, and the highest
            // score wins: a row for variant V with no store (4) beats one for store S and unit BOX
            // with no variant (3). Equal scores keep key order, and the result is null when
            // nothing matches.
            ReplPrice best = MasterData.ListByParent<ReplPrice>(Kinds.Price, itemId)
                .Where(p => string.IsNullOrEmpty(p.StoreId) || p.StoreId == storeId)
                .Where(p => string.IsNullOrEmpty(p.VariantId) || p.VariantId == variantId)
                .Where(p => string.IsNullOrEmpty(p.UnitOfMeasureId) || p.UnitOfMeasureId == unitOfMeasureId)
                .OrderByDescending(p => (string.IsNullOrEmpty(p.VariantId) ? 0 : 4) + (string.IsNullOrEmpty(p.UnitOfMeasureId) ? 0 : 2) + (string.IsNullOrEmpty(p.StoreId) ? 0 : 1))
                .FirstOrDefault();
            return best?.UnitPriceInclVat;
        }

        /// <summary>The best offer running now for the item (its variant or all variants) in the store.</summary>
        public decimal GetItemDiscountPercentage(string storeId, string itemId, string variantId)
        {
            // Reads the clock once, so every offer is checked against the same moment; both date
            // bounds include it.
            DateTime now = DateTime.Now;
            // Offers do not add up: the highest running percentage is taken, so 10% for all stores
            // and 15% for this store give 15, and 0 when none applies.
            return MasterData.ListByParent<ReplDiscount>(Kinds.Discount, itemId)
                .Where(d => string.IsNullOrEmpty(d.StoreId) || d.StoreId == storeId)
                .Where(d => string.IsNullOrEmpty(d.VariantId) || d.VariantId == variantId)
                .Where(d => (d.FromDate == null || d.FromDate <= now) && (d.ToDate == null || d.ToDate >= now))
                .Select(d => d.DiscountPercent)
                .DefaultIfEmpty(0m)
                .Max();
        }

        public decimal GetItemTaxPercentage(string storeId, string itemId)
        {
            List<ReplItemVat> vats = MasterData.ListByParent<ReplItemVat>(Kinds.ItemVat, itemId);
            // The store's own VAT row wins; a row with no store is the fallback, and 0 is returned
            // when neither exists.
            ReplItemVat vat = vats.FirstOrDefault(v => v.StoreId == storeId) ?? vats.FirstOrDefault(v => string.IsNullOrEmpty(v.StoreId));
            return vat?.VatPercent ?? 0m;
        }

        /// <summary>
        /// Builds the offline transaction from the stored JSON, then sets its id, posted flag and
        /// email from the row's columns.
        /// </summary>
        private static OffLineTransaction ToOffLineTransaction(OfflineTransactionRecord row)
        {
            return new OffLineTransaction(OmniJson.Deserialize<RetailTransaction>(row.Json))
            {
                Id = row.Id,
                Posted = row.Posted,
                Email = row.Email
            };
        }

        /// <summary>
        /// Only SQLiteException is wrapped, keeping its message and passing it as the inner
        /// exception; other exceptions pass through unchanged. The row count the action returns is
        /// ignored.
        /// </summary>
        private static void Run(SQLStatusCode failure, Func<int> action)
        {
            try
            {
                action();
            }
            catch (global::SQLite.SQLiteException ex)
            {
                throw new POSSQLException(failure, ex.Message, ex);
            }
        }
    }
}
