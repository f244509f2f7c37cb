/*
 * Lists one company's subscription solutions through a CompanyId scope filter; a null reply gives
 * an empty list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.Services.Subscription
{
    using FenroRio.Core.Data.DataModels;

    public class SubscriptionSolutionService : EntityService<SubscriptionSolutionApp>
    {
        public SubscriptionSolutionService(FenroRioServiceClient client) : base(client, "SubscriptionSolutions")
        {
        }

        public Task<List<SubscriptionSolutionApp>> GetAllByCompanyId(string companyId) => Query(scope: ("CompanyId", companyId));
    }
}
