// Stand-ins for the phone's printers: three paired Bluetooth printers (a Zebra ZQ520 that takes ZPL and
// answers LinkOS status queries, a Bixolon SRP-350 and a Zebra ZQ110 that take ESC/POS) and the PAX
// payment device's own printer (Neptune DAL). Each shows the lines it prints and keeps them in
// <data>-printers/<name>.txt; one switched off takes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Bluetooth;
using Com.Pax.Dal;
using Com.Pax.Neptunelite.Api;

namespace Device
{
    public static class Printers
    {
        private static readonly Dictionary<string, bool> switchedOn = new Dictionary<string, bool>();
        private static string folder;

        /// <summary>Pairs the Bluetooth printers and gives the PAX device its printer.</summary>
        public static void Install(string dataDir)
        {
            folder = dataDir + "-printers";
            Pair("Zebra ZQ520", "AC:3F:A4:52:00:01", Zpl("Zebra ZQ520"));
            Pair("Bixolon SRP-350", "00:15:0E:35:00:02", EscPos("Bixolon SRP-350"));
            Pair("Zebra ZQ110", "00:15:0E:11:00:03", EscPos("Zebra ZQ110"));
            switchedOn["PAX"] = true;
            NeptuneLiteUser.Device = new PaxDal();
        }

        /// <summary>Switches the printer whose name contains the given word on or off.</summary>
        public static string Switch(string name, bool on)
        {
            string key = switchedOn.Keys.FirstOrDefault(k => k.Contains(name, StringComparison.OrdinalIgnoreCase));
            if (key == null)
                return "no device " + name;
            switchedOn[key] = on;
            return null;
        }

        private static void Pair(string name, string address, Func<byte[], byte[]> printer)
        {
            switchedOn[name] = true;
            BluetoothAdapter.DefaultAdapter.BondedDevices.Add(new BluetoothDevice(name, address, data =>
            {
                if (!switchedOn[name]) throw new IOException(name + " is switched off");
                return printer(data);
            }));
        }

        private static void Printed(string name, string line)
        {
            DeviceEvents.Add(name + ": " + line);
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, name + ".txt"), line + "\n");
        }

        /// <summary>A ZPL printer (8 dots/mm): answers ~HI, ~HS and the language query; prints each label's fields.</summary>
        private static Func<byte[], byte[]> Zpl(string name) => data =>
        {
            string zpl = Encoding.UTF8.GetString(data);
            if (zpl.Contains("~HI")) return Encoding.ASCII.GetBytes("\u0002ZQ520,V76.20.07Z,8,8192KB\u0003\r\n");
            if (zpl.Contains("~HS")) return Encoding.ASCII.GetBytes("\u0002030,0,0,0245,000,0,0,0,000,0,0,0\u0003\r\n\u0002000,0,0,0,0,2,4,0,00000000,1,000\u0003\r\n\u00021234,0\u0003\r\n");
            if (zpl.Contains("getvar \"device.languages\"")) return Encoding.ASCII.GetBytes("\"zpl\"");
            foreach (Match label in Regex.Matches(zpl, @"\^XA(.*?)\^XZ", RegexOptions.Singleline))
            {
                string font = Regex.Match(label.Value, @"\^A[^\^]*").Value;
                var fields = Regex.Matches(label.Value, @"\^FD(.*?)\^FS").Select(f => f.Groups[1].Value).Distinct();
                Printed(name, (font.Length > 0 ? "[" + font + "] " : "") + (label.Value.Contains("^GF") ? "[image]" : string.Join(" ", fields)));
            }
            return null;
        };

        /// <summary>An ESC/POS printer: prints the text of each line; a barcode, an image and a cut as a mark.</summary>
        private static Func<byte[], byte[]> EscPos(string name)
        {
            var line = new StringBuilder();
            return data =>
            {
                for (int i = 0; i < data.Length; i++)
                {
                    byte b = data[i];
                    if (b == 0x1B)
                        i += data[i + 1] == 0x40 ? 1 : 2;                                      // ESC @ | ESC M/E/a/d n
                    else if (b == 0x1D && data[i + 1] == 0x56)
                    {
                        Printed(name, "-- cut --");
                        i += data[i + 2] >= 65 ? 3 : 2;                                        // GS V m [n]
                    }
                    else if (b == 0x1D && data[i + 1] == 0x6B)
                    {
                        Printed(name, "[barcode " + Encoding.Latin1.GetString(data, i + 4, data[i + 3]) + "]");
                        i += 3 + data[i + 3];                                                  // GS k m n d1..dn
                    }
                    else if (b == 0x1D && data[i + 1] == 0x76)
                    {
                        Printed(name, "[image]");
                        i += 7 + (data[i + 4] + data[i + 5] * 256) * (data[i + 6] + data[i + 7] * 256); // GS v 0 m xL xH yL yH
                    }
                    else if (b == 0x1D)
                        i += 2;                                                                // GS ! / B / w / h / H n
                    else if (b == 0x0A)
                    {
                        Printed(name, line.ToString());
                        line.Clear();
                    }
                    else
                        line.Append((char)b);
                }
                return null;
            };
        }

        /// <summary>The PAX device's DAL: its printer queues lines after Init and prints them on Start.</summary>
        private class PaxDal : IDAL, IPrinter
        {
            private readonly List<string> queued = new List<string>();
            private int size;
            private bool bold;

            public IDalCommManager CommManager => null;
            public IPrinter Printer => this;

            public void Init() => queued.Clear();
            public void SetFontPath(string path) { }
            public void SetTextSize(int size) => this.size = size;
            public void SetBold(bool bold) => this.bold = bold;
            public void PrintStr(string text, string charset) => queued.Add("[" + size + (bold ? " bold" : "") + "] " + text.TrimEnd('\n'));
            public void PrintBitmap(Android.Graphics.Bitmap bitmap) => queued.Add("[image]");

            public int Start()
            {
                if (!switchedOn["PAX"])
                    return 2; // out of paper
                queued.ForEach(l => Printed("PAX", l));
                queued.Clear();
                return 0;
            }
        }
    }
}
