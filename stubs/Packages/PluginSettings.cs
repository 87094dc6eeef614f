// Stand-in for Plugin.Settings (Xam.Plugins.Settings): cross-platform settings kept, as on a phone,
// in the app's default shared preferences.
using System;
using System.Globalization;
using Android.Content;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        bool AddOrUpdateValue(string key, int value, string fileName = null);
        bool AddOrUpdateValue(string key, bool value, string fileName = null);
        bool AddOrUpdateValue(string key, long value, string fileName = null);
        bool AddOrUpdateValue(string key, decimal value, string fileName = null);
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
        int GetValueOrDefault(string key, int defaultValue, string fileName = null);
        bool GetValueOrDefault(string key, bool defaultValue, string fileName = null);
        long GetValueOrDefault(string key, long defaultValue, string fileName = null);
        decimal GetValueOrDefault(string key, decimal defaultValue, string fileName = null);
        void Remove(string key, string fileName = null);
        bool Contains(string key, string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    internal class SettingsImplementation : ISettings
    {
        private static ISharedPreferences Preferences(string fileName) =>
            Android.App.Application.Context.GetSharedPreferences(
                fileName ?? Android.App.Application.Context.PackageName + "_preferences", FileCreationMode.Private);

        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            if (value == null) { Remove(key, fileName); return true; }
            return Preferences(fileName).Edit().PutString(key, value).Commit();
        }

        public bool AddOrUpdateValue(string key, int value, string fileName = null) => Preferences(fileName).Edit().PutInt(key, value).Commit();
        public bool AddOrUpdateValue(string key, bool value, string fileName = null) => Preferences(fileName).Edit().PutBoolean(key, value).Commit();
        public bool AddOrUpdateValue(string key, long value, string fileName = null) => Preferences(fileName).Edit().PutLong(key, value).Commit();
        public bool AddOrUpdateValue(string key, decimal value, string fileName = null) =>
            AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture), fileName);

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences(fileName).GetString(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue, string fileName = null) => Preferences(fileName).GetInt(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue, string fileName = null) => Preferences(fileName).GetBoolean(key, defaultValue);
        public long GetValueOrDefault(string key, long defaultValue, string fileName = null) => Preferences(fileName).GetLong(key, defaultValue);
        public decimal GetValueOrDefault(string key, decimal defaultValue, string fileName = null)
        {
            string text = Preferences(fileName).GetString(key, null);
            return text == null ? defaultValue : decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        public void Remove(string key, string fileName = null) => Preferences(fileName).Edit().Remove(key).Commit();
        public bool Contains(string key, string fileName = null) => Preferences(fileName).Contains(key);
    }
}
