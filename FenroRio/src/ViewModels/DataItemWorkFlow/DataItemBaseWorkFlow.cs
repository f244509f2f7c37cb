/*
 * Base view model for the data item wizard steps. It holds the item being edited and the parameter
 * that carries that item from page to page, and the parameter's mode decides whether a step moves
 * forward or returns. Each derived step sets CurrentParameter and then CurrentNewDataItem from
 * that parameter when it is navigated to.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class DataItemBaseWorkFlow : FenroRioViewModelBase
    {
        public DataItemService DataItemService { get; set; }
        private DataItem _currentNewDataItem;
        private DataItemWorkFlowParameter _currentParameter;

        public DataItemBaseWorkFlow(DataItemService _dataItemService)
        {
            DataItemService = _dataItemService;
        }

        public DataItem CurrentNewDataItem
        {
            get
            {
                return _currentNewDataItem;
            }
            set
            {
                Set(ref _currentNewDataItem, value);
                RaisePropertyChanged(() => CurrentNewDataItem);
            }
        }

        public DataItemWorkFlowParameter CurrentParameter
        {
            get
            {
                return _currentParameter;
            }
            set
            {
                Set(ref _currentParameter, value);
            }
        }

        public bool IsEdited
        {
            get
            {
                // True only when an item is present and has a non-empty Id; a null item gives
                // false. No change notification is raised for this property itself.
                return !string.IsNullOrEmpty(CurrentNewDataItem?.Id);
            }
        }
    }

    public class DataItemWorkFlowParameter
    {
        public DataItemWorkFlowParameter()
        {
            // A fresh parameter always carries a blank item, so a step reached with a null
            // parameter still has something to bind to; Mode keeps its enum default.
            CurrentDataItem = new DataItem();
        }        
        public DataItem CurrentDataItem { get; set; }
        public DataItemWorkFlowMode Mode { get; set; }

        public bool IsSaveMode
        {
            get
            {
                return Mode == DataItemWorkFlowMode.Save;
            }
        }

        public bool IsNextAndBackMode
        {
            get
            {
                return Mode == DataItemWorkFlowMode.NextAndBack;
            }
        }

    }
}
