/*
 * Reads and manages delivery fees on the DeliveryFees resource, scoped either by data item or by
 * data store, with each method forwarding to a base helper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Delivery
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class DeliveryFeeService : EntityService<DeliveryFee>
    {
        public DeliveryFeeService(FenroRioServiceClient client) : base(client, "DeliveryFees")
        {
        }

        public Task<List<DeliveryFee>> GetAllByDataItemId(string dataItemId) => Query(scope: ("DataItemId", dataItemId));

        public Task<List<DeliveryFee>> GetAllByDataStoreId(string dataStoreId) => Query(scope: ("DataStoreId", dataStoreId));

        public Task<DeliveryFee> Create(CreateDeliveryFeeCommand cmd) => Post(cmd);

        /// <summary>
        /// The command's own Id is the key, so a null command throws before any request.
        /// </summary>
        public Task<DeliveryFee> Update(UpdateDeliveryFeeCommand cmd) => Update(cmd.Id, cmd);

        public Task<bool> Delete(string id) => Remove(id);
    }
}
