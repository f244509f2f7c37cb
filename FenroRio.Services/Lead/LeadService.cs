/*
 * Registers a lead by posting the command to the Leads entity set and returning the untyped reply.
 */
using System.Threading.Tasks;

namespace FenroRio.Services.Lead
{
    using FenroRio.Core.Data.Commands.DataItem;

    public class LeadService : EntityService<object>
    {
        public LeadService(FenroRioServiceClient client) : base(client, "Leads")
        {
        }

        public Task<object> Register(CreateLeadCommand cmd) => Post(cmd);
    }
}
