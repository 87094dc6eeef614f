/*
 * Declares a store with its address and currency; Address starts empty so it can be read without a
 * null check, while Currency stays null until set.
 */
using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.DataModel.Base.Setup
{
    public class Store
    {
        public string Id { get; set; }
        public string Description { get; set; }
        public Address Address { get; set; } = new Address();
        public Currency Currency { get; set; }

        public Store()
        {
        }

        public Store(string id)
        {
            Id = id;
        }
    }
}
