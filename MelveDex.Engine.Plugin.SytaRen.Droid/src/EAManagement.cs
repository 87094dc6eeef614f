/*
 * Manages the SytaRen plug-in for the engine. The card work is done by the payment app on the PAX
 * device, reached through Intents built by EFT, so there is no link to open or settings to keep:
 * initialising reports Connected, terminating reports Disconnected, and a status event is raised only
 * when the status really changes. The PAX device also prints (PAX.PrinterService).
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.SytaRen.Droid
{
    public class EAManagement : IEAManagement, Domain.Printer.IPrinter
    {
        private readonly ISettingsService settingsService = new SettingsService("MelveDex.Engine.Plugin.SytaRen");
        private ConnectionStatus connectionStatus = ConnectionStatus.NotConnected;

        public event PairingEventHandler PairingCodeCreated;
        public event ConnectionStatusChanged ConnectionStatusChanged;

        public Task InitAsync()
        {
            OnConnectionStatusChanged(ConnectionStatus.Connected);
            return Task.CompletedTask;
        }

        public Task<bool> IsPairedAsync() => Task.FromResult(connectionStatus == ConnectionStatus.Connected);

        public async Task<bool> PairDeviceAsync()
        {
            await InitAsync();
            return true;
        }

        public async Task<bool> UnpairDeviceAsync()
        {
            await TerminateAsync();
            return true;
        }

        public void EnteringBackgroundAsync() { }

        public void EnteringForegroundAsync() { }

        public Task<ConnectionStatus> GetConnectionStatusAsync() => Task.FromResult(connectionStatus);

        public Domain.EFT.IEFT GetEFT() => new EFT();

        public Task<Dictionary<EAMProperties, string>> GetPropertiesAsync() => Task.FromResult(new Dictionary<EAMProperties, string>());

        public ISettingsService GetSettingsService() => settingsService;

        public Domain.Printer.IPrinterService GetPrinterService() => new PAX.PrinterService();

        public void SetLogService(ILogService logService) => Logger.SetLogService(logService);

        public Task TerminateAsync()
        {
            OnConnectionStatusChanged(ConnectionStatus.Disconnected);
            return Task.CompletedTask;
        }

        public Task<List<InterfaceTypes>> GetPluginFeaturesAsync() => InterfaceService.GetTypesAsync(this);

        private void OnConnectionStatusChanged(ConnectionStatus status)
        {
            if (status != connectionStatus)
            {
                Logger.Log(LoggingLevel.Information, "Connection status changed to: " + status);
                connectionStatus = status;
                ConnectionStatusChanged?.Invoke(status);
            }
        }
    }
}
