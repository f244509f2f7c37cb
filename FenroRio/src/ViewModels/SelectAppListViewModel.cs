/*
 * Shows a searchable, name-sorted list of applications and hands the chosen one to
 * SelectAppCategoryViewModel. The navigation parameter decides the source: listed ApplicationIds
 * are fetched one by one, and with no ids the service's full visible set is loaded. A single id
 * that resolves is selected at once, without showing the list. ListApplicationFull keeps every
 * loaded application while ListApplication holds the filtered view, and a PropertyChanged
 * subscription rebuilds that view whenever NameTextFilter changes.
 */
namespace FenroRio.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using Naylah.Core.Data.Model.ModelBase;
    using Naylah.Core.Extensions;
    using Naylah.Xamarin.Extensions;
    using Naylah.Xamarin.Services.NavigationService;
    using GalaSoft.MvvmLight.Command;

    using FenroRio.Mvvm;
    using FenroRio.Services.Application;
    using FenroRio.Services.Dialog;
    using FenroRio.Core.Data.DataModels;

    public class SelectAppListViewModel : AppViewModelBase
    {
        private ApplicationService applicationService;

        private List<Application> _listApplicationFull;
        private ObservableCollection<Application> _listApplication;
        private Application _selectedApplication;

        private bool _filterVisible;
        private bool _isKeepChoiseApp;
        private string _nameTextFilter;

        private SelectAppListParameter _currentParameter;

        public SelectAppListViewModel(ApplicationService _applicationService)
        {
            applicationService = _applicationService;
            PropertyChanged += SelectAppListViewModel_PropertyChanged;
        }
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Any parameter that is not a SelectAppListParameter, including null, becomes an empty
            // one, which makes LoadApplications fall back to loading all visible applications.
            this.CurrentParameter = parameter as SelectAppListParameter ?? new SelectAppListParameter();

            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                // Must run first: it gives ListApplicationFull the fresh list that the id loop
                // below adds to.
                ResetProps();
                await LoadApplications();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        /// <summary>
        /// This handler is subscribed to PropertyChanged in the constructor, so editing
        /// NameTextFilter re-filters the list.
        /// </summary>
        private void SelectAppListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e?.PropertyName == nameof(NameTextFilter))
            {
                FilterApplications();
            }
        }

        private async Task LoadApplications()
        {
            try
            {
                SetIsLoading(true);
                IsRefreshing = true;

                // Example: ids ["a"] with "a" found selects it directly; ids ["a","b"] load both
                // found applications into the list; no ids loads every visible application.
                if (CurrentParameter != null &&
                    CurrentParameter.ApplicationIds?.Count > 0)
                {
                    if (CurrentParameter.ApplicationIds?.Count == 1)
                    {
                        var appId = CurrentParameter.ApplicationIds.FirstOrDefault();

                        var app = await applicationService.GetByAppId(appId);

                        if (app != null)
                        {
                            this.SelectAppCommand.Execute(app);
                            // The finally block still clears IsRefreshing and the loading flag
                            // after this early return.
                            return;
                        }
                    }

                    // Also reached when a single id finds no application; that id is then looked
                    // up again and, still missing, nothing is added.
                    foreach (var appId in CurrentParameter.ApplicationIds)
                    {
                        var app = await applicationService.GetByAppId(appId);

                        if (app != null)
                            ListApplicationFull.Add(app);
                    }
                }
                else
                    ListApplicationFull = await applicationService.GetAllVisibleInBrilaRix();

                // The null-conditional check skips sorting both for an empty list and for a null
                // result from the service.
                if (ListApplicationFull?.Count > 0)
                {
                    ListApplicationFull = ListApplicationFull.OrderBy(x => x.Name).ToList();
                }

                FilterApplications();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsRefreshing = false;
                SetIsLoading(false);
            }

        }

        /// <summary>
        /// Matching is a case-insensitive substring test on Name: filter "cen" keeps "Central
        /// Store" because "CENTRAL STORE" contains "CEN", and an empty filter keeps every item
        /// since any string contains "".
        /// </summary>
        private void FilterApplications()
        {
            ListApplication = ListApplicationFull.ToObservableCollection();

            ListApplication = ListApplication
                    .Where(x => x.Name.ToUpper().Contains(NameTextFilter.ToUpper()))
                    .ToObservableCollection();

            RaisePropertyChanged(() => ListApplication);

        }

        /// <summary>
        /// Toggles the filter bar. Opening it clears NameTextFilter, which through the
        /// PropertyChanged handler shows the full list again; closing it keeps the current filter.
        /// </summary>
        private void ChangeFilterVisibility()
        {
            FilterVisible = !FilterVisible;

            if (FilterVisible)
            {
                NameTextFilter = string.Empty;
            }
        }

        /// <summary>
        /// Order matters here. Setting NameTextFilter can raise PropertyChanged and run
        /// FilterApplications, which reads ListApplicationFull, so the full list is replaced before
        /// the filter.
        /// </summary>
        void ResetProps()
        {
            ListApplication = new ObservableCollection<Application>();
            ListApplicationFull = new List<Application>();
            NameTextFilter = string.Empty;
        }

        public RelayCommand ChangeFilterVisibilityCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    ChangeFilterVisibility();
                });
            }
        }

        /// <summary>
        /// Each read builds a new command that obtains SelectAppCategoryViewModel through
        /// GetService and lets it switch the application; LoadApplications also executes it
        /// directly for a single resolved id.
        /// </summary>
        public RelayCommand<Application> SelectAppCommand
        {
            get {
                return new RelayCommand<Application>(async (app) =>
                {
                    await GetService<SelectAppCategoryViewModel>().SelectApplicationCategory(app);
                });
            }
        }

        /// <summary>
        /// Holds the unfiltered, name-sorted source that FilterApplications reads.
        /// </summary>
        public List<Application> ListApplicationFull
        {
            get { return _listApplicationFull; }
            set { Set(ref _listApplicationFull, value); }
        }

        public ObservableCollection<Application> ListApplication
        {
            get { return _listApplication; }
            set { Set(ref _listApplication, value); }
        }

        public Application SelectedApplication
        {
            get { return _selectedApplication; }
            set { Set(ref _selectedApplication, value); }
        }

        public bool FilterVisible
        {
            get { return _filterVisible; }
            set { Set(ref _filterVisible, value); }
        }

        public bool IsKeepChoiseApp
        {
            get { return _isKeepChoiseApp; }
            set { Set(ref _isKeepChoiseApp, value); }
        }

        public string NameTextFilter
        {
            get { return _nameTextFilter; }
            set { Set(ref _nameTextFilter, value); }
        }

        public SelectAppListParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }


    }

    /// <summary>
    /// Navigation parameter for this screen; ApplicationIds starts as an empty list, so an empty
    /// parameter means all visible applications are loaded.
    /// </summary>
    public class SelectAppListParameter
    {
        public SelectAppListParameter()
        {
            ApplicationIds = new List<string>();
        }

        public List<string> ApplicationIds { get; set; }
    }
}
