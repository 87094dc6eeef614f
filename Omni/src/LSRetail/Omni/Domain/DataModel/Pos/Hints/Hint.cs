namespace LSRetail.Omni.Domain.DataModel.Pos.Hints
{
    /// <summary>A hint shown to a staff member, a number of times more.</summary>
    public class Hint
    {
        public enum HintTypes { Pos_SaleLine_No_Sales_Lines, RetailItemDetailStock, RetailItemDetailQty }

        public string StaffId { get; set; }
        public HintTypes HintType { get; set; }
        public int ShowCountLeft { get; set; }
    }
}
