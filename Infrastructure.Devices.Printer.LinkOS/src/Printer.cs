using System;
using Android.Bluetooth;
using Android.Graphics;
using Infrastructure.Devices.Printer.Base;
using Infrastructure.Devices.Printer.Base.Utils;
using LinkOS.Plugin;
using LinkOS.Plugin.Abstractions;
using LSRetail.Omni.Domain.DataModel.Base.Printer;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Exception = System.Exception;
using Math = System.Math;
using Convert = System.Convert;

namespace Infrastructure.Devices.Printer.LinkOS
{
    public class Printer : PrinterBase
    {
        private const string Start = "^XA^POI";
        private const string End = "^XZ";
        private const string FieldSeparator = "^FS";
        private const string FieldData = "^FD"; 
        private readonly int paperSizeInMillimeters;
        private int printerPrintWidth;
        protected IDiscoveredPrinter myPrinter;
        private IConnection connection;
        private BluetoothDevice device;

        public override PrinterConnectionTypes ConnectionType => PrinterConnectionTypes.Bluetooth;
        public override bool UsesPrinterWidth => true;

        public string BluetoothAddressSelected { get; set; }

        public Printer(int paperSizeInMillimeters)
        {
            this.paperSizeInMillimeters = paperSizeInMillimeters;                 
            BluetoothAddressSelected = string.Empty;
        }

