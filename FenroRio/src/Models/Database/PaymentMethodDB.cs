/*
 * SQLite row holding a payment method's description and its DataStoreId.
 */
namespace FenroRio.Models.Database
{
    public class PaymentMethodDB : EntityBaseDB
    {
        public string Description { get; set; }

        public string DataStoreId { get; set; }
    }
}
