using System;

namespace LSRetail.Omni.Domain.DataModel.Pos.Log
{
    /// <summary>Levels in ascending severity (entries are kept and shown from a level up).</summary>
    public enum LogLevel { Trace, Debug, Info, Warning, Error, Fatal }

    /// <summary>Server: entries about the back-office server; Application: the app's own entries.</summary>
    public enum LogType { Server, Application }

    public class Log
    {
        public int Id { get; set; }
        public LogType LogType { get; set; }
        public LogLevel LogLevel { get; set; }
        public string Message { get; set; }
        public string Stacktrace { get; set; }
        public DateTime TimeStamp { get; set; } = DateTime.Now;
    }
}
