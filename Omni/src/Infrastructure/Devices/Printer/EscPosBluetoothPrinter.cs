/*
 * Drives an ESC/POS receipt printer over a Bluetooth serial socket. Connect opens the socket to a
 * paired device and resets the printer. Every later call turns its text, barcode or bitmap into
 * command bytes and hands them to Send, which writes only while the socket is connected and
 * reports failure as false instead of throwing. Derived printers supply the paper width used to
 * scale bitmaps and the bytes that end a receipt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Bluetooth;
using Android.Graphics;
using Infrastructure.Devices.Printer.Base.Utils;
using LSRetail.Omni.Domain.DataModel.Base.Printer;

namespace Infrastructure.Devices.Printer.Base
{
    /// <summary>
    /// A Bluetooth receipt printer that takes ESC/POS commands: finds the paired device by the address
    /// given to Connect and writes the command bytes over an RFCOMM (serial port profile) socket.
    /// </summary>
    public abstract class EscPosBluetoothPrinter : PrinterBase
    {
        /// <summary>
        /// The standard Bluetooth serial port profile UUID, which RFCOMM printers advertise.
        /// </summary>
        private static readonly Java.Util.UUID SerialPortUuid = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        /// <summary>
        /// One byte per character; characters outside Latin-1 are sent as '?'.
        /// </summary>
        private static readonly Encoding TextEncoding = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// Null whenever no connection is open: before Connect, after Disconnect, and after a
        /// failed Connect.
        /// </summary>
        private BluetoothSocket socket;

        /// <summary>Printable dots across the paper.</summary>
        protected abstract int PrintWidthDots { get; }

        /// <summary>Bytes that end a receipt (feed, and a cut where the printer has a cutter).</summary>
        protected abstract byte[] FeedAndCutCommand { get; }

        public override PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.Bluetooth;

        public override Task<bool> IsConnected() => Task.FromResult(socket != null && socket.IsConnected);

        public override Task<bool> Connect(string connectionString)
        {
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            // A missing or switched-off adapter gives false, but an address that matches no paired
            // device throws. The address is compared as an exact string.
            if (adapter == null || !adapter.IsEnabled)
                return Task.FromResult(false);

            BluetoothDevice device = adapter.BondedDevices.FirstOrDefault(x => x.Address == connectionString);
            if (device == null)
                throw new BluetoothException("Bluetooth device not found: " + connectionString);

            try
            {
                socket = device.CreateRfcommSocketToServiceRecord(SerialPortUuid);
                socket.Connect();
                // ESC @ clears any modes left from earlier use. It sits inside the try, so a
                // failed write here also gives false and leaves the socket null.
                Write(new byte[] { 0x1B, 0x40 }); // ESC @: initialize
            }
            catch (IOException)
            {
                socket = null;
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        public override Task<bool> Disconnect()
        {
            socket?.Close();
            socket = null;
            return Task.FromResult(true);
        }

        public override Task<bool> Print(string text, FontType fontType, FontSize fontSize)
        {
            var data = new List<byte>();
            // Large sets GS ! 0x11, which doubles width and height; Small keeps normal size but
            // switches to the smaller font B.
            byte size = fontSize == FontSize.Large ? (byte)0x11 : (byte)0x00;
            data.AddRange(new byte[] { 0x1D, 0x21, size });                                           // GS ! n: character size
            data.AddRange(new byte[] { 0x1B, 0x4D, fontSize == FontSize.Small ? (byte)1 : (byte)0 });  // ESC M n: font A/B
            data.AddRange(new byte[] { 0x1B, 0x45, fontType == FontType.Bold ? (byte)1 : (byte)0 });  // ESC E n: emphasized
            data.AddRange(new byte[] { 0x1D, 0x42, fontType == FontType.Reverse ? (byte)1 : (byte)0 }); // GS B n: reverse
            data.AddRange(TextEncoding.GetBytes(text));
            data.Add(0x0A);
            // Resets size, font, emphasis and reverse after the line feed, so the next line starts
            // in normal print.
            data.AddRange(new byte[] { 0x1D, 0x21, 0x00, 0x1B, 0x4D, 0x00, 0x1B, 0x45, 0x00, 0x1D, 0x42, 0x00 });
            return Send(data.ToArray());
        }

        public override Task<bool> Print(string text) => Print(text, FontType.Normal, FontSize.Normal);

        /// <summary>
        /// Sends the printer's feed-and-cut bytes, so on a printer with a cutter each call ends the
        /// receipt.
        /// </summary>
        public override Task<bool> PrintLineFeed() => Send(FeedAndCutCommand);

        public override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
        {
            var bytes = new List<byte>();
            bytes.AddRange(new byte[] { 0x1B, 0x61, 0x01 });                                // ESC a 1: centre
            // Out-of-range arguments are clamped rather than rejected; for example, width 10
            // becomes 6 and height 0 becomes 1.
            bytes.AddRange(new byte[] { 0x1D, 0x77, (byte)Math.Clamp(width, 2, 6) });       // GS w: module width
            bytes.AddRange(new byte[] { 0x1D, 0x68, (byte)Math.Clamp(height, 1, 255) });    // GS h: height
            bytes.AddRange(new byte[] { 0x1D, 0x48, (byte)Math.Clamp(characterPosition, 0, 3) }); // GS H: text position
            byte[] content = TextEncoding.GetBytes(data);
            bytes.AddRange(new byte[] { 0x1D, 0x6B, BarcodeCode(barcodeSystem), (byte)content.Length }); // GS k m n d1..dn
            bytes.AddRange(content);
            bytes.AddRange(new byte[] { 0x0A, 0x1B, 0x61, 0x00 });
            return Send(bytes.ToArray());
        }

        public override Task<bool> PrintBitmap(Bitmap bitmap) => Send(Raster(bitmap));

        /// <summary>These printers take the image with each receipt; nothing is stored on the printer.</summary>
        public override Task<bool> LoadImageToPrinter(Bitmap bitmap, int width, int level, int keyCode) => IsConnected();

        private static byte BarcodeCode(BarcodeSystem system)
        {
            switch (system)
            {
                case BarcodeSystem.UPCA: return 65;
                case BarcodeSystem.UPCE: return 66;
                case BarcodeSystem.EAN8: return 68;
                case BarcodeSystem.Code128: return 73;
                default: return 69; // CODE39
            }
        }

        /// <summary>GS v 0: the bitmap as 1-bit raster, dark pixels printed, scaled down to the paper.</summary>
        private byte[] Raster(Bitmap bitmap)
        {
            // Only the width is scaled; the height stays the same, so a wider bitmap prints
            // narrower in proportion. Example: a 1024 x 200 bitmap on 512 dots gives width 512, 64
            // bytes per row and 200 rows, and dot 10 samples source pixel 20.
            int width = Math.Min(bitmap.Width, PrintWidthDots);
            int bytesPerRow = (width + 7) / 8;
            // GS v 0 header: mode 0, then bytes per row and row count, each written as low byte
            // then high byte.
            var data = new List<byte> { 0x1D, 0x76, 0x30, 0x00, (byte)(bytesPerRow % 256), (byte)(bytesPerRow / 256), (byte)(bitmap.Height % 256), (byte)(bitmap.Height / 256) };
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int b = 0; b < bytesPerRow; b++)
                {
                    byte value = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = b * 8 + bit;
                        if (x >= width)
                            continue;
                        int pixel = bitmap.GetPixel(x * bitmap.Width / width, y);
                        // Uses weighted luminance 30/59/11: pure red 0xFFFF0000 gives 76 and
                        // prints dark, while a pixel with alpha under 128 never prints. Bits fill
                        // from the most significant (leftmost) first, and bits past the width stay
                        // 0.
                        int luminance = (((pixel >> 16) & 0xFF) * 30 + ((pixel >> 8) & 0xFF) * 59 + (pixel & 0xFF) * 11) / 100;
                        bool transparent = ((pixel >> 24) & 0xFF) < 128;
                        if (!transparent && luminance < 128)
                            value |= (byte)(0x80 >> bit);
                    }
                    data.Add(value);
                }
            }
            return data.ToArray();
        }

        private Task<bool> Send(byte[] data)
        {
            // Reports false rather than throwing when no socket is open or the write fails.
            if (socket == null || !socket.IsConnected)
                return Task.FromResult(false);
            try
            {
                Write(data);
            }
            catch (IOException)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        private void Write(byte[] data)
        {
            socket.OutputStream.Write(data, 0, data.Length);
            socket.OutputStream.Flush();
        }
    }
}
