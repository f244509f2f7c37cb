/*
 * Adds no operations; its constructor only hands the client to ServiceBase.
 */
namespace FenroRio.Services.Variations
{
    public class VariationService : ServiceBase
    {
        public VariationService(FenroRioServiceClient client) : base(client)
        {
        }
    }
}
