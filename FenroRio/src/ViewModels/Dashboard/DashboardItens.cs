/*
 * Holds dashboard feed state as plain containers with no loading logic. DashboardItens and
 * DashboardMenuitem each own a LoadDashboardInfo, which pairs a LastSkip counter with a collection
 * holder. That holder keeps plain List "Service" lists next to ObservableCollections that notify
 * bindings, plus an IsBusy flag. Every constructor creates its child objects and lists, so a new
 * instance has no null collections.
 */
using System.Collections.Generic;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Address;

namespace FenroRio.ViewModels.Dashboard
{
    public class DashboardItens
    {
        /// <summary>
        /// Static and expression-bodied, so it can be read without an instance and always returns
        /// 6.
        /// </summary>
        public static int DefaultSkip => 6;

        public DashboardItens()
        {
            Feed = new LoadDashboardInfo();
            IndexInfo = new IndexInfo();
        }

        public LoadDashboardInfo Feed { get; set; }

        public IndexInfo IndexInfo { get; set; }
    }

    /// <summary>
    /// Pairs a StructureConfiguration with its own item state. Structure starts as null, while
    /// Itens is created up front.
    /// </summary>
    public class DashboardMenuitem
    {
        public DashboardMenuitem()
        {
            Itens = new LoadDashboardInfo();
        }

        public StructureConfiguration Structure { get; set; }

        public LoadDashboardInfo Itens { get; set; }
    }

    public class LoadDashboardInfo
    {
        public LoadDashboardInfo()
        {
            Collection = new LoadDashboardInfoListAndObservableCollection();
        }

        /// <summary>
        /// Starts at 0 and is changed only by callers.
        /// </summary>
        public int LastSkip { get; set; }

        public LoadDashboardInfoListAndObservableCollection Collection { get; set; }
    }

    /// <summary>
    /// Replacing one of the observable collections raises PropertyChanged through MvvmLight's Set,
    /// and only when the new reference differs. Adding to or removing from an existing collection
    /// raises CollectionChanged from that collection instead. The List properties, IsAddBlock and
    /// LastItemOnList raise nothing, so bound views do not see changes to them.
    /// </summary>
    public class LoadDashboardInfoListAndObservableCollection : GalaSoft.MvvmLight.ObservableObject
    {
        private System.Collections.ObjectModel.ObservableCollection<Publication> _publicationList;
        private System.Collections.ObjectModel.ObservableCollection<Group> _groupList;
        private System.Collections.ObjectModel.ObservableCollection<DataItemRatingPresentation> _ratingList;
        private System.Collections.ObjectModel.ObservableCollection<Tag> _tagList;
        private bool _isBusy;

        public LoadDashboardInfoListAndObservableCollection()
        {
            DataItemListService = new List<DataItem>();
            PublicationList = new System.Collections.ObjectModel.ObservableCollection<Publication>();
            GroupList = new System.Collections.ObjectModel.ObservableCollection<Group>();
            GroupItemListService = new List<Group>();
            PublicationListService = new List<Publication>();
            RatingDataItemListService = new List<DataItemRatingPresentation>();
            RatingList = new System.Collections.ObjectModel.ObservableCollection<DataItemRatingPresentation>();
            TagList = new System.Collections.ObjectModel.ObservableCollection<Tag>();
            TagListService = new List<Tag>();
            DataItemAddressListService = new List<DataItemAddressResult>();
            PublicationsBlock = new List<Publication>();
        }

        public List<DataItem> DataItemListService { get; set; }

        public List<Group> GroupItemListService { get; set; }

        public List<DataItemAddressResult> DataItemAddressListService { get; set; }

        public List<Tag> TagListService { get; set; }

        public List<DataItemRatingPresentation> RatingDataItemListService { get; set; }

        public List<Publication> PublicationListService { get; set; }
        public List<Publication> PublicationsBlock { get; set; }

        public bool IsAddBlock { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<Publication> PublicationList { get => _publicationList; set => Set(ref _publicationList, value); }

        public System.Collections.ObjectModel.ObservableCollection<Group> GroupList { get => _groupList; set => Set(ref _groupList, value); }

        public System.Collections.ObjectModel.ObservableCollection<DataItemRatingPresentation> RatingList { get => _ratingList; set => Set(ref _ratingList, value); }

        public System.Collections.ObjectModel.ObservableCollection<Tag> TagList { get => _tagList; set => Set(ref _tagList, value); }

        /// <summary>
        /// Notifies bindings the same way as the collections, so a loading indicator can follow it.
        /// </summary>
        public bool IsBusy { get => _isBusy; set => Set(ref _isBusy, value); }

        public Publication LastItemOnList { get; set; }
    }

    /// <summary>
    /// Carries the order, index and source for a request to load more items. ItensSource defaults
    /// to Normal, the first enum member.
    /// </summary>
    public class DataItemLoadMoreParameter
    {
        public PageOrderType Order { get; set; }

        public int Index { get; set; }

        public LoadMoreItensSource ItensSource { get; set; }

        public enum LoadMoreItensSource
        {
            Normal,
            Tag
        }
    }

    public class LoadFirstItens
    {
        public bool Group { get; set; }
    }

    /// <summary>
    /// LocationNearIndexList starts empty and holds only integers set by callers.
    /// </summary>
    public class IndexInfo
    {
        public IndexInfo()
        {
            LocationNearIndexList = new List<int>();
        }

        public List<int> LocationNearIndexList { get; set; }
    }
}
