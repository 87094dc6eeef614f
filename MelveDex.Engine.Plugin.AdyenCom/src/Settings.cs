/*
 * Registers the plugin's settings on the settings service it is given and returns that same
 * service; each setting has a name, label, default, data type and validator. Each named validator
 * works on its argument's ToString() form and either returns true or throws ArgumentException,
 * most of them logging an error first. A null value throws NullReferenceException in all of them
 * except ValidateTimeout, whose catch converts it into ArgumentException.
 */
using System;
using System.Linq;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Services;

namespace MelveDex.Engine.Plugin.AdyenCom
{
    internal static class Settings
    {

        #region Public Methods

        internal static ISettingsService CreateSettings(ISettingsService settingsService)
        {
            // The description setting's validator is a lambda that returns false for every value.
            settingsService.AddSetting(new Setting(SettingType.Description, "Plugin Description", "Adyen is a cloud based solution that can connect directly to a terminal by IP. API Key is needed for a secure communication.", DataType.String, (value) => false, true));
            settingsService.AddSetting(new Setting(SettingType.SaleId, "Sale ID", "POSSystemID12345", DataType.String, ValidateSaleId));
            settingsService.AddSetting(new Setting(SettingType.ReceiptLineWidth, "Number of characters in the receipt line", 40, DataType.Int, ValidateReceiptLineWidth));
            settingsService.AddSetting(new Setting(SettingType.EnvironmentType, "Environment", "TEST", DataType.String, ValidateEnvironment));
            // The default is the enum value CLOUD itself, not a string. ValidateConnectionType
            // checks it through its ToString() form.
            settingsService.AddSetting(new Setting(SettingType.ConnectionType, "Connection Type", ConnectionType.CLOUD, DataType.Dropdown, ValidateConnectionType));
            // The default of 0 passes ValidateTimeout, which rejects only negative numbers and
            // text that is not an integer.
            settingsService.AddSetting(new Setting(SettingType.Timeout, "Timeout", 0, DataType.Int, ValidateTimeout));
            settingsService.AddSetting(new Setting(SettingType.MerchantAccount, "Merchant ID", "Test_MelriVik_POS", DataType.String, ValidateMerchant));
            settingsService.AddSetting(new Setting(SettingType.POIID, "Terminal ID", "", DataType.String, ValidateTerminalId));
            // ApiKey, KeyIdentifier and Password are the settings registered with isSecure set to
            // true.
            settingsService.AddSetting(new Setting(SettingType.ApiKey, "API Key for cloud connection", "", DataType.String, ValidateAPIKey, isSecure: true));
            settingsService.AddSetting(new Setting(SettingType.IpAddress, "IP for local connection", "127.0.0.1", DataType.String, ValidateIP));
            // KeyIdentifier and Password reuse ValidateMerchant, so each only needs to be
            // non-empty.
            settingsService.AddSetting(new Setting(SettingType.KeyIdentifier, "Key for local connection", "", DataType.String, ValidateMerchant, isSecure: true));
            settingsService.AddSetting(new Setting(SettingType.Password, "Password for local connection", "", DataType.String, ValidateMerchant, isSecure: true));

            // Returns the same instance it received, now holding all the settings above.
            return settingsService;
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// Accepts any integer string above 10: "10" throws, while "11" and the default 40 pass.
        /// Text that is not a number, or that lies outside the int range, fails TryParse and gets
        /// the integer message.
        /// </summary>
        private static bool ValidateReceiptLineWidth(object value)
        {
            int numberOfCharactersPerLine;
            if (!int.TryParse(value.ToString(), out numberOfCharactersPerLine))
            {
                throw new ArgumentException("Line width must be an interger value.");
            }
            if (numberOfCharactersPerLine <= 10)
            {
                throw new ArgumentException("Line width must be larger than 10");
            }
            if (numberOfCharactersPerLine > int.MaxValue)
            {
                throw new ArgumentException("Line width can't be bigger than " + int.MaxValue + ".");
            }
            return true;
        }

        /// <summary>
        /// Checks only the dotted four-part form. The text is split on '.', must have exactly four
        /// parts, and each part must parse as a byte, so each is 0 to 255. Three parts fail the
        /// count, a part such as 300 fails the byte parse, and host names are rejected.
        /// </summary>
        private static bool ValidateIP(object value)
        {
            Logger.Log(LoggingLevel.Debug, "Validating IP address");
            string ip = value.ToString();
            if (String.IsNullOrWhiteSpace(ip))
            {
                Logger.Log(LoggingLevel.Error, "IP address can't be empty");
                throw new ArgumentException("IP address can't be empty.");
            }
            else
            {
                string[] ipParts = ip.Split('.');
                if (ipParts.Length != 4)
                {
                    Logger.Log(LoggingLevel.Error, "IP address needs to be four integer values (0..254), separated by dots");
                    throw new ArgumentException("IP address needs to be four integer values (0..254), separated by dots.");
                }
                else if (!ipParts.All((r) => byte.TryParse(r, out byte result)))
                {
                    Logger.Log(LoggingLevel.Error, "IP address needs to be four integer values (0..254), separated by dots");
                    throw new ArgumentException("IP address needs to be four integer values (0..254), separated by dots.");
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same four-byte check as ValidateIP but throws without logging.
        /// </summary>
        private static bool ValidateHostAddress(object value)
        {
            Logger.Log(LoggingLevel.Debug, "Validating IP address");
            string ip = value.ToString();
            if (String.IsNullOrWhiteSpace(ip))
            {
                throw new ArgumentException("IP address can't be empty.");
            }
            else
            {
                string[] ipParts = ip.Split('.');
                if (ipParts.Length != 4)
                {
                    throw new ArgumentException("IP address needs to be four integer values (0..254), separated by dots.");
                }
                else if (!ipParts.All((r) => byte.TryParse(r, out byte result)))
                {
                    throw new ArgumentException("IP address needs to be four integer values (0..254), separated by dots.");
                }
            }
            return true;
        }

        /// <summary>
        /// Rejects only the empty string, so text made only of spaces passes.
        /// </summary>
        private static bool ValidateTerminalId(object value)
        {
            if (value.ToString().Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "Terminal ID must be set");
                throw new ArgumentException("Terminal ID must be set.");
            }
            return true;
        }

        /// <summary>
        /// Rejects only the empty string, so text made only of spaces passes.
        /// </summary>
        private static bool ValidateMerchant(object value)
        {
            if (value.ToString().Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "Merchant ID must be set");
                throw new ArgumentException("Merchant ID must be set.");
            }
            return true;
        }

        /// <summary>
        /// Applies the same non-empty rule as ValidateMerchant.
        /// </summary>
        private static bool ValidateSaleId(object value)
        {
            if (value.ToString().Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "Merchant ID must be set");
                throw new ArgumentException("Merchant ID must be set.");
            }
            return true;
        }

        /// <summary>
        /// Enum.TryParse is case-sensitive here, so "cloud" fails while "CLOUD" and "LOCAL" pass.
        /// It also accepts any integer string, such as "7", whether or not a member has that value.
        /// </summary>
        private static bool ValidateConnectionType(object type)
        {
            if (!Enum.TryParse(type.ToString(), out ConnectionType ct))
            {
                Logger.Log(LoggingLevel.Error, "Could not parse type to ConnectionType, type: " + type.ToString());
                throw new ArgumentException("Could not parse type to ConnectionType");
            }
            return true;
        }

        /// <summary>
        /// Upper-cases only for the comparison, so "test" passes here while the value itself is not
        /// changed. The empty check runs first so it can give its own message.
        /// </summary>
        private static bool ValidateEnvironment(object value)
        {
            string env = value.ToString().ToUpper();
            if (env.Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "Environment must be set");
                throw new ArgumentException("Environment must be set.");
            }
            if (!env.Equals("TEST") && !env.Equals("LIVE"))
            {
                Logger.Log(LoggingLevel.Error, "Environment settings aren't right (LIVE/TEST)");
                throw new ArgumentException("Environment settings aren't right (LIVE/TEST).");
            }
            return true;
        }

        private static bool ValidateAPIKey(object value)
        {
            if (value.ToString().Length == 0)
            {
                Logger.Log(LoggingLevel.Error, "API Key must be set");
                throw new ArgumentException("API Key must be set.");
            }
            return true;
        }

        /// <summary>
        /// Parse failures such as bad format, overflow or a null value are turned into
        /// ArgumentException by the filtered catch. The ArgumentException for negative values is
        /// excluded by the when clause and passes out unchanged. 0 is accepted.
        /// </summary>
        private static bool ValidateTimeout(object value)
        {
            try
            {
                int timeout = int.Parse(value.ToString());
                if (timeout < 0)
                {
                    Logger.Log(LoggingLevel.Error, "Timout must be a possitive number, timeout=" + timeout);
                    throw new ArgumentException("Timout must be a possitive number");
                }
            }
            catch (Exception e) when (!(e is ArgumentException))
            {
                Logger.Log(LoggingLevel.Error, "Timout must be a number, message=" + e.Message);
                throw new ArgumentException("Timout must be a number");
            }
            return true;
        }

        #endregion
    }
}
