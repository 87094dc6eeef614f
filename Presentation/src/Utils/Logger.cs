/*
 * Saves application log entries to SQLite through a LogService that is created on first use.
 * Entries below the level that Init reads from preferences are dropped. Saves run one at a time
 * behind a single-slot semaphore. The remaining methods convert between LogLevel values and their
 * localized display names.
 */
using Presentation.Utils.Utils;
using System.Threading;
using System.Collections.Generic;
using Android.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;
using Log = LSRetail.Omni.Domain.DataModel.Pos.Log.Log;

namespace Presentation.Utils
{
    public class Logger
    {
        static LogLevel logLevel;

        static LogService logService;

        static SemaphoreSlim semaphore;

        public static void Init(Context context)
        {
            // The level comes from the LogLevelLog preference and defaults to Debug when it is
            // unset.
            logLevel = (LogLevel)PreferenceUtils.GetInt(context, "LogLevelLog", (int)LogLevel.Debug);
        }

        public static void Log(LogLevel level, System.Exception ex)
        {
            Log(new Log
            {
                Stacktrace = ex.StackTrace,
                Message = ex.Message,
                LogLevel = level,
                LogType = LogType.Application
            });
        }

        public static void Log(LogLevel level, string message)
        {
            Log(new Log
            {
                Message = message,
                LogLevel = level,
                LogType = LogType.Application
            });
        }

        /// <summary>
        /// Async void, so callers cannot await the save or see its errors. An entry is saved only
        /// when its level is not below the configured one in the enum's ordering.
        /// </summary>
        public static async void Log(Log log)
        {
            if (logLevel <= log.LogLevel)
            {
                if (semaphore == null)
                {
                    semaphore = new SemaphoreSlim(1, 1);
                }

                if (logService == null)
                {
                    logService = new LogService(new LogRepository());
                }

                // Waiting here keeps concurrent calls from saving at the same time. The release in
                // finally runs even when the save fails.
                await semaphore.WaitAsync();

                try
                {
                    await logService.SaveAsync(log);
                }
                catch (global::System.Exception)
                {
                }
                finally
                {
                    semaphore.Release();
                }
            }
        }

        /// <summary>
        /// The list order is Error, Debug, Trace.
        /// </summary>
        public static List<string> GetLogLevelStrings(Context context)
        {
            List<string> strings = new List<string>();
            strings.Add(context.GetString(Resource.String.LogLevel_Error));
            strings.Add(context.GetString(Resource.String.LogLevel_Debug));
            strings.Add(context.GetString(Resource.String.LogLevel_Trace));

            return strings;
        }

        /// <summary>
        /// Any level other than Error or Debug is shown with the Trace text.
        /// </summary>
        public static string GetLogLevelString(Context context, LogLevel logLevel)
        {
	        switch (logLevel)
	        {
		        case LogLevel.Error: return context.GetString(Resource.String.LogLevel_Error);
				case LogLevel.Debug: return context.GetString(Resource.String.LogLevel_Debug);
				case LogLevel.Trace:
				default: return context.GetString(Resource.String.LogLevel_Trace);

	        }
        }

        /// <summary>
        /// Compares against the same localized strings. Any other text, including null, maps to
        /// Trace.
        /// </summary>
        public static LogLevel GetLogLevelType(Context context, string logLevel)
        {
        	if (logLevel == context.GetString(Resource.String.LogLevel_Error))
        	{
        		return LogLevel.Error;
        	}
        	if (logLevel == context.GetString(Resource.String.LogLevel_Debug))
        	{
        		return LogLevel.Debug;
        	}

        	return LogLevel.Trace;
        }
    }
}
