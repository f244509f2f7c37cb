/*
 * Defines the cart entry stored locally, and extension methods that build a new, unfinalized entry
 * from a data item, a variation, a booking or a financial request item. Each factory gives the
 * entry a new GUID string as Id, stamps the local creation time and copies the source's final
 * price, leaving the reference fields that belong to other sources unset.
 */
using System;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Models
{
    public class ShoppingCartFinancialRequestItemBase:Models.Database.EntityBaseDB
    {
        public decimal Price { get; set; }
        public bool IsFinalized { get; set; }
        public string ParentId { get; set; }
        public string VariationId { get; set; }
        public string DataItemId { get; set; }
        public string BookingId { get; set; }
        /// <summary>
        /// Defaults to one, so entries built without an explicit quantity count a single unit.
        /// </summary>
        public int Quantity { get; set; } = 1;
    }

    public static class ShoppingCartFinancialRequestItemExtention
    {
        public static ShoppingCartFinancialRequestItemBase CreateShoppingCartFinancialRequestItemFromDataItem(this DataItem dataItem, int quantity = 1)
        {
            // ParentId is copied only for items of type "Company"; any other type gets an empty
            // string, and a missing final price becomes zero.
            ShoppingCartFinancialRequestItemBase shoppingCartFinancialRequestItem = new ShoppingCartFinancialRequestItemBase
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                ParentId = dataItem.Type == "Company" ? dataItem.ParentId : "",
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = dataItem.Price.FinalPrice.GetValueOrDefault(),
                DataItemId = dataItem.Id
            };

            return shoppingCartFinancialRequestItem;
        }

        public static ShoppingCartFinancialRequestItemBase CreateShoppingCartFinancialRequestItemFromVariation(this Variation variation, int quantity = 1, DataItem dataItem = null)
        {
            ShoppingCartFinancialRequestItemBase shoppingCartFinancialRequestItem = new ShoppingCartFinancialRequestItemBase
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = variation.Price.FinalPrice,
                VariationId = variation.Id
            };

            // Unlike the data-item factory, ParentId stays null here unless a "Company" item with
            // a non-empty parent is passed, so callers may see null instead of an empty string.
            if (!string.IsNullOrEmpty(dataItem?.ParentId) && dataItem.Type == "Company"

            )
            {
                shoppingCartFinancialRequestItem.ParentId = dataItem.ParentId;
            }
            return shoppingCartFinancialRequestItem;
        }

        public static ShoppingCartFinancialRequestItemBase CreateShoppingCartFinancialRequestItemFromBooking(this Booking booking, int quantity = 1)
        {
            ShoppingCartFinancialRequestItemBase shoppingCartFinancialRequestItem = new ShoppingCartFinancialRequestItemBase
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = booking.Price.FinalPrice,
                BookingId = booking.Id
            };

            return shoppingCartFinancialRequestItem;
        }

        public static ShoppingCartFinancialRequestItemBase CreateShoppingCartFinancialRequestItemFromFinancialRequestItem(this Core.Data.DataModels.FinancialRequestItem financialRequestItem)
        {
            // Only quantity and price are carried over; no source id is set, so the entry points
            // at no data item, variation or booking.
            ShoppingCartFinancialRequestItemBase shoppingCartFinancialRequestItem = new ShoppingCartFinancialRequestItemBase
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Quantity = financialRequestItem.Quantity,
                CreatedAt = DateTime.Now,
                Price = financialRequestItem.Price.FinalPrice,
            };

            return shoppingCartFinancialRequestItem;
        }
    }
}
