/*
 * Manages the terminal link for the engine. It reads connection settings, initialises the data
 * access layer, pings the terminal and raises a status event only when the status really changes.
 * A failed ping hands off to a background retry loop in Restore. While that loop runs, further
 * pings return without checking and leave the last status in place. Termination sets the shared
 * stop flag so the loop ends. Pairing calls only report whether the last known status is
 * Connected. EFT objects built here reuse this instance's DAL and settings.
 */
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using MelveDex.Engine.Plugin.AdyenCom.COM;

namespace MelveDex.Engine.Plugin.AdyenCom
{
	public class EAManagement : IEAManagement
	{
        /// <summary>
        /// Shared with EFT, which sends every transaction request through this same instance.
        /// </summary>
        internal DAL dal;
        public ISettingsService settingsService;

        public event PairingEventHandler PairingCodeCreated;
		public event ConnectionStatusChanged ConnectionStatusChanged;

		/// <summary>
		/// Builds a fresh DAL and a settings store under this plugin's key. The internal
		/// constructor below lets callers supply both.
		/// </summary>
		public EAManagement() : this(new DAL(), new SettingsService("MelveDex.Engine.Plugin.Adyen")){}

        /// <summary>
        /// Last reported status. It starts as NotConnected, so the first successful ping raises an
        /// event.
        /// </summary>
        protected ConnectionStatus connectionStatus = ConnectionStatus.NotConnected;
        internal EAManagement(DAL dal, ISettingsService settingsService)
        {
            this.dal = dal;
            // Every later setting lookup uses the result of Settings.CreateSettings, not the
            // service passed in.
            this.settingsService = Settings.CreateSettings(settingsService);
        }
		
		public async Task InitAsync()
        {
            try
            {
                dal.InitializeConnection(settingsService.GetValueString(SettingType.EnvironmentType),
                                            settingsService.GetValueString(SettingType.ApiKey),
                                            settingsService.GetValueString(SettingType.MerchantAccount),
                                            settingsService.GetValueConnectionType(SettingType.ConnectionType),
                                            settingsService.GetValueString(SettingType.IpAddress),
                                            settingsService.GetValueString(SettingType.KeyIdentifier),
                                            settingsService.GetValueString(SettingType.Password));
                // Clears a stop request left by an earlier TerminateAsync. Without this, a retry
                // loop started by the ping below would end at once.
                Restore.TerminateConnection = false;
                await PingService();
            }
            catch (Exception e)
            {
                // Engine exceptions pass through unchanged. Anything else is wrapped as an
                // EAException, with the original kept as the inner exception.
                if (e is Domain.EngineException)
                {
                    throw;
                }
                else
                {
                    throw new EAException(EAException.EAErrorCode.Error, "Unknown error when initializing connection", e);
                }
            }
        }

		/// <summary>
		/// Pairing is not a separate step here. The result only says whether the last ping left the
		/// status Connected.
		/// </summary>
		public async Task<bool> IsPairedAsync()
        {
            return await Task.Run(() => { return ConnectionStatus.Connected.Equals(connectionStatus); });
        }

		public async Task<bool> PairDeviceAsync()
		{
            await InitAsync();
            return await Task.Run(() => { return ConnectionStatus.Connected.Equals(connectionStatus); });
		}

		/// <summary>
		/// Stops any retry loop and reports Disconnected. It always returns true.
		/// </summary>
		public async Task<bool> UnpairDeviceAsync()
		{
            await TerminateAsync();
            return true;
		}

		public async void EnteringBackgroundAsync()
		{
			await Task.Run(() =>
			{
				return;
			});
		}

		public async void EnteringForegroundAsync()
		{
			await Task.Run(() =>
			{
                return;
            });
		}

		public async Task<ConnectionStatus> GetConnectionStatusAsync()
		{
			Logger.Log(Domain.Services.LoggingLevel.Trace, "GetConnectionStatusAsync()");
            // Refreshes the status first. During a reconnect the ping is skipped, so the previous
            // status is returned.
            await PingService();
            return connectionStatus;
		}

		public Domain.EFT.IEFT GetEFT()
		{
			return new EFT(this);
		}

		public async Task<Dictionary<EAMProperties, string>> GetPropertiesAsync()
		{
            Logger.Log(Domain.Services.LoggingLevel.Trace, "GetPropertiesAsync()");
            return await Task.Run(() =>
            {
                return new Dictionary<EAMProperties, string>();
            });
        }

		public ISettingsService GetSettingsService()
		{
            Logger.Log(Domain.Services.LoggingLevel.Trace, "GetSettings()");
            return settingsService;
		}

		public void SetLogService(ILogService logService)
		{
            Logger.SetLogService(logService);
		}

		public async Task TerminateAsync()
		{
            // A running CheckConnection loop sees this flag and ends after its current attempt.
            Restore.TerminateConnection = true;
            OnConnectionStatusChanged(ConnectionStatus.Disconnected);
            await Task.Run(() =>
            {
                return;
            });
        }

		public async Task<List<InterfaceTypes>> GetPluginFeaturesAsync()
		{
            return await Domain.Services.InterfaceService.GetTypesAsync(this);
        }

		public async Task PingService()
		{
            try
            {
                ConnectionStatus status = ConnectionStatus.NotConnected;
                // Only one check path runs at a time. While the retry loop is active, no
                // diagnostics call is made and the status stays unchanged.
                if (Restore.ReconnectInProgress)
                {
                    Logger.Log(Domain.Services.LoggingLevel.Debug, "Reconnection in progress");
                    return;
                }
                // One-second diagnostics call against the configured POIID.
                bool connectionsuccessful = await dal.DiagnosticsAsync(settingsService.GetValueString(SettingType.POIID), 1000);
                if (connectionsuccessful)
                {
                    status = ConnectionStatus.Connected;
                }
                else
                {
                    status = ConnectionStatus.Disconnected;
                    // Starts the background retry without awaiting it, so this ping still reports
                    // Disconnected at once.
                    FallBackConnection();
                }
                OnConnectionStatusChanged(status);
            }
            catch (Exception e)
            {
                Logger.Log(Domain.Services.LoggingLevel.Error, e.Message);
                // Any failure, including one from the settings lookup, surfaces as a NotConnected
                // EAException.
                throw new EAException(EAException.EAErrorCode.NotConnected, "Exception thrown when checking the connection to cloud service", e);
            }
        }

        private void FallBackConnection()
        {
            if (Restore.ReconnectInProgress) //if reconnecting - do nothing
                return;
            // The retry is not awaited. When the loop succeeds it raises Connected. When it is
            // stopped it raises nothing, because TerminateAsync has already reported Disconnected.
            System.Threading.Tasks.Task.Run(async () =>
            {
                if (await Restore.CheckConnection(dal, settingsService.GetValueString(SettingType.POIID), settingsService.GetValueInt(SettingType.Timeout)))
                    OnConnectionStatusChanged(ConnectionStatus.Connected);
                return;
            });
        }

        public void OnConnectionStatusChanged(MelveDex.Engine.Domain.ExternalAccessoryManagement.ConnectionStatus status)
		{
			// Repeats are dropped: reporting Connected twice raises the event once. The field is
			// updated before subscribers run.
			if (status != connectionStatus)
			{
				Logger.Log(LoggingLevel.Information, "Connection status changed to: "+ status.ToString());
				connectionStatus = status;
				ConnectionStatusChanged?.Invoke(status);
			}
		}
	}
}
