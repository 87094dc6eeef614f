/*
 * Maps customer search and lookup onto the CustomerSearch and CustomerGetById operations. The
 * anonymous object's property names become the JSON argument names, and the search type is sent as
 * its enum name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base.Retail;
using LSRetail.Omni.Domain.Services.Pos.Customers;
using LSRetail.Omni.Infrastructure.Data.Omniservice.Base;

namespace LSRetail.Omni.Infrastructure.Data.Omniservice.Pos.Customers
{
    public class CustomerRepository : ICustomerRepository
    {
        public Task<List<Customer>> SearchAsync(CustomerSearchType searchType, string text, int maxResults) =>
            WebService.CallAsync<List<Customer>>("CustomerSearch", new { searchType = searchType.ToString(), text, maxResults });

        public Task<Customer> GetByIdAsync(string id) =>
            WebService.CallAsync<Customer>("CustomerGetById", new { id });
    }
}
