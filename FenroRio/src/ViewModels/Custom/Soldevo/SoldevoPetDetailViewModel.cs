/*
 * Displays one pet and opens the list of that pet's medical reports. Forward navigation takes the
 * pet from the navigation parameter. Leaving the page fetches the pet again by its id and reloads
 * it. The report list receives the pet's id as its navigation parameter and uses it as its target
 * id.
 */
using System;
using GalaSoft.MvvmLight.Command;

using FenroRio.Services.Custom.Soldevo;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Services.NavigationService;
using System.Threading.Tasks;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using Naylah.Xamarin.ViewModels;
using FenroRio.Views.Custom.Soldevo;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public class SoldevoPetDetailViewModel : FenroRioViewModelBase
    {
        #region private members
        private SoldevoPetFull _selectedPet;
        SoldevoService soldevoService { get; set; }
        #endregion

        #region ctor
        public SoldevoPetDetailViewModel(SoldevoService _soldevoService)
        {
            soldevoService = _soldevoService;
        }
        #endregion
        #region INavigation methods
        public async override Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The as cast yields null for any parameter that is not a SoldevoPetFull, and LoadData
            // then stores null.
            var pet = parameter as SoldevoPetFull;
            if (mode == NavigationMode.Forward)
            {
                await LoadData(pet);
            }
        }

        public async override Task OnNavigatedFromAsync()
        {
            try
            {
                // When SelectedPet is null, the refresh is skipped and no request is made.
                if (SelectedPet != null)
                {
                    var petPut = await soldevoService.GetPetById(((SoldevoPetBase)SelectedPet).Id);
                    await LoadData(petPut);
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
        }
        #endregion
        #region private methods
        private async Task LoadData(SoldevoPetFull pet)
        {
            // The empty pet is replaced straight away, so bindings see two changes: first to an
            // empty pet, then to the given one.
            ResetProps();

            SelectedPet = pet;
        }

        async Task NavigateToMedicalReportList()
        {
            // A null or empty id blocks navigation and shows an alert instead.
            if (string.IsNullOrEmpty(((SoldevoPetBase)SelectedPet).Id))
            {
                await UserDialogService.AlertAsync("Número da carteirinha não cadastrado", "Laudos");
                return;
            }

            // This id becomes the navigation parameter that the list view model turns into its
            // TargetId.
            await NavigationService.NavigateAsync(new SoldevoMedicalReportListPage(), ((SoldevoPetBase)SelectedPet).Id);
        }

        private void ResetProps()
        {
            SelectedPet = new SoldevoPetFull();
        }
        #endregion


        #region commands
        public RelayCommand NavigateToMedicalReportListCommand
        {
            get
            {
                return new RelayCommand(async () => await NavigateToMedicalReportList());
            }
        }
        #endregion
        #region Prop
        public SoldevoPetFull SelectedPet { get { return _selectedPet; } set { Set(ref _selectedPet, value); } }

        #endregion
    }
}
