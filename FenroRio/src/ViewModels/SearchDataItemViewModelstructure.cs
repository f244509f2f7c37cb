/*
 * Holds search state for two group kinds, company and department. SearchCollectionInfo creates one
 * SearchGroupStructure for each in its constructor, so neither is null after construction. Each
 * structure keeps an observable GroupList, a plain List named GroupListService, a LastSkip counter
 * and a busy flag. GroupList and IsBusy raise change notifications, while GroupListService and
 * LastSkip are plain auto-properties.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.ViewModels
{
    public class SearchCollectionInfo
    {
        public SearchCollectionInfo()
        {
            CurrentCompanyGroupList = new SearchGroupStructure();
            CurrentDepartmentGroupList = new SearchGroupStructure();
        }

        public SearchGroupStructure CurrentCompanyGroupList { get; set; }
        public SearchGroupStructure CurrentDepartmentGroupList { get; set; }
    }

    /// <summary>
    /// Only GroupList and IsBusy go through ObservableObject.Set and notify bindings. Reassigning
    /// GroupListService or LastSkip raises no change notification.
    /// </summary>
    public class SearchGroupStructure : ObservableObject
    {
        public SearchGroupStructure()
        {
            GroupList = new ObservableCollection<Group>();
            GroupListService = new List<Group>();
        }

        private ObservableCollection<Group> _groupList;
        public ObservableCollection<Group> GroupList
        {
            get { return _groupList; }
            set { Set(ref _groupList, value); }
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set { Set(ref _isBusy, value); }
        }

        public List<Group> GroupListService { get; set; }
        public int LastSkip { get; set; }

    }
}
