// Stand-in for Android.OS: Bundle (extras and arguments), file descriptors, tokens, the API level.
using System.Collections.Generic;
using System.IO;

namespace Android.OS
{
    /// <summary>
    /// Bundle keeps its values untyped in one dictionary, and a getter gives its default when the
    /// stored value has another type.
    /// </summary>
    public interface IParcelable { }

    /// <summary>A token (a window's, here).</summary>
    public interface IBinder { }

    public class Binder : Java.Lang.Object, IBinder { }

    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The device's API level.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.values) values[kv.Key] = kv.Value; }

        public ICollection<string> KeySet() => values.Keys;
        public bool ContainsKey(string key) => values.ContainsKey(key);
        public void Remove(string key) => values.Remove(key);
        public bool IsEmpty => values.Count == 0;

        internal object Get(string key) => values.TryGetValue(key, out object v) ? v : null;
        internal void Put(string key, object value) => values[key] = value;

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutDouble(string key, double value) => Put(key, value);
        public void PutParcelable(string key, IParcelable value) => Put(key, value);
        public void PutStringArrayList(string key, IList<string> value) => Put(key, value);

        public string GetString(string key) => Get(key) as string;
        public string GetString(string key, string defaultValue) => Get(key) as string ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Get(key) is long l ? l : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Get(key) is bool b ? b : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => Get(key) is double d ? d : defaultValue;
        public IParcelable GetParcelable(string key) => Get(key) as IParcelable;
        public IList<string> GetStringArrayList(string key) => Get(key) as IList<string>;
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(Stream stream) { FileDescriptor = new Java.IO.FileDescriptor(stream); }

        public Java.IO.FileDescriptor FileDescriptor { get; }

        /// <summary>
        /// Read-write mode creates a missing file, where Android also needs the create flag and
        /// otherwise fails.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode) =>
            new ParcelFileDescriptor(mode == ParcelFileMode.ReadOnly
                ? System.IO.File.OpenRead(file.AbsolutePath)
                : System.IO.File.Open(file.AbsolutePath, FileMode.OpenOrCreate, FileAccess.ReadWrite));

        public override void Dispose() => FileDescriptor.Dispose();
    }

    public enum ParcelFileMode
    {
        ReadOnly = 0x10000000,
        ReadWrite = 0x30000000
    }
}
