/*
 * Edits the general POS settings on the first settings tab: store and terminal ids, update
 * frequency, batch size, landscape use, service URL, timeout, language, decimal format and log
 * level. Text and check fields are filled from preferences in OnResume and written back in
 * OnPause, while the three spinners save their choice at once in OnItemSelected. Edits to the
 * store id, terminal id or URL set urlChanged, which GoBack uses to offer clearing the local
 * database before leaving. ClearDB deletes and recreates the tables and resets the replication
 * markers so data is fetched again from scratch. The two buttons either ping the server at the
 * typed URL or clear the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using LSRetail.Mobile.POS.Core.Infrastructure.Data.SQLite.DB;
using Plugin.Settings;
using Android.Support.V7.App;
using LSRetail.Omni.Domain.DataModel.Pos.Log;
using Presentation.Activities.Base;
using Presentation.Dialogs;
using Presentation.Utils;
using Presentation.Utils.Utils;
using Presentation.Views;
using BaseDecimalUtils = LSRetail.Omni.Domain.DataModel.Base.Utils.DecimalUtils;
using OmniUtils = LSRetail.Omni.Infrastructure.Data.Omniservice.Utils.Utils;

namespace Presentation.Activities.Settings
{
    public class GeneralSettingsFragment : PosFragment, View.IOnClickListener, ITextWatcher, AdapterView.IOnItemSelectedListener
    {
        /// <summary>
        /// Set by any edit to the three watched fields and cleared only by ClearDB. GoBack reads it
        /// to decide whether to ask about clearing the database.
        /// </summary>
        bool urlChanged = false;
        /// <summary>
        /// Display strings of the log levels in spinner order. OnItemSelected maps a position back
        /// to a level through this same list.
        /// </summary>
        List<string> logStrings;

        EditText storeId;
        EditText terminalId;
        EditText updateFrequency;
        EditText batchSize;
        CheckBox useLandScape;
        EditText url;
        EditText timeout;
        TextView version;
        Spinner languageSpinner;
        Spinner decimalFormatSpinner;
        Spinner logSpinner;
        /// <summary>
        /// Spinner entries are built from this list in order, so a spinner position is also an
        /// index into it.
        /// </summary>
        List<ApplicationDecimalFormat> supportedDecimalFormats;

        public static GeneralSettingsFragment NewInstance()
        {
            return new GeneralSettingsFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = ViewUtils.Inflate(inflater, Resource.Layout.view_settings, null, true);

            // Each entry pairs a label with a format, and the order here is the order shown in
            // decimalFormatSpinner.
            supportedDecimalFormats = new List<ApplicationDecimalFormat> {
                new ApplicationDecimalFormat
                {
                    Name = "Decimal comma (1.234.567,89)", DecimalFormat = BaseDecimalUtils.DecimalFormat.DecimalComma
                },
                new ApplicationDecimalFormat
                {
                    Name = "Decimal point (1,234,567.89)", DecimalFormat = BaseDecimalUtils.DecimalFormat.DecimalPoint
                }
            };

            storeId = view.FindViewById<EditText>(Resource.Id.storeId);
            terminalId = view.FindViewById<EditText>(Resource.Id.terminalId);
            updateFrequency = view.FindViewById<EditText>(Resource.Id.updateFrequency);
            batchSize = view.FindViewById<EditText>(Resource.Id.batchSize);
            useLandScape = view.FindViewById<CheckBox>(Resource.Id.useLandscape);
            url = view.FindViewById<EditText>(Resource.Id.url);
            timeout = view.FindViewById<EditText>(Resource.Id.timeout);
            version = view.FindViewById<TextView>(Resource.Id.version);

            languageSpinner = view.FindViewById<Spinner>(Resource.Id.language);
            var languageAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, LocaleUtils.SupportedLanguages.Select(x => x.Name).ToList());
            languageAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            languageSpinner.Adapter = languageAdapter;
            var currentLanguage = LocaleUtils.GetLanguage(Activity);
            // The saved language code is matched to its list entry, and that entry's position is
            // selected without animation. If no entry matches, FirstOrDefault gives null and
            // IndexOf returns -1.
            languageSpinner.SetSelection(LocaleUtils.SupportedLanguages.IndexOf(LocaleUtils.SupportedLanguages.FirstOrDefault(x => x.Code == currentLanguage)), false);
            languageSpinner.OnItemSelectedListener = this;

            decimalFormatSpinner = view.FindViewById<Spinner>(Resource.Id.decimalFormat);
            var decimalFormatAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, supportedDecimalFormats.Select(x => x.Name).ToList());
            decimalFormatAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            decimalFormatSpinner.Adapter = decimalFormatAdapter;
            var currentDecimalFormat = DecimalUtils.GetDecimalFormat(Activity);
            // Uses the same lookup as the language spinner, keyed on the saved decimal format.
            decimalFormatSpinner.SetSelection(supportedDecimalFormats.IndexOf(supportedDecimalFormats.FirstOrDefault(x => x.DecimalFormat == currentDecimalFormat)), false);
            decimalFormatSpinner.OnItemSelectedListener = this;

            logStrings = Logger.GetLogLevelStrings(Activity);
            logSpinner = view.FindViewById<Spinner>(Resource.Id.logSpinner);
            var logAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, logStrings);
            logAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            logSpinner.Adapter = logAdapter;
            // The level is stored as an int under "LogLevelLog", defaulting to Warning. It is
            // shown by finding its display string in logStrings.
            var value = (LogLevel)PreferenceUtils.GetInt(Activity, "LogLevelLog", (int)LogLevel.Warning);
            logSpinner.SetSelection(logStrings.IndexOf(Logger.GetLogLevelString(Activity, value)), false);
            logSpinner.OnItemSelectedListener = this;

            view.FindViewById<ColoredButton>(Resource.Id.connectToServer).SetOnClickListener(this);
            view.FindViewById<ColoredButton>(Resource.Id.deleteDB).SetOnClickListener(this);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Package info supplies the version name and version code shown in the version text.
            PackageInfo info = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0);

            // Each field shows the saved value or, when none is saved, the default passed here.
            storeId.Text = PreferenceUtils.GetString(Activity, "StoreId", "S0001");
            terminalId.Text = PreferenceUtils.GetString(Activity, "TerminalId", "P0032");
            updateFrequency.Text = PreferenceUtils.GetInt(Activity, "UpdateFrequency", 60).ToString();
            batchSize.Text = PreferenceUtils.GetInt(Activity, "BatchSize", 10000).ToString();
            useLandScape.Checked = PreferenceUtils.GetBool(Activity, "UseLandscape", false);
            url.Text = PreferenceUtils.GetString(Activity, "Url", "http://server.example/OmniService/appjson.svc");
            timeout.Text = PreferenceUtils.GetInt(Activity, "Timeout", 20).ToString();
            version.Text = string.Format(GetString(Resource.String.Version), info.VersionName) + System.Environment.NewLine +
            string.Format(GetString(Resource.String.Build), info.VersionCode);

            // The landscape option is hidden on phones, but its checkbox value is still written
            // back in OnPause.
            if (!((PosActivity)Activity).IsTablet)
            {
                useLandScape.Visibility = ViewStates.Gone;
            }

            // Watchers are attached only after the fields are filled, so loading saved values does
            // not count as a user edit and does not set urlChanged.
            storeId.AddTextChangedListener(this);
            terminalId.AddTextChangedListener(this);
            url.AddTextChangedListener(this);
        }

        public override void OnPause()
        {
            // Watchers are removed here because OnResume adds them again. Without this, each
            // resume would add one more copy.
            storeId.RemoveTextChangedListener(this);
            terminalId.RemoveTextChangedListener(this);
            url.RemoveTextChangedListener(this);

            int updateFreq = 0;
            bool updateFrequencyValid = int.TryParse(updateFrequency.Text, out updateFreq);
            int rBatchSize = 0;
            bool batchSizeValid = int.TryParse(batchSize.Text, out rBatchSize);
            int reqTimeout = 0;
            bool timeoutValid = int.TryParse(timeout.Text, out reqTimeout);

            // All settings are saved together only when the three numeric fields parse as
            // integers. If any of them fails, no field is saved, including store, terminal and
            // URL. For example, an update frequency of "6a" leaves every stored value as it was.
            if (updateFrequencyValid && batchSizeValid && timeoutValid)
            {
                PreferenceUtils.SetString(Activity, "StoreId", storeId.Text);
                PreferenceUtils.SetString(Activity, "TerminalId", terminalId.Text);
                PreferenceUtils.SetInt(Activity, "UpdateFrequency", updateFreq);
                PreferenceUtils.SetInt(Activity, "BatchSize", rBatchSize);
                PreferenceUtils.SetBool(Activity, "UseLandscape", useLandScape.Checked);
                PreferenceUtils.SetString(Activity, "Url", url.Text);
                PreferenceUtils.SetInt(Activity, "Timeout", reqTimeout);
            }

            base.OnPause();
        }

        #region TextWatcher

        public void AfterTextChanged(IEditable s) { }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after) { }

        /// <summary>
        /// Changes to the store id, terminal id and URL all arrive here, since the three fields
        /// share this watcher. The flag cannot tell which field changed.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            urlChanged = true;
        }

        #endregion

        /// <summary>
        /// Shows a non-cancelable progress dialog and deletes and recreates the database tables on
        /// a background thread. It then resets the replication state after the await and dismisses
        /// the dialog.
        /// </summary>
        private async Task ClearDB()
        {
            var clearDatabaseProgressDialog = new PosProgressDialog(Activity);
            clearDatabaseProgressDialog.SetCancelable(false);
            clearDatabaseProgressDialog.SetTitle(Resources.GetString(Resource.String.clear_database_progress_dialog_title));
            clearDatabaseProgressDialog.SetMessage(Resources.GetString(Resource.String.clear_database_progress_dialog_message));
            clearDatabaseProgressDialog.SetCancelable(false);
            clearDatabaseProgressDialog.Show();

            await Task.Run(() =>
            {
                try
                {
                    // Errors from deleting or creating are logged and swallowed, so the reset
                    // below still runs.
                    DB.DeleteDB();
                    DB.CreateTables("");
                }
                catch (Exception ex)
                {
                    //DB was not deleted or created
                    Logger.Log(LogLevel.Error, ex);
                }
            });
            
            // Clearing these markers makes the app treat the next replication as a first, full
            // one. The stored previous receipt id is blanked as well.
            AppData.InitialReplicationDone = false;
            PreferenceUtils.SetLong(Activity, "LastReplication", 0L);
            PreferenceUtils.SetBool(Activity, "FullReplicationDone", false);
            CrossSettings.Current.AddOrUpdateValue("PreviousReceiptID",string.Empty);

            // The database now matches a fresh connection, so GoBack no longer needs to ask.
            urlChanged = false;

            clearDatabaseProgressDialog.Dismiss();
        }

        /// <summary>
        /// async void because this is an Android click callback with no caller to await it.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.connectToServer:
                    // The web service is set up with the URL as currently typed, which OnPause may
                    // not have saved yet, so the ping tests the edited address.
                    OmniUtils.InitWebService(DeviceUtils.GetDeviceId(Activity.ContentResolver), OmniUtils.AppType.POS, url.Text);
                    Android.App.ProgressDialog progressDialog = new Android.App.ProgressDialog(Activity);
                    progressDialog.SetCancelable(false);
                    progressDialog.SetTitle(Resources.GetString(Resource.String.connect_to_server_progress_dialog_title));
                    progressDialog.SetMessage(Resources.GetString(Resource.String.connect_to_server_progress_dialog_message));
                    progressDialog.SetCancelable(false);
                    progressDialog.Show();

                    var utils = new OmniUtils();
                    var response = string.Empty;
                    try
                    {
                        // The ping runs on a background thread. Its result text, or an exception's
                        // message on failure, is shown in an alert either way.
                        response = await Task.Run(() => utils.PingServer());
                    }
                    catch (Exception ex)
                    {
                        response = ex.Message;
                    }

                    progressDialog.Dismiss();
                    new AlertDialog.Builder(Activity)
                            .SetMessage(response)
                            .SetPositiveButton(Resource.String.Ok, (sender, args) => { })
                            .Show();
                        break;
                
                case Resource.Id.deleteDB:
                    await ClearDB();
                    break;
            }
        }


        /// <summary>
        /// Positions index the same lists that built each spinner's adapter, so those lists and
        /// adapters must keep the same order.
        /// </summary>
        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            switch (parent.Id)
            {
                case Resource.Id.language:
                    //change language!
                    var language = LocaleUtils.SupportedLanguages[position];
                    // The locale is set at once, but the alert tells the user a restart is needed
                    // for the language to apply everywhere.
                    LocaleUtils.SetLocale(Activity, language.Code);
                    var builder = new AlertDialog.Builder(Activity);
                    builder.SetMessage(Resource.String.RestartApplicationToEnsureFullLanguageEffect);
                    builder.SetPositiveButton(Resource.String.Ok, (sender, args) => { });
                    builder.Show();
                    break;

                case Resource.Id.decimalFormat:
                    //change decimal format
                    var decimalFormat = supportedDecimalFormats[position];
                    DecimalUtils.SetDecimalFormat(Activity, decimalFormat.DecimalFormat);
                    break;
                case Resource.Id.logSpinner:
                    // The display string at this position is turned back into a level and stored
                    // under the key that OnCreateView reads.
                    var logLevel= Logger.GetLogLevelType(Activity, logStrings[position]);
                    PreferenceUtils.SetInt(Activity, "LogLevelLog", (int)logLevel);
                    break;
            }
        }

        public void OnNothingSelected(AdapterView parent) { }

        /// <summary>
        /// One row of the decimal format spinner: Name is the label shown, and DecimalFormat is the
        /// value saved.
        /// </summary>
        class ApplicationDecimalFormat
        {
            public string Name { get; set; }
            public BaseDecimalUtils.DecimalFormat DecimalFormat { get; set; }
        }

		/// <summary>
		/// Called through SettingsFragment when the user leaves settings. If a watched field
		/// changed, it asks whether to clear the database. Yes waits for ClearDB before finishing,
		/// and No finishes at once.
		/// </summary>
		public void GoBack()
        {
            if (urlChanged)
            {
                //pop up with are you sure?
                var builder = new AlertDialog.Builder(Activity);
                builder.SetMessage(Resource.String.settings_url_changed);
                builder.SetPositiveButton(Resource.String.Yes, async (sender, args) =>
                {
                    await ClearDB();
                    Activity.Finish();
                });
                builder.SetNegativeButton(Resource.String.No, (sender, args) =>
                {
                    Activity.Finish();
                });
                builder.Show();
            }
            else
            {
                Activity.Finish();
            }
        }
    }
}
