using Infrastructure.Devices.Printer.Base;

namespace Infrastructure.Devices.Printer.ZQ110
{
    /// <summary>Zebra ZQ110 mobile receipt printer (58 mm, tear bar, no cutter) over Bluetooth in ESC/POS mode.</summary>
    public class Printer : EscPosBluetoothPrinter
    {
        protected override int PrintWidthDots => 384;

        // ESC d 5: feed past the tear bar.
        protected override byte[] FeedAndCutCommand => new byte[] { 0x1B, 0x64, 0x05 };
    }
}
