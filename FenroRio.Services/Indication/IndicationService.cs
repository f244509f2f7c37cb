/*
 * Lists indications by data item, or by application and user, through scope filters, and creates
 * new ones.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Indication
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class IndicationService : EntityService<Indication>
    {
        public IndicationService(FenroRioServiceClient client) : base(client, "Indications")
        {
        }

        public Task<List<Indication>> GetAllByDataItemId(string dataItemId) => Query(scope: ("DataItemId", dataItemId));

        /// <summary>
        /// Both values must match, combined as (ApplicationId eq ...) and (ApplicationUserId eq
        /// ...).
        /// </summary>
        public Task<List<Indication>> GetAllByApplicationIdAndUserId(string applicationId, string userId)
            => Query(scope: new (string, object)[] { ("ApplicationId", applicationId), ("ApplicationUserId", userId) });

        /// <summary>
        /// The created entity returned by Post is not passed back to the caller.
        /// </summary>
        public Task Create(CreateIndicationCommand cmd) => Post(cmd);
    }
}
