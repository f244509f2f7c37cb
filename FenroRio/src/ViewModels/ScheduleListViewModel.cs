/*
 * Shows the current data store's schedules sorted by creation time. The list loads when the view
 * is navigated to and loads again when it is navigated from, unless the navigation parameter asks
 * to go back instead. Load errors are shown through the exception dialog service, and the loading
 * flag is cleared in every case.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Agenda;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class ScheduleLisViewModel : FenroRioViewModelBase
    {
        public ScheduleService ScheduleService { get; set; }

        public ScheduleLisViewModel(ScheduleService _scheduleService)
        {
            ScheduleService = _scheduleService;
        }

        /// <summary>
        /// A null parameter becomes a default ScheduleListParameter with
        /// NavigateBackIsNavigatedFrom false, so OnNavigatedFromAsync can always read it.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            CurrentParameter = (ScheduleListParameter)parameter ?? new ScheduleListParameter();
            await LoadData();
        }

        public override async Task OnNavigatedFromAsync()
        {
            // When the flag is set, leaving the view also triggers a back navigation and skips the
            // reload.
            if (CurrentParameter.NavigateBackIsNavigatedFrom)
            {
                await NavigationService.GoBack();
                return;
            }

            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);

                var currentScheduleList = await ScheduleService.GetAllByDadaStoreId(CurrentApplication.DataStoreId, true);

                // The null-conditional gives a null sort key for a null entry; the default
                // comparer orders null keys before any value.
                ScheduleList = currentScheduleList.OrderBy(x => x?.CreatedAt).ToObservableCollection();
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

        #region Prop Changeds

        private ObservableCollection<Schedule> _scheduleList;
        public ObservableCollection<Schedule> ScheduleList
        {
            get { return _scheduleList; }
            set { Set(ref _scheduleList, value); }
        }

        private ScheduleListParameter _currentParameter;
        public ScheduleListParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }


        #endregion
    }

    public class ScheduleListParameter
    {
        public bool NavigateBackIsNavigatedFrom { get; set; }
    }
}
