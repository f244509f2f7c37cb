/*
 * Groups the services for financial requests, their items, documents and marketplaces, each bound
 * to one entity set and delegating to the shared query, get, post and patch helpers. Requests load
 * their Items by default, and documents load invoices only when asked. The origin and teller
 * services hold only the client.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace FenroRio.Services.FInancial
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class FinancialRequestService : EntityService<FinancialRequest>
    {
        public FinancialRequestService(FenroRioServiceClient client) : base(client, "FinancialRequests", "Items")
        {
        }

        /// <summary>
        /// Newest first by CreatedAt, 12 per page by default, limited to the data store and the
        /// customer's e-mail; a null e-mail is sent as Customer/Email eq null.
        /// </summary>
        public Task<List<FinancialRequest>> GetAllByDataStoreId(string dataStoreId, string customerEmail, Expression<Func<FinancialRequest, bool>> filter = null, int skip = 0, int take = 12)
            => Query(filter, x => x.CreatedAt, true, skip, take, scope: new (string, object)[] { ("DataStoreId", dataStoreId), ("Customer/Email", customerEmail) });

        public Task<FinancialRequest> GetById(string id) => Get(id);

        public Task<FinancialRequest> Create(CreateFinancialRequestCommand cmd) => Post(cmd);

        /// <summary>
        /// Uses the command's Id as the key and sends the whole command as the PATCH body; a 404
        /// returns null.
        /// </summary>
        public Task<FinancialRequest> Update(UpdateFinancialRequestCommand cmd) => Update(cmd.Id, cmd);
    }

    public class FinancialRequestItemService : EntityService<FinancialRequestItem>
    {
        public FinancialRequestItemService(FenroRioServiceClient client) : base(client, "FinancialRequestItems")
        {
        }

        /// <summary>
        /// Sends every command in one PATCH to UpdateMany; a null reply becomes an empty list.
        /// </summary>
        public Task<List<FinancialRequestItem>> UpdateList(List<UpdateFinancialRequestItemCommand> commands) => UpdateMany(commands);
    }

    public class FinancialDocumentService : EntityService<FinancialDocument>
    {
        public FinancialDocumentService(FenroRioServiceClient client) : base(client, "FinancialDocuments")
        {
        }

        /// <summary>
        /// With expand true the FinancialInvoices navigation is loaded; otherwise no $expand is
        /// sent, because this service has no default.
        /// </summary>
        public Task<FinancialDocument> GetById(string id, bool expand = false) => Get(id, expand ? "FinancialInvoices" : null);
    }

    public class FinancialOriginService : ServiceBase
    {
        public FinancialOriginService(FenroRioServiceClient client) : base(client)
        {
        }
    }

    public class FinancialTellerService : ServiceBase
    {
        public FinancialTellerService(FenroRioServiceClient client) : base(client)
        {
        }
    }

    public class MarketplaceService : EntityService<Marketplace>
    {
        public MarketplaceService(FenroRioServiceClient client) : base(client, "Marketplaces")
        {
        }

        /// <summary>
        /// Returns the data store's first marketplace, or null if there is none.
        /// </summary>
        public Task<Marketplace> GetByDataStoreId(string dataStoreId) => First(("DataStoreId", dataStoreId));
    }
}
