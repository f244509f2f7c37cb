/*
 * Cart of FinancialRequestItem lines with totals computed on each read.
 */
using FenroRio.Core.Data.DataModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroRio.Models
{
    public class ShoppingCart
    {
        public ShoppingCart()
        {
            CartItems = new List<FinancialRequestItem>();
        }
        public List<FinancialRequestItem> CartItems { get; set; }

        public decimal TotalPrice
        {
            get
            {
                // Sums final price times quantity over lines that have a Price: lines at 10 × 3
                // and 5 × 1 give 35, and an empty or null list gives 0.
                return CartItems != null && CartItems.Count > 0 ? CartItems.Where(x => x.Price != null).Sum(x => x.Price.FinalPrice * x.Quantity) : 0;
            }
        }

        public int TotalItems
        {
            get
            {
                // Counts lines, not units, skipping lines with no Price or a final price of 0 or
                // less; the example above gives 2.
                return CartItems == null ? 0 : CartItems.Where(x => x.Price != null && x.Price.FinalPrice > 0).Count();
            }
        }
    }
}
