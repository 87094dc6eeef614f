/*
 * Base activity for the point-of-sale screens. It picks orientation and layout from the landscape
 * preference and the tablet flag. It wires barcode scanning, PED connection and network state into
 * a top status bar, and it forwards login, inactivity and timer calls to PosApplication. While
 * resumed, it registers a receiver for the actions in BroadcastUtils and adds itself to an
 * observer list, so each matching broadcast reaches every observer's BroadcastReceived through
 * AlertObservers; OnPause undoes both. Subclasses opt into features with the protected flags,
 * which both OnResume and OnPause read to pair subscribe and unsubscribe calls, so a flag should
 * keep its value between the two.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MelveDex.Engine.Domain.BarcodeReader;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using Presentation.Activities.RetailHome;
using Presentation.Dialogs;
using Presentation.Utils;
using Presentation.Utils.Utils;
using PaymentService;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;

namespace Presentation.Activities.Base
{
	public class PosActivity : AppCompatActivity, IBroadcastObserver
    {
        /// <summary>
        /// When true, any loss of window focus pulls this task back to the front and broadcasts the
        /// close-system-dialogs action; see OnWindowFocusChanged.
        /// </summary>
        protected bool KeepAppOpen { get; set; } = false;
        /// <summary>
        /// Checked when the Logoff broadcast arrives, so a screen that sets it to false ignores the
        /// auto-logoff that PosApplication's timer sends.
        /// </summary>
        protected bool AllowAutoLogoff { get; set; } = true;
        // If true app can listen to barcode scanner
        protected bool HasBarcodeScanner { get; set; } = false;
        // If true app can listen to ped
        protected bool HasPED { get; set; } = false;
        // If true fragment will have the option to show a banner at the top that shows the connection status of Ped and network
        protected bool HasConnectionBanner { get; set; } = false;
        // Get id attribute for the expected content of the activity
        protected int ContentId => Resource.Id.llcontentPanel;
        // background color, by default it has none
        protected virtual int WindowBackgroundColor => 0;
        // Check if device is a tablet
        public virtual bool IsTablet => Resources.GetBoolean(Resource.Boolean.isTablet);
        // List of observers to a receiver
        private readonly List<IBroadcastObserver> observers = new List<IBroadcastObserver>();
        // Receiver to listen to broadcasts. Observers will be notified in AlertObservers
        private BroadcastReceiver receiver;
        // TextView for action bar
        private TextView actionBarMessage;

        /// <summary>
        /// SetContentView is virtual, so subclasses choose their own layout here and can look up
        /// their views once this returns. The receiver is created here but is only registered in
        /// OnResume.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            Logger.Init(this);
            Logger.Log(LogLevel.Debug, $"{GetType().Name}:OnCreate");
            // Requested ahead of base.OnCreate and ahead of the layout choice, which reads the
            // same landscape preference.
            SetStartingOrientation();
            AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
            base.OnCreate(bundle);
            // The value is passed as a drawable resource id; the default of 0 leaves the theme
            // background untouched.
            if (WindowBackgroundColor != 0)
            {
                Window?.SetBackgroundDrawableResource(WindowBackgroundColor);
            }
            LocaleUtils.OnCreate(this);
            // The receiver only forwards intents to AlertObservers and stays unregistered until
            // OnResume.
            receiver = new Receiver(AlertObservers);
            SetContentView();

            View topBar = FindViewById(Resource.Id.top_bar_layout);
            View actionBar = FindViewById(Resource.Id.action_bar);

            // When the layout has both its own top bar and action bar, the support action bar's
            // elevation is copied onto them and onto the content panel, and the action bar's own
            // elevation is set to 0, so the shadow comes from these views. Layouts missing either
            // view keep the default elevation.
            if (topBar != null && actionBar != null && SupportActionBar != null)
            {
                ViewCompat.SetElevation(topBar, SupportActionBar.Elevation);
                ViewCompat.SetElevation(actionBar, SupportActionBar.Elevation);
                ViewCompat.SetElevation(FindViewById(ContentId), SupportActionBar.Elevation);
                SupportActionBar.Elevation = 0;
            }
        }

        // Set content view for activity
        protected virtual void SetContentView()
        {
            // The horizontal layout is used only on tablets with the landscape preference on;
            // phones always get the portrait container, even when the preference asks for
            // landscape.
            if (IsTablet && PreferenceUtils.GetBool(this, PreferenceUtils.UseLandscape))
            {
                SetContentView(Resource.Layout.PosActivityWithFragmentContainerHorizontal);
            }
            else
            {
                SetContentView(Resource.Layout.PosActivityWithFragmentContainer);
            }
        }

        /// <summary>
        /// On landscape tablets, a PosFragment's TabletBackgroundColor tints the CardView that
        /// holds the content panel; layouts without that view are skipped by the null check.
        /// </summary>
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);

            if (IsTablet && fragment is PosFragment && PreferenceUtils.GetBool(this, PreferenceUtils.UseLandscape))
            {
                CardView container = FindViewById<CardView>(ContentId);
                if (container != null)
                {
                    container.SetCardBackgroundColor((int)(fragment as PosFragment).TabletBackgroundColor);
                }
            }
        }

        /// <summary>
        /// Runs only the AppCompat attach handling and skips the card tinting above;
        /// PosDrawerMasterDetailActivity uses it so it can tint its detail panel instead.
        /// </summary>
        public void OnAttachFragmentSkipContent(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
        }

        // Set starting orientation to landscape if it's set to landscape
        protected virtual void SetStartingOrientation()
        {
            if (PreferenceUtils.GetBool(this, PreferenceUtils.UseLandscape))
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            else
            {
                // Portrait is locked otherwise, so rotating the device does not switch to the
                // landscape layouts.
                RequestedOrientation = ScreenOrientation.Portrait;
            }
        }

        /// <summary>
        /// Each resume adds this activity to the observer list once and registers the receiver, and
        /// each pause removes both, so repeated resume and pause cycles do not stack duplicate
        /// entries.
        /// </summary>
        protected override void OnResume()
        {
            Logger.Log(LogLevel.Debug, $"{GetType().Name}:OnResume");
            base.OnResume();
            // Refreshed on every resume because connectivity broadcasts sent while the activity
            // was paused were not received.
            SetOfflineStatus();
            IntentFilter filter = new IntentFilter();
            foreach (string action in BroadcastUtils.BroadcastActions)
            {
                filter.AddAction(action);
            }
            RegisterReceiver(receiver, filter);
            AddObserver(this);
            // CheckConnectionStatus itself does nothing unless HasPED is set and the connection
            // was never initialized.
            if (AppData.SettingsService.PedConnectionStatus != ConnectionStatus.Connected)
            {
                CheckConnectionStatus();
            }
            if (HasBarcodeScanner)
            {
                // Subscribed before the scanner starts, and OnPause stops the scanner before
                // unsubscribing, so the handler is attached whenever this activity runs the
                // scanner.
                AppData.SettingsService.OnBarcodeScanned += PedOnBarcodeScanned;
                StartBarcodeScanner();
            }
            if (HasConnectionBanner)
            {
                // Paints the banner for the current state first; ConnectionStatusChanged then
                // repaints it on each PED status change.
                SetConnectionStatusBar();
                AppData.SubscribeToPedConnection(ConnectionStatusChanged);
            }
        }

        /// <summary>
        /// Undoes the OnResume subscriptions under the same flags. The loading message is also
        /// removed, because it is a view added straight to the WindowManager rather than part of
        /// the layout.
        /// </summary>
        protected override void OnPause()
        {
            Logger.Log(LogLevel.Debug, $"{GetType().Name}:OnPause");
			if (HasConnectionBanner)
			{
				AppData.UnsubscribeToPedConnection(ConnectionStatusChanged);
			}
			if (HasBarcodeScanner)
            {
                StopBarcodeScanner();
				AppData.SettingsService.OnBarcodeScanned -= PedOnBarcodeScanned;
			}
			RemoveObserver(this);
            UnregisterReceiver(receiver);
		    RemoveLoadingMessage();
		    base.OnPause();
        }

        /// <summary>
        /// Volume keys act as a scan trigger. They start the scanner with calledFromVolumeButton
        /// set, which bypasses the scanner's OverrideScanEvent check, and return true so the key is
        /// consumed and the volume does not change. Other keys and key-up events go to the base
        /// handler.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (e.Action == KeyEventActions.Down)
                switch (keyCode)
                {
                    case Keycode.VolumeDown:
                    case Keycode.VolumeUp:
                        StartBarcodeScanner(true);
                        return true;
                }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// Being async void, this lets OnResume carry on without waiting, while the progress dialog
        /// stays up until InitConnection completes.
        /// </summary>
        private async void CheckConnectionStatus()
        {
            // If device has PED and we haven't init the connection, init it and show progress dialog
            if (HasPED && !AppData.SettingsService.ConnectionInitialized)
            {
                PosProgressDialog progressDialog = new PosProgressDialog(this);
                progressDialog.SetMessage(Resources.GetString(Resource.String.initiating_pos1_settings));
                progressDialog.Show();
                await AppData.SettingsService.InitConnection();
                progressDialog.Dismiss();
            }
        }

        /// <summary>
        /// Does nothing when no scanner is configured. A scanner whose OverrideScanEvent returns
        /// true is left alone, so for it only the volume-key path starts scanning.
        /// </summary>
        private async void StartBarcodeScanner(bool calledFromVolumeButton = false)
        {
            Logger.Log(LogLevel.Debug, $"{GetType().Name}:StartBarcodeScanner");
            if (AppData.SettingsService.GetBarcodeScanner() != null)
            {
                if (calledFromVolumeButton || !AppData.SettingsService.GetBarcodeScanner().OverrideScanEvent())
                {
                    await AppData.SettingsService.StartBarcodeScanner();
                }
            }
        }

        private void StopBarcodeScanner()
        {
            Logger.Log(LogLevel.Debug, $"{GetType().Name}:StopBarcodeScanner");
            AppData.SettingsService.StopBarcodeScanner();
        }

        /// <summary>
        /// Sends scans from the settings service scanner into AppData, the same destination the
        /// intent-based scans in BroadcastReceived use.
        /// </summary>
        private void PedOnBarcodeScanned(string code, BarcodeType type)
        {
            AppData.ReportBarcodeScanned(code, type);
        }

        /// <summary>
        /// Observers run in insertion order; adding the same observer twice makes it run twice per
        /// broadcast, and RemoveObserver drops only the first matching entry.
        /// </summary>
        public void AddObserver(IBroadcastObserver observer)
        {
            observers.Add(observer);
        }

        public void RemoveObserver(IBroadcastObserver observer)
        {
            observers.Remove(observer);
        }

        /// <summary>
        /// Called by the receiver for every registered action; each observer gets the same intent
        /// object.
        /// </summary>
        private void AlertObservers(Intent intent)
        {
            observers.ForEach(x => x.BroadcastReceived(intent));
        }

        /// <summary>
        /// Handles the scanner intent action, system connectivity changes, the app's network status
        /// broadcast and the logoff broadcast, and ignores other actions. An override that skips
        /// base loses all four behaviours.
        /// </summary>
        public virtual void BroadcastReceived(Intent intent)
        {
            string action = intent.Action;
            if (action == "LSRetail.Moto.TC55")
            {
                if (intent.Extras != null)
				{
					// Scan type defaults to Barcode and only the QR code label changes it, so the
					// EAN13 label and any other label type are reported as Barcode.
					BarcodeType type = BarcodeType.Barcode;
					string data = intent.Extras.GetString("com.motorolasolutions.emdk.datawedge.data_string", string.Empty);
					string label = intent.Extras.GetString("com.motorolasolutions.emdk.datawedge.label_type", string.Empty);
                    if (!string.IsNullOrEmpty(label))
                    {
                        if (label == "LABEL-TYPE-QRCODE")
						{
							type = BarcodeType.QRCode;
						}
						else if (label == "LABEL-TYPE-EAN13")
						{
							type = BarcodeType.Barcode;
						}
					}
					// A scan intent with empty or missing data is dropped.
					if (!string.IsNullOrEmpty(data))
					{
						AppData.ReportBarcodeScanned(data, type);
					}
				}
            }
            else if (action == ConnectivityManager.ConnectivityAction)
            {
                SetOfflineStatus();
            }
            else if (action == BroadcastUtils.NetworkStatusChanged)
            {
                // The banner is repainted before subclasses hear of the change through
                // NetworkChanged.
                SetConnectionStatusBar();
                // use current network connection to update status
                NetworkChanged(AppData.NetworkManagerGetCurrent(this).IsConnected);
            }
            else if (action == BroadcastUtils.Logoff)
            {
                if (AllowAutoLogoff)
                {
                    Logoff();
                }
            }
        }
        protected void SetOfflineStatus()
        {
            // A null active network means offline, while a network that is still connecting counts
            // as online. The result is stored with the NetworkConnection source and the banner is
            // repainted.
            NetworkInfo info = ((ConnectivityManager)GetSystemService(ConnectivityService)).ActiveNetworkInfo;
            bool isOnline = info != null && info.IsConnectedOrConnecting;
            AppData.NetworkManagerGetCurrent(this).SetConnectionStatus(isOnline, NetworkChangeSource.NetworkConnection);
            SetConnectionStatusBar();
        }

        // Force a logoff when pos is not allowed to be in the background
        protected virtual void Logoff()
        {
            // ClearTop together with SingleTop returns to an existing RetailHomeActivity in the
            // back stack, closes the activities above it, and hands it this intent instead of
            // creating a new instance. The Logoff extra carries the request, and Finish closes
            // this activity as well.
            Intent intent = new Intent();
            intent.SetClass(this, typeof(RetailHomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.SingleTop);
            intent.PutExtra("Logoff", true);
            StartActivity(intent);
            Finish();
        }

        // Get layout params for action bar message
        private WindowManagerLayoutParams ActionBarLayoutParams
        {
            // Places the overlay window right below the status bar. Its top is the visible frame's
            // top and its height is the theme's actionBarSize, so it covers the action bar area;
            // an unresolved size gives a height of 0. NotFocusable keeps key input going to the
            // activity.
            get
            {
                Rect visibleFrame = new Rect();
                Window.DecorView.GetWindowVisibleDisplayFrame(visibleFrame);
                int top = visibleFrame.Top;
                TypedArray actionBarStyle = ObtainStyledAttributes(new[] { Resource.Attribute.actionBarSize });
                int height = actionBarStyle.GetDimensionPixelSize(0, 0);
                // The TypedArray must be recycled once its value is read.
                actionBarStyle.Recycle();
                return new WindowManagerLayoutParams(WindowManagerLayoutParams.MatchParent, height,
                    WindowManagerTypes.ApplicationPanel, WindowManagerFlags.NotFocusable, Format.Translucent)
                {
                    Gravity = GravityFlags.Top,
                    X = 0,
                    Y = top,
                    WindowAnimations = Android.Resource.Style.AnimationToast
                };
            }
        }

        // Add a sliding text bar displaying message for 2 seconds, or until it is replaced
        public async void ShowLoadingMessage(string message)
        {
            // Clearing first means an attached message view is removed and a new TextView is
            // created, so each call gets its own view object.
            RemoveLoadingMessage();
            if (actionBarMessage == null)
            {
                actionBarMessage = new TextView(this, null, Resource.Style.ActionBarMessageText)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent),
                    Gravity = GravityFlags.Center
                };
                actionBarMessage.SetTextColor(new global::Android.Graphics.Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.omni_loading_app_bar_text_color)));
                actionBarMessage.SetBackgroundResource(Resource.Color.omni_loading_app_bar_color);
                WindowManager.AddView(actionBarMessage, ActionBarLayoutParams);
            }
            actionBarMessage.Text = message;
            // The identity check lets a later call replace the message without this call's delay
            // removing it. If A is shown at 0 s and B at 1 s, A's check at 2 s fails and B is
            // removed at 3 s.
            var shownMessage = actionBarMessage;
            await System.Threading.Tasks.Task.Delay(2000); // 2 seconds
            if (actionBarMessage == shownMessage)
                RemoveLoadingMessage();
        }

        // Remove message on action bar if there is one active
        public void RemoveLoadingMessage()
        {
			// A non-null WindowToken means the view is still attached; RemoveViewImmediate
			// detaches it synchronously before the field is cleared.
			if (actionBarMessage != null && actionBarMessage.WindowToken != null)
            {
                WindowManager.RemoveViewImmediate(actionBarMessage);
				actionBarMessage = null;
			}
        }

        // Called everytime the screen is touched
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // Every finger-down anywhere in the activity restarts PosApplication's auto-logoff
            // countdown, and the event is always passed on to normal dispatch.
            if (ev.Action == MotionEventActions.Down)
            {
                PosApplication app = Application as PosApplication;
                if (app != null)
                {
                    app.ScreenTouched();
                }
            }
            return base.DispatchTouchEvent(ev);
        }
        
        // Start auto logoff
        public void LoggedIn()
        {
            // AutoLogOffAfterMin is in minutes, and PosApplication treats 0 as no auto-logoff.
            // Nothing starts when there is no current terminal or the application object is not a
            // PosApplication.
            if (AppData.TerminalGetCurrent(this) != null)
            {
                PosApplication app = Application as PosApplication;
                if (app != null)
                {
                    app.Login(AppData.TerminalGetCurrent(this).AutoLogOffAfterMin);
                }
            }
        }
        
        public void LoggedOff()
        {
            PosApplication app = Application as PosApplication;
            if (app != null)
            {
                app.Logoff();
            }
        }

        public void StartOfflineTimer()
        {
            // Delegates to PosApplication, whose offline timer posts stored offline transactions
            // every 60 seconds.
            PosApplication app = Application as PosApplication;
            app?.StartOfflineTimer();
        }
        public void StopOfflineTimer()
        {
            PosApplication app = Application as PosApplication;
            app?.StopOfflineTimer();
        }

        // Start replication business logic timer
        public void StartReplicationTimer()
        {
            PosApplication app = Application as PosApplication;
            if (app != null)
            {
                app.StartReplicationTimer();
            }
        }

        // Prevents app from closing unless closed through proper means
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            // Any focus loss while KeepAppOpen is set brings this task back to the front with the
            // home screen behind it, then broadcasts the close-system-dialogs action.
            if (KeepAppOpen && !hasFocus)
            {
                // Close every kind of system dialog
                ActivityManager activityManager = (ActivityManager) GetSystemService(ActivityService);
                activityManager.MoveTaskToFront(TaskId, MoveTaskFlags.WithHome);
                Intent i = new Intent(Intent.ActionCloseSystemDialogs);
                SendBroadcast(i);
            }
        }

        /// <summary>
        /// Runs on PED status changes while the banner subscription is active; a newly connected
        /// PED also restarts the scanner when scanning is enabled.
        /// </summary>
        private void ConnectionStatusChanged(object sender, ConnectionStatus connectionStatus)
        {
            SetConnectionStatusBar();
            // Start barcode scanner if connected
            if (HasBarcodeScanner && connectionStatus == ConnectionStatus.Connected)
            {
                StartBarcodeScanner();
            }
        }

        // Network changed
        protected virtual void NetworkChanged(bool isConnected)
        {

        }

        // Set top bar visibility
        protected virtual void SetConnectionStatusBar()
        {
            // The bar is hidden when the network is up and either the banner is off or the PED is
            // connected. Otherwise it shows: the logo frame only while the banner is on and the
            // PED is not connected, and the disconnected box only while the network is down. For
            // example, network up, banner on and PED disconnected give a visible bar with the logo
            // frame shown and the box hidden.
            Logger.Log(LogLevel.Debug, GetType().Name + string.Format(":SetConnectionStatusBar - Ped connection status:{0}, Network connected:{1}", AppData.SettingsService.PedConnectionStatus, AppData.NetworkManagerGetCurrent(this).IsConnected));
            View topBar = FindViewById(Resource.Id.top_bar);
            // Layouts without a top bar skip all of this.
            if (topBar != null)
            {
                View disconnectedBox = FindViewById(Resource.Id.top_bar_network_disconnected);
                View logoFrame = FindViewById(Resource.Id.top_bar_network_logo_frame);
                if (AppData.NetworkManagerGetCurrent(this).IsConnected)
                {
                    if (!HasConnectionBanner || AppData.SettingsService.PedConnectionStatus == ConnectionStatus.Connected)
                    {
                        topBar.Visibility = ViewStates.Gone;
                        return;
                    }
                }
                topBar.Visibility = ViewStates.Visible;
                if (!HasConnectionBanner || AppData.SettingsService.PedConnectionStatus == ConnectionStatus.Connected)
                {
                    logoFrame.Visibility = ViewStates.Gone;
                }
                else
                {
                    logoFrame.Visibility = ViewStates.Visible;
                }
                if (AppData.NetworkManagerGetCurrent(this).IsConnected)
                {
                    disconnectedBox.Visibility = ViewStates.Gone;
                }
                else
                {
                    disconnectedBox.Visibility = ViewStates.Visible;
                }
            }
        }
    }
}
