/*
 * Reads, creates and deletes publications, with their DataItem expanded.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Publication
{
    using FenroRio.Core.Data.DataModels;

    public class PublicationService : EntityService<Publication>
    {
        public PublicationService(FenroRioServiceClient client) : base(client, "Publications", "DataItem")
        {
        }

        public Task<List<Publication>> GetAllByDataStoreId(string dataStoreId, bool showOnlyPaidDataItems, int skip, int take, string oDataQuery = null)
            => Query(null, null, false, skip, take, oDataQuery, parameters: new[] { Param("showOnlyPaidDataItems", showOnlyPaidDataItems ? "true" : "false") }, scope: ("DataStoreId", dataStoreId));

        public Task<Publication> GetById(string id) => Get(id);

        public Task Register(Publication entity) => Post(entity);

        /// <summary>
        /// Deletes by the entity's Id; the true or false result of Remove is not exposed through
        /// the plain Task.
        /// </summary>
        public Task Delete(Publication entity) => Remove(entity.Id);
    }
}
