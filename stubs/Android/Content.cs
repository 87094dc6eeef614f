// Stand-in for Android.Content: Context (resources, services, broadcasts), Intent, intent filters, receivers,
// content providers, shared preferences and the dialog click arguments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Newtonsoft.Json;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 0x8000 }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        NoAnimation = 0x10000,
        ReorderToFront = 0x20000,
        NoHistory = 0x40000000,
        GrantReadUriPermission = 0x1,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ConnectivityService = "connectivity";
        public const string WindowService = "window";

        /// <summary>Receivers registered by the app's contexts, in order.</summary>
        private static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> receivers =
            new List<(BroadcastReceiver, IntentFilter, Context)>();

        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public virtual Android.Content.PM.PackageManager PackageManager => Android.Content.PM.PackageManager.Device;
        public virtual Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.App;

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case ActivityService: return new Android.App.ActivityManager();
                case WindowService: return Android.Views.WindowManager.Current;
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => Android.App.Activity.Start(this, intent, -1);

        /// <summary>
        /// Only records the receiver and always returns null, whereas Android returns the current
        /// sticky broadcast matching the filter when there is one.
        /// </summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter, this));
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
                if (receivers.RemoveAll(r => r.receiver == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
        }

        /// <summary>Hands the intent to every receiver registered for its action, on the UI thread.</summary>
        public virtual void SendBroadcast(Intent intent)
        {
            List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> matching;
            // Matching looks at the action alone, while Android also checks the filter's data,
            // types and categories. Unlike Android, delivery runs inline before this method
            // returns when DeviceState has no UI loop.
            lock (receivers) matching = receivers.Where(r => r.filter.HasAction(intent.Action)).ToList();
            foreach (var r in matching)
                DeviceState.Post(() =>
                {
                    bool stillRegistered;
                    lock (receivers) stillRegistered = receivers.Any(x => x.receiver == r.receiver);
                    if (stillRegistered) r.receiver.OnReceive(r.context, intent);
                });
        }

        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            Dir(type == null ? Path.Combine(DeviceState.ExternalDir, "files") : Path.Combine(DeviceState.ExternalDir, "files", type));

        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Dir(Path.Combine(DeviceState.DataDir, "app_" + name));

        public virtual string PackageName => DeviceState.PackageName;

        public virtual Context ApplicationContext => Android.App.Application.Context;

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();

        public virtual Java.IO.File FilesDir => Dir(Path.Combine(DeviceState.DataDir, "files"));

        public virtual Java.IO.File CacheDir => Dir(Path.Combine(DeviceState.DataDir, "cache"));

        public virtual Java.IO.File GetDatabasePath(string name) =>
            new Java.IO.File(Dir(Path.Combine(DeviceState.DataDir, "databases")), name);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
            SharedPreferences.Get(name);

        private static Java.IO.File Dir(string path)
        {
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// Stores the base context but forwards nothing to it, so every member still uses Context's
        /// own implementation. Android's ContextWrapper delegates its calls to the base context.
        /// </summary>
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public Context BaseContext { get; }
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }
        public ComponentName(Context context, Type type) : this(context?.PackageName, type.FullName) { Type = type; }
        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Type { get; }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionCloseSystemDialogs = "android.intent.action.CLOSE_SYSTEM_DIALOGS";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri data) { Action = action; Data = data; }
        public Intent(Context context, Type type) { Component = new ComponentName(context, type); }
        /// <summary>
        /// Categories are not copied, unlike Android's copy constructor, which copies them along
        /// with the other fields.
        /// </summary>
        public Intent(Intent other)
        {
            Action = other.Action;
            Data = other.Data;
            Flags = other.Flags;
            Type = other.Type;
            Component = other.Component;
            Package = other.Package;
            if (other.Extras != null) Extras = new Bundle(other.Extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public string Package { get; set; }
        public Bundle Extras { get; private set; }
        public List<string> Categories { get; } = new List<string>();

        public Intent SetAction(string action) { Action = action; return this; }
        /// <summary>
        /// Leaves Type as it is. Android's setData clears any type set before, and setType likewise
        /// clears the data.
        /// </summary>
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categories.Add(category); return this; }
        public Intent SetClass(Context context, Type type) { Component = new ComponentName(context, type); return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }

        private Intent Put(string key, object value)
        {
            if (Extras == null) Extras = new Bundle();
            Extras.Put(key, value);
            return this;
        }

        public Intent PutExtra(string key, string value) => Put(key, value);
        public Intent PutExtra(string key, int value) => Put(key, value);
        public Intent PutExtra(string key, long value) => Put(key, value);
        public Intent PutExtra(string key, bool value) => Put(key, value);
        public Intent PutExtra(string key, double value) => Put(key, value);
        public Intent PutExtra(string key, string[] value) => Put(key, value);
        public Intent PutExtra(string key, IParcelable value) => Put(key, value);
        public Intent PutExtra(string key, Bundle value) => Put(key, value);
        public Intent PutExtras(Bundle extras)
        {
            foreach (string key in extras.KeySet()) Put(key, extras.Get(key));
            return this;
        }
        public Intent PutParcelableArrayListExtra(string key, IList<IParcelable> value) => Put(key, value);
        public Intent PutStringArrayListExtra(string key, IList<string> value) => Put(key, value);

        public bool HasExtra(string key) => Extras?.ContainsKey(key) ?? false;
        public string GetStringExtra(string key) => Extras?.GetString(key);
        public int GetIntExtra(string key, int defaultValue) => Extras?.GetInt(key, defaultValue) ?? defaultValue;
        public long GetLongExtra(string key, long defaultValue) => Extras?.GetLong(key, defaultValue) ?? defaultValue;
        public bool GetBooleanExtra(string key, bool defaultValue) => Extras?.GetBoolean(key, defaultValue) ?? defaultValue;
        public double GetDoubleExtra(string key, double defaultValue) => Extras?.GetDouble(key, defaultValue) ?? defaultValue;
        public string[] GetStringArrayExtra(string key) => Extras?.Get(key) as string[];
        public Bundle GetBundleExtra(string key) => Extras?.Get(key) as Bundle;
        public IParcelable GetParcelableExtra(string key) => Extras?.GetParcelable(key);
        public IList<string> GetStringArrayListExtra(string key) => Extras?.GetStringArrayList(key);
        public IList<IParcelable> GetParcelableArrayListExtra(string key) => Extras?.Get(key) as IList<IParcelable>;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent("android.intent.action.CHOOSER");
            chooser.PutExtra("android.intent.extra.INTENT", target);
            chooser.PutExtra("android.intent.extra.TITLE", title);
            return chooser;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> actions = new List<string>();

        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }

        /// <summary>
        /// Adds duplicates, so CountActions counts them twice. Android's addAction skips an action
        /// that is already there.
        /// </summary>
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
        public int CountActions() => actions.Count;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public enum TrimMemory { Complete = 80, Moderate = 60, Background = 40, UiHidden = 20, RunningCritical = 15, RunningLow = 10, RunningModerate = 5 }

    public interface IDialogInterface
    {
        void Cancel();
        void Dismiss();
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        /// <summary>The button (DialogButtonType as int) or the index of the item tapped.</summary>
        public int Which { get; }
    }

    /// <summary>An app's provider of content:// URIs.</summary>
    public abstract class ContentProvider : ContextWrapper
    {
        public abstract ParcelFileDescriptor OpenFile(Android.Net.Uri uri, string mode);
    }

    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>Opens a file:// path, or asks the provider that serves the content:// authority.</summary>
        public ParcelFileDescriptor OpenFileDescriptor(Android.Net.Uri uri, string mode)
        {
            // Any mode other than "r" opens read-write. Android treats "w" as write-only and
            // honours modes such as "wt" and "wa".
            var fileMode = mode == "r" ? ParcelFileMode.ReadOnly : ParcelFileMode.ReadWrite;
            if (uri.Scheme == "file")
                return ParcelFileDescriptor.Open(new Java.IO.File(uri.Path), fileMode);
            if (uri.Scheme == "content" && DeviceState.ContentProviders.TryGetValue(uri.Authority ?? string.Empty, out ContentProvider provider))
                return provider.OpenFile(uri, mode);
            throw new Java.IO.FileNotFoundException("No content provider: " + uri);
        }

        public Stream OpenInputStream(Android.Net.Uri uri)
        {
            var pfd = OpenFileDescriptor(uri, "r");
            return pfd.FileDescriptor.Stream;
        }
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        IDictionary<string, object> All { get; }
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>Shared preferences kept in one JSON file per name under the data folder.</summary>
    internal class SharedPreferences : ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences>();
        private readonly string file;
        private readonly Dictionary<string, object> values;

        private SharedPreferences(string file)
        {
            this.file = file;
            values = File.Exists(file)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(file))
                : new Dictionary<string, object>();
        }

        internal static SharedPreferences Get(string name)
        {
            string file = Path.Combine(DeviceState.DataDir, "shared_prefs", name + ".json");
            lock (open)
            {
                if (!open.TryGetValue(file, out SharedPreferences prefs))
                    open[file] = prefs = new SharedPreferences(file);
                return prefs;
            }
        }

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }

        private T Get<T>(string key, T defValue)
        {
            // Converts a stored value of another type, such as a long read by GetInt, where
            // Android throws ClassCastException. A value that cannot be converted throws from
            // Convert.ChangeType instead.
            lock (values)
                return values.TryGetValue(key, out object v) && v != null ? (T)Convert.ChangeType(v, typeof(T)) : defValue;
        }

        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out object v) ? v?.ToString() : defValue; }
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        private class Editor : ISharedPreferencesEditor
        {
            private readonly SharedPreferences prefs;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            private readonly List<string> removed = new List<string>();
            private bool clear;

            public Editor(SharedPreferences prefs) { this.prefs = prefs; }

            private ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            /// <summary>
            /// A null value is stored as null, so GetString then returns null instead of the
            /// default. Android treats putString with null as Remove.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { removed.Add(key); return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// Writes the file before returning, whereas Android's apply updates memory at once and
            /// writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();

            /// <summary>
            /// Returns true whenever it returns at all: a failed write throws here instead of
            /// making Commit return false as on Android.
            /// </summary>
            public bool Commit()
            {
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (string key in removed) prefs.values.Remove(key);
                    foreach (var kv in changes) prefs.values[kv.Key] = kv.Value;
                    Directory.CreateDirectory(Path.GetDirectoryName(prefs.file));
                    File.WriteAllText(prefs.file, JsonConvert.SerializeObject(prefs.values));
                }
                return true;
            }
        }
    }
}

namespace Java.IO
{
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
