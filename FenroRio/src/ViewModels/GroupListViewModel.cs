/*
 * Lists groups sorted by title. Navigation hands in a GroupListParameter; if it already carries
 * groups, those are shown. Otherwise groups are fetched from the service for the current
 * application's data store and the parameter's DataItemType. The refresh indicator stays on for at
 * least one second per load.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Group;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class GroupListViewModel : FenroRioViewModelBase
    {
        #region Props

        private ObservableCollection<Group> _groupList;
        public ObservableCollection<Group> GroupList
        {
            get { return _groupList; }
            set { Set(ref _groupList, value); }
        }


        private GroupListParameter _currentParameter;
        public GroupListParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }







        #endregion


        #region Services
        GroupService groupService { get; set; }
        #endregion


        #region Constructors

        public GroupListViewModel(GroupService _groupService)
        {
            groupService = _groupService;
        }

        #endregion




        #region OnNavigated
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter gets a default one whose GroupList is empty, so LoadData falls
            // through to the service query with a null DataItemType.
            CurrentParameter = (GroupListParameter)parameter ?? new GroupListParameter();
            await LoadData();
        }

        #endregion






        #region Supportive methods

        private async Task LoadData()
        {
            this.IsRefreshing = true;
            try
            {
                // The delay starts before the load and is awaited after it, so IsRefreshing stays
                // true for whichever takes longer. A 300 ms load keeps the spinner on for about
                // 1000 ms; a 1500 ms load keeps it on for about 1500 ms.
                var oneSecondTaskToShowSpinner = Task.Delay(1000);

                List<Group> List;
                if(CurrentParameter.GroupList.Count > 0)
                {
                    List = CurrentParameter.GroupList;
                }
                else
                {
                    List = await groupService.GetAllByTypeWithRelations(CurrentApplication.DataStoreId, CurrentParameter.DataItemType);
                }

                // Sorting works on a ToList copy, so a list supplied through the parameter keeps
                // its own order.
                GroupList = List.ToList().OrderBy(x => x.Title).ToObservableCollection();

                await oneSecondTaskToShowSpinner;
            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally { this.IsRefreshing = false; }
        }
        #endregion
    }


    public class GroupListParameter
    {
        public GroupListParameter()
        {
            // Starts with an empty list so the Count check in LoadData has a list to read when the
            // caller supplies no groups.
            GroupList = new List<Group>();
        }

        public List<Group> GroupList { get; set; }
        public string DataItemType { get; set; }

        public GroupListParameterMode? Mode { get; set; }

        public string Title { get; set; }


    }
}
