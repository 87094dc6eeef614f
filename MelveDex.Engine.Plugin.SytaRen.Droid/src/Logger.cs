/*
 * Static logging gateway of the SytaRen plug-in, stamping each message with local time. Messages are
 * dropped until SetLogService supplies the engine's log service.
 */
using System;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.SytaRen.Droid
{
    public class Logger
    {
        private static ILogService logService;

        public static void SetLogService(ILogService logServiceImplementation)
        {
            logService = logServiceImplementation;
        }

        public static void Log(LoggingLevel logLevel, string message)
        {
            logService?.Log(DateTime.Now, logLevel, message);
        }
    }
}
