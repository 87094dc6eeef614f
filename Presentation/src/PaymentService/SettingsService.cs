/*
 * Keeps the chosen payment provider in app settings and manages the single accessory object built
 * for it. That object supplies the card device, its settings, pairing, connection status and an
 * optional barcode reader. GetEaManagement builds the object lazily and caches it until Clear
 * drops it, which happens when the provider changes and after every TerminateConnection.
 * Connection changes pass from the accessory through EamOnConnectionStatusChanged into
 * PedConnectionStatus, OnConnectionChanged and any pending connection wait. Barcode reads are
 * forwarded through OnBarcodeScanned, and scanner power-off is delayed so that a quick restart can
 * cancel it.
 */
using Android.Content;
using Android.OS;
using MelveDex.Engine.Domain.BarcodeReader;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Factory;
using LSRetail.Omni.Domain.DataModel.Base;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;
using Plugin.Settings;
using Presentation.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PaymentService {
    public class SettingsService
    {
        public delegate void BarcodeScannedEventHandler(string code, BarcodeType type);
        public event BarcodeScannedEventHandler OnBarcodeScanned;
        public event EventHandler<ConnectionStatus> OnConnectionChanged;

        private IEAManagement eaManagement;
        private IBarcodeReaderService barcodeScanner;
        private ILogRepository logRepository;

        /// <summary>
        /// Set by StopBarcodeScanner during its one-second delay; StartBarcodeScanner resets it to
        /// cancel a pending power-off.
        /// </summary>
        private bool stoppingScanner;

        /// <summary>
        /// Completed when a Connected status arrives; GetConnectionStatus waits on it.
        /// </summary>
        private TaskCompletionSource<bool> connectionTaskCompletionSource;

        public ConnectionStatus PedConnectionStatus { get; set; }
        public bool ConnectionInitialized { get; private set; }
        [Obsolete]
        public string LastScannedBarcode { get; set; }
        [Obsolete]
        public BarcodeType LastScannedBarcodeType { get; set; }

        public SettingsService(ILogRepository logRepository)
        {
            this.logRepository = logRepository;
            PedConnectionStatus = ConnectionStatus.Unknown;
        }

        /// <summary>
        /// Stores the enum name and drops the cached accessory and scanner, so the next request
        /// builds them for the new provider.
        /// </summary>
        public void SetPaymentServiceProvider(ExternalAccessoryType type)
        {
            CrossSettings.Current.AddOrUpdateValue("SelectedPaymentServiceProviderKey", Enum.GetName(typeof(ExternalAccessoryType), type));
            Clear();
        }

        /// <summary>
        /// An empty or unparseable stored name is replaced in settings by the default, and the
        /// default is returned, so later calls read the default as well.
        /// </summary>
        public ExternalAccessoryType GetPaymentServiceProvider(ExternalAccessoryType defaultPaymentServiceProvider = ExternalAccessoryType.None)
        {

            string selectedProviderName = CrossSettings.Current.GetValueOrDefault("SelectedPaymentServiceProviderKey", string.Empty);
            if (string.IsNullOrEmpty(selectedProviderName))
            {
                SetPaymentServiceProvider(defaultPaymentServiceProvider);
                return defaultPaymentServiceProvider;
            }

            if (!Enum.TryParse(selectedProviderName, out ExternalAccessoryType selectedProvider))
            {
                SetPaymentServiceProvider(defaultPaymentServiceProvider);
                selectedProvider = defaultPaymentServiceProvider;
            }

            return selectedProvider;
        }

        /// <summary>
        /// Returns null when no provider is selected. Otherwise it reuses the cached accessory, or
        /// builds one for the selected provider and attaches a log service on first use after a
        /// Clear.
        /// </summary>
        public IEAManagement GetEaManagement()
        {
            ExternalAccessoryType selectedProvider = GetPaymentServiceProvider();
            if (selectedProvider == ExternalAccessoryType.None)
            {
                return null;
            }

            if (eaManagement == null)
            {
                eaManagement = EAManagementModelFinder.EAManagementModel(selectedProvider);
                eaManagement.SetLogService(new LogService(logRepository));
            }

            return eaManagement;
        }

        public List<Setting> GetPaymentProviderSettings()
        {
            if (GetPaymentServiceProvider() == ExternalAccessoryType.None)
            {
                return null;
            }

            return GetEaManagement().GetSettingsService().GetAllSettings();
        }

        /// <summary>
        /// Needs a selected provider, since GetEaManagement returns null otherwise.
        /// </summary>
        public void SetPaymentProviderSetting(SettingType key, object value)
        {
            GetEaManagement().GetSettingsService().UpdateValue(key, value);
        }

        public event EventHandler<string> PairEvent;
        private void OnPairingCodeCreated(string message)
        {
            PairEvent?.Invoke(this, message);
        }

        /// <summary>
        /// While pairing runs, pairing codes from the accessory are raised again through PairEvent.
        /// Any exception, including a missing accessory, gives false, and the handler is removed in
        /// every case.
        /// </summary>
        public async Task<bool> PairDeviceAsync()
        {
            var eam = GetEaManagement();
            bool result = false;
            try
            {
                eam.PairingCodeCreated += OnPairingCodeCreated;
                result = await eam.PairDeviceAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (eam != null)
                {
                    eam.PairingCodeCreated -= OnPairingCodeCreated;
                }
            }

            return result;
        }

        /// <summary>
        /// Same handling as pairing; pairing codes raised during unpairing are forwarded too.
        /// </summary>
        public async Task<bool> UnpairDeviceAsync()
        {
            var eam = GetEaManagement();
            bool result = false;
            try
            {
                eam.PairingCodeCreated += OnPairingCodeCreated;
                result = await eam.UnpairDeviceAsync();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (eam != null)
                {
                    eam.PairingCodeCreated -= OnPairingCodeCreated;
                }
            }

            return result;
        }

        /// <summary>
        /// A cached Connected status is returned at once. Otherwise this opens a connection, waits
        /// with TimeoutAfter(5000) for a Connected report and ignores a timeout, reads the status,
        /// then tears the connection down again. The status is read before TerminateConnection
        /// because terminating reports NotConnected and clears the cached accessory.
        /// </summary>
        public async Task<MelveDex.Engine.Domain.ExternalAccessoryManagement.ConnectionStatus> GetConnectionStatus()
        {
            if (PedConnectionStatus == MelveDex.Engine.Domain.ExternalAccessoryManagement.ConnectionStatus.Connected)
            {
                return PedConnectionStatus;
            }

            connectionTaskCompletionSource = new TaskCompletionSource<bool>();

            GetEaManagement();
            await InitConnection();

            try
            {
                await connectionTaskCompletionSource.Task.TimeoutAfter(5000);
            }
            catch (Exception)
            {
                //ignored
            }

            var connectionStatus = PedConnectionStatus;
            await TerminateConnection();

            return connectionStatus;
        }

        /// <summary>
        /// Subscribes before InitAsync so no status change is missed. It then feeds the queried
        /// status through the same handler, so PedConnectionStatus is set even if no event fires.
        /// Failures are logged at Debug level and leave ConnectionInitialized unchanged.
        /// </summary>
        public async Task InitConnection()
        {
            try
            {
                var eam = GetEaManagement();
                if (eam == null)
                {
                    return;
                }

                eam.ConnectionStatusChanged += EamOnConnectionStatusChanged;
                await eam.InitAsync();
                var connectionStatus = await eam.GetConnectionStatusAsync();
                EamOnConnectionStatusChanged(connectionStatus);
                ConnectionInitialized = true;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.Debug, e.Message);
            }
        }

        /// <summary>
        /// Errors while detaching or terminating, including a missing accessory, are ignored; the
        /// flag is reset and the cache is cleared either way.
        /// </summary>
        public async Task TerminateConnection()
        {
            try
            {
                var eam = GetEaManagement();
                eam.ConnectionStatusChanged -= EamOnConnectionStatusChanged;
                await eam.TerminateAsync();
                EamOnConnectionStatusChanged(ConnectionStatus.NotConnected);
            }
            catch (Exception)
            {
                // ignored
            }

            ConnectionInitialized = false;
            Clear();
        }

        /// <summary>
        /// Only Connected completes a pending wait, and TrySetResult makes repeated Connected
        /// reports harmless.
        /// </summary>
        private void EamOnConnectionStatusChanged(ConnectionStatus connectionStatus)
        {
            PedConnectionStatus = connectionStatus;
            OnConnectionChanged?.Invoke(this, connectionStatus);

            if (connectionTaskCompletionSource != null && PedConnectionStatus == ConnectionStatus.Connected)
            {
                connectionTaskCompletionSource.TrySetResult(true);
            }
        }

        private void Clear()
        {
            // Unsubscribing here stops a discarded scanner from still raising OnBarcodeScanned.
            eaManagement = null;
            if (barcodeScanner != null)
            {
                barcodeScanner.BarcodeRead -= BarcodeScannerOnBarcodeRead;
                barcodeScanner = null;
            }
        }

        /// <summary>
        /// Built once per cached accessory, and only if the accessory implements IBarcodeReader.
        /// Otherwise, or after any error, null is returned and creation is tried again on the next
        /// call.
        /// </summary>
        public IBarcodeReaderService GetBarcodeScanner()
        {
            if (barcodeScanner == null)
            {
                try
                {
                    if (GetEaManagement() is IBarcodeReader)
                    {
                        barcodeScanner = ((IBarcodeReader)GetEaManagement()).GetBarcodeReaderService();
                        barcodeScanner.BarcodeRead += BarcodeScannerOnBarcodeRead;
                    }
                }
                catch (Exception)
                {
                    //ignored
                }
            }

            return barcodeScanner;
        }

        /// <summary>
        /// A start during a pending stop cancels the stop and returns true without powering on
        /// again. A missing scanner also returns true; only a power-on failure gives false.
        /// </summary>
        public async Task<bool> StartBarcodeScanner()
        {
            if (stoppingScanner)
            {
                stoppingScanner = false;
                return true;
            }

            IBarcodeReaderService scanner = GetBarcodeScanner();
            if (scanner != null)
            {
                try
                {
                    await Task.Run(() =>
                    {
                        scanner.PowerOn();
                    });
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Powers off only if no start arrived during the one-second delay. Example: a stop
        /// followed by a start 300 ms later leaves the scanner on.
        /// </summary>
        public async void StopBarcodeScanner()
        {
            stoppingScanner = true;
            await Task.Delay(1000);
            if (stoppingScanner)
            {
                stoppingScanner = false;
                await Task.Run(() =>
                {
                    var scanner = GetBarcodeScanner();
                    if (scanner != null)
                    {
                        scanner.PowerOff();
                    }
                });
            }
        }

        /// <summary>
        /// The obsolete last-barcode properties are updated before subscribers are notified.
        /// </summary>
        private void BarcodeScannerOnBarcodeRead(string code, BarcodeType type)
        {
            LastScannedBarcode = code;
            LastScannedBarcodeType = type;
            OnBarcodeScanned?.Invoke(code, type);
        }
    }
}
