/*
 * Gives every service the client it sends its requests through.
 */
namespace FenroRio.Services
{
    public abstract class ServiceBase
    {
        protected ServiceBase(FenroRioServiceClient client)
        {
            Client = client;
        }

        protected FenroRioServiceClient Client { get; }
    }
}
