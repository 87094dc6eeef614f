/*
 * Writes log entries to the Logs table and reads them back filtered by level and type, newest
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;
using LogEntry = LSRetail.Omni.Domain.DataModel.Pos.Log.Log;

namespace LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log
{
    public class LogRepository : ILogRepository
    {
        /// <summary>
        /// The entry's own Id is not written; the table numbers each new row itself, so every save
        /// adds a row.
        /// </summary>
        public void Save(LogEntry log)
        {
            SqliteHelper.Connection.Insert(new LogRecord
            {
                TimeStamp = log.TimeStamp,
                LogLevel = (int)log.LogLevel,
                LogType = (int)log.LogType,
                Message = log.Message,
                Stacktrace = log.Stacktrace
            });
        }

        /// <summary>
        /// Compares levels by their enum numbers, so minLevel returns that level and every
        /// higher-numbered one, while the type must match exactly. Each row is mapped back to a log
        /// entry with the Id the table gave it.
        /// </summary>
        public List<LogEntry> Get(LogLevel minLevel, LogType logType)
        {
            return SqliteHelper.Connection
                .Query<LogRecord>("SELECT * FROM Logs WHERE LogLevel >= ? AND LogType = ? ORDER BY TimeStamp DESC", (int)minLevel, (int)logType)
                .Select(x => new LogEntry
                {
                    Id = x.Id,
                    TimeStamp = x.TimeStamp,
                    LogLevel = (LogLevel)x.LogLevel,
                    LogType = (LogType)x.LogType,
                    Message = x.Message,
                    Stacktrace = x.Stacktrace
                }).ToList();
        }
    }
}
