/*
 * Passes customer searches and lookups by id to a server-side repository. CustomerService adds
 * nothing but a guard against null search text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LSRetail.Omni.Domain.DataModel.Base.Retail;

namespace LSRetail.Omni.Domain.Services.Pos.Customers
{
    /// <summary>Customers on the server.</summary>
    public interface ICustomerRepository
    {
        Task<List<Customer>> SearchAsync(CustomerSearchType searchType, string text, int maxResults);
        /// <summary>The customer; null if there is none by that id.</summary>
        Task<Customer> GetByIdAsync(string id);
    }

    public class CustomerService
    {
        private readonly ICustomerRepository repository;

        public CustomerService(ICustomerRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// A null search text is sent as an empty string, so the repository never receives null
        /// text. What an empty text matches is up to the repository.
        /// </summary>
        public Task<List<Customer>> CustomerSearchAsync(CustomerSearchType searchType, string text, int maxResults) =>
            repository.SearchAsync(searchType, text ?? string.Empty, maxResults);

        public Task<Customer> CustomerGetByIdAsync(string id) => repository.GetByIdAsync(id);
    }
}
