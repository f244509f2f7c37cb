/*
 * SQLite row for one sales order line, tied to its order and item by string ids, with quantity,
 * prices and discount.
 */
using SQLite;

namespace FenroRio.Models.Database
{
    public class SalesOrderItemDB : EntityBaseDB
    {
        /// <summary>
        /// Declares a new Id that hides the inherited one.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        public string DataItemId { get; set; }

        public string SalesOrderId { get; set; }

        public int Quantity { get; set; }

        public decimal? InitialPrice { get; set; }

        public decimal DiscountPercent { get; set; }

        public decimal? FinalPrice { get; set; }

        public decimal? TotalPrice { get; set; }
    }
}
