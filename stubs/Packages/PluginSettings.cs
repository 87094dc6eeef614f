// Stand-in for Plugin.Settings (Xam.Plugins.Settings): cross-platform settings kept, as on a phone,
// in the app's default shared preferences.
using Android.Content;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// This stub's ISettings keeps only string values, unlike Plugin.Settings, whose interface also
    /// has typed overloads and Remove, Clear and Contains.
    /// </summary>
    public interface ISettings
    {
        bool AddOrUpdateValue(string key, string value, string fileName = null);
        string GetValueOrDefault(string key, string defaultValue, string fileName = null);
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

        /// <summary>Keeps the value; a null value removes the key.</summary>
        public bool AddOrUpdateValue(string key, string value, string fileName = null)
        {
            ISharedPreferencesEditor editor = Preferences(fileName).Edit();
            return (value == null ? editor.Remove(key) : editor.PutString(key, value)).Commit();
        }

        public string GetValueOrDefault(string key, string defaultValue, string fileName = null) => Preferences(fileName).GetString(key, defaultValue);
    }
}
