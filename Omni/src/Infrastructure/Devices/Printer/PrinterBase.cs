using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using LSRetail.Omni.Domain.DataModel.Base.Printer;

namespace Infrastructure.Devices.Printer.Base
{
    public enum PrinterConnectionTypes { Folder, Bluetooth, External, Network }

    /// <summary>A receipt printer driver: each printer sends text, barcodes and bitmaps its own way.</summary>
    public abstract class PrinterBase
    {
        public abstract PrinterConnectionTypes ConnectionType { get; }

        public virtual bool UsesPrinterWidth => false;

        public abstract Task<bool> IsConnected();
        public abstract Task<bool> Connect(string connectionString);
        public abstract Task<bool> Disconnect();
        public abstract Task<bool> Print(string text, FontType fontType, FontSize fontSize);
        public abstract Task<bool> Print(string text);
        public abstract Task<bool> PrintLineFeed();
        public abstract Task<bool> PrintBitmap(Bitmap bitmap);
        public abstract Task<bool> LoadImageToPrinter(Bitmap bitmap, int width, int level, int keyCode);
        public abstract Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition);

        /// <summary>
        /// Sends the lines in order: text in its font, a barcode line's text as a Code 39 barcode
        /// (a barcode line without text prints nothing), a feed for the feed-and-cut line. False as
        /// soon as the printer refuses a line.
        /// </summary>
        public virtual async Task<bool> PrintReceipt(List<PrintLine> receipt)
        {
            foreach (PrintLine line in receipt)
            {
                bool printed = true;
                switch (line.LineType)
                {
                    case PrintLineType.Normal:
                        printed = await Print(line.Text ?? string.Empty, line.FontType, line.FontSize);
                        break;
                    case PrintLineType.Barcode:
                        if (!string.IsNullOrEmpty(line.Text))
                            printed = await PrintBarCode(line.Text, BarcodeSystem.Code39, 2, 60, 2);
                        break;
                    case PrintLineType.FeedAndCut:
                        printed = await PrintLineFeed();
                        break;
                }
                if (!printed)
                    return false;
            }
            return true;
        }
    }
}

namespace Infrastructure.Devices.Printer.Base.Utils
{
    public class BluetoothException : Exception
    {
        public BluetoothException(string message) : base(message) { }
    }
}
