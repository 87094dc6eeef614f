/*
 * Saves and reads log entries through a repository. LogService runs each synchronous repository
 * call on a thread-pool task, so callers can await it without blocking.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Pos.Log;

namespace LSRetail.Omni.Domain.Services.Pos.Log
{
    public interface ILogRepository
    {
        void Save(DataModel.Pos.Log.Log log);
        /// <summary>Entries of the type at the level or above, newest first.</summary>
        List<DataModel.Pos.Log.Log> Get(LogLevel minLevel, LogType logType);
    }

    public class LogService
    {
        private readonly ILogRepository repository;

        public LogService(ILogRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Each save runs on its own task, so two saves started close together may finish in either
        /// order.
        /// </summary>
        public Task SaveAsync(DataModel.Pos.Log.Log log) => Task.Run(() => repository.Save(log));

        public Task<List<DataModel.Pos.Log.Log>> GetAsync(LogLevel minLevel, LogType logType) => Task.Run(() => repository.Get(minLevel, logType));
    }
}
