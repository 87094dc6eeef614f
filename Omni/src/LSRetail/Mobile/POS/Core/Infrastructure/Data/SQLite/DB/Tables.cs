using System;
using SQLite;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>
    /// A replicated master-data record (terminal, store, staff, item, barcode, price...): its kind, key,
    /// the id it belongs to (store, item...), text to search, and the record itself as JSON.
    /// </summary>
    [Table("MasterData")]
    public class MasterRecord
    {
        [PrimaryKey]
        public string RowKey { get; set; }

        [Indexed(Name = "MasterDataKindParent", Order = 1)]
        public string Kind { get; set; }

        [Indexed(Name = "MasterDataKindParent", Order = 2)]
        public string ParentId { get; set; }

        public string Key { get; set; }

        public string SearchText { get; set; }

        public string Json { get; set; }

        public static string MakeRowKey(string kind, string key) => kind + "|" + key;
    }

    /// <summary>How far the replication of one table has come, and its progress text.</summary>
    [Table("ReplicationStatus")]
    public class ReplicationStatusRecord
    {
        [PrimaryKey]
        public string TableName { get; set; }
        public string LastKey { get; set; }
        public string Status { get; set; }
        public DateTime Updated { get; set; }
    }

    /// <summary>The sale in progress, kept until it is finished, suspended or voided.</summary>
    [Table("UnfinishedTransactions")]
    public class UnfinishedTransactionRecord
    {
        [PrimaryKey]
        public string Id { get; set; }
        public DateTime Saved { get; set; }
        public string Json { get; set; }
    }

    /// <summary>A finished sale of this device (the journal).</summary>
    [Table("Journal")]
    public class JournalRecord
    {
        [PrimaryKey]
        public string Id { get; set; }
        [Indexed]
        public DateTime EndDateTime { get; set; }
        public string Json { get; set; }
    }

    /// <summary>A sale finished while offline, waiting to be posted to the server.</summary>
    [Table("OfflineTransactions")]
    public class OfflineTransactionRecord
    {
        [PrimaryKey]
        public string Id { get; set; }
        public DateTime Created { get; set; }
        public bool Posted { get; set; }
        public string Email { get; set; }
        public string Json { get; set; }
    }

    [Table("Logs")]
    public class LogRecord
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [Indexed]
        public DateTime TimeStamp { get; set; }
        public int LogLevel { get; set; }
        public int LogType { get; set; }
        public string Message { get; set; }
        public string Stacktrace { get; set; }
    }

    /// <summary>How many more times a staff member is shown one hint.</summary>
    [Table("Hints")]
    public class HintRecord
    {
        [PrimaryKey]
        public string RowKey { get; set; }
        [Indexed]
        public string StaffId { get; set; }
        public int HintType { get; set; }
        public int ShowCountLeft { get; set; }

        public static string MakeRowKey(string staffId, int hintType) => staffId + "|" + hintType;
    }
}
