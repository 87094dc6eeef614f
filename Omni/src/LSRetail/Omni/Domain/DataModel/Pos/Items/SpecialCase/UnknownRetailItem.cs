namespace LSRetail.Omni.Domain.DataModel.Pos.Items.SpecialCase
{
    /// <summary>An item not found locally: only the id or code asked for is known.</summary>
    public class UnknownRetailItem : RetailItem
    {
        public UnknownRetailItem() { }
        public UnknownRetailItem(string id) : base(id) { }
    }
}
