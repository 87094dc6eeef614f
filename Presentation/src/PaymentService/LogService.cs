/*
 * Receives log calls from the payment engine and stores each one through the log repository as an
 * application log entry. It maps the engine's logging level onto the app's own level before
 * saving.
 */
using System;
using MelveDex.Engine.Domain.Services;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;

namespace PaymentService
{
    public class LogService : ILogService
    {
        private ILogRepository logRepository;

        public LogService(ILogRepository logRepository)
        {
            this.logRepository = logRepository;
        }

        public void Log(DateTime timeStamp, LoggingLevel logLevel, string message)
        {
            // Info is the default, so any engine level not matched below is stored as Info.
            LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel level = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Info;
            // Log maps to Debug, CRITICAL and UnrecoverableWarning map to Fatal, Error maps to
            // Warning, and Information maps to Info.
            if (logLevel == MelveDex.Engine.Domain.Services.LoggingLevel.Log)
                level = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Debug;
            else if (logLevel == MelveDex.Engine.Domain.Services.LoggingLevel.CRITICAL || logLevel == MelveDex.Engine.Domain.Services.LoggingLevel.UnrecoverableWarning)
                level = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Fatal;
            else if (logLevel == MelveDex.Engine.Domain.Services.LoggingLevel.Error)
                level = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Warning;
            else if (logLevel == MelveDex.Engine.Domain.Services.LoggingLevel.Information)
                level = LSRetail.Omni.Domain.DataModel.Pos.Log.LogLevel.Info;
            // The caller's timestamp is stored as given, not the time of saving.
            logRepository.Save(new Log() { Message = message, LogLevel = level, LogType = LSRetail.Omni.Domain.DataModel.Pos.Log.LogType.Application, TimeStamp = timeStamp });
        }
    }
}
