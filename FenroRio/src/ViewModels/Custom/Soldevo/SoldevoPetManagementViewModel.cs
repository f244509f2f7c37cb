/*
 * Edits one pet, either new (empty Id) or existing, and writes the result into the current user's
 * in-memory pet list. A new navigation passes the pet to LoadData, which fills the status, birth
 * date, species and sex fields from it. Choosing a species fires the view model's own
 * PropertyChanged handler, which loads that species' races and picks a race. SavePet validates the
 * selections, copies them back onto SelectedPet, asks for confirmation before deactivating,
 * replaces or adds the pet in CurrentSoldevoUser.Responsible.Pets and then navigates back. No
 * service call is made when saving.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using FenroRio.Resources;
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
    public class SoldevoPetManagementViewModel : FenroRioViewModelBase
    {
        private SoldevoService soldevoService;
        public SoldevoPetManagementViewModel(SoldevoService _soldevoService)
        {
            this.soldevoService = _soldevoService;
            this.PropertyChanged += SoldevoPetManagementViewModel_PropertyChanged;
        }

        private SoldevoPetFull _selectedPet;
        private ObservableCollection<string> _sexOptions;
        private string _selectedSex;
        private ObservableCollection<SoldevoRace> _raceList;
        private ObservableCollection<SoldevoSpecie> _specieList;
        private SoldevoRace _selectedRace;
        private SoldevoSpecie _selectedSpecie;
        private DateTime _selectedDateOfBirth;
        private bool _petStatus;

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // The pet is only loaded on a new navigation, so returning to this page does not
            // overwrite edits in progress.
            SoldevoPetFull pet = parameter as SoldevoPetFull;
            if (mode == Naylah.Xamarin.Services.NavigationService.NavigationMode.New)
            {
                await LoadData(pet);
            }
        }

        async Task LoadData(SoldevoPetFull pet)
        {
            this.SelectedPet = pet; 
            // PetStatus true means active, which maps to Inactive equal to 0; SavePet applies the
            // reverse mapping.
            this.PetStatus = this.SelectedPet.Inactive == 0;
            LoadDateOfBirth();
            // LoadSpecies sets SelectedSpecie, and that fires LoadRaces through the
            // PropertyChanged handler, so races depend on species being loaded first.
            await LoadSpecies();
            LoadSexOptions();
        }    

        /// <summary>
        /// The handler is async void, so LoadRaces runs without the caller waiting for it, and its
        /// errors are shown in the exception dialog inside LoadRaces.
        /// </summary>
        private async void SoldevoPetManagementViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedSpecie":
                    await LoadRaces();
                    break;
            }
        }

        private void LoadDateOfBirth()
        {
            try
            {
                // A pet without an Id is new, so its birth date starts at the current date and
                // time.
                if (string.IsNullOrEmpty(this.SelectedPet.Id))
                {

                    this.SelectedDateOfBirth = DateTime.Now;
                }
                else
                {
                    DateTime _dateOfBirth;
                    // A date such as "2019-03-05" parses to that day; an empty or unreadable
                    // string leaves DateTime.MinValue, which is replaced by the current date and
                    // time.
                    DateTime.TryParse(this.SelectedPet.DateOfBirth, out _dateOfBirth);
                    if (_dateOfBirth == DateTime.MinValue)
                    {
                        _dateOfBirth = DateTime.Now;
                    }
                    this.SelectedDateOfBirth = _dateOfBirth;
                }

            }
            catch (Exception)
            {
            }
        }

        async Task<bool> ValidateFields()
        {
            // All failed checks are added to one string, one message per line, so the user sees
            // every missing field in one alert.
            String _errors = string.Empty;

            if (string.IsNullOrEmpty(this.SelectedPet.Name))
            {
                _errors += "Necessário preencher o nome\n";
            }
            if (string.IsNullOrEmpty(this.SelectedSex))
            {
                _errors += "Necessário selecionar o sexo\n";
            }
            // Race is checked by Id and species by Name, so a species with an empty name counts as
            // unselected.
            if (string.IsNullOrEmpty(this.SelectedRace?.Id))
            {
                _errors += "Necessário selecionar a raça\n";
            }
            if (string.IsNullOrEmpty(this.SelectedSpecie?.Name))
            {
                _errors += "Necessário selecionar a espécie\n";
            }


            if (string.IsNullOrEmpty(_errors))
            {
                return true;
            }
            else
            {
                UserDialogService.AlertAsync(_errors, "Validação de campos");
                return false;
            }
        }


        public RelayCommand SavePetCommand => new RelayCommand(async () =>
        {
            await SavePet();
        });
        private async Task SavePet()
        {
            try
            {
                if (await ValidateFields())
                {
                   
                    var confirmStatusMessage = true;
                    // Only the date part is stored, for example 5 March 2019 becomes "2019-03-05".
                    this.SelectedPet.DateOfBirth = this.SelectedDateOfBirth.Date.ToString("yyyy-MM-dd");
                    this.SelectedPet.Inactive = this.PetStatus == true ? 0 : 1;
                    this.SelectedPet.Sex = this.SelectedSex;
                    this.SelectedPet.RaceId = this.SelectedRace.Id;

                    // The UI values are already copied onto SelectedPet before this prompt, so
                    // answering "Não" keeps those changes on the object but does not update the
                    // list or leave the page.
                    if (this.SelectedPet.Inactive == 1)
                    {
                        confirmStatusMessage = await this.UserDialogService.ConfirmAsync("O paciente será desabilitado, deseja continuar?", "Paciente", "Sim", "Não");
                    }
                    if(confirmStatusMessage)
                    {
                        // An empty Id marks a new pet, which is appended to the responsible's pet
                        // list.
                        if (string.IsNullOrEmpty(this.SelectedPet.Id))
                        {
                            SoldevoService.CurrentSoldevoUser.Responsible.Pets.Add(this.SelectedPet);
                        }
                        else
                        {
                            // An existing pet is replaced by removing the first entry with the
                            // same Id and appending the edited object, so it moves to the end of
                            // the list.
                            SoldevoService.CurrentSoldevoUser.Responsible.Pets.Remove(SoldevoService.CurrentSoldevoUser.Responsible.Pets.Where(x => x.Id == this.SelectedPet.Id).FirstOrDefault());
                            SoldevoService.CurrentSoldevoUser.Responsible.Pets.Add(this.SelectedPet);
                        }
                        await base.NavigateBack();
                    }
                }
                
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        private void LoadSexOptions()
        {
            // The sex options are only "M" and "F".
            this.SexOptions = new ObservableCollection<String>()
            {
                "M",
                "F"
            };

            // A new pet defaults to "M"; an existing pet is matched case-insensitively, so "f"
            // selects "F", and any other value leaves SelectedSex null, which fails validation.
            this.SelectedSex = string.IsNullOrEmpty(this.SelectedPet.Id) ? this.SexOptions.FirstOrDefault() : this.SexOptions.Where(x => x.ToUpper() == this.SelectedPet.Sex?.ToUpper()).FirstOrDefault();

            this.RaisePropertyChanged(() => this.SelectedSex);
        }


        async Task LoadSpecies()
        {
            try
            {
                var items = await soldevoService.GetAllSpecies();
                // Species are shown ordered by Name.
                this.SpecieList = items.OrderBy(x => x.Name).ToObservableCollection();
                // A new pet without a species name gets the first species alphabetically;
                // otherwise the species is matched by exact name and becomes null if none matches.
                this.SelectedSpecie = string.IsNullOrEmpty(this.SelectedPet.SpecieName) ? this.SpecieList.FirstOrDefault() : this.SpecieList.Where(x => x.Name == this.SelectedPet.SpecieName).FirstOrDefault();
                // Raising the change again makes the handler load races even when Set saw the same
                // value and raised nothing.
                this.RaisePropertyChanged(() => this.SelectedSpecie);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        async Task LoadRaces()
        {
            try
            {
                // With no species selected, the race list is left as it was.
                if (this.SelectedSpecie != null)
                {
                    var items = await soldevoService.GetAllRacesBySpecieId(this.SelectedSpecie.Id);
                    this.RaceList = new ObservableCollection<SoldevoRace>(items.OrderBy(x => x.Name).ToObservableCollection());
                    // A pet with a RaceId gets the race with that Id; a pet without one gets the
                    // first race by name.
                    var _found = string.IsNullOrEmpty(this.SelectedPet.RaceId) ? this.RaceList.FirstOrDefault() : this.RaceList.Where(x => x.Id == this.SelectedPet.RaceId).FirstOrDefault();
                    // If the stored RaceId is not among this species' races, for example after
                    // switching species, the first race is used instead.
                    this.SelectedRace = _found ?? this.RaceList.FirstOrDefault();
                    this.RaisePropertyChanged(() => this.SelectedRace);
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        private void ResetProps()
        {
            // Replaces the edited pet with a blank one, whose empty Id would make SavePet add it
            // as a new pet.
            this.SelectedPet = new SoldevoPetFull();
            this.SexOptions = new ObservableCollection<string>();
            this.RaceList = new ObservableCollection<SoldevoRace>();
            this.SpecieList = new ObservableCollection<SoldevoSpecie>();
        }

        public SoldevoPetFull SelectedPet
        {
            get => _selectedPet;
            set => Set(ref _selectedPet, value);
        }

        public ObservableCollection<string> SexOptions
        {
            get => _sexOptions;
            set => Set(ref _sexOptions, value);
        }

        public string SelectedSex
        {
            get => _selectedSex;
            set => Set(ref _selectedSex, value);
        }

        public ObservableCollection<SoldevoRace> RaceList
        {
            get => _raceList;
            set => Set(ref _raceList, value);
        }

        public ObservableCollection<SoldevoSpecie> SpecieList
        {
            get => _specieList;
            set => Set(ref _specieList, value);
        }


        public SoldevoRace SelectedRace
        {
            get => _selectedRace;
            set => Set(ref _selectedRace, value);
        }

        public SoldevoSpecie SelectedSpecie
        {
            get => _selectedSpecie;
            set => Set(ref _selectedSpecie, value);
        }

        public DateTime SelectedDateOfBirth
        {
            get => _selectedDateOfBirth;
            set => Set(ref _selectedDateOfBirth, value);
        }

        public bool PetStatus
        {
            get => _petStatus;
            set => Set(ref _petStatus, value);
        }
    }
}
