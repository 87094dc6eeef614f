/*
 * Polls the terminal's diagnostics until it answers or a stop is requested. It shares two static
 * flags with the connection manager, so only one retry loop runs at a time and a terminate call
 * can end it.
 */
namespace MelveDex.Engine.Plugin.AdyenCom
{
	internal class Restore
    {
        public static bool TerminateConnection { get; set; }
        public static bool ReconnectInProgress { get; set; }

        /// <summary>
        /// Makes a two-second diagnostics call and waits ten seconds after each refusal. It returns
        /// true only once the terminal answers, and false when TerminateConnection ended the loop.
        /// </summary>
        public async static System.Threading.Tasks.Task<bool> CheckConnection(COM.DAL dal, string terminalId, int timeout)
        {
            return await System.Threading.Tasks.Task.Run(async () =>
            {
                bool isOnline = false;
                ReconnectInProgress = true;
                while (isOnline == false && TerminateConnection == false)
                {
                    try
                    {
                        if (await dal.DiagnosticsAsync(terminalId, 2000))
                        {
                            isOnline = true;
                            Logger.Log(Domain.Services.LoggingLevel.Debug, "Reconnection was successful");
                        }
                        else
                        {
                            await System.Threading.Tasks.Task.Delay(10000);
                            Logger.Log(Domain.Services.LoggingLevel.Debug, "Could not connect, reconnecting...");
                        }
                    }
                    catch (System.Exception e)
                    {
                        Logger.Log(Domain.Services.LoggingLevel.Error, e.Message);
                    }
                }
                // Both flags are reset on exit, so a stop request ends only this loop and a later
                // ping can start a new one.
                ReconnectInProgress = false;
                TerminateConnection = false;
                return isOnline;
            });
        }
    }
}
