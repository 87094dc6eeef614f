// Stand-in for the Java runtime types of Xamarin.Android (Java.Lang, Java.IO, Java.Nio, Java.Util) that the app calls.
using System;
using System.IO;

namespace Java.Lang
{
    /// <summary>
    /// Java runtime types backed directly by .NET files and streams. File calls System.IO on its
    /// absolute path, and the input, output and channel classes wrap the Stream they are given.
    /// There is no JNI peer, so Handle is always zero.
    /// </summary>
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public IntPtr Handle => IntPtr.Zero;

        public virtual void Dispose() { }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public class IllegalStateException : System.InvalidOperationException
    {
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : System.ArgumentException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public interface ICharSequence
    {
        int Length();
    }

    public class String : Object, ICharSequence
    {
        private readonly string value;
        public String(string value) { this.value = value; }
        public int Length() => value.Length;
        public override string ToString() => value;
    }
}

namespace Java.IO
{
    public class IOException : System.IO.IOException
    {
        public IOException(string message) : base(message) { }
    }

    public class File : Java.Lang.Object
    {
        public static readonly string Separator = System.IO.Path.DirectorySeparatorChar.ToString();

        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }

        public string AbsolutePath { get; }
        /// <summary>
        /// Gives the absolute path, unlike Java's getPath, which keeps the path as it was given.
        /// </summary>
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);
        /// <summary>
        /// Always returns true, whereas Java returns false when the folder already exists.
        /// </summary>
        public bool Mkdirs() { Directory.CreateDirectory(AbsolutePath); return true; }

        public bool Delete()
        {
            // A folder with contents makes Directory.Delete throw, where Java's delete returns
            // false.
            if (System.IO.File.Exists(AbsolutePath)) System.IO.File.Delete(AbsolutePath);
            else if (Directory.Exists(AbsolutePath)) Directory.Delete(AbsolutePath);
            else return false;
            return true;
        }

        /// <summary>Writable when the folder (or the file's folder) exists and is not read-only.</summary>
        public bool CanWrite()
        {
            if (Directory.Exists(AbsolutePath)) return !new DirectoryInfo(AbsolutePath).Attributes.HasFlag(FileAttributes.ReadOnly);
            return System.IO.File.Exists(AbsolutePath) && !new FileInfo(AbsolutePath).IsReadOnly;
        }

        /// <summary>Permission bits for others: the owner can always read here.</summary>
        public bool SetReadable(bool readable, bool ownerOnly)
        {
            // Only records the flag; the file's permissions do not change.
            Readable = readable;
            return Exists();
        }

        public bool Readable { get; private set; } = true;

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
        public FileInputStream(File file)
        {
            if (!System.IO.File.Exists(file.AbsolutePath)) throw new FileNotFoundException(file.AbsolutePath);
            stream = System.IO.File.OpenRead(file.AbsolutePath);
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);

        public int Available() => (int)(stream.Length - stream.Position);

        public int Read(byte[] buffer)
        {
            int total = 0, n;
            while (total < buffer.Length && (n = stream.Read(buffer, total, buffer.Length - total)) > 0)
                total += n;
            return total == 0 && buffer.Length > 0 ? -1 : total;
        }

        public void Close() => stream.Dispose();
        public override void Dispose() => stream.Dispose();
    }

    public class FileOutputStream : Java.Lang.Object
    {
        private readonly Stream stream;

        public FileOutputStream(File file)
        {
            try { stream = System.IO.File.Create(file.AbsolutePath); }
            catch (DirectoryNotFoundException e) { throw new FileNotFoundException(e.Message); }
        }

        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(stream);

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);
        public void Flush() => stream.Flush();
        public void Close() => stream.Dispose();
        public override void Dispose() => stream.Dispose();
    }
}

namespace Java.Nio.Channels
{
    /// <summary>A channel over the stream of a file stream.</summary>
    public class FileChannel : Java.Lang.Object
    {
        private readonly Stream stream;

        internal FileChannel(Stream stream) { this.stream = stream; }

        public long Size() => stream.Length;

        /// <summary>Copies up to count bytes of src, from its position, into this file at position.</summary>
        public long TransferFrom(FileChannel src, long position, long count)
        {
            // Moves this channel's own stream position, which Java's transferFrom leaves alone.
            stream.Position = position;
            var buffer = new byte[81920];
            long done = 0;
            int n;
            while (done < count && (n = src.stream.Read(buffer, 0, (int)Math.Min(buffer.Length, count - done))) > 0)
            {
                stream.Write(buffer, 0, n);
                done += n;
            }
            return done;
        }

        public void Close() => stream.Dispose();
        public override void Dispose() => stream.Dispose();
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language; }

        public static Locale Default { get; set; } =
            new Locale(System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        public string Language { get; }

        public override string ToString() => Language;
    }
}
