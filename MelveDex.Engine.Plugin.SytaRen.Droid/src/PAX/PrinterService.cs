/*
 * Drives the PAX device's built-in printer through the Neptune DAL. OpenPrinterConnection fetches
 * the printer handle that both print methods use, so it must run first. Each print then
 * re-initialises the printer, queues its content and starts it, and only a Start result of 0
 * counts as success.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Com.Pax.Neptunelite.Api;
using MelveDex.Engine.Domain.EFT;
using MelveDex.Engine.Domain.Printer;

namespace MelveDex.Engine.Plugin.SytaRen.Droid.PAX
{
    /// <summary>
    /// The PAX device's own printer (Neptune DAL): each receipt line in the font file set by
    /// SetAbsolutePath, at the printer's font sizes, then the printer is started.
    /// </summary>
    internal class PrinterService : IPrinterService
    {
        private Com.Pax.Dal.IPrinter printer;
        private string fontPath;

        public void SetAbsolutePath(string path) => fontPath = path;

        public Task OpenPrinterConnection()
        {
            printer = NeptuneLiteUser.Instance.GetDal(Application.Context).Printer;
            return Task.CompletedTask;
        }

        public Task<bool> PrintReceipt(List<ReceiptLine> lines)
        {
            printer.Init();
            printer.SetFontPath(fontPath);
            foreach (ReceiptLine line in lines)
            {
                // Small and Large map to the matching printer size; Medium, and any other value,
                // falls back to MEDIUM.
                printer.SetTextSize((int)(line.TextSize == TextSize.Small ? FontSize.SMALL : line.TextSize == TextSize.Large ? FontSize.LARGE : FontSize.MEDIUM));
                printer.SetBold(line.TextWeight == TextWeight.Bold);
                // Each line is ended with a newline so that lines never run together.
                printer.PrintStr(line.Line + "\n", null);
            }
            return Task.FromResult(printer.Start() == 0);
        }

        public Task<bool> PrintBitmap(Bitmap bitmap, BitmapType type)
        {
            printer.Init();
            printer.PrintBitmap(bitmap);
            return Task.FromResult(printer.Start() == 0);
        }
    }
}
