/*
 * Finds, creates and patches refund solicitations.
 */
using System.Threading.Tasks;

namespace FenroRio.Services.Solicitation
{
    using FenroRio.Core.Data.Commands.Solicitation;
    using FenroRio.Core.Data.DataModels;

    public class RefundSolicitationService : EntityService<RefundSolicitation>
    {
        public RefundSolicitationService(FenroRioServiceClient client) : base(client, "RefundSolicitations")
        {
        }

        /// <summary>
        /// Takes the first match for the financial request through $top=1; it returns null when
        /// none exists and applies no ordering among several.
        /// </summary>
        public Task<RefundSolicitation> GetByFinancialRequestId(string financialRequestId) => First(("FinancialRequestId", financialRequestId));

        public Task<RefundSolicitation> Create(RefundSolicitationCreateCommand cmd) => Post(cmd);

        public Task<RefundSolicitation> Update(RefundSolicitationUpdateCommand cmd) => Update(cmd.Id, cmd);
    }
}
