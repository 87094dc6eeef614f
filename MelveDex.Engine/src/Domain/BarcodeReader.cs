/*
 * Contracts for plug-ins whose device can scan: IBarcodeReader hands out a scanner service, which
 * is powered on and off and raises BarcodeRead with each code and its type.
 */
namespace MelveDex.Engine.Domain.BarcodeReader
{
    public enum BarcodeType { Barcode, QRCode, Code128 }

    public delegate void BarcodeReadEventHandler(string code, BarcodeType type);

    /// <summary>A plug-in whose payment device also scans.</summary>
    public interface IBarcodeReader
    {
        IBarcodeReaderService GetBarcodeReaderService();
    }

    public interface IBarcodeReaderService
    {
        event BarcodeReadEventHandler BarcodeRead;
        void PowerOn();
        void PowerOff();
        bool OverrideScanEvent();
    }
}
