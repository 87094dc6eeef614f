/*
 * Checks the exact bytes two Bluetooth printer drivers write for each print call. A fake bonded
 * device, under an address unique to each test instance, records every write and answers status
 * queries. The ZPL driver is checked through the first write after connecting; the ESC/POS driver
 * through the single write each line produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Bluetooth;
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using Xunit;

namespace Tests.Devices
{
    /// <summary>What the Bluetooth printer drivers send for a line: LinkOS (ZPL, part 003) and ESC/POS (Bixolon, ZQ110).</summary>
    public class PrinterDriverTests
    {
        /// <summary>
        /// Every write the fake device receives, in order, including the queries a driver makes
        /// while connecting.
        /// </summary>
        private readonly List<byte[]> sent = new List<byte[]>();
        /// <summary>
        /// DefaultAdapter's BondedDevices list outlives a test, so each instance registers its own
        /// address. That keeps every test writing into its own sent list.
        /// </summary>
        private readonly string address = "T:" + Guid.NewGuid().ToString("N");

        public PrinterDriverTests()
        {
            // A Zebra at 8 dots/mm: ready, speaks ZPL; any other printer takes the bytes.
            BluetoothAdapter.DefaultAdapter.BondedDevices.Add(new BluetoothDevice("test", address, data =>
            {
                // The reply depends on which command text the write contains; a write matching
                // none of them gets an empty reply.
                sent.Add(data);
                string s = Encoding.ASCII.GetString(data);
                return Encoding.ASCII.GetBytes(s.Contains("~HI") ? "\u0002ZQ520,V1,8,8192KB\u0003" : s.Contains("getvar") ? "\"zpl\""
                    : s.Contains("~HS") ? "\u0002030,0,0,0245,000,0,0,0,000,0,0,0\u0003\u0002000,0,0,0,0,2,4,0,00000000,1,000\u0003\u00021234,0\u0003" : "");
            }));
        }

        /// <summary>
        /// Connects synchronously, then clears sent so the handshake queries are dropped. Only the
        /// first write made by print is returned, decoded as UTF-8.
        /// </summary>
        private string Zpl(int paperMillimeters, Func<Infrastructure.Devices.Printer.LinkOS.Printer, object> print)
        {
            var printer = new Infrastructure.Devices.Printer.LinkOS.Printer(paperMillimeters);
            Assert.True(printer.Connect(address).Result);
            sent.Clear();
            print(printer);
            return Encoding.UTF8.GetString(sent.First());
        }

        [Fact]
        public void LinkOS_sends_a_label_a_line_in_the_font_of_its_size_for_the_paper_width()
        {
            // The paper width and the font size together pick the ZPL font and label length: at 48
            // mm Normal/Small uses ^AAN,10,6 with ^LL30, and at 80 mm Normal/Normal uses
            // ^AAN,15,12. Large sizes lengthen the label to ^LL40. At 80 mm, Reverse prints the
            // text twice, the second copy one dot right and one dot down, and leaves out ^CI28.
            Assert.Equal("^XA^POI^CI28^LL30^FO1,10^AAN,10,6^FDTotal^FS^XZ", Zpl(48, p => p.Print("Total", FontType.Normal, FontSize.Small).Result));
            Assert.Equal("^XA^POI^CI28^LL30^FO1,10^AB,N^FDTotal^FS^XZ", Zpl(48, p => p.Print("Total", FontType.Bold, FontSize.Normal).Result));
            Assert.Equal("^XA^POI^CI28^LL40^FO1,10^AF,N,8,8^FDTotal^FS^XZ", Zpl(48, p => p.Print("Total", FontType.Barcode, FontSize.Large).Result));
            Assert.Equal("^XA^POI^CI28^LL30^FO1,10^AAN,15,12^FDTotal^FS^XZ", Zpl(80, p => p.Print("Total", FontType.Normal, FontSize.Normal).Result));
            Assert.Equal("^XA^POI^LL40^FO1,10^AAN,0,20^FDTotal^FS^FO2,11^AAN,0,20^FDTotal^FS^XZ", Zpl(80, p => p.Print("Total", FontType.Reverse, FontSize.Large).Result));
        }

        [Fact]
        public void LinkOS_prints_UPC_A_as_UPC_A()
        {
            // UPC-A maps to the ^BU command, using the height of 60 passed in.
            Assert.Contains("^BUN,60,Y,N,N^FD012345678905^FS", Zpl(48, p => p.PrintBarCode("012345678905", BarcodeSystem.UPCA, 2, 60, 2).Result));
        }

        [Fact]
        public async System.Threading.Tasks.Task LinkOS_prints_a_bitmap_without_an_earlier_connect_centred_on_the_paper()
        {
            // Only BluetoothAddressSelected is set, so PrintBitmap has to connect by itself.
            var printer = new Infrastructure.Devices.Printer.LinkOS.Printer(48) { BluetoothAddressSelected = address };

            Assert.True(await printer.PrintBitmap(Android.Graphics.Bitmap.CreateBitmap(16, 2, Android.Graphics.Bitmap.Config.Argb8888)));

            // At 8 dots/mm a 48 mm paper is 384 dots wide; centring 16 dots gives (384 - 16) / 2 =
            // 184. Sixteen pixels pack into 2 bytes per row, and 2 rows make 4 bytes, hence
            // ^GFA,4,4,2.
            Assert.Contains(sent, d => Encoding.ASCII.GetString(d).StartsWith("^XA^FO184,0^GFA,4,4,2,"));
        }

        [Fact]
        public async System.Threading.Tasks.Task EscPos_sets_size_font_emphasis_and_reverse_for_each_line_then_resets_them()
        {
            var printer = new Infrastructure.Devices.Printer.Bixolon.Printer();
            Assert.True(await printer.Connect(address));
            // Prints "A" (0x41) and expects the line, newline and reset to arrive as one write.
            byte[] Line(FontType type, FontSize size)
            {
                sent.Clear();
                Assert.True(printer.Print("A", type, size).Result);
                return sent.Single();
            }
            // Size, font, emphasis and reverse all set back to 0. It follows every line, so no
            // style carries over to the next.
            byte[] reset = { 0x1D, 0x21, 0, 0x1B, 0x4D, 0, 0x1B, 0x45, 0, 0x1D, 0x42, 0 };

            // The order is GS ! (size), ESC M (font), ESC E (emphasis), GS B (reverse), text, LF.
            // Bold sets emphasis 1, Small selects font 1, Large sets size 0x11 (double width and
            // height), and Reverse sets GS B 1.
            Assert.Equal(new byte[] { 0x1D, 0x21, 0, 0x1B, 0x4D, 0, 0x1B, 0x45, 0, 0x1D, 0x42, 0, 0x41, 0x0A }.Concat(reset), Line(FontType.Normal, FontSize.Normal));
            Assert.Equal(new byte[] { 0x1D, 0x21, 0, 0x1B, 0x4D, 1, 0x1B, 0x45, 1, 0x1D, 0x42, 0, 0x41, 0x0A }.Concat(reset), Line(FontType.Bold, FontSize.Small));
            Assert.Equal(new byte[] { 0x1D, 0x21, 0x11, 0x1B, 0x4D, 0, 0x1B, 0x45, 0, 0x1D, 0x42, 1, 0x41, 0x0A }.Concat(reset), Line(FontType.Reverse, FontSize.Large));
        }
    }
}
