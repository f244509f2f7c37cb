/*
 * Looks customers up by e-mail or by data store, and creates or patches them.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.SalesOrder
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class CustomerService : EntityService<Customer>
    {
        public CustomerService(FenroRioServiceClient client) : base(client, "Customers")
        {
        }

        /// <summary>
        /// Calls the ByEmail action with the e-mail as an escaped parameter; a 404 returns null.
        /// </summary>
        public Task<Customer> GetByEmail(string email) => NullIfNotFound(Invoke<Customer>(HttpMethod.Get, "ByEmail", null, Param("email", email)));

        public Task<Customer> Create(CreateCustomerCommand cmd) => Post(cmd);

        public Task<Customer> Update(UpdateCustomerCommand cmd) => Update(cmd.Id, cmd);

        /// <summary>
        /// Sends no paging options, so the result is whatever the service lists for the store.
        /// </summary>
        public Task<List<Customer>> GetAllCustomerByDadaStoreId(string dataStoreId) => Query(scope: ("DataStoreId", dataStoreId));
    }
}
