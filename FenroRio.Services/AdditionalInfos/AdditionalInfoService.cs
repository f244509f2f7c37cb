/*
 * Wraps the AdditionalInfos resource and adds only a batch create, which forwards a list of create
 * commands to the base CreateMany.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.AdditionalInfos
{
    using FenroRio.Core.Data.Commands;

    public class AdditionalInfoService : EntityService<object>
    {
        public AdditionalInfoService(FenroRioServiceClient client) : base(client, "AdditionalInfos")
        {
        }

        public Task CreateList(List<AdditionalInfoCreateCommand> commands) => CreateMany(commands);
    }
}
