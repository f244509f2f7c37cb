using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Notification
{
    /// <summary>
    /// Registers this device's push token with the backend for the signed-in user and application.
    /// </summary>
    public class NotificationInstalationService : ServiceBase
    {
        public NotificationInstalationService(FenroRioServiceClient client) : base(client)
        {
        }

        public Task Register(string token, string platform, IEnumerable<string> tags)
        {
            return Client.Send<object>(HttpMethod.Post, "NotificationInstallations/Register", new { Token = token, Platform = platform, Tags = tags });
        }

        public Task Unregister()
        {
            return Client.Send<object>(HttpMethod.Post, "NotificationInstallations/Unregister");
        }
    }
}