        public override Task<bool> Connect(string connectionString)
        {
            BluetoothAddressSelected = connectionString;
            try
            {
                OpenPrinterConnection();
            }
            catch (Exception)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
        public override Task<bool> Disconnect()
        {
            ClosePrinterConnection();
            return Task.FromResult(true);
        }

        public override Task<bool> IsConnected()
        {
            if (connection == null)
            {
                return Task.FromResult(false);
            }
            return Task.FromResult(connection.IsConnected);
        }

        public override Task<bool> LoadImageToPrinter(Bitmap bitmap, int width, int level, int keyCode)
        {
            return Task.FromResult(true);
        }

        public override Task<bool> Print(string text, FontType fontType, FontSize fontSize)
        {
            try
            {
                if (device == null || connection == null)
                    OpenPrinterConnection();

                if (!connection.IsConnected)
                {
                    connection.Open();
                }

                string toSend = GetNormalText(text, fontSize, fontType);
                connection.Write(GetBytes(toSend));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
            }
            return Task.FromResult(true);
        }

        public override Task<bool> Print(string text)
        {
            return Task.FromResult(true);
        }

        public override Task<bool> PrintBarCode(string data, BarcodeSystem barcodeSystem, int width, int height, int characterPosition)
        {
            try
            {
                if (device == null || connection == null)
                    OpenPrinterConnection();

                if (!connection.IsConnected)
                {
                    connection.Open();
                }

                string barcodeString = GetBarcode(data, barcodeSystem, width, height);
                connection.Write(GetBytes(barcodeString));
                PostPrintCheckStatus(connection);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (connection != null && connection.IsConnected)
                    connection.Close();
            }
            return Task.FromResult(true);
        }

        public override Task<bool> PrintBitmap(Bitmap bitmap)
        {
            if (device == null || connection == null)
                OpenPrinterConnection();

            CheckPrinterLanguage(connection);
            PreCheckPrinterStatus(connection);
            connection.Write(GetBytes(Start + $"^LL{bitmap.Height}" + "^FO0,0" + End));
            IZebraPrinter printer = ZebraPrinterFactory.Current.GetInstance(connection);
            printer.PrintImage(bitmap, (printerPrintWidth - bitmap.Width) / 2, 0, bitmap.Width, bitmap.Height, false);

            return Task.FromResult(true);
        }

        public override Task<bool> PrintLineFeed()
        {
            return Task.FromResult(true);
        }

        private void CheckPrinterResolution()
        {
            if (printerPrintWidth != 0)
                return;
            if (!connection.IsConnected)
                connection.Open();

            byte[] response = connection.SendAndWaitForResponse(GetBytes("~HI"), 500, 100, null);

            string responseText = Encoding.UTF8.GetString(response, 0, response.Length);
            string[] identification = responseText.Split(',');
            var dpm = Convert.ToInt32(identification[2]);
            this.printerPrintWidth = dpm * this.paperSizeInMillimeters;
        }

        private void CheckPrinterLanguage(IConnection connection)
        {
            if (!connection.IsConnected)
                connection.Open();

            byte[] response = connection.SendAndWaitForResponse(GetBytes("! U1 getvar \"device.languages\"\r\n"), 500, 100, null);
            string responseText = Encoding.UTF8.GetString(response, 0, response.Length);

            if (responseText.Contains("line_print"))
            {
                // Printer to ZPL Control Language
            }
            else if (responseText.Contains("zpl"))
            {
                return;
            }

            connection.Write(GetBytes("! U1 setvar \"device.languages\" \"zpl\"\r\n"));
            // Wait to make sure the setvar worked
            byte[] response2 = connection.SendAndWaitForResponse(GetBytes("! U1 getvar \"device.languages\"\r\n"), 500, 100, null);
            responseText = Encoding.UTF8.GetString(response2, 0, response2.Length);

            if (!responseText.Contains("zpl"))
            {
                string message = "Printer language not set. Not a ZPL printer.";
                throw new ApplicationException(message);
            }
        }

        private void PreCheckPrinterStatus(IConnection connection)
        {
            IZebraPrinter printer = ZebraPrinterFactory.Current.GetInstance(connection);
            IPrinterStatus printerStatus = printer.CurrentStatus;

            if (!printerStatus.IsReadyToPrint)
            {
                string message = "Unable to print. Printer is " + printerStatus.Status;
                throw new ApplicationException(message);
            }
        }

        private void PostPrintCheckStatus(IConnection connection)
        {
            IZebraPrinter printer = ZebraPrinterFactory.Current.GetInstance(connection);
            IPrinterStatus printerStatus = printer.CurrentStatus;
            // Give time to print
            while (printerStatus.NumberOfFormatsInReceiveBuffer > 0 && printerStatus.IsReadyToPrint)
            {
                printerStatus = printer.CurrentStatus;
            }

            if (!printerStatus.IsReadyToPrint)
            {
                string message = "Error during print. Printer status: " + printerStatus.Status;
                throw new ApplicationException(message);
            }
        }

        private byte[] GetBytes(string str)
        {
            return Encoding.UTF8.GetBytes(str);
        }

        private void ConnectToBluetooth(string bluetoothAddress)
        {
            BluetoothAdapter b = BluetoothAdapter.DefaultAdapter;

            if (b == null)
                throw new Exception("No Bluetooth adapter found.");
            if (!b.IsEnabled)
                throw new Exception("Bluetooth adapter is not enabled.");

            if (string.IsNullOrEmpty(bluetoothAddress))
            {
                device = b.BondedDevices.FirstOrDefault(x => x.Name != null && x.Name.Contains("XXRAJ"));
                if (device == null)
                    throw new BluetoothException("Named device not found.");
            }
            else
            {
                device = b.BondedDevices.FirstOrDefault(x => x.Address == bluetoothAddress);
                if (device == null)
                    throw new BluetoothException("Bluetooth name not found. Starts with: " + bluetoothAddress);
            }
        }

        private void OpenPrinterConnection()
        {
            try
            {
                if (device == null)
                {
                    ConnectToBluetooth(BluetoothAddressSelected);
                }
                if (connection == null)
                {
                    connection = global::LinkOS.Plugin.ConnectionBuilder.Current.Build("BT:" + device.Address);
                }
                if (!connection.IsConnected)
                {
                    connection.Open();
                    CheckPrinterLanguage(connection);
                    PreCheckPrinterStatus(connection);
                    CheckPrinterResolution();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void ClosePrinterConnection()
        {
            if (connection != null && connection.IsConnected)
            {
                connection.Close();
            }
        }

        private string QRCode(string text)
        {
            // Alphanumeric model 2
            const string commandFieldStart = "^XA^LL300^FO70,10^BQ,2,10^FDQA,";
            const string commandFieldEnd = "^FS^XZ";

            // ZPL start of label commands:

            // XA: 'Start Format'    Indicates the beginning of a label format
            // LL<length>      Label Length   Determines the length of the label based on the number of dots per millimeter of the ptr. head
            // FO<x-axis>,<y-axis>  Field Origin  Sets the upper-left corner of the label area.
            // ^BQ,<model number: 2 or 1>,<magnification: 1-10>
            // ^FD QA,<barcode string>
            // ^FS   'Field Indicates the end of a field definition. Field Separator'
            // ^XZ   'End Format' Indicates the end of a label format

            return commandFieldStart + text + commandFieldEnd;
        }

        private string GetBarcode(string text, BarcodeSystem barcodeSystem, int width, int height)
        {
            string fo = "^FO0,10";
            var ll = "";
            string barcode = "";
            int barWidth = 0;
            switch (barcodeSystem)
            {
                case BarcodeSystem.Code39:
                    barcode += $"^B3N,N,{height},Y,N";
                    barcode += FieldData + text + FieldSeparator;
                    barWidth = (text.Length * 13 + 13 + 13) * width;
                    ll = $"^LL{height + 40}";
                    if (barWidth > printerPrintWidth)
                    {
                        width = (int)Math.Floor(((double)printerPrintWidth / (double)barWidth) * width);
                        barWidth = (text.Length * 13 + 13 + 13) * width;
                    }
                    fo = $"^FO{(this.printerPrintWidth - barWidth) / 2},10";
                    break;
                case BarcodeSystem.UPCA:
                    barcode += $"^BUN,{height},Y,N,N";
                    barcode += FieldData + text + FieldSeparator;
                    barWidth = (text.Length * 11 + 22 + 11) * width;
                    ll = $"^LL{height + 40}";
                    if (barWidth > printerPrintWidth)
                    {
                        width = (int)Math.Floor(((double)printerPrintWidth / (double)barWidth) * width);
                        barWidth = (text.Length * 11 + 22 + 11) * width;
                    }
                    fo = $"^FO{(this.printerPrintWidth - barWidth) / 2},10";
                    break;
                case BarcodeSystem.Code128:
                    break;
                case BarcodeSystem.UPCE:
                    break;
                case BarcodeSystem.EAN8:
                    break;
                case BarcodeSystem.EAN7:
                    break;
                case BarcodeSystem.QR:
                    break;
                case BarcodeSystem.NorAmerican:
                    break;
                case BarcodeSystem.Code39Full:
                    break;
                case BarcodeSystem.USPS:
                    break;
                case BarcodeSystem.PDF417:
                    break;
            }

            // ZPL start of barcode label commands:

            // XA: 'Start Format'    Indicates the beginning of a label format
            // FO<x-axis>,<y-axis>  Field Origin  Sets the upper-left corner of the label area.

            // ^BY: Bar Code Field  Defines the default values for bar code fields.
            // ^B3: Code 39
            // Orientation: // 'N' - No rotation, 'R' - Rotation clockwise 90 degrees, 'I' - Rotation 180 degrees. 'B' - Reads from bottom up, rotated 270 degrees
            // Interpretation line:  // optional, 'Y' will print the human readible text under the bar code, 'N ' will not print

            // ^FD: 'Field Data'   data to display on label Field Data, write to same line as text
            // ^FS   'Field Indicates the end of a field definition. Field Separator'
            // ^XZ   'End Format' Indicates the end of a label format

            string barAttr = $"^BY{width},2"; // ^BY default values: module width, wide bar to narrow bar ratio
            return Start + fo + barAttr + ll + barcode + End;
        }

        private string GetNormalText(string text, FontSize fontSize, FontType fontType)
        {
            const string fo = "^FO1,10"; // FO<x - axis >, <y-axis> Field Origin Sets the upper-left corner of the label area.

            const string backFo = "^FO2,11"; // FO for backside print, to cover up background printed text

            const string ci = "^CI28"; // ^CI Character Set Change Specifies the Unicode encoding zpl2 for UTF - 8
            string ll = "^LL30"; // ^LL Label Length Determines the overall length of the label. Sets the length of the label based on the number of dots per millimeter in the printer. The value you enter must be equal to or less than your specified label length minus one. 1 inch = 25.4 mm

            string fontAttr = string.Empty;

            if (this.printerPrintWidth >= 576)
            {
                if (fontSize == FontSize.Small)
                {
                    fontAttr = "^AAN,2,2";
                    ll = "^LL30";
                }
                else if (fontSize == FontSize.Normal)
                {
                    fontAttr = "^AAN,15,12";
                    ll = "^LL30";
                }
                else if (fontSize == FontSize.Large)
                {
                    fontAttr = "^AAN,0,20";
                    ll = "^LL40";
                }
            }
            else
            {
                if (fontSize == FontSize.Small)
                {
                    fontAttr = "^AAN,10,6";
                    ll = "^LL30";
                }
                else if (fontSize == FontSize.Normal)
                {
                    fontAttr = "^AB,N";
                    ll = "^LL30";
                }
                else if (fontSize == FontSize.Large)
                {
                    fontAttr = "^AF,N,8,8";
                    ll = "^LL40";
                }
            }

            if (fontType == FontType.Reverse)
            {
                return Start + ll + fo + fontAttr + FieldData + text + FieldSeparator + backFo + fontAttr + FieldData + text + FieldSeparator + End;
            }
            return Start + ci + ll + fo + fontAttr + FieldData + text + FieldSeparator + End;
        }

        private string LineFeed()
        {
            return Start + "^LL60^FO1,10" + "^AD,N" + FieldData + "   " + FieldSeparator + End;
        }

        private string SolidLine()
        {
            return Start + "^LL60" + "^FO1,10" + "^AP,N" + FieldData + string.Empty.PadRight(49, '_') + FieldSeparator + End;
        }
    }
}
