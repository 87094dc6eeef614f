// Stand-in for the Java runtime types of Xamarin.Android (Java.Lang, Java.IO) that the app calls.
using System;
using System.IO;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }

        public IntPtr Handle => IntPtr.Zero;

        public virtual void Dispose() { }

        public static implicit operator Object(string value) => new String(value);
    }

    public class String : Object
    {
        private readonly string value;
        public String(string value) { this.value = value; }
        public override string ToString() => value;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }

        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        public bool Mkdirs() { Directory.CreateDirectory(AbsolutePath); return true; }
        public override string ToString() => AbsolutePath;
    }

    /// <summary>An open file: the stream that a content provider or a file hands out.</summary>
    public class FileDescriptor : Java.Lang.Object
    {
        internal Stream Stream { get; }
        public FileDescriptor(Stream stream) { Stream = stream; }
        public override void Dispose() => Stream.Dispose();
    }

    public class FileInputStream : Java.Lang.Object
    {
        private readonly Stream stream;

        public FileInputStream(FileDescriptor fd) { stream = fd.Stream; }

        public int Available() => (int)(stream.Length - stream.Position);

        public int Read(byte[] buffer)
        {
            int total = 0, n;
            while (total < buffer.Length && (n = stream.Read(buffer, total, buffer.Length - total)) > 0)
                total += n;
            return total == 0 && buffer.Length > 0 ? -1 : total;
        }
    }
}
