using SQLite;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB
{
    /// <summary>The app's database file (in the device's databases folder) and its one open connection.</summary>
    public static class SqliteHelper
    {
        public const string DefaultDatabaseName = "MobilePos.db3";

        private static readonly object Sync = new object();
        private static SQLiteConnection connection;

        public static string DatabaseName { get; internal set; } = DefaultDatabaseName;

        public static string DatabaseFilePath => Android.App.Application.Context.GetDatabasePath(DatabaseName).AbsolutePath;

        /// <summary>The shared connection, opened on first use (serialized: safe from any thread).</summary>
        public static SQLiteConnection Connection
        {
            get
            {
                lock (Sync)
                {
                    if (connection == null)
                        connection = new SQLiteConnection(DatabaseFilePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
                    return connection;
                }
            }
        }

        internal static void Close()
        {
            lock (Sync)
            {
                connection?.Close();
                connection = null;
            }
        }
    }
}
