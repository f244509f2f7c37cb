/*
 * Posts invitation e-mail commands to the Emails entity set through the shared Invoke path. Each
 * method sends its command as a JSON body to its own action and returns the service's boolean
 * reply.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Email
{
    using FenroRio.Core.Data.Commands;

    public class EmailService : EntityService<object>
    {
        public EmailService(FenroRioServiceClient client) : base(client, "Emails")
        {
        }

        public Task<bool> SendInvitedApp(SendInvitedAppCommand cmd) => Invoke<bool>(HttpMethod.Post, "InvitedApp", cmd);

        public Task<bool> SendInvitedEvent(SendInvitedEventCommand cmd) => Invoke<bool>(HttpMethod.Post, "InvitedEvent", cmd);
    }
}
