// Stand-in for the Zebra LinkOS plug-in (LinkOS.Plugin): a connection to a paired Bluetooth printer
// that carries ZPL/SGD bytes, and printer status read with the ZPL host status query (~HS).
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Bluetooth;
using Android.Graphics;
using LinkOS.Plugin.Abstractions;

namespace LinkOS.Plugin.Abstractions
{
    /// <summary>
    /// Connects to a bonded Bluetooth device, found by its address, over an RFCOMM socket and sends
    /// raw ZPL. For printer status it sends ~HS and splits the reply into its strings on ETX. In
    /// the first string, the second, third and fifth fields give paper out, pause and the formats
    /// in the receive buffer; in the second string, the third field gives head up. PrintImage packs
    /// each row into bytes, leftmost pixel in the high bit, and counts a pixel as dark when it is
    /// opaque and its RGB average is below 128. It sends the bytes as one ^GFA hex field.
    /// </summary>
    public interface IConnection
    {
        bool IsConnected { get; }
        void Open();
        void Close();
        void Write(byte[] data);
        byte[] SendAndWaitForResponse(byte[] dataToSend, int initialResponseTimeout, int responseCompletionTimeout, string terminator);
    }

    public interface IPrinterStatus
    {
        bool IsReadyToPrint { get; }
        string Status { get; }
        int NumberOfFormatsInReceiveBuffer { get; }
    }

    public interface IZebraPrinter
    {
        IPrinterStatus CurrentStatus { get; }
        void PrintImage(Bitmap image, int x, int y, int width, int height, bool insideFormat);
    }

    public interface IDiscoveredPrinter
    {
        string Address { get; }
    }
}

namespace LinkOS.Plugin
{
    public class ConnectionBuilder
    {
        public static ConnectionBuilder Current { get; } = new ConnectionBuilder();

        /// <summary>"BT:&lt;MAC&gt;" makes a Bluetooth connection to that paired device.</summary>
        public IConnection Build(string connectionString)
        {
            if (!connectionString.StartsWith("BT:"))
                throw new ArgumentException("Unsupported connection: " + connectionString);
            return new BluetoothConnection(connectionString.Substring(3));
        }
    }

    internal class BluetoothConnection : IConnection
    {
        private static readonly Java.Util.UUID SerialPort = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        private readonly string address;
        private BluetoothSocket socket;

        public BluetoothConnection(string address) { this.address = address; }

        public bool IsConnected => socket?.IsConnected ?? false;

        public void Open()
        {
            var device = BluetoothAdapter.DefaultAdapter.BondedDevices.FirstOrDefault(d => d.Address == address)
                         ?? throw new IOException("Could not connect to device: " + address);
            socket = device.CreateRfcommSocketToServiceRecord(SerialPort);
            socket.Connect();
        }

        public void Close() => socket?.Close();

        public void Write(byte[] data)
        {
            if (!IsConnected) throw new IOException("The connection is not open");
            socket.OutputStream.Write(data, 0, data.Length);
        }

        public byte[] SendAndWaitForResponse(byte[] dataToSend, int initialResponseTimeout, int responseCompletionTimeout, string terminator)
        {
            Write(dataToSend);
            var answer = new MemoryStream();
            var buffer = new byte[4096];
            int waited = 0, timeout = initialResponseTimeout;
            while (waited < timeout)
            {
                int n = socket.InputStream.Read(buffer, 0, buffer.Length);
                if (n > 0)
                {
                    answer.Write(buffer, 0, n);
                    if (terminator != null && Encoding.UTF8.GetString(answer.ToArray()).Contains(terminator)) break;
                    waited = 0;
                    timeout = responseCompletionTimeout;
                    continue;
                }
                if (answer.Length > 0 && timeout == responseCompletionTimeout && waited > 0) break;
                Thread.Sleep(10);
                waited += 10;
            }
            return answer.ToArray();
        }
    }

    public class ZebraPrinterFactory
    {
        public static ZebraPrinterFactory Current { get; } = new ZebraPrinterFactory();

        public IZebraPrinter GetInstance(IConnection connection) => new ZebraPrinter(connection);
    }

    internal class ZebraPrinter : IZebraPrinter
    {
        private readonly IConnection connection;

        public ZebraPrinter(IConnection connection) { this.connection = connection; }

        public IPrinterStatus CurrentStatus
        {
            get
            {
                string answer = Encoding.ASCII.GetString(connection.SendAndWaitForResponse(Encoding.ASCII.GetBytes("~HS"), 500, 100, null));
                string[] lines = answer.Split('\u0003').Select(l => l.Trim('\u0002', '\r', '\n')).Where(l => l.Length > 0).ToArray();
                if (lines.Length < 2)
                    throw new IOException("Malformed status response");
                string[] first = lines[0].Split(','), second = lines[1].Split(',');
                return new PrinterStatus(first[1] == "1", first[2] == "1", second[2] == "1", int.Parse(first[4]));
            }
        }

        public void PrintImage(Bitmap image, int x, int y, int width, int height, bool insideFormat)
        {
            int bytesPerRow = (width + 7) / 8;
            var hex = new StringBuilder();
            for (int row = 0; row < height; row++)
                for (int b = 0; b < bytesPerRow; b++)
                {
                    int bits = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int px = b * 8 + bit;
                        if (px < width && px < image.Width && row < image.Height && IsDark(image.GetPixel(px, row)))
                            bits |= 0x80 >> bit;
                    }
                    hex.Append(bits.ToString("X2"));
                }
            int total = bytesPerRow * height;
            string field = $"^FO{x},{y}^GFA,{total},{total},{bytesPerRow},{hex}^FS";
            connection.Write(Encoding.ASCII.GetBytes(insideFormat ? field : "^XA" + field + "^XZ"));
        }

        private static bool IsDark(int argb)
        {
            int a = (argb >> 24) & 0xff, r = (argb >> 16) & 0xff, g = (argb >> 8) & 0xff, b = argb & 0xff;
            return a > 127 && (r + g + b) / 3 < 128;
        }
    }

    internal class PrinterStatus : IPrinterStatus
    {
        private readonly bool paperOut, paused, headOpen;

        public PrinterStatus(bool paperOut, bool paused, bool headOpen, int formats)
        {
            this.paperOut = paperOut;
            this.paused = paused;
            this.headOpen = headOpen;
            NumberOfFormatsInReceiveBuffer = formats;
        }

        public bool IsReadyToPrint => !paperOut && !paused && !headOpen;
        public int NumberOfFormatsInReceiveBuffer { get; }
        public string Status => paperOut ? "Paper Out" : paused ? "Paused" : headOpen ? "Head Open" : "Ready";
    }
}
