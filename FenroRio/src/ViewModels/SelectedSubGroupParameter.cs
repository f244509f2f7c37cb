/*
 * Holds a selected SubGroup and a list of subgroups as observable values, each setter raising
 * PropertyChanged only when the value changes.
 */
using GalaSoft.MvvmLight;
using FenroRio.Core.Data.DataModels;
using System.Collections.Generic;

namespace FenroRio.ViewModels
{
    public class SelectedSubGroupParameter : ObservableObject
    {
        private SubGroup _selectedSubGroup;
        public SubGroup SelectedSubGroup
        {
            get { return _selectedSubGroup; }
            set
            {
                Set(ref _selectedSubGroup, value);
            }
        }

        private List<SubGroup> _subGroupList;
        public List<SubGroup> SubGroupList
        {
            get { return _subGroupList; }
            set
            {
                Set(ref _subGroupList, value);
            }
        }

        /// <summary>
        /// Both start non-null, as an empty SubGroup and an empty list, so bindings read valid
        /// objects before the caller sets them.
        /// </summary>
        public SelectedSubGroupParameter()
        {
            SelectedSubGroup = new SubGroup();
            SubGroupList = new List<SubGroup>();
        }

    }



}
