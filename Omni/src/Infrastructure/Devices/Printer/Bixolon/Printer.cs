using Infrastructure.Devices.Printer.Base;

namespace Infrastructure.Devices.Printer.Bixolon
{
    /// <summary>Bixolon SRP-350 receipt printer (80 mm, with cutter) over Bluetooth.</summary>
    public class Printer : EscPosBluetoothPrinter
    {
        protected override int PrintWidthDots => 512;

        // ESC d 4: feed four lines; GS V 66 0: feed to the cutter and cut.
        protected override byte[] FeedAndCutCommand => new byte[] { 0x1B, 0x64, 0x04, 0x1D, 0x56, 0x42, 0x00 };
    }
}
