/*
 * Collects receipt text as lines for a printer service obtained from the external-accessory
 * manager, instead of sending each line as it arrives. Print adds each line to a buffer that it
 * creates when needed. The buffer is sent in one call when a receipt finishes or just before a
 * bitmap, so the text stays ahead of the image. Connect must run first, because it is the only
 * place the printer service is set, and it sets it only when the manager also implements IPrinter.
 * Line feeds, plain text, barcodes and image loading are accepted and ignored, each returning
 * true.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Infrastructure.Devices.Printer.Base;
using MelveDex.Engine.Domain.ExternalAccessoryManagement;
using MelveDex.Engine.Domain.Printer;
using LSRetail.Omni.Domain.DataModel.Base.Printer;


namespace Infrastructure.Devices.Printer.PedPrinter
    {
    public class Printer : PrinterBase
        {
        private IEAManagement eaManagement;
        /// <summary>
        /// Null until the first Print and null again after each flush; PrintBuffer treats null and
        /// empty alike.
        /// </summary>
        private List<MelveDex.Engine.Domain.EFT.ReceiptLine> printBuffer;
        private IPrinterService printerService;
        public override PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.Folder;

        public Printer(IEAManagement eaManagement)
            {
            this.eaManagement = eaManagement;
            }

        public override Task<bool> IsConnected()
            {
            // Reports false even after a successful Connect.
            return Task.FromResult(false);
            }

        public override async Task<bool> Connect(string connectionString)
            {
            if (eaManagement is IPrinter printer)
                {
                printerService = printer.GetPrinterService();
                // The connection string is handed to the service as its absolute path.
                printerService.SetAbsolutePath(connectionString);

                await printerService.OpenPrinterConnection();
                }

            // Returns true whether or not the manager offered a printer service.
            return true;
            }

        public override Task<bool> Disconnect()
            {
            return Task.FromResult(true);
            }

        public override Task<bool> Print(string text, FontType fontType, FontSize fontSize)
            {
            if (printBuffer == null)
                {
                printBuffer = new List<MelveDex.Engine.Domain.EFT.ReceiptLine>();
                }

            printBuffer.Add(new MelveDex.Engine.Domain.EFT.ReceiptLine
                {
                Line = text,
                TextWeight = MapFontType(fontType),
                TextSize = MapFontSize(fontSize, fontType)
                });

            return Task.FromResult(true);
            }

        public override Task<bool> PrintLineFeed()
            {
            return Task.FromResult(true);
            }

        public override Task<bool> Print(string text)
            {
            return Task.FromResult(true);
            }

        public override async Task<bool> PrintBitmap(Bitmap bitmap)
            {
            bool success = false;
            // If the flush fails, the bitmap is not printed and false is returned.
            bool clearBuffer = await PrintBuffer();

            if (clearBuffer)
                {
                success = await printerService.PrintBitmap(bitmap, BitmapType.Left);
                }

            return success;
            }

        public override Task<bool> LoadImageToPrinter(Bitmap bitmap, int width, int level, int keyCode)
            {
            return Task.FromResult(true);
            }

        public override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
            {
            return Task.FromResult(true);
            }

        public override async Task<bool> PrintReceipt(List<PrintLine> receipt)
            {
            await base.PrintReceipt(receipt);

            // The result reflects only the flush of the buffered lines.
            return await PrintBuffer();
            }
        private async Task<bool> PrintBuffer()
            {
            // Nothing buffered counts as success, which lets PrintBitmap go straight to the image.
            if (printBuffer == null || printBuffer.Count == 0)
                {
                return true;
                }

            bool success = false;

            // If the manager is not an IPrinter, the lines stay buffered and false is returned.
            if (eaManagement is IPrinter printer)
                {
                try
                    {
                    success = await printerService.PrintReceipt(printBuffer);
                    }
                finally
                    {
                    // The buffer is dropped even when the service throws, so a failed receipt is
                    // not resent with the next one.
                    printBuffer = null;
                    }
                }

            return success;
            }


        /// <summary>
        ///     Map font size to font size in SDK
        /// </summary>
        private MelveDex.Engine.Domain.EFT.TextSize MapFontSize(FontSize fontSize, FontType fontType)
            {
            // Barcode text is always Large, whatever size was asked for.
            if (fontType == FontType.Barcode)
                {
                return MelveDex.Engine.Domain.EFT.TextSize.Large;
                }
            else
                {
                switch (fontSize)
                    {
                    case FontSize.Large:
                        return MelveDex.Engine.Domain.EFT.TextSize.Large;
                    case FontSize.Small:
                        return MelveDex.Engine.Domain.EFT.TextSize.Small;
                    default:
                        // Normal and any other size map to Medium.
                        return MelveDex.Engine.Domain.EFT.TextSize.Medium;
                    }
                }
            }

        /// <summary>
        ///     Map font weight to static setting than can be used in SDK
        /// </summary>
        private MelveDex.Engine.Domain.EFT.TextWeight MapFontType(FontType fontType)
            {
            switch (fontType)
                {
                case FontType.Bold:
                    return MelveDex.Engine.Domain.EFT.TextWeight.Bold;
                // Every type other than Bold, including Reverse, prints at Normal weight.
                default:
                    return MelveDex.Engine.Domain.EFT.TextWeight.Normal;
                }
            }
        }
    }
