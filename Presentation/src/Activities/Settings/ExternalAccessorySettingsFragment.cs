/*
 * Lets the user pick a payment terminal provider and a receipt printer, then edits and stores
 * their connection settings. Choosing a provider sets it on AppData.SettingsService, saves it in
 * preferences and calls LoadValues. LoadValues shows only the fields named in that provider's
 * settings list and then rebuilds the printer list through LoadPrinters. Edits flow back one
 * control at a time through AfterTextChanged and OnCheckedChanged, and both go quiet through the
 * shared pauseTextWatcher flag while code fills the fields. Printer choice, Bluetooth address,
 * print width and the receipt check box go to local preferences instead of the settings service.
 * The three buttons start pairing, unpairing and a connection test, each with a progress dialog
 * and a result dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Infrastructure.Devices.Printer.Base;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Factory;
using LSRetail.Omni.GUIExtensions.Android.Dialog;

using Presentation.Activities.Base;
using Presentation.Dialogs;
using Presentation.Models;
using Presentation.Utils;
using Presentation.Views;

namespace Presentation.Activities.Settings
{
    /// <summary>
    /// One instance is the listener for the spinners, buttons, check boxes and every text field.
    /// Each callback works out its source from the view's id or by comparing the view with the
    /// stored field references.
    /// </summary>
    public class ExternalAccessorySettingsFragment : PosFragment, AdapterView.IOnItemSelectedListener, View.IOnClickListener, CompoundButton.IOnCheckedChangeListener, Android.Text.ITextWatcher
    {
        #region Fields
        /// <summary>
        /// Created on each view creation. It clears the current printer and answers, for a given
        /// printer type, which connection type it uses and whether a print width applies.
        /// </summary>
        private PrintModel printModel;

        /// <summary>
        /// Provider spinner. Its position indexes externalAccessoryTypes, so its items must be
        /// added in the same order as that list.
        /// </summary>
        private Spinner pedSpinner;
        /// <summary>
        /// Printer model spinner. Its position indexes printerTypes, which LoadPrinters rebuilds
        /// together with the displayed names.
        /// </summary>
        private Spinner printerSpinner;
        /// <summary>
        /// Lists the names of bonded Bluetooth devices. It is shown only after a printer with a
        /// Bluetooth connection type is chosen and at least one bonded device exists.
        /// </summary>
        private Spinner printerBluetoothSpinner;

        /// <summary>
        /// Bonded devices in the same order as the Bluetooth spinner's items, so a spinner position
        /// reads back the device and its address. It stays null until a Bluetooth printer is chosen
        /// while the adapter has at least one bonded device.
        /// </summary>
        private List<BluetoothDevice> pairedDevices;

        /// <summary>
        /// Provider values in the order of the display names built in OnCreateView. The two lists
        /// must stay aligned, because a spinner position is the only link between a label and its
        /// value.
        /// </summary>
        private List<ExternalAccessoryType> externalAccessoryTypes;

        /// <summary>
        /// Printer values in the same order as printerNames. Each LoadPrinters call builds a new
        /// list, so a position is only valid against the most recent build.
        /// </summary>
        private List<PrinterTypes> printerTypes;

        private ArrayAdapter printerSpinnerAdapter;
        private ArrayAdapter printerBluetoothSpinnerAdapter;

        /// <summary>
        /// Display names kept in the same order as printerTypes and handed to the printer spinner's
        /// adapter after each rebuild.
        /// </summary>
        private System.Collections.IList printerNames;
        
        /// <summary>
        /// Pairing, unpairing and connection-test buttons. All three are hidden for Unintegrated
        /// and when the provider's settings cannot be read, and shown for every other provider.
        /// </summary>
        private ColoredButton register;
        private ColoredButton unregister;
        private ColoredButton testConnection;

        private LinearLayout settingsContainer;

        /// <summary>
        /// True while code fills fields. AfterTextChanged and OnCheckedChanged return early while
        /// it is set, so values just read from the settings service are not written back, and a
        /// check box reverted after a failed save does not trigger a second write.
        /// </summary>
        private bool pauseTextWatcher = false;

        /// <summary>
        /// Holds the dialog of a running registration only. OnProgressUpdate writes pairing
        /// messages into it, and it is set to null once pairing returns, so events raised later are
        /// dropped. Unregistering and testing use their own local dialogs.
        /// </summary>
        private PosProgressDialog progressDialog;

        /// <summary>
        /// Wrappers that carry each provider field's visibility and error text. LoadValues shows
        /// them per provider setting, and AfterTextChanged sets or clears the error after each save
        /// attempt.
        /// </summary>
        private TextInputLayout 
            ipAddressLayout,
            mainPortLayout,
            secondaryPortLayout,
            timeoutLayout,
            merchantIdLayout,
            terminalIdLayout,
            receiptLineWidthLayout,
            userFieldOnReceiptLayout,
            printWidthLayout,
            softwareVersionLayout,
            softwareNameLayout,
            softwareManufacturerLayout,
            serialNumberLayout,
            passwordLayout,
            hostAddressLayout,
            environmentLayout,
            apiKeyLayout,
            saleIdLayout,
            connectionLayout,
            keyIdentifierLayout,
            versionLayout;

        /// <summary>
        /// Inputs for provider settings plus printWidth. Each maps to one SettingType in both
        /// LoadValues and AfterTextChanged; printWidth has no SettingType and is kept as a local
        /// preference.
        /// </summary>
        private EditText
            ipAddress,
            mainPort,
            secondaryPort,
            timeout,
            merchantId,
            terminalId,
            receiptLineWidth,
            userFieldOnReceipt,
            printWidth,
            softwareVersion,
            softwareName,
            softwareManufacturer,
            serialNumber,
            password,
            hostAddress,
            environment,
            apiKey,
            saleId,
            connection,
            keyIdentifier,
            version;

        /// <summary>
        /// Shown only when the provider's settings include UseTls. Its state is saved from
        /// OnCheckedChanged, not through the text watcher.
        /// </summary>
        private CheckBox useEncryption;

        /// <summary>
        /// Mirrors the PrinterPrintReceiptsWithTransactionReceipt preference, which is read at view
        /// creation and written on every change.
        /// </summary>
        private CheckBox printerCheckBox;
        #endregion

        #region Method

        /// <summary>
        /// Inflates the layout, binds every control, fills the provider spinner and prepares empty
        /// printer adapters. No provider field is filled here; that happens in LoadValues, which
        /// only OnItemSelected calls after the provider spinner reports its selection.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            printModel = new PrintModel(Activity);

            // The whole settings screen comes from one layout, and every FindViewById below
            // depends on the ids in it.
            View view = Utils.Utils.ViewUtils.Inflate(inflater, Resource.Layout.view_pos_accessories, null, true);
            settingsContainer = view.FindViewById<LinearLayout>(Resource.Id.settingsContainer);

            // Each layout here pairs with the EditText of the same name bound below. LoadValues
            // toggles the layout's visibility and AfterTextChanged sets its error for that field.
            ipAddressLayout = view.FindViewById<TextInputLayout>(Resource.Id.ipAddresslayout);
            mainPortLayout = view.FindViewById<TextInputLayout>(Resource.Id.mainPortlayout);
            secondaryPortLayout = view.FindViewById<TextInputLayout>(Resource.Id.secondaryPortlayout);
            timeoutLayout = view.FindViewById<TextInputLayout>(Resource.Id.timeoutlayout);
            merchantIdLayout = view.FindViewById<TextInputLayout>(Resource.Id.merchantIdlayout);
            terminalIdLayout = view.FindViewById<TextInputLayout>(Resource.Id.terminalIdlayout);
            receiptLineWidthLayout = view.FindViewById<TextInputLayout>(Resource.Id.receiptLineWidthlayout);
            userFieldOnReceiptLayout = view.FindViewById<TextInputLayout>(Resource.Id.userFieldOnReceiptlayout);
            printWidthLayout = view.FindViewById<TextInputLayout>(Resource.Id.printWidthlayout);
            softwareVersionLayout = view.FindViewById<TextInputLayout>(Resource.Id.softwareVersionlayout);
            softwareNameLayout = view.FindViewById<TextInputLayout>(Resource.Id.softwareNamelayout);
            softwareManufacturerLayout = view.FindViewById<TextInputLayout>(Resource.Id.softwareManufacturerlayout);
            serialNumberLayout = view.FindViewById<TextInputLayout>(Resource.Id.serialNumberlayout);
            passwordLayout = view.FindViewById<TextInputLayout>(Resource.Id.passwordlayout);
            hostAddressLayout = view.FindViewById<TextInputLayout>(Resource.Id.hostAddresslayout);
            environmentLayout = view.FindViewById<TextInputLayout>(Resource.Id.environmentlayout);
            apiKeyLayout = view.FindViewById<TextInputLayout>(Resource.Id.apiKeylayout);
            saleIdLayout = view.FindViewById<TextInputLayout>(Resource.Id.saleIdlayout);
            connectionLayout = view.FindViewById<TextInputLayout>(Resource.Id.connectionlayout);
            keyIdentifierLayout = view.FindViewById<TextInputLayout>(Resource.Id.keyIdentifierlayout);
            versionLayout = view.FindViewById<TextInputLayout>(Resource.Id.versionlayout);

            ipAddress = view.FindViewById<EditText>(Resource.Id.ipAddressVal);
            mainPort = view.FindViewById<EditText>(Resource.Id.mainPortVal);
            secondaryPort = view.FindViewById<EditText>(Resource.Id.secondaryPortVal);
            useEncryption = view.FindViewById<CheckBox>(Resource.Id.useEncryptionVal);
            timeout = view.FindViewById<EditText>(Resource.Id.timeoutVal);
            merchantId = view.FindViewById<EditText>(Resource.Id.merchantIdVal);
            terminalId = view.FindViewById<EditText>(Resource.Id.terminalIdVal);
            receiptLineWidth = view.FindViewById<EditText>(Resource.Id.receiptLineWidthVal);
            userFieldOnReceipt = view.FindViewById<EditText>(Resource.Id.userFieldOnReceiptVal);
            printWidth = view.FindViewById<EditText>(Resource.Id.printWidthVal);
            softwareVersion = view.FindViewById<EditText>(Resource.Id.softwareVersionVal);
            softwareName = view.FindViewById<EditText>(Resource.Id.softwareNameVal);
            softwareManufacturer = view.FindViewById<EditText>(Resource.Id.softwareManufacturerVal);
            serialNumber = view.FindViewById<EditText>(Resource.Id.serialNumberVal);
            password = view.FindViewById<EditText>(Resource.Id.passwordVal);
            hostAddress = view.FindViewById<EditText>(Resource.Id.hostAddressVal);
            environment = view.FindViewById<EditText>(Resource.Id.environmentVal);
            apiKey = view.FindViewById<EditText>(Resource.Id.apiKeyVal);
            saleId = view.FindViewById<EditText>(Resource.Id.saleIdVal);
            connection = view.FindViewById<EditText>(Resource.Id.connectionVal);
            keyIdentifier = view.FindViewById<EditText>(Resource.Id.keyIdentifierVal);
            version = view.FindViewById<EditText>(Resource.Id.versionVal);

            // All three buttons share this fragment as their click listener, and OnClick tells
            // them apart by view id.
            register = view.FindViewById<ColoredButton>(Resource.Id.btnRegister);
            register.SetOnClickListener(this);

            unregister = view.FindViewById<ColoredButton>(Resource.Id.btnUnregister);
            unregister.SetOnClickListener(this);

            testConnection = view.FindViewById<ColoredButton>(Resource.Id.btnTestConnection);
            testConnection.SetOnClickListener(this);

            // The TLS check box reports changes through OnCheckedChanged. LoadValues later sets
            // its state with pauseTextWatcher raised, so the loaded value is not saved back.
            useEncryption.SetOnCheckedChangeListener(this);

            // The order here must match externalAccessoryNames below. For example, spinner
            // position 2 is read as VerifonePoint and shown as Verifone Point.
            externalAccessoryTypes = new List<ExternalAccessoryType>()
            {
                ExternalAccessoryType.Demo,
                ExternalAccessoryType.Unintegrated,
                ExternalAccessoryType.VerifonePoint,
                ExternalAccessoryType.PayEx,
                ExternalAccessoryType.Valitor,
                ExternalAccessoryType.SytaRen,
                ExternalAccessoryType.Adyen
            };
            // Display labels, one for each entry above and in the same order.
            var externalAccessoryNames = new List<string>() { "Demo", "Unintegrated", "Verifone Point", "PayEx", "Valitor", "SytaRen", "Adyen" };

            pedSpinner = view.FindViewById<Spinner>(Resource.Id.paySpinner);
            // The adapter is filled once from the fixed label list. Unlike the printer list, the
            // provider list never changes after view creation.
            var adapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem, externalAccessoryNames);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            pedSpinner.Adapter = adapter;
            // The stored int is cast back to the enum. A value missing from the list, such as one
            // for a provider not offered here, falls back to position 0, which is Demo.
            var selectedExternalAccessory = (ExternalAccessoryType)Utils.Utils.PreferenceUtils.GetInt(Activity, "SelectedExternalAccessory");
            if (externalAccessoryTypes.Contains(selectedExternalAccessory))
                pedSpinner.SetSelection(externalAccessoryTypes.IndexOf(selectedExternalAccessory));
            else
                pedSpinner.SetSelection(0);

            printerSpinner = view.FindViewById<Spinner>(Resource.Id.printerSpinner);
            // Both printer adapters start empty. LoadPrinters fills the model list, and the
            // Bluetooth list is filled only when a Bluetooth printer is selected.
            printerSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem);
            printerSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerSpinner.Adapter = printerSpinnerAdapter;

            printerBluetoothSpinner = view.FindViewById<Spinner>(Resource.Id.printerBluetoothSpinner);
            printerBluetoothSpinnerAdapter = new ArrayAdapter(Activity, Android.Resource.Layout.SimpleSpinnerItem);
            printerBluetoothSpinnerAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            printerBluetoothSpinner.Adapter = printerBluetoothSpinnerAdapter;

            // Fills the printer list before any provider is loaded. LoadValues calls it again
            // after each provider choice, because the fiscal entry depends on the provider.
            LoadPrinters();

            printerCheckBox = view.FindViewById<CheckBox>(Resource.Id.printerCheckBox);
            // Checked is set before the listener is attached, so restoring the stored value does
            // not write the preference back.
            printerCheckBox.Checked = Utils.Utils.PreferenceUtils.GetBool(Activity, "PrinterPrintReceiptsWithTransactionReceipt");
            printerCheckBox.SetOnCheckedChangeListener(this);

            // The item listeners are attached last, after every list and adapter they read is in
            // place.
            pedSpinner.OnItemSelectedListener = this;
            printerSpinner.OnItemSelectedListener = this;
            printerBluetoothSpinner.OnItemSelectedListener = this;

            return view;
        }

        /// <summary>
        /// Text watchers are attached on every resume and removed on every pause. Each field
        /// therefore carries at most one copy of this watcher, and edits are saved only while the
        /// fragment is resumed.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            // Every field that AfterTextChanged handles is registered here, printWidth included; a
            // field added to the layout needs a line here and in OnPause.
            ipAddress.AddTextChangedListener(this);
            mainPort.AddTextChangedListener(this);
            secondaryPort.AddTextChangedListener(this);
            timeout.AddTextChangedListener(this);
            merchantId.AddTextChangedListener(this);
            terminalId.AddTextChangedListener(this);
            receiptLineWidth.AddTextChangedListener(this);
            userFieldOnReceipt.AddTextChangedListener(this);
            printWidth.AddTextChangedListener(this);
            softwareVersion.AddTextChangedListener(this);
            softwareName.AddTextChangedListener(this);
            softwareManufacturer.AddTextChangedListener(this);
            serialNumber.AddTextChangedListener(this);
            password.AddTextChangedListener(this);
            hostAddress.AddTextChangedListener(this);
            environment.AddTextChangedListener(this);
            apiKey.AddTextChangedListener(this);
            saleId.AddTextChangedListener(this);
            connection.AddTextChangedListener(this);
            keyIdentifier.AddTextChangedListener(this);
            version.AddTextChangedListener(this);
        }

        /// <summary>
        /// Detaches the same watchers before the base pause, matching OnResume one for one.
        /// </summary>
        public override void OnPause()
        {
            ipAddress.RemoveTextChangedListener(this);
            mainPort.RemoveTextChangedListener(this);
            secondaryPort.RemoveTextChangedListener(this);
            timeout.RemoveTextChangedListener(this);
            merchantId.RemoveTextChangedListener(this);
            terminalId.RemoveTextChangedListener(this);
            receiptLineWidth.RemoveTextChangedListener(this);
            userFieldOnReceipt.RemoveTextChangedListener(this);
            printWidth.RemoveTextChangedListener(this);
            softwareVersion.RemoveTextChangedListener(this);
            softwareName.RemoveTextChangedListener(this);
            softwareManufacturer.RemoveTextChangedListener(this);
            serialNumber.RemoveTextChangedListener(this);
            password.RemoveTextChangedListener(this);
            hostAddress.RemoveTextChangedListener(this);
            environment.RemoveTextChangedListener(this);
            apiKey.RemoveTextChangedListener(this);
            saleId.RemoveTextChangedListener(this);
            connection.RemoveTextChangedListener(this);
            keyIdentifier.RemoveTextChangedListener(this);
            version.RemoveTextChangedListener(this);

            base.OnPause();
        }

        /// <summary>
        /// Hides every provider field before LoadValues shows the ones the new provider lists.
        /// printWidthLayout is left alone because the printer spinner controls it, not the
        /// provider.
        /// </summary>
        private void HideAllSettings()
        {
            ipAddressLayout.Visibility = ViewStates.Gone;
            mainPortLayout.Visibility = ViewStates.Gone;
            secondaryPortLayout.Visibility = ViewStates.Gone;
            timeoutLayout.Visibility = ViewStates.Gone;
            merchantIdLayout.Visibility = ViewStates.Gone;
            terminalIdLayout.Visibility = ViewStates.Gone;
            receiptLineWidthLayout.Visibility = ViewStates.Gone;
            userFieldOnReceiptLayout.Visibility = ViewStates.Gone;
            useEncryption.Visibility = ViewStates.Gone;
            softwareVersionLayout.Visibility = ViewStates.Gone;
            softwareNameLayout.Visibility = ViewStates.Gone;
            softwareManufacturerLayout.Visibility = ViewStates.Gone;
            serialNumberLayout.Visibility = ViewStates.Gone;
            passwordLayout.Visibility = ViewStates.Gone;
            hostAddressLayout.Visibility = ViewStates.Gone;
            environmentLayout.Visibility = ViewStates.Gone;
            apiKeyLayout.Visibility = ViewStates.Gone;
            saleIdLayout.Visibility = ViewStates.Gone;
            connectionLayout.Visibility = ViewStates.Gone;
            keyIdentifierLayout.Visibility = ViewStates.Gone;
            versionLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Rebuilds the printer list for the current provider. The fiscal Epson entry is offered
        /// only when the provider's EA manager also implements IPrinter. If getting the manager
        /// throws EAException, the list is built without it.
        /// </summary>
        private void LoadPrinters()
        {
            bool fiscalEnabled = false;
            try
            {
                var eaManager = AppData.SettingsService.GetEaManagement();
                // A type test on the manager, not a stored setting, decides whether fiscal
                // printing is offered.
                if (eaManager is MelveDex.Engine.Domain.Printer.IPrinter)
                    fiscalEnabled = true;
            }
            catch (EAException)
            {
                // no plug-in for the provider: LoadValues says so
            }

            // Names and types are built in two passes with the same branching. An entry added to
            // one list must be added at the same position in the other, or a spinner position will
            // select the wrong printer.
            printerNames = new List<string>()
            {
                GetString(Resource.String.Devices_PrinterTypes_BixolonSrp350),
                GetString(Resource.String.Devices_PrinterTypes_EpsonTMEPOSM1023),
            };

            // With the fiscal entry the list has six names and the Epson fiscal printer sits at
            // index 2, pushing the Aptor LinkOS printer from 2 to 3. Without it there are five
            // names.
            if (fiscalEnabled)
            {
                printerNames.Add(GetString(Resource.String.Devices_PrinterTypes_EpsonFPhzRS232EthBhBl));
            }

            printerNames.Add(GetString(Resource.String.Devices_PrinterTypes_AptorLinkOSRs232EthBlBh));
            printerNames.Add(GetString(Resource.String.Devices_PrinterTypes_AptorPedPrinter));
            printerNames.Add(GetString(Resource.String.Devices_PrinterTypes_ZQ110PrinterRs232));

            // Same order as printerNames, so printerTypes[i] is the printer shown at spinner
            // position i.
            printerTypes = new List<PrinterTypes>()
            {
                PrinterTypes.BixolonSRP350,
                PrinterTypes.EpsonTMEPOSM1023,
            };

            if (fiscalEnabled)
            {
                printerTypes.Add(PrinterTypes.EpsonFPhzRS232EthBhBl);
            }

            printerTypes.Add(PrinterTypes.AptorLinkOSPrinterRs232EthBlBh);
            printerTypes.Add(PrinterTypes.AptorPinpadPrinterModule);
            printerTypes.Add(PrinterTypes.ZQ110Printer);

            // Clearing first stops the list from being appended again each time LoadValues runs.
            printerSpinnerAdapter.Clear();
            printerSpinnerAdapter.AddAll(printerNames);
            printerSpinnerAdapter.NotifyDataSetChanged();


            // The stored printer defaults to BixolonSRP350 when nothing is stored. A saved fiscal
            // printer that the current provider no longer offers is missing from printerTypes, so
            // the selection falls back to position 0, the Bixolon.
            var selectedPrinter = (PrinterTypes)Utils.Utils.PreferenceUtils.GetInt(Activity, "SelectedPrinter", (int)PrinterTypes.BixolonSRP350);
            if (printerTypes.Contains(selectedPrinter))
            {
                printerSpinner.SetSelection(printerTypes.IndexOf(selectedPrinter));
            }
            else
            {
                printerSpinner.SetSelection(0);
            }
        }

        /// <summary>
        /// Redraws the provider section for the provider selected in the spinner, then reloads the
        /// printer list. It expects SetPaymentServiceProvider to have been called for that provider
        /// first, because both the settings and the EA manager are read from the settings service.
        /// </summary>
        private void LoadValues()
        {
            // Raised before any field is touched, so the text and check-change handlers ignore the
            // values written below. It is lowered again after the switch, including when the
            // settings call fails.
            pauseTextWatcher = true;

            HideAllSettings();

            // The spinner position maps to a provider through the list built in OnCreateView.
            var selectedAccessory = externalAccessoryTypes[pedSpinner.SelectedItemPosition];
            
            switch (selectedAccessory)
            {
                // No device is driven here, so no buttons and no fields are shown.
                case ExternalAccessoryType.Unintegrated:
                    register.Visibility = ViewStates.Gone;
                    unregister.Visibility = ViewStates.Gone;
                    testConnection.Visibility = ViewStates.Gone;

                    break;
                // Demo shows the buttons but reads no settings, so all of its fields stay hidden.
                case ExternalAccessoryType.Demo:
                    register.Visibility = ViewStates.Visible;
                    unregister.Visibility = ViewStates.Visible;
                    testConnection.Visibility = ViewStates.Visible;

                    break;
                // Every other provider shows exactly the fields that its settings list names.
                default:
                    register.Visibility = ViewStates.Visible;
                    unregister.Visibility = ViewStates.Visible;
                    testConnection.Visibility = ViewStates.Visible;

                    List<Setting> settings;
                    try
                    {
                        // Reads the settings of the provider set last on the settings service.
                        settings = AppData.SettingsService.GetPaymentProviderSettings();
                    }
                    catch (EAException e)
                    {
                        // Without settings the buttons are hidden as well, and the fields stay
                        // hidden from HideAllSettings. The break leaves only the switch, so the
                        // flag reset and the printer reload below still run.
                        register.Visibility = unregister.Visibility = testConnection.Visibility = ViewStates.Gone;
                        Toast.MakeText(Activity, e.Message, ToastLength.Long).Show();
                        break;
                    }
                    // Each known key reveals its field and fills it from Value.ToString(). Keys
                    // with no matching field are skipped, and fields whose key is absent stay
                    // hidden. Sensitive values get the password input variation so their text is
                    // masked.
                    foreach(var setting in settings)
                    {
                        if (setting.Key == SettingType.IpAddress)
                        {
                            ipAddressLayout.Visibility = ViewStates.Visible;
                            ipAddress.Text = setting.Value.ToString();
                            // The password variation is combined with ClassText; otherwise plain
                            // ClassText is set. The plain branch also unmasks a field that was
                            // masked for a previous provider.
                            ipAddress.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.MainPort)
                        {
                            mainPortLayout.Visibility = ViewStates.Visible;
                            mainPort.Text = setting.Value.ToString();
                            mainPort.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.MerchantAccount)
                        {
                            merchantIdLayout.Visibility = ViewStates.Visible;
                            merchantId.Text = setting.Value.ToString();
                            merchantId.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if(setting.Key == SettingType.POIID)
                        {
                            terminalIdLayout.Visibility = ViewStates.Visible;
                            terminalId.Text = setting.Value.ToString();
                            terminalId.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.ReceiptLineWidth)
                        {
                            receiptLineWidthLayout.Visibility = ViewStates.Visible;
                            receiptLineWidth.Text = setting.Value.ToString();
                            receiptLineWidth.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.SecondaryPort)
                        {
                            secondaryPortLayout.Visibility = ViewStates.Visible;
                            secondaryPort.Text = setting.Value.ToString();
                            secondaryPort.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.Timeout)
                        {
                            timeoutLayout.Visibility = ViewStates.Visible;
                            timeout.Text = setting.Value.ToString();
                            timeout.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.UseTls)
                        {
                            useEncryption.Visibility = ViewStates.Visible;
                            // The value is cast to bool, so this key must hold a boolean. The box
                            // is set under the pause flag, so OnCheckedChanged does not save it
                            // back.
                            useEncryption.Checked = (bool)setting.Value;
                        }
                        else if (setting.Key == SettingType.UserFieldOnReceipt)
                        {
                            userFieldOnReceiptLayout.Visibility = ViewStates.Visible;
                            userFieldOnReceipt.Text = setting.Value.ToString();
                            userFieldOnReceipt.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.SoftwareVersion)
                        {
                            softwareVersionLayout.Visibility = ViewStates.Visible;
                            softwareVersion.Text = setting.Value.ToString();
                            softwareVersion.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.SoftwareName)
                        {
                            softwareNameLayout.Visibility = ViewStates.Visible;
                            softwareName.Text = setting.Value.ToString();
                            softwareName.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.SoftwareManufacturer)
                        {
                            softwareManufacturerLayout.Visibility = ViewStates.Visible;
                            softwareManufacturer.Text = setting.Value.ToString();
                            softwareManufacturer.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.PosSerialNumber)
                        {
                            serialNumberLayout.Visibility = ViewStates.Visible;
                            serialNumber.Text = setting.Value.ToString();
                            serialNumber.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.Password)
                        {
                            passwordLayout.Visibility = ViewStates.Visible;
                            password.Text = setting.Value.ToString();
                            password.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if(setting.Key == SettingType.HostAddress)
                        {
                            hostAddressLayout.Visibility = ViewStates.Visible;
                            hostAddress.Text = setting.Value.ToString();
                            hostAddress.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.EnvironmentType)
                        {
                            environmentLayout.Visibility = ViewStates.Visible;
                            environment.Text = setting.Value.ToString();
                            environment.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.ApiKey)
                        {
                            apiKeyLayout.Visibility = ViewStates.Visible;
                            apiKey.Text = setting.Value.ToString();
                            apiKey.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.SaleId)
                        {
                            saleIdLayout.Visibility = ViewStates.Visible;
                            saleId.Text = setting.Value.ToString();
                            saleId.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.ConnectionType)
                        {
                            connectionLayout.Visibility = ViewStates.Visible;
                            connection.Text = setting.Value.ToString();
                            connection.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.KeyIdentifier)
                        {
                            keyIdentifierLayout.Visibility = ViewStates.Visible;
                            keyIdentifier.Text = setting.Value.ToString();
                            keyIdentifier.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                        else if (setting.Key == SettingType.Version)
                        {
                            versionLayout.Visibility = ViewStates.Visible;
                            version.Text = setting.Value.ToString();
                            version.InputType = setting.SensitiveData ? Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword : Android.Text.InputTypes.ClassText;
                        }
                    }

                    break;
            }

            // Lowered before LoadPrinters, which changes only the printer spinner and no watched
            // field.
            pauseTextWatcher = false;
            // The printer list is rebuilt after every provider change because the fiscal entry
            // depends on the provider.
            LoadPrinters();
        }

        #endregion

        #region ITextWatcher implementation

        /// <summary>
        /// Saves one field per change. The edited field is taken from the activity's current focus
        /// rather than from s, so text that code sets into an unfocused field, such as printWidth
        /// filled from preferences, is not saved.
        /// </summary>
        public void AfterTextChanged(Android.Text.IEditable s)
        {
            // Skips all writes while LoadValues is filling fields.
            if (pauseTextWatcher)return;
            
            // If focus is not on an EditText, nothing is saved.
            if (Activity.CurrentFocus is EditText control)
            {
                // Each provider field is sent as raw text, and the settings service decides
                // whether to accept it. A throw lands in the catch below, which marks the field
                // instead of saving.
                try
                {
                    if (control == ipAddress)
                    {
                        // A successful save clears any error left from an earlier rejected value
                        // in the same field.
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.IpAddress, ipAddress.Text);
                        ipAddressLayout.Error = string.Empty;
                        ipAddressLayout.ErrorEnabled = false;
                    }
                    else if (control == mainPort)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.MainPort, mainPort.Text);
                        mainPortLayout.Error = string.Empty;
                        mainPortLayout.ErrorEnabled = false;
                    }
                    else if (control == secondaryPort)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.SecondaryPort, secondaryPort.Text);
                        secondaryPortLayout.Error = string.Empty;
                        secondaryPortLayout.ErrorEnabled = false;
                    }
                    else if (control == timeout)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.Timeout, timeout.Text);
                        timeoutLayout.Error = string.Empty;
                        timeoutLayout.ErrorEnabled = false;
                    }
                    else if (control == merchantId)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.MerchantAccount, merchantId.Text);
                        merchantIdLayout.Error = string.Empty;
                        merchantIdLayout.ErrorEnabled = false;
                    }
                    else if (control == terminalId)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.POIID, terminalId.Text);
                        terminalIdLayout.Error = string.Empty;
                        terminalIdLayout.ErrorEnabled = false;
                    }
                    else if (control == receiptLineWidth)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.ReceiptLineWidth, receiptLineWidth.Text);
                        receiptLineWidthLayout.Error = string.Empty;
                        receiptLineWidthLayout.ErrorEnabled = false;
                    }
                    else if (control == userFieldOnReceipt)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.UserFieldOnReceipt, userFieldOnReceipt.Text);
                        userFieldOnReceiptLayout.Error = string.Empty;
                        userFieldOnReceiptLayout.ErrorEnabled = false;
                    }
                    else if (control == softwareVersion)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.SoftwareVersion, softwareVersion.Text);
                        softwareVersionLayout.Error = string.Empty;
                        softwareVersionLayout.ErrorEnabled = false;
                    }
                    else if (control == softwareName)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.SoftwareName, softwareName.Text);
                        softwareNameLayout.Error = string.Empty;
                        softwareNameLayout.ErrorEnabled = false;
                    }
                    else if (control == softwareManufacturer)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.SoftwareManufacturer, softwareManufacturer.Text);
                        softwareManufacturerLayout.Error = string.Empty;
                        softwareManufacturerLayout.ErrorEnabled = false;
                    }
                    else if (control == serialNumber)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.PosSerialNumber, serialNumber.Text);
                        serialNumberLayout.Error = string.Empty;
                        serialNumberLayout.ErrorEnabled = false;
                    }
                    else if (control == password)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.Password, password.Text);
                        passwordLayout.Error = string.Empty;
                        passwordLayout.ErrorEnabled = false;
                    }
                    else if (control == hostAddress)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.HostAddress, hostAddress.Text);
                        hostAddressLayout.Error = string.Empty;
                        hostAddressLayout.ErrorEnabled = false;
                    }
                    else if (control == environment)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.EnvironmentType, environment.Text);
                        environmentLayout.Error = string.Empty;
                        environmentLayout.ErrorEnabled = false;
                    }
                    else if (control == apiKey)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.ApiKey, apiKey.Text);
                        apiKeyLayout.Error = string.Empty;
                        apiKeyLayout.ErrorEnabled = false;
                    }
                    else if (control == saleId)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.SaleId, saleId.Text);
                        saleIdLayout.Error = string.Empty;
                        saleIdLayout.ErrorEnabled = false;
                    }
                    else if (control == connection)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.ConnectionType, connection.Text);
                        connectionLayout.Error = string.Empty;
                        connectionLayout.ErrorEnabled = false;
                    }
                    else if (control == keyIdentifier)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.KeyIdentifier, keyIdentifier.Text);
                        keyIdentifierLayout.Error = string.Empty;
                        keyIdentifierLayout.ErrorEnabled = false;
                    }
                    else if (control == version)
                    {
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.Version, version.Text);
                        versionLayout.Error = string.Empty;
                        versionLayout.ErrorEnabled = false;
                    }
                    else if (control == printWidth)
                    {
                        // Print width is checked here and kept as a local preference, not a
                        // provider setting. For example, 48 is stored as 48, while 4a or an empty
                        // field shows the error and leaves the stored width unchanged.
                        int iPrintWidth = 0;
                        if (!int.TryParse(printWidth.Text, out iPrintWidth))
                        {
                            printWidthLayout.Error = GetString(Resource.String.Setting_ExternalAccessory_PrintWidth_Error);
                            printWidthLayout.ErrorEnabled = true;
                        }
                        else
                        {
                            printWidthLayout.Error = string.Empty;
                            printWidthLayout.ErrorEnabled = false;
                            Utils.Utils.PreferenceUtils.SetInt(Activity, "PrinterPrintWidth", iPrintWidth);
                        }
                    }
                }
                catch (Exception)
                { 
                    // Any failure from the settings service marks the focused field with one
                    // shared message. The rejected text stays in the field, and the next edit
                    // tries again.
                    var message = GetString(Resource.String.Setting_ExternalAccessory_ValueError);
                    if (control == ipAddress)
                    {
                        ipAddressLayout.Error = message;
                        ipAddressLayout.ErrorEnabled = true;
                    }
                    else if (control == mainPort)
                    {
                        mainPortLayout.Error = message;
                        mainPortLayout.ErrorEnabled = true;
                    }
                    else if (control == secondaryPort)
                    {
                        secondaryPortLayout.Error = message;
                        secondaryPortLayout.ErrorEnabled = true;
                    }
                    else if (control == timeout)
                    {
                        timeoutLayout.Error = message;
                        timeoutLayout.ErrorEnabled = true;
                    }
                    else if (control == merchantId)
                    {
                        merchantIdLayout.Error = message;
                        merchantIdLayout.ErrorEnabled = true;
                    }
                    else if (control == terminalId)
                    {
                        terminalIdLayout.Error = message;
                        terminalIdLayout.ErrorEnabled = true;
                    }
                    else if (control == receiptLineWidth)
                    {
                        receiptLineWidthLayout.Error = message;
                        receiptLineWidthLayout.ErrorEnabled = true;
                    }
                    else if (control == userFieldOnReceipt)
                    {
                        userFieldOnReceiptLayout.Error = message;
                        userFieldOnReceiptLayout.ErrorEnabled = true;
                    }
                    else if (control == softwareVersion)
                    {
                        softwareVersionLayout.Error = message;
                        softwareVersionLayout.ErrorEnabled = true;
                    }
                    else if (control == softwareName)
                    {
                        softwareNameLayout.Error = message;
                        softwareNameLayout.ErrorEnabled = true;
                    }
                    else if (control == softwareManufacturer)
                    {
                        softwareManufacturerLayout.Error = message;
                        softwareManufacturerLayout.ErrorEnabled = true;
                    }
                    else if (control == serialNumber)
                    {
                        serialNumberLayout.Error = message;
                        serialNumberLayout.ErrorEnabled = true;
                    }
                    else if (control == password)
                    {
                        passwordLayout.Error = message;
                        passwordLayout.ErrorEnabled = true;
                    }
                    else if (control == hostAddress)
                    {
                        hostAddressLayout.Error = message;
                        hostAddressLayout.ErrorEnabled = true;
                    }
                    else if (control == environment)
                    {
                        environmentLayout.Error = message;
                        environmentLayout.ErrorEnabled = true;
                    }
                    else if (control == apiKey)
                    {
                        apiKeyLayout.Error = message;
                        apiKeyLayout.ErrorEnabled = true;
                    }
                    else if (control == saleId)
                    {
                        saleIdLayout.Error = message;
                        saleIdLayout.ErrorEnabled = true;
                    }
                    else if (control == connection)
                    {
                        connectionLayout.Error = message;
                        connectionLayout.ErrorEnabled = true;
                    }
                    else if (control == keyIdentifier)
                    {
                        keyIdentifierLayout.Error = message;
                        keyIdentifierLayout.ErrorEnabled = true;
                    }
                    else if (control == version)
                    {
                        versionLayout.Error = message;
                        versionLayout.ErrorEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Only AfterTextChanged acts on text changes; the other two watcher callbacks do nothing.
        /// </summary>
        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }

		#endregion

		#region ICheckedChangeListener implementation

		/// <summary>
		/// Handles both check boxes. It is async void so the TLS error dialog can be awaited, and
		/// the caller does not wait for it.
		/// </summary>
		public async void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // Uses the same flag as the text watcher, so check states set by LoadValues or by the
            // revert below are not saved.
            if (pauseTextWatcher)return;
            
            switch (buttonView.Id)
            {
                case Resource.Id.useEncryptionVal:
                    try
                    {
                        // Saves the new state. If the settings service throws, the box is reverted
                        // and an error dialog is shown.
                        AppData.SettingsService.SetPaymentProviderSetting(SettingType.UseTls, useEncryption.Checked);
                    }
                    catch(Exception)
                    {
                        // The flag is raised around the revert, so the nested OnCheckedChanged
                        // call triggered by the Checked change returns early instead of writing
                        // the old value.
                        pauseTextWatcher = true;
                        // For example, a rejected tick from unchecked to checked sets the box back
                        // to unchecked before the dialog opens.
                        useEncryption.Checked = !useEncryption.Checked;
                        pauseTextWatcher = false;

                        var errorDialog = new AsyncDialog(Activity);
                        errorDialog.SetMessage(Resource.String.Setting_ExternalAccessory_UseTls_Error);
                        errorDialog.SetPositiveButton(Resource.String.Ok);
                        await errorDialog.Show();
                    }
                    break;
                case Resource.Id.printerCheckBox:
                    // Stored only as a local preference; it is not a provider setting.
                    Utils.Utils.PreferenceUtils.SetBool(Activity, "PrinterPrintReceiptsWithTransactionReceipt", isChecked);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region View.IOnClickListener Members

        /// <summary>
        /// Pairs the device through the settings service while a progress dialog shows messages
        /// from PairEvent, then reports success or failure. OnClick starts it without awaiting.
        /// </summary>
        async void RegisterDevice()
        {
            // Kept in the field, not a local, because OnProgressUpdate writes into it.
            progressDialog = new PosProgressDialog(Activity);
            progressDialog.Show();

            // Subscribed only for the length of the pairing call, so this fragment stops receiving
            // pairing messages once the call returns.
            AppData.SettingsService.PairEvent += OnProgressUpdate;
            var result = await AppData.SettingsService.PairDeviceAsync();
            AppData.SettingsService.PairEvent -= OnProgressUpdate;

            // Nulling the field makes OnProgressUpdate ignore any event raised after this point.
            progressDialog.Hide();
            progressDialog = null;

            // The result dialog has only an OK button; the bool result only chooses its message.
            var dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.Ok);
            if (result)
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_PairDialog_SuccessMessage);
            }
            else
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_PairDialog_FailedMessage);
            }

            // Awaiting keeps this method running until the user closes the dialog.
            await dialog.Show();
        }

        /// <summary>
        /// PairEvent handler. e is the message text shown in the registration dialog.
        /// </summary>
        void OnProgressUpdate(object sender, string e)
        {
            // The field is null when no registration is running.
            if (progressDialog != null)
            {
                progressDialog.SetMessage(e);
            }
        }

        /// <summary>
        /// Follows the same flow as RegisterDevice without progress events: a fixed message in a
        /// local dialog, then a result dialog.
        /// </summary>
        async void UnregisterDevice()
        {
            // This local variable shadows the progressDialog field, so OnProgressUpdate never sees
            // this dialog.
            PosProgressDialog progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.Setting_ExternalAccessory_UnpairDialog_Message));
            progressDialog.Show();

            // Success or failure is a single bool, and it chooses which result message is shown.
            bool result = await AppData.SettingsService.UnpairDeviceAsync();

            progressDialog.Hide();

            var dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.Ok);
            if (result)
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_UnpairDialog_SuccessMessage);
            }
            else
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_UnpairDialog_FailedMessage);
            }

            await dialog.Show();
        }

        /// <summary>
        /// Asks the settings service for the connection status and reports the result in a dialog.
        /// </summary>
        async void TestConnection()
        {
            PosProgressDialog progressDialog = new PosProgressDialog(Activity);
            progressDialog.SetMessage(GetString(Resource.String.Setting_ExternalAccessory_TestConnectionDialog_Message));
            progressDialog.Show();

            // Waits for the status while the progress dialog stays visible; the dialog is hidden
            // as soon as the call returns.
            var result = await AppData.SettingsService.GetConnectionStatus();

            progressDialog.Hide();
            
            var dialog = new AsyncDialog(Activity);
            dialog.SetPositiveButton(Resource.String.Ok);
            // Only Connected counts as success; any other status shows the failure message.
            if (result == ConnectionStatus.Connected)
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_TestConnectionDialog_SuccessMessage);
            }
            else
            {
                dialog.SetMessage(Resource.String.Setting_ExternalAccessory_TestConnectionDialog_FailedMessage);
            }

            await dialog.Show();
        }

        #endregion

        #region IOnItemSelectedListener implementation

        /// <summary>
        /// Routes selections from the three spinners by parent id. A position maps to a value
        /// through the parallel list kept for that spinner.
        /// </summary>
        public void OnItemSelected(AdapterView parent, View view, int position, long id)
        {
            var parentId = parent.Id;
            switch (parentId)
            {
                case Resource.Id.paySpinner:
                    // The position is read from the spinner rather than from the position
                    // argument; both refer to the same spinner here.
                    var selectedExternalAccessory = externalAccessoryTypes[pedSpinner.SelectedItemPosition];
                    // The service provider is set before LoadValues, which reads that provider's
                    // settings and EA manager.
                    AppData.SettingsService.SetPaymentServiceProvider(selectedExternalAccessory);
                    // Stored so that OnCreateView can restore this choice the next time the view
                    // is built.
                    Utils.Utils.PreferenceUtils.SetInt(Activity, "SelectedExternalAccessory", (int)selectedExternalAccessory);

                    LoadValues();
                    break;
                case Resource.Id.printerSpinner:
                    var selectedPrinter = printerTypes[printerSpinner.SelectedItemPosition];
                    // Stored as an int, so OnCreateView and LoadPrinters can restore it through
                    // printerTypes.IndexOf.
                    Utils.Utils.PreferenceUtils.SetInt(Activity, "SelectedPrinter", (int)selectedPrinter);

                    printModel.ClearPrinter();

                    // For a Bluetooth printer the bonded devices are listed, so one device address
                    // can be chosen.
                    if(printModel.PrinterConnectionType(selectedPrinter, Context) == PrinterConnectionTypes.Bluetooth)
                    {
                        BluetoothAdapter bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                        // On a device without Bluetooth, or with no bonded devices, the spinner's
                        // contents and visibility are left as they were, and pairedDevices keeps
                        // its previous list.
                        if (bluetoothAdapter != null)
                        {
                            if (bluetoothAdapter.BondedDevices?.Count > 0)
                            {
                                // Copied into a list so that positions stay fixed. Device names
                                // are added in the same order, so spinner position i is
                                // pairedDevices[i].
                                pairedDevices = new List<BluetoothDevice>(bluetoothAdapter.BondedDevices);
                                var devices = new List<string>();
                                foreach(var device in pairedDevices)
                                {
                                    devices.Add(device.Name);
                                }

                                printerBluetoothSpinnerAdapter.Clear();
                                printerBluetoothSpinnerAdapter.AddAll(devices);

                                // Restores the last chosen device by address, not by name or
                                // position. A stored address whose device is no longer bonded
                                // leaves the selection as the adapter sets it.
                                string previousAddress = Utils.Utils.PreferenceUtils.GetString(Activity, "PrinterBluetoothAddress", "");
                                if (!string.IsNullOrEmpty(previousAddress))
                                {
                                    var device = pairedDevices.FirstOrDefault(x => x.Address == previousAddress);
                                    if (device != null)
                                    {
                                        printerBluetoothSpinner.SetSelection(pairedDevices.IndexOf(device));
                                    }
                                }

                                // Shown only after the list has been filled, so an empty Bluetooth
                                // spinner is never made visible here.
                                printerBluetoothSpinner.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                    else
                    {
                        // A non-Bluetooth printer hides the device list; the stored Bluetooth
                        // address is kept.
                        printerBluetoothSpinner.Visibility = ViewStates.Gone;
                    }

                    // Print width applies only to some printers, so the field is hidden for the
                    // others.
                    if(printModel.PrinterUsesPrintWidth(selectedPrinter, Context))
                    {
                        // An empty field is filled from the stored width, or 48 when none is
                        // stored. Code sets this text while the field is normally unfocused, so
                        // AfterTextChanged does not save it again.
                        if(string.IsNullOrEmpty(printWidth.Text))
                        {
                            int savedPrintWidth = Utils.Utils.PreferenceUtils.GetInt(Activity, "PrinterPrintWidth", 48);
                            printWidth.Text = savedPrintWidth.ToString();
                        }

                        printWidthLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        printWidthLayout.Visibility = ViewStates.Gone;
                    }

                    break;
                case Resource.Id.printerBluetoothSpinner:
                    // Indexes pairedDevices, which holds the devices in the spinner's order.
                    var selectedDevice = pairedDevices[printerBluetoothSpinner.SelectedItemPosition];
                    // The address, not the name, is stored, and the printer spinner matches on it
                    // when restoring the choice.
                    Utils.Utils.PreferenceUtils.SetString(Activity, "PrinterBluetoothAddress", selectedDevice.Address);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Losing a selection leaves every stored choice as it was.
        /// </summary>
        public void OnNothingSelected(AdapterView parent)
        {
        }

        #endregion

        /// <summary>
        /// Starts the matching async action and returns at once. The async void methods run on
        /// their own and show their own dialogs.
        /// </summary>
        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btnRegister:
                    RegisterDevice();
                    break;
                case Resource.Id.btnUnregister:
                    UnregisterDevice();
                    break;
                case Resource.Id.btnTestConnection:
                    TestConnection();
                    break;
                default:
                    break;
            }
        }
    }
}
