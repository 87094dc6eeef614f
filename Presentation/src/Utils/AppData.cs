/*
 * Keeps process-wide static state for the app: the terminal, the open sale, the network manager,
 * the payment settings service and the accessory manager, each created or loaded on first access
 * and then cached. Clear empties the terminal and sale caches so that both reload from storage on
 * next use. Scans enter through ReportBarcodeScanned, which passes them to handlers added with
 * SubscribeToScanner. CheckLastBarcode replays a scan that the settings service holds but that has
 * not been reported here.
 */
using Presentation.Utils.Utils;
using System;
using Android.Content;
using MelveDex.Engine.Domain.BarcodeReader;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Factory;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Transactions;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.DataModel.Base.Setup;
using LSRetail.Omni.Domain.DataModel.Pos.Transactions;
using LSRetail.Omni.Domain.Services.Pos.Items;
using LSRetail.Omni.Domain.Services.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Terminals;
using LSRetail.Omni.Domain.Services.Pos.Transactions;
using Presentation.Models;
using Presentation.Utils;

namespace Presentation.Utils
{
    public class AppData
    {
        public const string InventoryPackageName = "lsretail.omni.inventory.android";

        private static ExternalAccessoryManager externalAccessoryManager;
        private static bool initialReplicationDone = false;
        public static Infrastructure.Devices.Printer.Base.PrinterBase Printer { get; set; }

        /// <summary>
        /// Use this property to pass any object between views
        /// </summary>
        public static object ActivityData { get; set; }
        /// <summary>
        /// Created on first read; every later read returns that same instance.
        /// </summary>
        public static ExternalAccessoryManager ExternalAccessoryManager
        {
            get { 
                if (externalAccessoryManager == null)
                {
                    externalAccessoryManager = new ExternalAccessoryManager();
                }
                return externalAccessoryManager; 
            }
        }

        /// <summary>
        /// True only when the flag is set and a terminal is cached, so after Clear it reads false
        /// until TerminalGetCurrent loads a terminal again.
        /// </summary>
        public static bool InitialReplicationDone
        {
            get { return initialReplicationDone && terminal != null; }
            set { initialReplicationDone = value; }
        }

        static Terminal terminal;
        /// <summary>
        /// Write-only; reads go through TerminalGetCurrent, which loads the terminal when this is
        /// null.
        /// </summary>
        public static Terminal Terminal { set { terminal = value; } }

        static RetailTransaction transaction;
        /// <summary>
        /// When nothing is cached, loads the unfinished sale from SQLite. If loading throws, the
        /// error is logged and null is returned, and the next read tries again.
        /// </summary>
        public static RetailTransaction Transaction
        {
            get
            {
                if (transaction == null)
                {
                    try
                    {
                        var transService = new TransactionService(new TransactionRepository());
                        transaction = transService.GetUnfinishedTransaction(new Infrastructure.Data.SQLite.ServiceContext());
                    }
                    catch (Exception ex)
                    {
                        new BaseModel(Android.App.Application.Context).LogError(ex);
                    }
                }
                return transaction;
            }
            set { transaction = value; }
        }

        static NetworkManager networkManager = null;
        /// <summary>
        /// The context from the first call builds the manager; contexts passed later are ignored.
        /// </summary>
        public static NetworkManager NetworkManagerGetCurrent(Context context)
        {
            if (networkManager == null)
            {
                networkManager = new NetworkManager(context);
            }
            return networkManager;
        }

        /// <summary>
        /// When nothing is cached, looks up the terminal by the TerminalId preference (empty if
        /// unset) and attaches the staff user named by the StaffLoggedIn preference, if there is
        /// one. Any exception is swallowed and the cached value, possibly null, is returned. If
        /// only the staff lookup fails, the terminal stays cached without staff.
        /// </summary>
        public static Terminal TerminalGetCurrent(Context context)
        {
            if (terminal == null)
            {
                try
                {
                    var terminalService = new TerminalService();
                    terminal = terminalService.GetTerminal(new TerminalRepository(), Utils.PreferenceUtils.GetString(context, "TerminalId", ""));

                    string staffLoggedIn = PreferenceUtils.GetString(context, "StaffLoggedIn", string.Empty);
                    if (!string.IsNullOrEmpty(staffLoggedIn))
                    {
                        terminal.Staff = new UserModel(context, false).UserGetById(staffLoggedIn);
                    }
                }
                catch (Exception)
                {

                }
            }
            return terminal;
        }

        private static PaymentService.SettingsService settingsService;
        /// <summary>
        /// The setter replaces the instance. Connection handlers added earlier stay on the old
        /// instance.
        /// </summary>
        public static PaymentService.SettingsService SettingsService
        {
            get
            {
                if (settingsService == null)
                {
                    settingsService = new PaymentService.SettingsService(new LogRepository());
                }
                return settingsService;
            }
            set
            {
                settingsService = value;
            }
        }

        /// <summary>
        /// The item image cache is cleared along with the terminal and the sale.
        /// </summary>
        public static void Clear()
        {
            terminal = null; //refresh in case functionalityProfile have been changed

            ItemService.ClearImageCache();
            AppData.Transaction = null; //refresh in case functionalityProfile have been changed, or PrintExtPayment been changed
        }

	    private static event PaymentService.SettingsService.BarcodeScannedEventHandler barcodeScanned;
		/// <summary>
		/// Remembers the last reported code so CheckLastBarcode does not replay the same scan.
		/// </summary>
		private static string lastBarcodeScanned;

		public static void SubscribeToScanner(PaymentService.SettingsService.BarcodeScannedEventHandler barcodeScannerOnBarcodeScanned)
		{
			barcodeScanned += barcodeScannerOnBarcodeScanned;
	    }

		public static void UnsubscribeToScanner(PaymentService.SettingsService.BarcodeScannedEventHandler barcodeScannerOnBarcodeScanned)
		{
			barcodeScanned -= barcodeScannerOnBarcodeScanned;
	    }

		/// <summary>
		/// Every scan is logged at Trace level and recorded before handlers run. With no
		/// subscribers the scan is only recorded.
		/// </summary>
		public static void ReportBarcodeScanned(string code, BarcodeType type)
		{
		    Logger.Log(LogLevel.Trace, "Barcode scanned: " + code);
		    lastBarcodeScanned = code;
			if (barcodeScanned != null)
				barcodeScanned(code, type);
		}

		public static void SubscribeToPedConnection(EventHandler<ConnectionStatus> connectionStatusChanged)
		{
			// Attaches the handler to the current settings service, creating it if needed.
			SettingsService.OnConnectionChanged += connectionStatusChanged;
		}

	    public static void UnsubscribeToPedConnection(EventHandler<ConnectionStatus> connectionStatusChanged)
	    {
	        SettingsService.OnConnectionChanged -= connectionStatusChanged;
	    }

		/// <summary>
		/// Example: the service holds "123" and the last reported code is empty, so "123" is
		/// reported and then both values are reset to empty, and a second call does nothing. If
		/// "123" was already reported here, nothing is replayed.
		/// </summary>
		public static void CheckLastBarcode()
		{
			if (!string.IsNullOrEmpty(SettingsService.LastScannedBarcode) && lastBarcodeScanned != SettingsService.LastScannedBarcode)
			{
				ReportBarcodeScanned(SettingsService.LastScannedBarcode, SettingsService.LastScannedBarcodeType);
				lastBarcodeScanned = string.Empty;
			    SettingsService.LastScannedBarcode = string.Empty;
			}
		}
	}

	public class ExternalAccessoryManager
	{
	}
}
