// Stand-in plumbing: what the phone itself holds (data folder, package name, other apps' content
// providers). The host (stubs/Device) fills it before the app starts.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Runtime
{
    public static class DeviceState
    {
        private static string dataDir;

        /// <summary>The app's private folder: shared preferences, databases and files live under it.</summary>
        public static string DataDir
        {
            get
            {
                if (dataDir == null)
                    DataDir = Path.Combine(Path.GetTempPath(), "android-data-" + Environment.ProcessId);
                return dataDir;
            }
            set { dataDir = value; Directory.CreateDirectory(value); }
        }

        public static string PackageName { get; set; } = "com.app";

        /// <summary>Content providers of the apps on the device, by authority.</summary>
        public static Dictionary<string, Android.Content.ContentProvider> ContentProviders { get; } =
            new Dictionary<string, Android.Content.ContentProvider>();
    }

    /// <summary>Library resource ids are the app's own here: nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
