/*
 * Reads groups with their SubGroups expanded. It also offers a custom WithRelations listing,
 * filtered by data store and item type, that returns an empty list instead of null.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Group
{
    using FenroRio.Core.Data.DataModels;

    public class GroupService : EntityService<Group>
    {
        public GroupService(FenroRioServiceClient client) : base(client, "Groups", "SubGroups")
        {
        }

        public async Task<List<Group>> GetAllByTypeWithRelations(string dataStoreId, string dataItemType)
            => await Invoke<List<Group>>(HttpMethod.Get, "WithRelations", null, Param("dataStoreId", dataStoreId), Param("dataItemType", dataItemType)) ?? new List<Group>();
    }

    public class SubGroupRecommendationService : ServiceBase
    {
        public SubGroupRecommendationService(FenroRioServiceClient client) : base(client)
        {
        }
    }
}
