using System.Collections.Generic;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Holds the state for loading a list in blocks: the items already fetched, the current block
    /// and the bound collection the screen shows.
    /// </summary>
    public class LoadItensListAndObservableCollection : ObservableObject
    {
        private ObservableCollection<DataItem> _dataItemList;
        // previous list before add items
        public List<DataItem> DataItemListService { get; set; }

        public List<DataItem> DataItemListBlock { get; set; }

        //indentify if the list current is a block to add on DataItemListService
        public bool IsBlockAdd { get; set; }

        /// <summary>
        /// Starts as an empty DataItem rather than null, so reading it before any load does not
        /// throw.
        /// </summary>
        public DataItem LastItemOnList { get; set; }

        // identify last skip list request
        public int LastSkip { get; set; }

        //list
        public ObservableCollection<DataItem> DataItemList
        {
            get => _dataItemList;
            set => Set(ref _dataItemList, value);
        }

        /// <summary>
        /// Every collection starts empty so the first block can be appended without null checks.
        /// </summary>
        public LoadItensListAndObservableCollection()
        {
         
            DataItemListService = new List<DataItem>();
            DataItemList = new ObservableCollection<DataItem>();
            LastItemOnList = new DataItem();
            DataItemListBlock = new List<DataItem>();
        }
    }
}
