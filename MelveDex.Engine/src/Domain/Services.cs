/*
 * Declares the engine's logging and settings contracts plus two helpers. CurrencyCodeService turns
 * ISO currency text into a CurrencyCode and falls back to Unset. InterfaceService reports which
 * engine interfaces a plug-in offers by type-testing its manager and the EFT that the manager
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;

namespace MelveDex.Engine.Domain.Services
{
    public enum LoggingLevel
    {
        Trace,
        Verbose,
        Debug,
        Log,
        Information,
        Warning,
        UnrecoverableWarning,
        Error,
        CRITICAL
    }

    public interface ILogService
    {
        void Log(DateTime timeStamp, LoggingLevel logLevel, string message);
    }

    public interface ISettingsService
    {
        void AddSetting(Setting setting);
        List<Setting> GetAllSettings();
        string GetValueString(SettingType key);
        int GetValueInt(SettingType key);
        ConnectionType GetValueConnectionType(SettingType key);
        void UpdateValue(SettingType key, object value);
    }

    /// <summary>ISO 4217 currency codes; the name is the code sent to a payment device.</summary>
    public enum CurrencyCode
    {
        Unset,
        AUD, BRL, CAD, CHF, CNY, CZK, DKK, EUR, GBP, HKD, HUF, INR, ISK, JPY,
        MXN, NOK, NZD, PLN, RUB, SEK, SGD, TRY, USD, ZAR
    }

    public class CurrencyCodeService
    {
        public static CurrencyCodeService Instance { get; } = new CurrencyCodeService();

        /// <summary>The code for an ISO text such as "eur"; Unset when the text names no known currency.</summary>
        public CurrencyCode GetCurrencyCode(string isoCode)
        {
            // Parsing ignores case and surrounding spaces, so " eur " gives EUR. IsDefined is
            // needed because Enum.TryParse also accepts numeric text: "999" parses to an undefined
            // value, which this check rejects, so Unset is returned.
            if (!string.IsNullOrWhiteSpace(isoCode) && Enum.TryParse(isoCode.Trim(), true, out CurrencyCode code) && Enum.IsDefined(typeof(CurrencyCode), code))
                return code;
            return CurrencyCode.Unset;
        }
    }

    public static class InterfaceService
    {
        /// <summary>The engine interfaces that a plug-in's manager and its EFT implement.</summary>
        public static Task<List<InterfaceTypes>> GetTypesAsync(IEAManagement eaManagement)
        {
            var types = new List<InterfaceTypes>();
            // GetEFT is called once and the result is reused for all three checks. When the EFT is
            // null, the type tests also fail, so no EFT, PED or PIS entry is added. Printer and
            // barcode support are tested on the manager itself, not on the EFT.
            EFT.IEFT eft = eaManagement.GetEFT();
            if (eft != null) types.Add(InterfaceTypes.EFT);
            if (eft is EFT.IPED) types.Add(InterfaceTypes.PED);
            if (eft is EFT.IPIS) types.Add(InterfaceTypes.PIS);
            if (eaManagement is Printer.IPrinter) types.Add(InterfaceTypes.Printer);
            if (eaManagement is BarcodeReader.IBarcodeReader) types.Add(InterfaceTypes.BarcodeReader);
            return Task.FromResult(types);
        }
    }
}
