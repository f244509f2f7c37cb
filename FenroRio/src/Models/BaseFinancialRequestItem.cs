/*
 * Defines a locally storable cart line, FinancialRequestItemCached, and extension methods that
 * build one from a DataItem, a Variation, a Booking or a FinancialRequestItem, and that turn
 * cached lines back into FinancialRequestItem objects. Every build gives the line a new Guid Id,
 * IsFinalized false and a local CreatedAt, and records its source in at most one of DataItemId,
 * VariationId or BookingId. The reverse conversion reads those ids to set the line's FromItem and
 * whether its quantity can be edited.
 */
using FenroRio.Core.Data.DataModels;
using Newtonsoft.Json;
using OData.QueryBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using static FenroRio.Core.Data.DataModels.Variation;

namespace FenroRio.Models
{
    /// <summary>
    /// Inherits the SQLite primary key on Id from EntityBaseDB, so each line is stored as a row
    /// keyed by its Guid.
    /// </summary>
    public class FinancialRequestItemCached : Database.EntityBaseDB
    {

        /// <summary>
        /// Obtém ou define a quantidade do item no pedido de venda.
        /// </summary>
        public int Quantity { get; set; } = 1;

        /// <summary>
        /// Obtém ou define a descrição do item no pedido de venda.
        /// </summary>
        /// <value>
        /// Descrição do item.
        /// </value>
        public string Description { get; set; }

        public string WideImageUri { get; set; }

        /// <summary>
        /// Obtém ou define o preço do item no pedido de venda.
        /// </summary>
        public decimal Price { get; set; }

        public bool IsFinalized { get; set; }

        public string ParentId { get; set; }

        public string VariationId { get; set; }

        public string DataItemId { get; set; }

        public string BookingId { get; set; }
    }


    public static class FinancialRequestItemCachedExtention
    {

        public static FinancialRequestItemCached ToFinancialRequestItemCached(this DataItem dataItem, int quantity = 1, List<FinancialRequestItem> additional = null)
        {

            // ParentId is copied only when the item's parent has Type "Company"; otherwise,
            // including when there is no parent, it is the empty string. A null FinalPrice counts
            // as 0.
            FinancialRequestItemCached financialRequestItemBase = new FinancialRequestItemCached
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                ParentId = dataItem?.Parent?.Type == "Company" ? dataItem.ParentId : "",
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = dataItem.Price.FinalPrice ?? 0,
                DataItemId = dataItem?.Id ?? "",
                Description = dataItem?.Description?.Title ?? "",
                WideImageUri = dataItem?.MediaImageData?.WideImageUri ?? ""
            };

            // Additionals extend the description and raise the price. "Burger" at 20 with one
            // additional of Quantity 2, Description "Bacon" and FinalPrice 6 becomes "Burger |
            // Adicionais:  + 2 Bacon" priced 26, since each additional's FinalPrice is added as
            // given.
            if (additional?.Count > 0)
            {
                financialRequestItemBase.Description += " | Adicionais: ";
                foreach (var item in additional)
                {
                    financialRequestItemBase.Description += $" + {item.Quantity} {item.Description}";
                }
                financialRequestItemBase.Price += additional.Sum(x => x.FinalPrice);
            }
            return financialRequestItemBase;
        }

        public static FinancialRequestItemCached ToFinancialRequestItemCached(this Variation variation, int quantity = 1, DataItem dataItem = null)
        {
            FinancialRequestItemCached financialRequestItemBase = new FinancialRequestItemCached
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = variation.Price.FinalPrice,
                VariationId = variation.Id,
                Description = variation.TitleWithDataItemPresentation
            };

            // Here the item's own Type is checked, not its parent's; without a matching dataItem,
            // ParentId stays null rather than empty.
            if (!string.IsNullOrEmpty(dataItem?.ParentId))
            {
                if (dataItem.Type == "Company")
                {
                    financialRequestItemBase.ParentId = dataItem.ParentId;
                }
            }

