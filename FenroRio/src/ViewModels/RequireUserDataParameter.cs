/*
 * Flags naming which user fields must be filled before saving; each defaults to false, so nothing
 * is required by default.
 */
namespace FenroRio.ViewModels
{
    public class RequireUserDataParameter
    {
        public bool Name  { get; set; }
        public bool Phone  { get; set; }
        public bool Document  { get; set; }
        public bool BirthDay { get; set; }
        public bool DeliveryPlace { get; set; }
        public bool BillingAddress { get; set; }
    }
}
