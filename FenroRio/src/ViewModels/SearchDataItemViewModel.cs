/*
 * Searches the current data store's data items by a query string and exposes the matches as an
 * observable list. Navigating to the view first replaces the search state and results with empty
 * instances. Find sets IsRefreshing while the service call runs and shows any failure through the
 * exception dialog service.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.DataItem;
using FenroRio.Services.Dialog;
using FenroRio.Services.Group;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class SearchDataItemViewModel : FenroRioViewModelBase
    {
        public GroupService GroupService { get; set; }
        public DataItemService DataItemService { get; set; }

        public int DefaultSkip
        {
            get
            {
                return 10;
            }
        }

        public SearchDataItemViewModel(GroupService _groupService,
            DataItemService _dataItemService)
        {
            GroupService = _groupService;
            DataItemService = _dataItemService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Resetting first means each visit starts with an empty result list and a new
            // SearchCollectionInfo, not the previous search's results.
            ResetProps();
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Each call replaces DataItemList with a new collection instead of appending. If the
        /// service throws, the previous results stay, and IsRefreshing is cleared in the finally
        /// block either way.
        /// </summary>
        public async Task Find(string q)
        {
            try
            {
                IsRefreshing = true;
                var result = await DataItemService.Find(CurrentApplication.DataStoreId, q);
                DataItemList = result.ToObservableCollection();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Assigns new instances, so bindings are notified through Set rather than by changes to
        /// the old collections.
        /// </summary>
        public void ResetProps()
        {
            CurrentList = new SearchCollectionInfo();
            DataItemList = new ObservableCollection<DataItem>();
        }
        #region Prop Changeds

        private SearchCollectionInfo _currentList;
        public SearchCollectionInfo CurrentList
        {
            get { return _currentList; }
            set { Set(ref _currentList, value); }
        }


        private ObservableCollection<DataItem> _dataItemList;
        public ObservableCollection<DataItem> DataItemList
        {
            get { return _dataItemList; }
            set { Set(ref _dataItemList, value); }
        }

        #endregion
    }
}