            return financialRequestItemBase;
        }

        public static FinancialRequestItemCached ToFinancialRequestItemCached(this Booking booking, int quantity = 1)
        {
            // The description joins the item title and the booking period with a space; a missing
            // title leaves just the space and the period, because string concatenation treats null
            // as empty.
            FinancialRequestItemCached financialRequestItemBase = new FinancialRequestItemCached
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Description = booking?.DataItem?.Description?.Title + " " + booking.PeriodPresentation,
                WideImageUri = booking?.DataItem?.MediaImageData.WideImageUri ?? "",
                Quantity = quantity,
                CreatedAt = DateTime.Now,
                Price = booking.Price.FinalPrice,
                BookingId = booking.Id
            };


            return financialRequestItemBase;
        }

        public static FinancialRequestItemCached ToFinancialRequestItemCached(this FinancialRequestItem financialRequestItem)
        {
            // Only quantity and final price are carried over; description and source ids stay
            // unset, so converting the result back yields an item with no FromItem.
            FinancialRequestItemCached financialRequestItemBase = new FinancialRequestItemCached
            {
                Id = Guid.NewGuid().ToString(),
                IsFinalized = false,
                Quantity = financialRequestItem.Quantity,
                CreatedAt = DateTime.Now,
                Price = financialRequestItem.Price.FinalPrice
            };

            return financialRequestItemBase;
        }

        public static FinancialRequestItem ToFinancialRequestItem(this FinancialRequestItemCached financialRequestItemBase)
        {
            // The stored price becomes the InitialPrice of a new Price object; no other Price
            // field is set here.
            FinancialRequestItem financialRequestItem = new FinancialRequestItem
            {
                Quantity = financialRequestItemBase.Quantity,
                Price = new FenroRio.Core.Data.DataModels.Price
                {
                    InitialPrice = financialRequestItemBase.Price
                },
                Description = financialRequestItemBase.Description,
            };
            // The three source checks run in order and each overwrites FromItem, so the last
            // matching id wins. Product and variation lines are removable with editable quantity,
            // while booking lines are removable but fixed in quantity.
            if (!string.IsNullOrEmpty(financialRequestItemBase?.DataItemId))
            {
                financialRequestItem.FromItem = new FinancialRequestItemFrom
                {
                    Id = financialRequestItemBase.DataItemId,
                    Type = FinancialRequestItemParentType.Product,
                };
                financialRequestItem.CanRemoveItem = true;
                financialRequestItem.IsEditableQuantity = true;
            }
            if (!string.IsNullOrEmpty(financialRequestItemBase?.VariationId))
            {
                financialRequestItem.FromItem = new FinancialRequestItemFrom
                {
                    Id = financialRequestItemBase.VariationId,
                    Type = FinancialRequestItemParentType.Variation,
                };
                financialRequestItem.CanRemoveItem = true;
                financialRequestItem.IsEditableQuantity = true;
            }
            if (!string.IsNullOrEmpty(financialRequestItemBase?.BookingId))
            {
                financialRequestItem.FromItem = new FinancialRequestItemFrom
                {
                    Id = financialRequestItemBase.BookingId,
                    Type = FinancialRequestItemParentType.Booking,
                };
                financialRequestItem.CanRemoveItem = true;
                financialRequestItem.IsEditableQuantity = false;
            }
            return financialRequestItem;
        }


        /// <summary>
        /// Converts each cached line in list order; an empty list gives an empty list, and a null
        /// list throws when enumerated.
        /// </summary>
        public static List<FinancialRequestItem> ToFinancialRequestItem(this List<FinancialRequestItemCached> financialRequestItemBaseList)
        {
            List<FinancialRequestItem> financialRequestItemList = new List<FinancialRequestItem>();

            foreach(var item in financialRequestItemBaseList)
            {
                financialRequestItemList.Add(ToFinancialRequestItem(item));
            }

            return financialRequestItemList;
        }
    }
}
