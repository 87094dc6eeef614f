namespace LSRetail.Omni.Domain.DataModel.Base.Retail.SpecialCase
{
    /// <summary>A customer known by id only (e.g. in a restored sale); the screens fetch the rest.</summary>
    public class UnknownCustomer : Customer
    {
        public UnknownCustomer() { }
        public UnknownCustomer(string id) : base(id) { }
    }
}
