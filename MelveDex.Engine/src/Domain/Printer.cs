/*
 * Printing contract for a payment plug-in: IPrinter hands out an IPrinterService, which opens the
 * printer connection and prints bitmaps or receipt lines, each print reporting success as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using MelveDex.Engine.Domain.EFT;

namespace MelveDex.Engine.Domain.Printer
{
    public enum BitmapType { Left }

    /// <summary>A plug-in whose payment device also prints.</summary>
    public interface IPrinter
    {
        IPrinterService GetPrinterService();
    }

    public interface IPrinterService
    {
        void SetAbsolutePath(string path);
        Task OpenPrinterConnection();
        Task<bool> PrintBitmap(Bitmap bitmap, BitmapType type);
        Task<bool> PrintReceipt(List<ReceiptLine> lines);
    }
}
