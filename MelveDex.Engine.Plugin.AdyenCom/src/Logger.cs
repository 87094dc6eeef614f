/*
 * Static logging gateway that stamps each message with local time. Messages are silently dropped
 * until SetLogService supplies a service, which all plugin classes then share.
 */
using System;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.AdyenCom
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
