// Stand-in for Android.Text and Android.Util: text watchers and editables, input types, metrics,
// Base64 and the log.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Text
{
    public interface IEditable : Java.Lang.ICharSequence { }

    /// <summary>Editable text: holds the characters it was given.</summary>
    public class SpannableStringBuilder : Java.Lang.Object, IEditable
    {
        private readonly string text;
        public SpannableStringBuilder(string text) { this.text = text ?? string.Empty; }
        public int Length() => text.Length;
        public override string ToString() => text;
    }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4,
        NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000,
        TextVariationEmailAddress = 0x20, TextVariationPassword = 0x80, TextVariationVisiblePassword = 0x90,
        NumberVariationPassword = 0x10
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

namespace Android.Util
{
    /// <summary>Attributes of a view in a layout file, by name.</summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
    }

    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        /// <summary>
        /// Derived as Density times 160 here, whereas Android's densityDpi is a separate field the
        /// system sets.
        /// </summary>
        public int DensityDpi => (int)(Density * 160);
        /// <summary>
        /// Always equal to Density here, whereas Android's scaledDensity also includes the user's
        /// font scale.
        /// </summary>
        public float ScaledDensity => Density;
    }

    [Flags]
    public enum Base64Flags { Default = 0, NoPadding = 1, NoWrap = 2, Crlf = 4, UrlSafe = 8 }

    public static class Base64
    {
        /// <summary>Decodes Base64 text; like Android, line breaks and URL-safe letters are accepted.</summary>
        public static byte[] Decode(string str, Base64Flags flags)
        {
            string s = str.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace(" ", string.Empty);
            if ((flags & Base64Flags.UrlSafe) != 0) s = s.Replace('-', '+').Replace('_', '/');
            if (s.Length % 4 != 0) s = s.PadRight(s.Length + 4 - s.Length % 4, '=');
            try { return Convert.FromBase64String(s); }
            catch (FormatException e) { throw new Java.Lang.IllegalArgumentException("bad base-64: " + e.Message); }
        }
    }

    /// <summary>The log: lines go to standard error, as logcat would show them.</summary>
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        /// <summary>
        /// Appends each line to logcat.txt in DeviceState.DataDir rather than to the system log,
        /// and returns its character count, whereas Android's Log returns the bytes written.
        /// </summary>
        private static int Write(string level, string tag, string msg)
        {
            string line = level + "/" + tag + ": " + msg;
            lock (typeof(Log))
                System.IO.File.AppendAllText(System.IO.Path.Combine(Android.Runtime.DeviceState.DataDir, "logcat.txt"), line + System.Environment.NewLine);
            return line.Length;
        }
    }
}
