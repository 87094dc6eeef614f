using System.Xml.Serialization;

namespace LSRetail.Omni.Domain.DataModel.Pos.Utils
{
    /// <summary>Features of this point-of-sale build.</summary>
    public static class MPOSFeatures
    {
        /// <summary>Sales can go on while the server cannot be reached.</summary>
        public static bool AllowOffline { get; set; } = true;
        /// <summary>Asks before printing the sale receipt instead of always printing it.</summary>
        public static bool ReceiptPrintingOptional { get; set; } = false;
        /// <summary>Offers an e-mail receipt after a sale.</summary>
        public static bool EmailReceipt { get; set; } = true;
        public static bool PrintPaymentReceiptsWithRetailTransactionReceipt { get; set; } = false;
    }

    /// <summary>The content of a member card's QR code (XML).</summary>
    public class QRCodeObject
    {
        [XmlElement("CardId")]
        public string CardId { get; set; }
    }
}
