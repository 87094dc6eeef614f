using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using SQLite;

namespace Infrastructure.Data.SQLite
{
    /// <summary>The unit of work of a service call: the database connection its statements run on.</summary>
    public class ServiceContext
    {
        public ServiceContext() : this(SqliteHelper.Connection) { }

        public ServiceContext(SQLiteConnection connection) { Connection = connection; }

        public SQLiteConnection Connection { get; }
    }
}
