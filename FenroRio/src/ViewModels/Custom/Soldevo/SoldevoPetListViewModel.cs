/*
 * Loads the current responsible's active pets, keeps them sorted by name and shows a name-filtered
 * copy of them to the page. Navigating to or from the page runs LoadPets, which fills ListPetsFull
 * from SoldevoService. The view model listens to its own PropertyChanged event, so each time
 * ListPetsFull or NameTextFilter is assigned a new value, Filter rebuilds ListPets and ListEmpty.
 * SelectedPet is what the two navigation methods hand on to the detail and medical report pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.Base.Interfaces;
using FenroRio.Views.Custom.Soldevo;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public class SoldevoPetListViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// _listPetsFull holds every active pet from the last load and is never filtered; _listPets
        /// is the copy the page shows, rebuilt from it by Filter.
        /// </summary>
        private List<SoldevoPetFull> _listPetsFull;
        private SoldevoPetFull _selectedPet;
        private ObservableCollection<SoldevoPetFull> _listPets;
        private string _nameTextFilter;
        private bool _listEmpty;
        private bool _filterVisible;
        private SoldevoService soldevoService { get; set; }

        public SoldevoPetListViewModel(SoldevoService _soldevoService)
        {
            this.soldevoService = _soldevoService;
            // This subscription is what makes Filter run; without it, setting ListPetsFull or
            // NameTextFilter would not refresh ListPets.
            PropertyChanged += SoldevoPetListViewModel_PropertyChanged;
        }
        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            if (mode == Naylah.Xamarin.Services.NavigationService.NavigationMode.New)
            {
                // On a new navigation the parameter must be a string, because a direct cast of any
                // other type throws InvalidCastException.
                string _pageTitle = (string)parameter;
                PageTitle = _pageTitle;
            }
            await LoadData();
        }

        public override async Task OnNavigatedFromAsync()
        {
            // Leaving the page also reloads the pets, so the list is current when the user comes
            // back after editing.
            await LoadData();
        }
        async Task LoadData()
        {
            await LoadPets();
        }

        private async void SoldevoPetListViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ListPetsFull":
                case "NameTextFilter":
                    Filter();
                    break;
            }
        }
        async Task LoadPets()
        {
            try
            {
                // If a load is already in progress, the fetch is skipped.
                if (!IsBusy)
                {
                    IsBusy = true;

                    // Assigning an empty list first fires Filter, so the old pets are cleared from
                    // the page while the service call runs.
                    ListPetsFull = new List<SoldevoPetFull>();

                    // The id is null when there is no current user or no responsible, and that
                    // null is passed on to the service.
                    var items = await soldevoService.GetAllPetsByResponsibleId(SoldevoService.CurrentSoldevoUser?.Responsible?.Id);
                    if (items?.Count>0)
                    {
                        // Only pets with Inactive equal to 0 are kept, ordered by Name; for
                        // example, Toby, Bella (inactive) and Max give Max, Toby.
                        ListPetsFull = items.Where(x => x.Inactive == 0).OrderBy(x => x.Name).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The expression body builds a new RelayCommand each time the property is read.
        /// </summary>
        public RelayCommand RefreshListCommand => new RelayCommand(async () =>
        {
            await LoadPets();
        });

        public async Task NavigateToMedicalReportList()
        {
            // The medical report page gets only the selected pet's Id, or null when no pet is
            // selected.
            await this.NavigationService.NavigateAsync(new SoldevoMedicalReportListPage(), this.SelectedPet?.Id, true);
        }

        public RelayCommand ChangeFilterVisibilityCommand => new RelayCommand(() =>
        {
            ChangeFilterVisibility();
        });

        public async Task NavigateToPetDetailPage()
        {
            await this.NavigationService.NavigateAsync(new SoldevoPetDetailPage(), this.SelectedPet, true);
        }

        private void Filter()
        {
            // Starting from the full list means an empty or null filter shows every loaded pet.
            ListPets = ListPetsFull.ToObservableCollection();

            if (!String.IsNullOrEmpty(NameTextFilter))
            {
                // string.Contains is case-sensitive, so the filter "Re" matches "Rex" but not
                // "rex" or "Fred".
                ListPets = ListPetsFull.Where(x => x.Name.Contains(NameTextFilter)).ToObservableCollection();
            }
            this.ListEmpty = ListPets.Count > 0 ? false : true;
        }

        private void ChangeFilterVisibility()
        {
            this.FilterVisible = !FilterVisible;
            // Opening the filter clears its text, which fires Filter again and shows the full
            // list.
            if (FilterVisible)
            {
                this.NameTextFilter = String.Empty;
            }
        }

        /// <summary>
        /// Assigning the empty ListPetsFull runs Filter, which sets ListEmpty to true; the last
        /// line then puts it back to false.
        /// </summary>
        private void ResetProps()
        {
            ListPets = new ObservableCollection<SoldevoPetFull>();
            ListPetsFull = new List<SoldevoPetFull>();
            ListEmpty = false;
        }

        public List<SoldevoPetFull> ListPetsFull
        {
            get => _listPetsFull;
            set => Set(ref _listPetsFull, value);
        }

        public SoldevoPetFull SelectedPet
        {
            get => _selectedPet;
            set => Set(ref _selectedPet, value);
        }

        public ObservableCollection<SoldevoPetFull> ListPets
        {
            get => _listPets;
            set => Set(ref _listPets, value);
        }

        public string NameTextFilter
        {
            get => _nameTextFilter;
            set => Set(ref _nameTextFilter, value);
        }

        public bool ListEmpty
        {
            get => _listEmpty;
            set => Set(ref _listEmpty, value);
        }

        public bool FilterVisible
        {
            get => _filterVisible;
            set => Set(ref _filterVisible, value);
        }
    }
}
