/*
 * Holds a selected Group and a list of groups as observable values, each setter raising
 * PropertyChanged only when the value changes.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;
using System.Collections.Generic;

namespace FenroRio.ViewModels
{
    public class SelectedGroupParameter : ObservableObject
    {
        private Group _currentDataItem;
        public Group SelectedGroup
        {
            get { return _currentDataItem; }
            set
            {
                Set(ref _currentDataItem, value);
            }
        }

        private List<Group> _groupList;
        public List<Group> GroupList
        {
            get { return _groupList; }
            set
            {
                Set(ref _groupList, value);
            }
        }

        /// <summary>
        /// Both start non-null, as an empty Group and an empty list, so readers need no null check
        /// before the caller sets them.
        /// </summary>
        public SelectedGroupParameter()
        {
            SelectedGroup = new Group();
            GroupList = new List<Group>();
        }
    }
}
