/*
 * Creates, patches and lists phones, scoped either by application user or by data item; an update
 * uses the command's Id as the key and returns null when that phone is not found.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Phone
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class PhoneService : EntityService<Phone>
    {
        public PhoneService(FenroRioServiceClient client) : base(client, "Phones")
        {
        }

        public Task<Phone> Create(CreatePhoneCommand cmd) => Post(cmd);

        public Task<Phone> Update(UpdatePhoneCommand cmd) => Update(cmd.Id, cmd);

        public Task<List<Phone>> GetAllByApplicationUserId(string applicationUserId) => Query(scope: ("ApplicationUserId", applicationUserId));

        public Task<List<Phone>> GetAllByDataItemId(string dataItemId) => Query(scope: ("DataItemId", dataItemId));
    }
}
