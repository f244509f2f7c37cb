/*
 * SQLite row for a sales order with an optional total; customer, salesman and payment condition
 * are referenced only through string id fields.
 */
namespace FenroRio.Models.Database
{
    public class SalesOrderDB : EntityBaseDB
    {
        public string Observation { get; set; }

        public int TrackingNumber { get; set; }

        public decimal? OrderTotal { get; set; }

        public string CustomerId { get; set; }

        public string SalesmanApplicationId { get; set; }

        public string SalesmanApplicationUserId { get; set; }

        public string PaymentConditionId { get; set; }

        public string DataStoreId { get; set; }
    }
}
