using System.IO;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    public static class DB
    {
        /// <summary>Creates the missing tables; a database name other than empty selects that file.</summary>
        public static void CreateTables(string databaseName)
        {
            if (!string.IsNullOrEmpty(databaseName) && databaseName != SqliteHelper.DatabaseName)
            {
                SqliteHelper.Close();
                SqliteHelper.DatabaseName = databaseName;
            }
            var db = SqliteHelper.Connection;
            db.CreateTable<MasterRecord>();
            db.CreateTable<ReplicationStatusRecord>();
            db.CreateTable<UnfinishedTransactionRecord>();
            db.CreateTable<JournalRecord>();
            db.CreateTable<OfflineTransactionRecord>();
            db.CreateTable<LogRecord>();
            db.CreateTable<HintRecord>();
        }

        /// <summary>Closes and deletes the database file: all local data is gone.</summary>
        public static void DeleteDB()
        {
            SqliteHelper.Close();
            if (File.Exists(SqliteHelper.DatabaseFilePath))
                File.Delete(SqliteHelper.DatabaseFilePath);
        }
    }
}
