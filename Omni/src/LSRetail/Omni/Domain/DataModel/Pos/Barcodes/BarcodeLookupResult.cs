using LSRetail.Omni.Domain.DataModel.Pos.Items;

namespace LSRetail.Omni.Domain.DataModel.Pos.Barcodes
{
    /// <summary>The item a barcode names and the quantity a barcode mask read from it.</summary>
    public class BarcodeLookupResult
    {
        public RetailItem RetailItem { get; set; }
        public decimal Qty { get; set; } = 1;
    }
}
