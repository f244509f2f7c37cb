/*
 * Carries the financial requests fetched for the list page; the constructor starts the list empty
 * rather than null.
 */
using System.Collections.Generic;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    public class FianancialRequestListParameter
    {
        public FianancialRequestListParameter()
        {
            FinancialRequestList = new List<FinancialRequest>();
        }
        public List<FinancialRequest> FinancialRequestList { get; set; }
    }
}
