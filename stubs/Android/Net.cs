// Stand-in for Android.Net: Uri (parses and builds URIs as Android does, query values encoded with Uri.Encode's rules) and the connectivity manager.
using System;
using System.Collections.Generic;
using System.Text;

namespace Android.Net
{
    /// <summary>
    /// Splits a URI eagerly in the constructor into scheme, authority, query and fragment, with the
    /// path percent-decoded. ConnectivityManager reports a connected network only while
    /// DeviceState.NetworkConnected is set.
    /// </summary>
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string text;

        private Uri(string text)
        {
            this.text = text;
            int colon = text.IndexOf(':');
            int slash = text.IndexOf('/');
            string rest = text;
            if (colon > 0 && (slash < 0 || colon < slash))
            {
                Scheme = text.Substring(0, colon);
                rest = text.Substring(colon + 1);
            }
            int hash = rest.IndexOf('#');
            if (hash >= 0) { Fragment = rest.Substring(hash + 1); rest = rest.Substring(0, hash); }
            int q = rest.IndexOf('?');
            if (q >= 0) { Query = rest.Substring(q + 1); rest = rest.Substring(0, q); }
            if (rest.StartsWith("//"))
            {
                rest = rest.Substring(2);
                int p = rest.IndexOf('/');
                Authority = p < 0 ? rest : rest.Substring(0, p);
                rest = p < 0 ? string.Empty : rest.Substring(p);
            }
            Path = Decode(rest);
        }

        public string Scheme { get; }
        public string Authority { get; }
        /// <summary>
        /// Gives the whole authority, user info and port included, whereas Android's getHost drops
        /// both.
        /// </summary>
        public string Host => Authority;
        public string Path { get; }
        public string Query { get; }
        public string Fragment { get; }


        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>An opaque URI: scheme:ssp#fragment, the parts encoded.</summary>
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + Encode(ssp) + (fragment == null ? string.Empty : "#" + Encode(fragment)));

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public string GetQueryParameter(string key)
        {
            if (Query == null) return null;
            foreach (string pair in Query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string name = Decode(eq < 0 ? pair : pair.Substring(0, eq));
                if (name == key) return eq < 0 ? string.Empty : Decode(pair.Substring(eq + 1));
            }
            return null;
        }

        public override string ToString() => text;

        public override bool Equals(object obj) => obj is Uri other && other.text == text;

        public override int GetHashCode() => text.GetHashCode();

        public static string Encode(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0)) sb.Append(c);
                else sb.Append('%').Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Turns '+' into a space, unlike Android's Uri.decode, so a '+' in a path also reads as a
        /// space.
        /// </summary>
        public static string Decode(string s) => s == null ? null : System.Uri.UnescapeDataString(s.Replace('+', ' '));

        public class Builder
        {
            private string scheme, authority, path = string.Empty;
            private readonly List<string> query = new List<string>();

            public Builder Scheme(string value) { scheme = value; return this; }
            public Builder Authority(string value) { authority = value; return this; }
            /// <summary>
            /// Keeps the path raw, whereas Android's Builder.path encodes characters other than
            /// '/'.
            /// </summary>
            public Builder Path(string value) { path = value; return this; }
            public Builder AppendQueryParameter(string key, string value)
            {
                query.Add(Encode(key) + "=" + Encode(value));
                return this;
            }

            public Uri Build() => new Uri(ToString());

            public override string ToString()
            {
                var sb = new StringBuilder();
                if (scheme != null) sb.Append(scheme).Append(':');
                if (authority != null) sb.Append("//").Append(authority);
                sb.Append(path);
                if (query.Count > 0) sb.Append('?').Append(string.Join("&", query));
                return sb.ToString();
            }
        }
    }
}

namespace Android.Net
{
    /// <summary>The device's network: connected when DeviceState.NetworkConnected says so.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        public NetworkInfo ActiveNetworkInfo =>
            Android.Runtime.DeviceState.NetworkConnected ? new NetworkInfo(NetworkInfo.State.Connected) : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        private readonly State state;

        public NetworkInfo(State state) { this.state = state; }

        public enum State { Connecting = 0, Connected = 1, Suspended = 2, Disconnecting = 3, Disconnected = 4, Unknown = 5 }

        public bool IsConnected => state == State.Connected;
        public bool IsConnectedOrConnecting => state == State.Connected || state == State.Connecting;

        public State GetState() => state;
    }
}
