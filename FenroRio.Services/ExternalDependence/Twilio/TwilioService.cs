/*
 * Normalizes a phone number and posts a verification request, returning the service's string
 * reply.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.ExternalDependence.Twilio
{
    using FenroRio.Core.Data.Commands.ExternalDependence.Twilio;

    public class TwilioService : ServiceBase
    {
        public TwilioService(FenroRioServiceClient client) : base(client)
        {
        }

        public Task<string> VerifyNumber(CreateTwilioVerifyNumberSMSCommand cmd)
        {
            // Keeps digits and '+' and then adds a leading '+' if it is absent, changing the
            // command in place; for example, "(21) 9999-0000" becomes +2199990000.
            var number = new string((cmd.ToNumber ?? "").Where(c => char.IsDigit(c) || c == '+').ToArray());
            cmd.ToNumber = number.StartsWith("+") ? number : "+" + number;
            return Client.Send<string>(HttpMethod.Post, "Twilio/VerifyNumber", cmd);
        }
    }
}
