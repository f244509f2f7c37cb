/*
 * Two observable holders each pair a current selection with the list it comes from, one for groups
 * and one for subgroups. A view can bind to both properties, and the Set calls in the setters
 * raise change notifications when a value changes.
 */
using System.Collections.Generic;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.Response.DataItem;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.Services.Product;
using FenroRio.Services.Services;
using FenroRio.Services.Dialog;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.User;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Core.Entities;
using Naylah.Core.Extensions;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace FenroRio.ViewModels.DataItemWorkFlow
{
    public class SelectedGroupParameter : ObservableObject
    {
        /// <summary>
        /// Both properties start with fresh empty objects, so bindings see a non-null selection and
        /// an empty list instead of null.
        /// </summary>
        public SelectedGroupParameter()
        {
            SelectedGroup = new Group();
            GroupList = new List<Group>();
        }
        /// <summary>
        /// Backing field for SelectedGroup. Set assigns it and raises the change notification only
        /// when the new value differs from the stored one.
        /// </summary>
        private Group _currentDataItem;
        public Group SelectedGroup
        {
            get => _currentDataItem;
            set => Set(ref _currentDataItem, value);
        }

        private List<Group> _groupList;
        public List<Group> GroupList
        {
            get => _groupList;
            set => Set(ref _groupList, value);
        }
    }

    public class SelectedSubGroupParameter : ObservableObject
    {
        /// <summary>
        /// As with groups, the subgroup selection and list start empty rather than null.
        /// </summary>
        public SelectedSubGroupParameter()
        {
            SelectedSubGroup = new SubGroup();
            SubGroupList = new List<SubGroup>();
        }
        private SubGroup _selectedSubGroup;
        public SubGroup SelectedSubGroup
        {
            get => _selectedSubGroup;
            set => Set(ref _selectedSubGroup, value);
        }

        private List<SubGroup> _subGroupList;
        public List<SubGroup> SubGroupList
        {
            get => _subGroupList;
            set => Set(ref _subGroupList, value);
        }
    }

}
