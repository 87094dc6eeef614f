/*
 * Holds the contracts for managing a plug-in's payment device, and the settings store each plug-in
 * uses. IEAManagement covers pairing, connection status, app lifecycle and handing out the
 * plug-in's EFT part and settings. Settings are registered with AddSetting, which overlays any
 * value persisted under the plug-in's key. Later reads go through the typed getters, and writes go
 * through UpdateValue, which checks and persists the new value. Errors raised on purpose are
 * EAException values carrying an EAErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.Services;
using Plugin.Settings;

namespace MelveDex.Engine.Domain.ExternalAccessoryManagement
{
    public delegate void PairingEventHandler(string pairingCode);

    public delegate void ConnectionStatusChanged(ConnectionStatus status);

    public enum ConnectionStatus { Unknown, NotConnected, Connected, Disconnected }

    public enum ConnectionType { CLOUD, LOCAL }

    public enum DataType { String, Int, Dropdown }

    /// <summary>Properties a plug-in may report about its device.</summary>
    public enum EAMProperties { }

    /// <summary>The engine interfaces a plug-in offers.</summary>
    public enum InterfaceTypes { EFT, PED, PIS, Printer, BarcodeReader }

    public enum SettingType
    {
        Description,
        SaleId,
        ReceiptLineWidth,
        EnvironmentType,
        ConnectionType,
        Timeout,
        MerchantAccount,
        POIID,
        ApiKey,
        IpAddress,
        KeyIdentifier,
        Password,
        MainPort,
        SecondaryPort,
        UseTls,
        UserFieldOnReceipt,
        SoftwareVersion,
        SoftwareName,
        SoftwareManufacturer,
        PosSerialNumber,
        HostAddress,
        Version
    }

    /// <summary>Manages the link to one payment device; each plug-in implements it.</summary>
    public interface IEAManagement
    {
        event PairingEventHandler PairingCodeCreated;
        event ConnectionStatusChanged ConnectionStatusChanged;

        Task InitAsync();
        Task<bool> IsPairedAsync();
        Task<bool> PairDeviceAsync();
        Task<bool> UnpairDeviceAsync();
        void EnteringBackgroundAsync();
        void EnteringForegroundAsync();
        Task<ConnectionStatus> GetConnectionStatusAsync();
        EFT.IEFT GetEFT();
        Task<Dictionary<EAMProperties, string>> GetPropertiesAsync();
        ISettingsService GetSettingsService();
        void SetLogService(ILogService logService);
        Task TerminateAsync();
        Task<List<InterfaceTypes>> GetPluginFeaturesAsync();
    }

    public class Setting
    {
        /// <summary>
        /// Value starts equal to the default, and isSecure is kept as SensitiveData.
        /// </summary>
        public Setting(SettingType key, string name, object defaultValue, DataType dataType, Func<object, bool> validator, bool readOnly = false, bool isSecure = false)
        {
            Key = key;
            Name = name;
            DefaultValue = defaultValue;
            Value = defaultValue;
            DataType = dataType;
            Validator = validator;
            ReadOnly = readOnly;
            SensitiveData = isSecure;
        }

        public SettingType Key { get; }
        public string Name { get; }
        public object DefaultValue { get; }
        public object Value { get; set; }
        public DataType DataType { get; }
        public Func<object, bool> Validator { get; }
        public bool ReadOnly { get; }
        public bool SensitiveData { get; }
    }

    /// <summary>
    /// A plug-in's settings, kept under the plug-in's store key: a value set here is validated by the
    /// setting's own rule and persisted, so it is read back the next time the plug-in starts.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        private readonly string storeKey;
        /// <summary>
        /// Holds at most one Setting per key, because AddSetting removes any earlier one before
        /// adding.
        /// </summary>
        private readonly List<Setting> settings = new List<Setting>();

        public SettingsService(string storeKey)
        {
            this.storeKey = storeKey;
        }

        public void AddSetting(Setting setting)
        {
            // Re-adding a key replaces the old setting instead of leaving two entries for Get to
            // choose between.
            settings.RemoveAll(s => s.Key == setting.Key);
            string stored = CrossSettings.Current.GetValueOrDefault(StoreKey(setting.Key), (string)null);
            // A persisted value wins over the default but is always a string. A Timeout defaulting
            // to the int 30 with "45" stored ends up with Value "45", which GetValueInt parses
            // back to 45.
            if (stored != null)
                setting.Value = stored;
            settings.Add(setting);
        }

        /// <summary>
        /// Returns a new list, so callers can't add or remove entries. Each Setting is still the
        /// same object, so its Value can be set on it directly.
        /// </summary>
        public List<Setting> GetAllSettings() => settings.ToList();

        public string GetValueString(SettingType key) => Get(key).Value?.ToString();

        /// <summary>
        /// Throws if the stored text isn't an integer; int.Parse rejects a null value too.
        /// </summary>
        public int GetValueInt(SettingType key) => int.Parse(GetValueString(key));

        /// <summary>
        /// Case is ignored, so a stored "cloud" or "Cloud" both give CLOUD.
        /// </summary>
        public ConnectionType GetValueConnectionType(SettingType key) => (ConnectionType)Enum.Parse(typeof(ConnectionType), GetValueString(key), true);

        public void UpdateValue(SettingType key, object value)
        {
            Setting setting = Get(key);
            // The read-only check comes before the validator, so a locked setting is refused
            // whatever the value. A setting with no validator accepts anything.
            if (setting.ReadOnly)
                throw new ArgumentException(setting.Name + " can't be changed.");
            if (setting.Validator != null && !setting.Validator(value))
                throw new ArgumentException("Invalid value for " + setting.Name + ".");
            // Memory keeps the object as given while the store gets its text, so after a restart
            // AddSetting reloads it as a string.
            setting.Value = value;
            CrossSettings.Current.AddOrUpdateValue(StoreKey(key), value?.ToString());
        }

        /// <summary>
        /// An unknown key throws instead of returning null, so every getter and UpdateValue fail at
        /// once on an unregistered setting.
        /// </summary>
        private Setting Get(SettingType key) =>
            settings.FirstOrDefault(s => s.Key == key) ?? throw new ArgumentException("Setting " + key + " is not defined.");

        /// <summary>
        /// Prefixes each key with the plug-in's store key, so "pluginA" and Timeout give
        /// "pluginA.Timeout" and plug-ins sharing the settings store don't overwrite each other.
        /// </summary>
        private string StoreKey(SettingType key) => storeKey + "." + key;
    }

    public class EAException : EngineException
    {
        public enum EAErrorCode
        {
            Error,
            Warning,
            NotConnected,
            UnknownEAManagement,
            UnknownConnectionType,
            RequestTimedOut,
            IntegrationError,
            InvalidEaConnectionInfo,
            TransactionCancelled,
            OpenChannelFailed,
            ChannelFail,
            NoPOSResponse,
            ErrorConnectingToDevice,
            DeviceNotConnected,
            AssociationCancelled,
            AssociationError,
            InvalidPaymentTypeWhileCreatingDevice,
            FailedPaymentResponse,
            InvalidFailedResponse,
            IncorrectPINError,
            InvalidOperation,
            TransactionDenied,
            OperationNotMatchingDeviceProtocol,
            DeviceRejectedRequest,
            InconsistentResponseFromPaymentTypeDriverInvolved
        }

        public EAException(EAErrorCode errorCode, string message, Exception innerException = null) : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Shortcut for wrapping another failure with the generic Error code.
        /// </summary>
        public EAException(string message, Exception innerException) : this(EAErrorCode.Error, message, innerException) { }

        public EAErrorCode ErrorCode { get; }
    }
}
