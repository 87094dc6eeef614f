// Stand-in plumbing: what the phone itself holds (data folder, package name, other apps' content
// providers, the app's resources, the UI thread, the network, what is on screen). The host
// (stubs/Device) fills it before the app starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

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

        /// <summary>The shared storage of the device (external files dir lives under it).</summary>
        public static string ExternalDir => Path.Combine(DataDir, "external");

        public static string PackageName { get; set; } = "com.app";

        public static string AndroidId { get; set; } = "0000000000000000";

        /// <summary>Content providers of the apps on the device, by authority.</summary>
        public static Dictionary<string, Android.Content.ContentProvider> ContentProviders { get; } =
            new Dictionary<string, Android.Content.ContentProvider>();

        /// <summary>Packages installed on the device, the app's own included, by package name.</summary>
        public static Dictionary<string, Android.Content.PM.PackageInfo> InstalledPackages { get; } =
            new Dictionary<string, Android.Content.PM.PackageInfo>();

        /// <summary>The app's resource values by id: string, string[], bool, int (colours, integers, pixels).</summary>
        public static Dictionary<int, object> ResourceValues { get; } = new Dictionary<int, object>();

        /// <summary>Builds the views of a layout resource (context, layout id, parent for its layout params).</summary>
        public static Func<Android.Content.Context, int, Android.Views.ViewGroup, Android.Views.View> LayoutFactory { get; set; }

        /// <summary>Adds the items of a menu resource to a menu.</summary>
        public static Action<Android.Content.Context, int, Android.Views.IMenu> MenuFactory { get; set; }

        /// <summary>Opens an asset file of the app by its path under Assets/.</summary>
        public static string AssetsDir { get; set; }

        /// <summary>Whether the device has a network connection.</summary>
        public static bool NetworkConnected { get; set; } = true;

        public static int DisplayWidth { get; set; } = 1080;
        public static int DisplayHeight { get; set; } = 1920;
        public static float Density { get; set; } = 3f;

        /// <summary>The UI thread's context; null until the host runs a UI loop (work then runs inline).</summary>
        public static SynchronizationContext UiContext { get; set; }
        public static Thread UiThread { get; set; }

        public static bool OnUiThread => UiContext == null || Thread.CurrentThread == UiThread;

        /// <summary>Runs an action on the UI thread: inline when already there, else queued to it.</summary>
        public static void RunOnUiThread(Action action)
        {
            if (OnUiThread) action();
            else UiContext.Post(_ => action(), null);
        }

        /// <summary>Queues an action to the UI thread (inline when there is no UI loop).</summary>
        public static void Post(Action action)
        {
            if (UiContext == null) action();
            else UiContext.Post(_ => action(), null);
        }

        /// <summary>Dialogs now showing, oldest first.</summary>
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>Toasts shown, oldest first.</summary>
        public static List<Android.Widget.Toast> Toasts { get; } = new List<Android.Widget.Toast>();

        /// <summary>Popup menus now showing.</summary>
        public static List<object> Popups { get; } = new List<object>();

        /// <summary>Permissions the app was granted.</summary>
        public static HashSet<string> GrantedPermissions { get; } = new HashSet<string>();
    }

    /// <summary>Library resource ids are the app's own here: nothing to update.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
