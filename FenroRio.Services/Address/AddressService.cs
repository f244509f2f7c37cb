/*
 * Reads and writes user addresses on the Addresses resource, with each method forwarding to a base
 * helper. A location search over data items is also included.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Address
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class AddressService : EntityService<Address>
    {
        public AddressService(FenroRioServiceClient client) : base(client, "Addresses")
        {
        }

        public Task<List<Address>> GetAllByApplicationUserId(string applicationUserId) => Query(scope: ("ApplicationUserId", applicationUserId));

        public Task<Address> GetById(string id) => Get(id);

        public Task<Address> Create(CreateAddressCommand cmd) => Post(cmd);

        /// <summary>
        /// The command's Id is the key, so a null command throws before any request is sent.
        /// </summary>
        public Task<Address> Update(UpdateAddressCommand cmd) => Update(cmd.Id, cmd);

        public Task<bool> Delete(string id) => Remove(id);

        /// <summary>
        /// Seven name/value pairs are joined with '&amp;' after "DataItems/ByLocation?". The
        /// request goes through Client.Send with that full path, not through this service's
        /// Addresses resource. A null response becomes an empty list.
        /// </summary>
        public async Task<List<DataItemAddressResult>> GetAllDataItemByLocation(string dataStoreId, double latitude, double longitude, string dataItemType, string groupId, int skip, int take)
            => await Client.Send<List<DataItemAddressResult>>(HttpMethod.Get, "DataItems/ByLocation?" + string.Join("&", Param("dataStoreId", dataStoreId), Param("lat", latitude), Param("lng", longitude),
                Param("dataItemType", dataItemType), Param("groupId", groupId), Param("skip", skip), Param("take", take))) ?? new List<DataItemAddressResult>();
    }
}
