using System;
using System.Linq;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport
{
    /// <summary>Where each table's replication stands: the key to go on from and its progress text.</summary>
    public class ReplicationStatusRepository
    {
        /// <summary>The progress text of the table replicated most recently (empty before any).</summary>
        public string GetLastUpdatingTableStatus()
        {
            ReplicationStatusRecord last = SqliteHelper.Connection.Table<ReplicationStatusRecord>()
                .OrderByDescending(x => x.Updated).FirstOrDefault();
            return last?.Status ?? string.Empty;
        }

        public string GetLastKey(string tableName) =>
            SqliteHelper.Connection.Find<ReplicationStatusRecord>(tableName)?.LastKey ?? string.Empty;

        public void Save(string tableName, string lastKey, string status)
        {
            SqliteHelper.Connection.InsertOrReplace(new ReplicationStatusRecord
            {
                TableName = tableName,
                LastKey = lastKey,
                Status = status,
                Updated = DateTime.Now
            });
        }
    }
}
