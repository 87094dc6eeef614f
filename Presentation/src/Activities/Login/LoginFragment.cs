/*
 * Drives the point-of-sale login screen. On every resume it clears the staff flag and configures
 * the web service from stored preferences. It then either opens settings on the first run, or
 * replicates data when needed, loads the terminal and, if the arguments ask for it, logs in
 * automatically. Replication and the licence check run as background tasks behind one progress
 * dialog, and they decide through canLogin and the button state whether Login may proceed. A
 * successful login opens the retail home screen for a result, and several paths hand the user over
 * to the inventory package and finish this activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.Content.Res;
using Android.Text;
using Android.Views;
using Android.Widget;
using static LSRetail.Omni.GUIExtensions.Android.Dialog.AsyncDialog;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Terminals;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Utils;
using LSRetail.Omni.Licence;
using MelveDex.Engine.Factory;
using Plugin.Settings;
using Presentation.Activities.Base;
using Presentation.Activities.Journal;
using Presentation.Activities.RetailHome;
using Presentation.Activities.Settings;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using System.Threading.Tasks;

namespace Presentation.Activities.Login
{
    public class LoginFragment : PosFragment, View.IOnClickListener, TextView.IOnEditorActionListener
    {
        private TerminalRepository terminalRepository;
        private UserModel userModel;
        private TransactionModel transactionModel;
        private TerminalModel terminalModel;

        private EditText userName;
        private EditText password;
        private TextView licence;
        private ColoredButton loginButton;

        /// <summary>
        /// Set on the UI thread by EnableLogin and DisableLogin after the licence check. While it
        /// is false, Login returns early, so a rejected licence blocks both the button and the
        /// keyboard Done action.
        /// </summary>
        bool canLogin = true;
        /// <summary>
        /// Becomes true only after a replication completes without error and is kept across
        /// recreation through the saved state. It gates the replication that NetworkChangedAsync
        /// starts when the network comes back.
        /// </summary>
        private bool hasInitialized;

        /// <summary>
        /// Request code for the retail home screen. OnActivityResult matches it to forward the
        /// returned extras to the inventory package.
        /// </summary>
        private const int RetailHomeActivityRequestcode = 1001;

        public static LoginFragment NewInstance()
        {
            return new LoginFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // RetainInstance keeps this fragment object, and with it the flags, across activity
            // recreation. The models are still rebuilt every time the view is created.
            RetainInstance = true;
            HasOptionsMenu = true;
            terminalRepository = new TerminalRepository();
            userModel = new UserModel(Activity);
            transactionModel = new TransactionModel(Activity);
            terminalModel = new TerminalModel(Activity);

            // Inflate the layout for this fragment
            var view = inflater.Inflate(Resource.Layout.Login_Fragment, null);

            userName = view.FindViewById<EditText>(Resource.Id.login_username_field);
            password = view.FindViewById<EditText>(Resource.Id.login_password_field);
            licence = view.FindViewById<TextView>(Resource.Id.licence_text);
            var userIcon = AppCompatResources.GetDrawable(Activity, Resource.Drawable.login_icon_user);
            var lockIcon = AppCompatResources.GetDrawable(Activity, Resource.Drawable.login_icon_lock);
            userName.SetCompoundDrawablesRelativeWithIntrinsicBounds(userIcon, null, null, null);
            password.SetCompoundDrawablesRelativeWithIntrinsicBounds(lockIcon, null, null, null);
            password.SetOnEditorActionListener(this);
            
            loginButton = view.FindViewById<ColoredButton>(Resource.Id.login_button);
            loginButton.SetOnClickListener(this);

            // hasInitialized is restored only when the bundle carries it; otherwise the retained
            // or default value stands.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey("HasInitialized"))
                    hasInitialized = savedInstanceState.GetBoolean("HasInitialized");
            }
            
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutBoolean("HasInitialized", hasInitialized);
        }

        public override async void OnResume()
        {
            base.OnResume();

            // Removes the StaffLoggedIn preference on every resume, so it is absent while this
            // screen is shown.
            PreferenceUtils.Remove(Activity, "StaffLoggedIn");

            // The service address and timeout come from preferences, with a built-in default
            // address and 0 for the timeout. They are applied on every resume, so values changed
            // in settings take effect when the user returns to this screen.
            string url = PreferenceUtils.GetString(Activity, "Url", "http://mobiledemo.example/OmniService/appjson.svc");
            int timeout = PreferenceUtils.GetInt(Activity, "Timeout", 0);
            LSRetail.Omni.Infrastructure.Data.Omniservice.Utils.Utils.InitWebService(DeviceUtils.GetDeviceId(Activity.ContentResolver), LSRetail.Omni.Infrastructure.Data.Omniservice.Utils.Utils.AppType.MPOS, url, timeout, "en");

            var settingsShown = PreferenceUtils.GetBool(Activity, "SettingsAreShown", false);

            // First run: the flag is set before settings open, so the next resume takes one of the
            // other branches. No replication or terminal load happens on this pass.
            if (!settingsShown)
            {
                PreferenceUtils.SetBool(Activity, "SettingsAreShown", true);
                Intent settingsIntent = new Intent();
                settingsIntent.SetClass(Activity, typeof(SettingsActivity));
                StartActivity(settingsIntent);
            }
            else if (!AppData.InitialReplicationDone)
            {
                // LastReplication holds DateTime ticks. A stored 0 gives new DateTime(0), the
                // start of year 1, so the elapsed minutes far exceed 60 and replication runs. A
                // value from 45 minutes ago gives 45, and replication is skipped.
                long lastReplication = PreferenceUtils.GetLong(Activity, "LastReplication");
                LogUtils.Log((DateTime.Now - new DateTime(lastReplication)).TotalMinutes.ToString());
                //Replicate if its more than 60 minutes since last replication
                if ((DateTime.Now - new DateTime(lastReplication)).TotalMinutes > 60)
                    await StartReplicationAsync();

                // The terminal is loaded after the awaited replication, so it reflects freshly
                // replicated data.
                LoadTerminal();
                // Automatic login from the arguments. Login(true) runs until its first await, and
                // then DoLogin is removed so later resumes do not repeat the login.
                if (Arguments != null && Arguments.ContainsKey("DoLogin"))
                {
                    userName.Text = Arguments.GetString("StaffId", string.Empty);
                    password.Text = Arguments.GetString("Password", string.Empty);
                    Login(true);
                    Arguments.Remove("DoLogin");
                }
            }
            else
            {
                // Initial replication is already marked done, so the terminal is loaded straight
                // from local data before the same automatic login step.
                LoadTerminal();
                if (Arguments != null && Arguments.ContainsKey("DoLogin"))
                {
                    userName.Text = Arguments.GetString("StaffId", string.Empty);
                    password.Text = Arguments.GetString("Password", string.Empty);
                    Login(true);
                    Arguments.Remove("DoLogin");
                }
            }

            // Both branches above remove DoLogin, so this hands the arguments to the inventory
            // package only when the first-run settings branch was taken with DoLogin present.
            if (Arguments != null && Arguments.ContainsKey("DoLogin"))
            {               
                    OpenInventoryWithUser(Arguments);
            }
        }

        /// <summary>
        /// Async void wrapper that lets the menu handler start replication without awaiting it.
        /// </summary>
        private async void StartReplication()
        {
            await StartReplicationAsync();         
        }

        /// <summary>
        /// One progress dialog spans both steps: replication sets its message, and the licence
        /// check then replaces it. InitialReplicationDone is set even when Replicate returned early
        /// while offline or hit an error, so the replicating branch in OnResume is not taken again
        /// while that value stays set.
        /// </summary>
        private async Task StartReplicationAsync()
        {
            var dialog = new PosProgressDialog(Activity);
            dialog.Show();
            await Replicate(dialog);
            await CheckLicence(dialog);
            AppData.InitialReplicationDone = true;
            dialog.Dismiss();
        }

        /// <summary>
        /// Reads the saved terminal ID, empty if none, and stores the matching terminal in AppData.
        /// Login later checks that result for an unknown terminal or store.
        /// </summary>
        private void LoadTerminal()
        {
            Context context = Activity;
            string terminalID = PreferenceUtils.GetString(context, "TerminalId", "");
            AppData.Terminal = terminalModel.GetTerminal(terminalID);
        }

        /// <summary>
        /// Both toggles post to the UI thread because they change the button. The button state and
        /// canLogin always change together.
        /// </summary>
        private void DisableLogin()
        {
            Activity.RunOnUiThread(() =>
            {
                loginButton.Enabled = false;
                canLogin = false;
            });
        }

        private void EnableLogin()
        {
            Activity.RunOnUiThread(() =>
            {
                loginButton.Enabled = true;
                canLogin = true;
            });
        }

        /// <summary>
        /// Registers the terminal when online, reloads it, and asks for the server licence status.
        /// It then maps that status to the licence notice and the login state.
        /// </summary>
        private async Task CheckLicence(PosProgressDialog dialog)
        {          
            Activity.RunOnUiThread(() =>
            {
                dialog.SetMessage(GetString(Resource.String.checklicence_progress));
            });

            await Task.Run(() =>
            {
                Context context = Activity;
                string terminalID = PreferenceUtils.GetString(context, "TerminalId", "");
                // Any exception from registration is caught and ignored, so the licence status is
                // still evaluated and the terminal still reloaded.
                try
                {
                    if (AppData.NetworkManagerGetCurrent(Activity).IsConnected)
                        terminalRepository.Registration(terminalID, DeviceUtils.GetUniqueId(Activity.ContentResolver, terminalID), TerminalRepository.AppType.MPOS);
                }
                catch { }

                AppData.Terminal = terminalModel.GetTerminal(terminalID);
                // The licence is checked against a device identifier derived from the terminal ID,
                // the same identifier used for registration.
                var status = ServerLicence.IsValidLicense(DeviceUtils.GetUniqueId(Activity.ContentResolver, terminalID));

                // The status is mapped on the UI thread. Valid hides the notice and enables login,
                // while Inactive and Expired show their text and disable it. Only for any other
                // status is the trial licence consulted, which enables login while days remain;
                // for example, 7 days left is formatted into the trial text.
                Activity.RunOnUiThread(() =>
                {
                    if (status == ServerLicence.LicenceStatus.Valid)
                    {
                        licence.Visibility = ViewStates.Gone;
                        EnableLogin();
                    }
                    else if (status == ServerLicence.LicenceStatus.Inactive)
                    {
                        licence.Text = Resources.GetString(Resource.String.licence_inactive);
                        licence.Visibility = ViewStates.Visible;
                        DisableLogin();
                    }
                    else if (status == ServerLicence.LicenceStatus.Expired)
                    {
                        licence.Text = Resources.GetString(Resource.String.licence_expired);
                        licence.Visibility = ViewStates.Visible;
                        DisableLogin();
                    }
                    else if (TrialLicence.IsValidTrialLicense())
                    {
                        string output = string.Format(GetString(Resource.String.licence_free_trial_days_left), TrialLicence.TrialPeriodDaysLeft());
                        licence.Visibility = ViewStates.Visible;
                        licence.Text = output;
                        EnableLogin();
                    }
                    else
                    {
                        licence.Text = GetString(Resource.String.licence_free_trial_expired);
                        licence.Visibility = ViewStates.Visible;
                        DisableLogin();
                    }
                });
            });
        }

        /// <summary>
        /// Reconnecting re-runs replication and reloads the terminal, but only once a successful
        /// replication has set hasInitialized. A device that never replicated successfully does not
        /// start one from a network change.
        /// </summary>
        protected override async void NetworkChangedAsync(bool isConnected)
        {
            base.NetworkChangedAsync(isConnected);

            if (isConnected && hasInitialized)
            {
                await StartReplicationAsync();
                LoadTerminal();
            }
        }

        /// <summary>
        /// Offline, it returns at once, leaving the dialog message, the screen flag and the
        /// replication timer untouched.
        /// </summary>
        public async Task Replicate(PosProgressDialog dialog)
        {
            if (!AppData.NetworkManagerGetCurrent(Activity).IsConnected)
                return;

            Context context = Activity;
            string storeId = PreferenceUtils.GetString(context, "StoreId", "");
            string terminalId = PreferenceUtils.GetString(context, "TerminalId", "");
            // Preferences are read on the calling thread, and the values are captured by the
            // background task below.
            bool fullReplicationDone = PreferenceUtils.GetBool(context, "FullReplicationDone", false);
            int batchSize = PreferenceUtils.GetInt(context, "BatchSize", 0);
            
            Activity.RunOnUiThread(() =>
            {
                dialog.SetMessage(GetString(Resource.String.replication_progress));
            });

            
            // Not awaited: the status poll runs alongside replication and keeps updating the
            // dialog message until the dialog is dismissed.
            CheckDBStatus(dialog);
            

            // Keeps the screen on while the background replication runs. The flag is cleared right
            // after the task finishes, whether or not it failed.
            Activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            bool replicationError = false;
            await Task.Run(() =>
            {
                try
                {
                    // The terminal's last receipt ID is fetched from the service and stored as
                    // PreviousReceiptID before the bulk import.
                    string ReceiptID = new LSRetail.Omni.Domain.Services.Pos.Terminals.TerminalService().GetLastReceiptID(new LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Terminals.TerminalRepository(), terminalId);
                    CrossSettings.Current.AddOrUpdateValue("PreviousReceiptID", ReceiptID);

                    // The third argument stays true until one replication has succeeded, because
                    // FullReplicationDone is set only after ReplicateAll returns without throwing.
                    new Infrastructure.Replication.Main("").ReplicateAll(storeId, terminalId,!fullReplicationDone, batchSize);
                    AppData.Terminal = new LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.Terminals.TerminalRepository().GetTerminal(terminalId);
                    PreferenceUtils.SetBool(context, "FullReplicationDone", true);
                    // hasInitialized is written from the background thread and only on success.
                    // Any exception skips these lines and sets replicationError instead.
                    hasInitialized = true;
                }
                catch (Exception e)
                {
                    LogError(e); 
                    replicationError = true;
                }
            });
            Activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            // The replication timer is restarted after every attempt that got past the
            // connectivity check, including failed ones.
            var baseActivity = Activity as PosActivity;
            if (baseActivity != null) 
                baseActivity.StartReplicationTimer();

            // Errors are reported only after the screen flag is cleared and the timer restarted.
            // The OK button simply closes the alert.
            if (replicationError)
            {
                var builder = new Android.App.AlertDialog.Builder(Activity);
                builder.SetMessage(Resource.String.replication_error);
                builder.SetPositiveButton(Resource.String.ok, (sender, args) => { });
                builder.Show();
            }
        }

        /// <summary>
        /// Polls the replication status table on a thread-pool task. Each pass shows the latest
        /// non-empty status in the dialog while it is showing, sleeps 500 ms, and schedules itself
        /// again until the dialog reports that it was dismissed.
        /// </summary>
        private void CheckDBStatus(PosProgressDialog dialog)
        {
            Task.Run(() =>
            {
                var replication = new LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DataImport.ReplicationStatusRepository();
                var status = replication.GetLastUpdatingTableStatus();
                Activity.RunOnUiThread(() =>
                {
                    if (!string.IsNullOrEmpty(status) && dialog.IsShowing && !dialog.IsDismissed)
                    {
                        dialog.SetMessage(status);
                    }
                });

                System.Threading.Thread.Sleep(500);

                if (!dialog.IsDismissed)
                    CheckDBStatus(dialog);
            });
        }
        
        /// <summary>
        /// Only the Done action on the password field triggers Login. Returning false leaves the
        /// event unconsumed, so the default editor handling still runs.
        /// </summary>
        public bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
        {
            var id = v.Id;
            if (id == Resource.Id.login_password_field)
            {
                if (actionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    Login();
                }
            }
            return false;
        }

        public void OnClick(View v)
        {
            var id = v.Id;
            switch (id)
            {
                case Resource.Id.login_button :
                    {
                        Login();
                        break;
                    }
            }
        }

        /// <summary>
        /// loginFromInventory is passed through to UserModel.Login. It is true only for the
        /// automatic login driven by the arguments.
        /// </summary>
        private async void Login(bool loginFromInventory = false)
        {
            var terminal = AppData.TerminalGetCurrent(Activity);
            // Without a known terminal and store, which come from replication, the user is told
            // there is nothing replicated. The method stops here, before the licence gate is
            // checked.
            if (terminal == null || terminal is LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase.UnknownTerminal
                || terminal.Store == null || terminal.Store is LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase.UnknownStore)
            {
                var builder = new Android.App.AlertDialog.Builder(Activity);
                builder.SetMessage(Resource.String.nothing_for_replication);
                builder.SetPositiveButton(Resource.String.ok, (sender, args) => { });
                builder.Show();
                return;
            }

            if (!canLogin)
                return;
            
            // Focus moves to the user field before the progress dialog appears, taking it away
            // from the password field.
            userName.RequestFocus();
            var dialog = new PosProgressDialog(Activity);
            dialog.SetMessage(GetString(Resource.String.login_progress));
            dialog.Show();
            await userModel.Login(userName.Text, password.Text, loginFromInventory);
            // Success is judged by whether UserModel.Login left a known staff member on the
            // current terminal. On failure, this method only dismisses the dialog and leaves the
            // fields as typed.
            if (AppData.TerminalGetCurrent(Activity).Staff != null
                && !(AppData.TerminalGetCurrent(Activity).Staff is LSRetail.Omni.Domain.DataModel.Base.Setup.SpecialCase.UnknownStaff))
            {

                // For the SytaRen accessory, a bundled font is copied from assets to internal
                // storage and its path saved. The path is empty if the asset could not be read.
                if (Presentation.Utils.Utils.PreferenceUtils.GetInt(Activity, "SelectedExternalAccessory")
                  == (int)ExternalAccessoryType.SytaRen)
                {
                    
                    string sytaRenFontTempPath = ExtractFont("Font/RobotoMono-Regular.ttf");
                    PreferenceUtils.SetString(Activity, "SytaRenFontPath", sytaRenFontTempPath);

                }

                // The settings service connection is set up before the staff is marked logged in
                // and the retail home screen opens.
                await AppData.SettingsService.InitConnection();

                PosActivity activity = Activity as PosActivity;
                if (activity != null)
                {
                    activity.LoggedIn();
                    activity.StartOfflineTimer();
                }
                // The fields are cleared before leaving, so the credentials are not shown when
                // this screen returns.
                userName.Text = string.Empty;
                password.Text = string.Empty;

                var retailIntent = new Intent();
                retailIntent.SetClass(Activity, typeof(RetailHomeActivity));

                // Started for a result so that an OK result from retail home can be forwarded to
                // the inventory package in OnActivityResult.
                StartActivityForResult(retailIntent, RetailHomeActivityRequestcode);

            }
            dialog.Dismiss();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.login_menu, menu);

            // The inventory menu entry is added only when that package is installed on the device.
            if (AppUtils.IsPackageInstalled("lsretail.omni.inventory.android", Activity))
            {
                inflater.Inflate(Resource.Menu.login_menu_inventory, menu);
            }
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;
            switch (id)
            {
                // Resync starts replication without awaiting it and then falls through to the base
                // handler.
                case Resource.Id.menu_login_resync :
                    {
                        StartReplication();
                        break;
                    }
                case Resource.Id.menu_login_settings :
                    {
                        // The settings screen sits behind a code prompt, and the returned Task is
                        // not awaited here.
                        SettingsScreenAsync();
                        return true;
                    }
                case Resource.Id.menu_login_logs :
                    {
                        Intent appLogIntent = new Intent();
                        appLogIntent.SetClass(Activity, typeof (Presentation.Activities.Log.LogActivity));
                        StartActivity(appLogIntent);
                        break;
                    }
                case Resource.Id.menu_login_open_inventory:
                    {
                        // Launches the inventory package with ClearTop and SingleTop and finishes
                        // this activity. A missing launch intent or any exception leaves the user
                        // on this screen, and the item is still reported as handled.
                        PackageManager pm = Activity.PackageManager;
                        try
                        {
                            var inventoryIntent = pm.GetLaunchIntentForPackage("lsretail.omni.inventory.android");

                            if (inventoryIntent == null)
                                return true;

                            inventoryIntent.AddFlags(ActivityFlags.ClearTop);
                            inventoryIntent.AddFlags(ActivityFlags.SingleTop);
                            StartActivity(inventoryIntent);
                            Activity.Finish();

                            return true;
                        }
                        catch (Exception)
                        {
                            return true;
                        }
                    }
                default :
                    return base.OnOptionsItemSelected(item);
            }
            return base.OnOptionsItemSelected(item);
        }

        public async Task SettingsScreenAsync()
        {
            var editTextDialog = new EditTextDialog(Activity);
            editTextDialog.SetTitle(Resource.String.settings_dialog_question);
            editTextDialog.SetPositiveButton(Resource.String.ok);
            editTextDialog.SetNegativeButton(Resource.String.cancel);

            var dialogResult = await editTextDialog.Show();

            // Settings open only when the dialog is confirmed and the entered text equals the
            // fixed code. Cancel or any other text does nothing.
            if (dialogResult == PosDialogResult.Ok && editTextDialog.EditText.Text == "1212")
            {
                Intent settingsIntent = new Intent();
                settingsIntent.SetClass(Activity, typeof(SettingsActivity));
                StartActivity(settingsIntent);
            }
        }
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only an OK result from retail home is handled. Its extras are copied onto the
            // inventory launch intent, and this activity finishes.
            if (resultCode == (int)Result.Ok)
            {
                switch (requestCode)
                {
                    case RetailHomeActivityRequestcode :
                        {
                            PackageManager pm = Activity.PackageManager;
                            try
                            {
                                var inventoryIntent =
                                    pm.GetLaunchIntentForPackage("lsretail.omni.inventory.android");

                                if (inventoryIntent == null)
                                    return;

                                inventoryIntent.AddFlags(ActivityFlags.ClearTop);
                                inventoryIntent.AddFlags(ActivityFlags.SingleTop);
                                inventoryIntent.PutExtras(data.Extras);
                                StartActivity(inventoryIntent);
                                Activity.Finish();
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Called from LoginActivity.OnNewIntent and from OnResume. The given bundle becomes the
        /// inventory intent's extras and this activity finishes, unless no launch intent exists or
        /// an exception is thrown.
        /// </summary>
        public void OpenInventoryWithUser(Bundle data)
        {
            PackageManager pm = Activity.PackageManager;
            try
            {
                var inventoryIntent = pm.GetLaunchIntentForPackage("lsretail.omni.inventory.android");

                if (inventoryIntent == null)
                    return;

                inventoryIntent.AddFlags(ActivityFlags.ClearTop);
                inventoryIntent.AddFlags(ActivityFlags.SingleTop);                
                inventoryIntent.PutExtras(data);
                StartActivity(inventoryIntent);
                Activity.Finish();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Extracts the font from Assets folder and places it in Internal memory
        /// It checks if the folder exists else it creates a new folder and stores the file inside this folder and returns the absoulte path to the file
        /// </summary>
        /// <param name="name">FontName.ttf</param>
        /// <returns></returns>
        private string ExtractFont(string name)
        {
            // Returns an empty path when the asset cannot be read. Otherwise the path is returned
            // even if writing failed, because WriteInInternalMemory sets it before writing and its
            // result code is ignored here.
            string destinationPath = string.Empty;

            var fontData = ReadAsset(name);
            if (fontData != null)
            {
                // find position of the last path separator
                int idx = name.LastIndexOf("/");

                string strName = name;
                string strFolder = null;
                // For "Font/RobotoMono-Regular.ttf", idx is 4, so strName becomes
                // "RobotoMono-Regular.ttf" and strFolder "Font". A name without a slash leaves
                // strFolder null, and the file goes to the files directory.
                if (idx != -1)
                {
                    strName = name.Substring(idx + 1, name.Length - (idx + 1));
                    strFolder = name.Substring(0, idx);
                }

                WriteInInternalMemory(strName, strFolder, fontData, out destinationPath);
            }
            return destinationPath;
        }

        /// <summary>
        /// writes the Font file to internal memory
        /// </summary>
        /// <param name="name">file name</param>
        /// <param name="folder">folder name to be created in INTERNAL memory </param>
        /// <param name="data">font file content</param>
        /// <param name="absolutePath">returns the absolute path of the written font file</param>
        /// <returns>0 if font file is written :- -1 if there was an error</returns>
        private int WriteInInternalMemory(string name, string folder, byte[] data, out string absolutePath)
        {
            absolutePath = string.Empty;
            Java.IO.FileOutputStream outputStream = null;
            int result = -1;

            if (name == null)
                return -1;

            Java.IO.File file = null;

            // Create folder if needed

            if (folder != null && !TextUtils.IsEmpty(folder))
            {
                // create a folder inside INTERNAL memory
                Java.IO.File dir = Activity.GetDir(folder, Android.Content.FileCreationMode.Private);
                if (!dir.Exists())
                    dir.Mkdirs();

                // Context.GetDir gives a private app directory prefixed with app_, so a foldered
                // font is stored there rather than under FilesDir.
                file = new Java.IO.File(dir, name);
            }
            else
            {
                file = new Java.IO.File(Activity.FilesDir.AbsolutePath + Java.IO.File.Separator + name);
            }
            // absolutePath is assigned before the write attempt, so callers receive it even when
            // the method returns -1.
            absolutePath = file.AbsolutePath;
            try
            {
                // FileOutputStream replaces any existing file. The result becomes 0 only after
                // both write and flush succeed, and the stream is closed in finally with close
                // errors ignored.
                outputStream = new Java.IO.FileOutputStream(file);
                outputStream.Write(data);
                outputStream.Flush();
                result = 0;
            }
            catch (Java.IO.FileNotFoundException)
            {
            }
            catch (Java.IO.IOException)
            {
            }
            finally
            {
                if (outputStream != null)
                {
                    try
                    {
                        outputStream.Close();
                    }
                    catch (Java.IO.IOException)
                    {
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// reads the Font file and returns it as a byte array
        /// </summary>
        /// <param name="name">font file name with path. For ex. 'Font/Font.ttf' in my example Font.ttf is assets folder in VS.</param>
        /// <returns>byte array contents </returns>
        private byte[] ReadAsset(string name)
        {
            byte[] result = null;
            if (name == null)
                return null;

            try
            {
                var asset = Activity.Assets.Open(name);
                if (asset != null)
                {
                    // The StreamReader only wraps the asset stream. Bytes are copied from its
                    // BaseStream unchanged, so no text decoding happens, and disposing the reader
                    // closes the asset.
                    using (var binaryReader = new System.IO.StreamReader(asset))
                    {
                        using (var memstream = new System.IO.MemoryStream())
                        {
                            binaryReader.BaseStream.CopyTo(memstream);
                            result = memstream.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // Null when the name is null or when opening or copying the asset fails.
            return result;
        }
    }
}
