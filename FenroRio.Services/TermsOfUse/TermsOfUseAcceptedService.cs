/*
 * Sends create commands to the inherited Post and update commands to the inherited Update, keyed
 * by the command's own Id, on the resource named "TermsOfUseAccepteds".
 */
using System.Threading.Tasks;

namespace FenroRio.Services.TermsOfUse
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class TermsOfUseAcceptedService : EntityService<TermsOfUseAccepted>
    {
        public TermsOfUseAcceptedService(FenroRioServiceClient client) : base(client, "TermsOfUseAccepteds")
        {
        }

        public Task<TermsOfUseAccepted> Create(TermsOfUseAcceptedCreateCommand cmd) => Post(cmd);

        public Task<TermsOfUseAccepted> Update(TermsOfUseAcceptedUpdateCommand cmd) => Update(cmd.Id, cmd);
    }
}
