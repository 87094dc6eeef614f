namespace LSRetail.Omni.Domain.DataModel.Base.Printer
{
    public enum PrintLineType { Normal, Barcode, FeedAndCut }

    public enum FontType { Normal, Bold, Reverse, Barcode }

    public enum FontSize { Normal, Small, Large }

    public enum BarcodeSystem { Code39, UPCA, Code128, UPCE, EAN8, EAN7, QR, NorAmerican, Code39Full, USPS, PDF417 }

    /// <summary>One line of a receipt or report as the printers take it.</summary>
    public class PrintLine
    {
        public PrintLineType LineType { get; set; }
        public string Text { get; set; }
        public FontType FontType { get; set; }
        public FontSize FontSize { get; set; }
    }
}
