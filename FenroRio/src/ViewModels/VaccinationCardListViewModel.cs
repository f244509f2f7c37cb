/*
 * Lists the vaccination records of one pet item and opens the editor for a new or an existing
 * record. The item arrives on the first navigation. The list is fetched by the item's Id and
 * sorted newest first. It is fetched again when OnNavigatedFromAsync runs or the refresh command
 * fires.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Queries;
using FenroRio.Mvvm;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class VaccinationCardListViewModel : AppViewModelBase
    {
        private VaccinationCardService vaccinationCardService;

        private DataItem _currentDataItem;
        private VaccinationCard _selectedVaccinationCard;
        private ObservableCollection<VaccinationCard> _vaccinationCardList;


        public VaccinationCardListViewModel(VaccinationCardService _vaccinationCardService)
        {
            vaccinationCardService = _vaccinationCardService;
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // Only a fresh navigation sets the item and loads the list; other modes keep the
            // current item and list.
            if (mode == Naylah.Xamarin.Services.NavigationService.NavigationMode.New)
                await LoadData((DataItem)parameter);
        }
        public override async Task OnNavigatedFromAsync()
        {
            await LoadVaccinationCards();
        }

        private async Task LoadData(DataItem dt)
        {
            ResetProps();

            CurrentDataItem = dt;

            await LoadVaccinationCards();
        }
        private async Task LoadVaccinationCards()
        {
            try
            {
                SetIsLoading(true);
                // Both the base loading flag and IsBusy are raised, and the finally block clears
                // both even when the fetch fails.
                IsBusy = true;

                // Needs CurrentDataItem set by LoadData; a refresh before that throws inside the
                // try, and the error dialog is shown.
                var itens = await vaccinationCardService.GetAllByDataItemId(CurrentDataItem.Id);

                // Sorted descending by CreatedAt, so the most recently created record comes first.
                VaccinationCardList = itens.OrderByDescending(x => x.CreatedAt).ToObservableCollection();
                                
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
                IsBusy = false;
            }
        }


        private async Task NavigateToCreateVaccinationCard(bool newVaccination = true)
        {


            // True builds a blank record prefilled with the item's Id, the pet's recorded weight
            // and the current time as the next date. False edits whatever SelectedVaccinationCard
            // currently holds.
            if (newVaccination)
            {
                SelectedVaccinationCard = new VaccinationCard()
                {       
                    DataItemId = CurrentDataItem.Id,
                    AnimalWeight = CurrentDataItem.Pet.Weight,
                    NextDate = DateTime.Now
                };


            }
            // Set in both cases, so the editor receives the owning item together with the record.
            SelectedVaccinationCard.DataItem = CurrentDataItem;
            
            await NavigationService.NavigateAsync(new VaccinationCardCreatePage(), SelectedVaccinationCard, true);
        }
        
        
        

        private void ResetProps()
        {
        }
        
        /// <summary>
        /// The bool from the binding chooses a new record (true) or an edit (false); like the other
        /// commands, it is rebuilt on each read.
        /// </summary>
        public RelayCommand<bool> NavigateToCreateVaccinationCardCommand => new RelayCommand<bool>(async (b) => { await NavigateToCreateVaccinationCard(b); });
        public RelayCommand RefreshVaccinationCardListCommand => new RelayCommand(async () => { await LoadVaccinationCards(); });

        public DataItem CurrentDataItem
        {
            get => _currentDataItem;
            set => Set(ref _currentDataItem, value);
        }

        public VaccinationCard SelectedVaccinationCard
        {
            get => _selectedVaccinationCard;
            set => Set(ref _selectedVaccinationCard, value);
        }

        public ObservableCollection<VaccinationCard> VaccinationCardList
        {
            get => _vaccinationCardList;
            set => Set(ref _vaccinationCardList, value);
        }
    }
}
