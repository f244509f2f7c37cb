/*
 * Holds a selected parent DataItem, a title and a list of parent items as observable values, each
 * setter raising PropertyChanged only on a change.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;
using System.Collections.Generic;

namespace FenroRio.ViewModels
{
    public class SelectedParentParameter : ObservableObject
    {
        private DataItem _selectedParent;
        public DataItem SelectedParent
        {
            get { return _selectedParent; }
            set
            {
                Set(ref _selectedParent, value);
            }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                Set(ref _title, value);
            }
        }

        private List<DataItem> _parentList;
        public List<DataItem> ParentList
        {
            get { return _parentList; }
            set
            {
                Set(ref _parentList, value);
            }
        }

        /// <summary>
        /// SelectedParent and ParentList start as an empty item and an empty list, so they are
        /// non-null before the caller sets them; Title stays null until set.
        /// </summary>
        public SelectedParentParameter()
        {
            SelectedParent = new DataItem();
            ParentList = new List<DataItem>();
        }
    }
}
