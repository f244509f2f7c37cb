/*
 * SQLite row holding a payment condition's description and its DataStoreId.
 */
namespace FenroRio.Models.Database
{
    public class PaymentConditionDB : EntityBaseDB
    {
        public string Description { get; set; }
        public string DataStoreId { get; set; }
    }
}
