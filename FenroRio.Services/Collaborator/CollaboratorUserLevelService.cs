/*
 * Lists collaborator user levels for one data item and creates new ones through the
 * CollaboratorUserLevels resource.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Collaborator
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class CollaboratorUserLevelService : EntityService<CollaboratorUserLevel>
    {
        public CollaboratorUserLevelService(FenroRioServiceClient client) : base(client, "CollaboratorUserLevels")
        {
        }

        /// <summary>
        /// Scoped by DataItemId, with no filter or paging passed.
        /// </summary>
        public Task<List<CollaboratorUserLevel>> GetAllByDataItemId(string dataItemId) => Query(scope: ("DataItemId", dataItemId));

        public Task<CollaboratorUserLevel> Create(CollaboratorUserLevelCreateCommand cmd) => Post(cmd);
    }
}
