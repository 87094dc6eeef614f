// Stand-in for Android.Content.Res and Android.Content.PM: the app's resource values (loaded by the host
// into DeviceState.ResourceValues), its assets, the configuration, and the package manager's view of the
// apps on the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    /// <summary>
    /// Resource values, theme attributes, asset files and installed packages are all read from
    /// tables the host fills in DeviceState, each looked up under a lock on its table. A missing
    /// resource id or package throws the platform's not-found exception.
    /// </summary>
    public class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Android.Content.PM.ScreenOrientation Orientation { get; set; } = Android.Content.PM.ScreenOrientation.Portrait;
    }

    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics => new DisplayMetrics
        {
            WidthPixels = DeviceState.DisplayWidth, HeightPixels = DeviceState.DisplayHeight, Density = DeviceState.Density
        };

        private static object Value(int id)
        {
            lock (DeviceState.ResourceValues)
                if (DeviceState.ResourceValues.TryGetValue(id, out object value)) return value;
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        public string GetString(int id) => Convert.ToString(Value(id), CultureInfo.InvariantCulture);
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => JavaFormat(GetString(id), formatArgs);
        public string[] GetStringArray(int id) => (string[])Value(id);
        public bool GetBoolean(int id) => Convert.ToBoolean(Value(id), CultureInfo.InvariantCulture);
        public Color GetColor(int id) => new Color(Convert.ToInt32(Value(id), CultureInfo.InvariantCulture));
        public float GetDimension(int id) => Convert.ToSingle(Value(id), CultureInfo.InvariantCulture);
        public int GetDimensionPixelSize(int id) => (int)Math.Round(GetDimension(id));

        /// <summary>
        /// An id missing from the table still gives a drawable here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public Drawable GetDrawable(int id)
        {
            lock (DeviceState.ResourceValues)
                if (DeviceState.ResourceValues.TryGetValue(id, out object value) && value is int argb)
                    return new ColorDrawable(new Color(argb));
            return new ResourceDrawable(id);
        }

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics) => Configuration = config;

        /// <summary>Formats like Java's String.format: %s, %d, %f and their %1$s positional forms.</summary>
        internal static string JavaFormat(string format, object[] args)
        {
            int next = 0;
            // Conversions other than s, S, d, f, x, X, % and n are left in the text, and flags
            // other than '-' are ignored. Java's String.format throws on an unknown conversion and
            // applies flags such as '0' and ','.
            return Regex.Replace(format, @"%(?:(\d+)\$)?([-#+ 0,(]*)(\d+)?(?:\.(\d+))?([sSdfxX%n])", m =>
            {
                char conv = m.Groups[5].Value[0];
                if (conv == '%') return "%";
                if (conv == 'n') return Environment.NewLine;
                int index = m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++;
                object arg = args[index];
                string text;
                if (conv == 'f')
                    text = Convert.ToDouble(arg?.ToString(), CultureInfo.CurrentCulture).ToString("F" + (m.Groups[4].Success ? m.Groups[4].Value : "6"), CultureInfo.CurrentCulture);
                else if (conv == 'x' || conv == 'X')
                    text = long.Parse(arg?.ToString() ?? "0").ToString(conv.ToString());
                else text = arg?.ToString() ?? "null";
                if (conv == 'S') text = text.ToUpperInvariant();
                int width = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
                return m.Groups[2].Value.Contains('-') ? text.PadRight(width) : text.PadLeft(width);
            });
        }
    }

    /// <summary>Values of theme attributes asked for by id, from DeviceState.ResourceValues.</summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly int[] attrs;

        internal TypedArray(int[] attrs) { this.attrs = attrs; }

        public int Length() => attrs.Length;

        public int GetDimensionPixelSize(int index, int defValue)
        {
            lock (DeviceState.ResourceValues)
                return DeviceState.ResourceValues.TryGetValue(attrs[index], out object v)
                    ? (int)Math.Round(Convert.ToSingle(v, CultureInfo.InvariantCulture)) : defValue;
        }

        public void Recycle() { }
    }

    /// <summary>The app's asset files, under DeviceState.AssetsDir.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public static AssetManager App { get; } = new AssetManager();

        public Stream Open(string fileName)
        {
            string path = global::System.IO.Path.Combine(DeviceState.AssetsDir ?? string.Empty, fileName);
            if (DeviceState.AssetsDir == null || !File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64,
        Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048
    }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5 }

    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { Activities = 1, Receivers = 2, Services = 4, Providers = 8, MetaData = 128 }

    public class PackageInfo : Java.Lang.Object
    {
        public PackageInfo(string packageName, string versionName, int versionCode)
        {
            PackageName = packageName;
            VersionName = versionName;
            VersionCode = versionCode;
        }

        public string PackageName { get; }
        public string VersionName { get; }
        public int VersionCode { get; }
    }

    /// <summary>Answers for the packages installed on the device (DeviceState.InstalledPackages, the app itself included).</summary>
    public class PackageManager : Java.Lang.Object
    {
        public static PackageManager Device { get; } = new PackageManager();

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        /// <summary>
        /// The flags are ignored: the stored info is returned as it is, unlike Android, which fills
        /// parts of it by the flags.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            lock (DeviceState.InstalledPackages)
                if (DeviceState.InstalledPackages.TryGetValue(packageName, out PackageInfo info)) return info;
            throw new NameNotFoundException(packageName);
        }

        /// <summary>The launcher intent of an installed package; null when it is not installed.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            lock (DeviceState.InstalledPackages)
                if (!DeviceState.InstalledPackages.ContainsKey(packageName)) return null;
            return new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetPackage(packageName);
        }
    }
}
