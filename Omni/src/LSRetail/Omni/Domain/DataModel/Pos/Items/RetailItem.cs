using System.Collections.Generic;
using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.DataModel.Pos.Items
{
    /// <summary>An item as the point of sale sells it, with the variant chosen for the sale.</summary>
    public class RetailItem : Item
    {
        public bool Blocked { get; set; }
        public bool CrossSellingExists { get; set; }
        public VariantRegistration SelectedVariant { get; set; }
        public List<VariantRegistration> Variants { get; set; } = new List<VariantRegistration>();
        public List<ImageView> Images { get; set; } = new List<ImageView>();

        public RetailItem() { }
        public RetailItem(string id) : base(id) { }
    }

    /// <summary>A slot of the PLU menu: page, place on the 3x3 page, item.</summary>
    public class PLUMenuRetailItem
    {
        public int PageId { get; set; }
        public int PageIndex { get; set; }
        public RetailItem Item { get; set; }
    }
}
