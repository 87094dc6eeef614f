namespace LSRetail.Omni.Domain.DataModel.Base.Requests
{
    /// <summary>Stock of an item in one store.</summary>
    public class InventoryResponse
    {
        public string StoreId { get; set; }
        public string ItemId { get; set; }
        public string VariantId { get; set; }
        public decimal QtyActualInventory { get; set; }
    }
}
