/*
 * Declares a customer that can be attached to a sale and the ways customers can be searched; every
 * new customer starts with an empty Address, so its fields can be read without a null check.
 */
namespace LSRetail.Omni.Domain.DataModel.Base.Retail
{
    public enum CustomerSearchType { All, Phone, Email, Name }

    /// <summary>A customer account that can be attached to a sale.</summary>
    public class Customer
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ReceiptEmail { get; set; }
        public Address Address { get; set; } = new Address();

        public Customer()
        {
        }

        /// <summary>
        /// Sets only the id and leaves the rest null, which is how UnknownCustomer is built.
        /// </summary>
        public Customer(string id)
        {
            Id = id;
        }
    }
}
