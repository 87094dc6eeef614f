/*
 * Replicates server master data into the local SQLite store, one table after another in a fixed
 * order. Each table is fetched in batches from its own server operation. Every batch is stored in
 * one transaction, and then the key it ended at is saved, so an incremental run resumes from
 * there. Concurrent runs queue on a static lock.
 */
using System;
using System.Collections.Generic;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Currencies;
using LSRetail.Omni.Domain.DataModel.Pos.Items;
using LSRetail.Omni.Domain.DataModel.Pos.TenderTypes;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace Infrastructure.Replication
{
    /// <summary>
    /// Pulls the master data from the server into the local database, table by table in batches. Each table
    /// goes on from the key its last batch ended at (a full replication starts the tables over), and its
    /// progress text is kept in the replication status.
    /// </summary>
    public class Main
    {
        /// <summary>
        /// Used whenever the caller passes a batch size of zero or less.
        /// </summary>
        private const int DefaultBatchSize = 100;

        /// <summary>The app may start a replication while another runs (the login screen, the timer); they take turns on the one connection.</summary>
        private static readonly object Running = new object();

        private readonly string databaseName;
        private readonly ReplicationStatusRepository statusRepository = new ReplicationStatusRepository();

        /// <param name="databaseName">The database to replicate into; empty: the app's database.</param>
        public Main(string databaseName)
        {
            // Null is also accepted; CreateTables is then given an empty name.
            this.databaseName = databaseName;
        }

        /// <param name="progress">Told each table's progress text as it goes; may be null.</param>
        public void ReplicateAll(string storeId, string terminalId, bool fullReplication, int batchSize, Action<string> progress = null)
        {
            // The lock object is static, so runs on different Main instances, even for different
            // database names, also wait for each other.
            lock (Running)
                ReplicateTables(storeId, terminalId, fullReplication, batchSize, progress);
        }

        private void ReplicateTables(string storeId, string terminalId, bool fullReplication, int batchSize, Action<string> progress)
        {
            // Tables are created first on every run, before any batch is stored.
            DB.CreateTables(databaseName ?? string.Empty);
            var context = new ReplicationContext(storeId, terminalId, fullReplication, batchSize > 0 ? batchSize : DefaultBatchSize, progress);

            // Tables run in this order, each to its end before the next starts. Keys that are
            // unique only within a store or item are joined with "|". Tender types are keyed by
            // the storeId argument, which is also passed as their parent. Only items get search
            // text, made from their id and description.
            Replicate<Terminal>(context, "ReplTerminals", Kinds.Terminal, x => x.Id, x => x.Store?.Id, null);
            Replicate<Store>(context, "ReplStores", Kinds.Store, x => x.Id, null, null);
            Replicate<Staff>(context, "ReplStaff", Kinds.Staff, x => x.Id, null, null);
            Replicate<Currency>(context, "ReplCurrencies", Kinds.Currency, x => x.Id, null, null);
            Replicate<CurrencyExchRate>(context, "ReplCurrencyExchRates", Kinds.CurrencyExchRate, x => x.CurrencyCode, null, null);
            Replicate<StoreTenderTypeCurrency>(context, "ReplStoreTenderTypeCurrencies", Kinds.StoreTenderTypeCurrency, x => x.StoreId + "|" + x.Id, x => x.StoreId, null);
            Replicate<TenderType>(context, "ReplTenderTypes", Kinds.TenderType, x => storeId + "|" + x.Id, x => storeId, null);
            Replicate<RetailItem>(context, "ReplItems", Kinds.Item, x => x.Id, null, x => x.Id + " " + x.Description);
            Replicate<ReplBarcode>(context, "ReplBarcodes", Kinds.Barcode, x => x.Code, x => x.ItemId, null);
            Replicate<ReplBarcodeMask>(context, "ReplBarcodeMasks", Kinds.BarcodeMask, x => x.Id, null, null);
            Replicate<VariantRegistration>(context, "ReplItemVariants", Kinds.Variant, x => x.ItemId + "|" + x.Id, x => x.ItemId, null);
            Replicate<UnitOfMeasure>(context, "ReplUnitsOfMeasure", Kinds.UnitOfMeasure, x => x.Id, null, null);
            Replicate<ItemUnitOfMeasure>(context, "ReplItemUnitsOfMeasure", Kinds.ItemUnitOfMeasure, x => x.ItemId + "|" + x.Id, x => x.ItemId, null);
            // string.Join writes a null part as empty, giving for example "S1|I100||PCS" for a
            // price with no variant.
            Replicate<ReplPrice>(context, "ReplPrices", Kinds.Price, x => string.Join("|", x.StoreId, x.ItemId, x.VariantId, x.UnitOfMeasureId), x => x.ItemId, null);
            Replicate<ReplDiscount>(context, "ReplDiscounts", Kinds.Discount, x => x.Id, x => x.ItemId, null);
            Replicate<ReplItemVat>(context, "ReplItemVat", Kinds.ItemVat, x => x.StoreId + "|" + x.ItemId, x => x.ItemId, null);
            Replicate<PLUMenuRetailItem>(context, "ReplPluMenu", Kinds.PluMenu, x => x.PageId + "|" + x.PageIndex, null, null);
            Replicate<ReplSystemSetting>(context, "ReplSystemSettings", Kinds.SystemSetting, x => x.Id, null, null);
        }

        /// <summary>Asks the server's operation for batches of the table until it reports the end, storing each record.</summary>
        private void Replicate<T>(ReplicationContext context, string operation, string kind, Func<T, string> key, Func<T, string> parentId, Func<T, string> searchText)
        {
            // A full run starts from an empty key and clears the kind's stored records; otherwise
            // this operation's saved key is sent.
            string lastKey = context.FullReplication ? string.Empty : statusRepository.GetLastKey(operation);
            if (context.FullReplication)
                MasterData.Clear(kind);

            int done = 0;
            while (true)
            {
                ReplBatch<T> batch = WebService.Call<ReplBatch<T>>(operation, new
                {
                    storeId = context.StoreId,
                    terminalId = context.TerminalId,
                    lastKey,
                    batchSize = context.BatchSize,
                    fullReplication = context.FullReplication
                });
                // A null batch ends the table without saving any status.
                if (batch == null)
                    break;

                // One transaction per batch, so a failure keeps no part of that batch and the
                // saved key still points at the previous one.
                SqliteHelper.Connection.RunInTransaction(() =>
                {
                    foreach (T record in batch.Records)
                        MasterData.Put(kind, key(record), parentId?.Invoke(record), searchText?.Invoke(record), record);
                });
                done += batch.Records.Count;
                // A batch without LastKey keeps the previous key, so the next request does not
                // start the table over.
                lastKey = batch.LastKey ?? lastKey;
                // Substring(4) drops the Repl prefix. After two batches of 100 on ReplItems with
                // 350 remaining, the text is "Items: 200 of 550".
                string status = string.Format("{0}: {1} of {2}", operation.Substring(4), done, done + batch.RecordsRemaining);
                // Saved after the batch is committed, so an interrupted run resumes after the last
                // stored batch.
                statusRepository.Save(operation, lastKey, status);
                context.Progress?.Invoke(status);

                // An empty batch also stops the loop, so a server that never sets EndOfTable
                // cannot keep it running.
                if (batch.EndOfTable || batch.Records.Count == 0)
                    break;
            }
        }

        /// <summary>
        /// Carries one run's arguments, with the batch size already defaulted, to every table.
        /// </summary>
        private class ReplicationContext
        {
            public ReplicationContext(string storeId, string terminalId, bool fullReplication, int batchSize, Action<string> progress)
            {
                StoreId = storeId;
                TerminalId = terminalId;
                FullReplication = fullReplication;
                BatchSize = batchSize;
                Progress = progress;
            }

            public string StoreId { get; }
            public string TerminalId { get; }
            public bool FullReplication { get; }
            public int BatchSize { get; }
            public Action<string> Progress { get; }
        }
    }
}
