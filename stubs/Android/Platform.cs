// Stand-in for the root Android names (Manifest permissions, the framework's own resource ids) and for the
// small namespaces the app imports: Android.Provider, Android.Preferences, Android.Media, Android.Locations,
// Xamarin.Android.Net.
using System.Net.Http;
using Android.Content;
using Android.Runtime;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }

    /// <summary>The framework's own resources (android.R), with their platform values.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
            public const int Text1 = 16908308;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }

        public static class Style
        {
            public const int AnimationToast = 16973828;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's secure settings: its Android id.</summary>
            public static string GetString(ContentResolver resolver, string name) =>
                name == AndroidId ? DeviceState.AndroidId : null;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}

namespace Android.Media
{
    public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }
}

namespace Android.Locations
{
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
}

namespace Xamarin.Android.Net
{
    /// <summary>The platform's HTTP handler: here the plain .NET one.</summary>
    public class AndroidClientHandler : HttpClientHandler { }
}
