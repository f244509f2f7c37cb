using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Classe para parametro de view model
    /// </summary>
    public class DataItemListParameter
    {
        /// <summary>
        /// Filter and DataItemList start non-null so callers can set single fields without
        /// allocating; Mode defaults to NavigateDetail when the caller sets nothing.
        /// </summary>
        public DataItemListParameter()
        {
            this.Filter = new DataItemListParameterFilters();
            this.DataItemList = new List<DataItem>();
            this.Mode = DataItemListParameterMode.NavigateDetail;
        }
        //titulo da página
        public string PageTitle { get; set; }

        //filters
        public DataItemListParameterFilters Filter { get; set; }

        // modo de exibição
        public DataItemListParameterMode Mode { get; set; }
        
        //DataItemList
        public List<DataItem> DataItemList { get; set; }

        //Search
        public SearchType SearchType { get; set; }

        //Order
        public PageOrderType Order { get; set; }

        //filters Expression
        public Expression<Func<DataItem, bool>> EntityFilter{ get; set; }
    }

    /// <summary>
    /// Narrowing values for a catalogue list; the event start and end bound the listed events by
    /// date and time.
    /// </summary>
    public class DataItemListParameterFilters
    {
        //filtro pelo id do grupo
        public string GroupId { get; set; }

        //filtro pelo id da tag
        public string TagId { get; set; }

        //tipo do item
        public DataItemEnums.DataItemType Type { get; set; }

        //start date and time
        public DateTime EventDateTimeStart { get; set; }
        //end date and time, to list events
        public DateTime EventDateTimeEnd { get; set; }
    }

    public class DataItemListParameterEventFilters
    {
        /// <summary>
        /// mostrar somente os eventos em que o usuário atual foi convidado
        /// </summary>
        public bool ShowOnlyCurrentApplicationUserInvited { get; set; }
        
    }

    /// <summary>
    /// Pairs a display title with an integer value for a price entry.
    /// </summary>
    public class DataItemPriceExtention
	{
		public string Title { get; set; }
		public int Value { get; set; }
	}
}
