/*
 * Base fragment that links a screen to its host activity's broadcasts and to the shared barcode
 * scanner while the screen is resumed. OnResume reports the current connection state and registers
 * the fragment as an observer if the host is a PosActivity. If HasBarcodeScanner is set, OnResume
 * also subscribes HandleBarcodeScanned to the scanner. OnPause undoes the scanner subscription and
 * the observer registration, so callbacks arrive only between resume and pause. Scans are sent on
 * the UI thread to empty virtual hooks that subclasses override.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Log;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using LSRetail.Omni.Domain.Services.Pos.Log;
using MelveDex.Engine.Domain;
using Presentation.Utils;
using System;
using static Android.Views.View;

namespace Presentation.Activities.Base
{
    public class PosFragment : Fragment, IBroadcastObserver
    {
        /// <summary>
        /// Created on the first LogError call and then reused by later calls.
        /// </summary>
        LogService logService;
        
        public bool HasBarcodeScanner { get; set; }

        public virtual Color TabletBackgroundColor
        {
            get { return new Color(ContextCompat.GetColor(Activity, Resource.Color.darkAppC)); }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Network broadcasts sent while paused are not received, because OnPause removes the
            // observer, so the state is pushed again on each resume.
            NetworkChangedAsync(AppData.NetworkManagerGetCurrent(Activity).IsConnected);
            (Activity as PosActivity)?.AddObserver(this);

            // Set HasBarcodeScanner before OnResume and keep it unchanged until OnPause; otherwise
            // the unsubscribe in OnPause will not match this subscribe.
            if (HasBarcodeScanner)
            {
                AppData.SubscribeToScanner(HandleBarcodeScanned);
                AppData.CheckLastBarcode();
            }
        }

        public override void OnPause()
        {
            if (HasBarcodeScanner)
            {
                AppData.UnsubscribeToScanner(HandleBarcodeScanned);
            }

            (Activity as PosActivity)?.RemoveObserver(this);
            base.OnPause();
        }

        public virtual void BroadcastReceived(Intent intent)
        {
            string action = intent.Action;
            if (action == Utils.Utils.BroadcastUtils.NetworkStatusChanged)
            {
                NetworkChangedAsync(AppData.NetworkManagerGetCurrent(Activity).IsConnected);
            }
        }
        //background thread
        public void HandleBarcodeScanned(string code, MelveDex.Engine.Domain.BarcodeReader.BarcodeType type)
        {
            // Runs the dispatch on the UI thread so overrides can update views.
            Activity.RunOnUiThread(() => 
            {
                // QR codes go to QrCodeScanned; every other type goes to BarcodeScanned along with
                // its type.
                if (type == MelveDex.Engine.Domain.BarcodeReader.BarcodeType.QRCode)
                {
                    QrCodeScanned(code);
                }
                else
                {
                    BarcodeScanned(code, type);
                }
            });
        }
        protected virtual void BarcodeScanned(string code, MelveDex.Engine.Domain.BarcodeReader.BarcodeType type) {}
        protected virtual void QrCodeScanned(string qrCode) {}

        /// <summary>
        /// Called from OnResume and from the network-status broadcast; by default it does nothing.
        /// </summary>
        protected virtual void NetworkChangedAsync(bool isConnected){}

        /// <summary>
        /// The method is async void, so callers do not wait for the save. Any exception from saving
        /// is swallowed, so logging never throws back to the caller.
        /// </summary>
        protected async void LogError(Exception exception)
        {
            if (logService == null)
            {
                logService = new LogService(new LogRepository());
            }
            try
            {
                await logService.SaveAsync(new LSRetail.Omni.Domain.DataModel.Pos.Log.Log()
                {
                    LogType = LogType.Application,
                    LogLevel = LogLevel.Error,
                    Message = exception.Message,
                    Stacktrace = exception.StackTrace
                });

            }
            catch (Exception)
            {
            }
        }
    }
}
