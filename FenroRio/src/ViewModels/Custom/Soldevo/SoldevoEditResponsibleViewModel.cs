/*
 * Backs a screen for editing a Soldevo responsible's registration: personal data, address,
 * contacts and pets. Editable state comes from the shared current Soldevo user, and the lookup
 * lists come from LocationService and SoldevoService. A postal-code change can start an address
 * lookup that fills city, district, street and state. Saving validates the fields and copies the
 * selected state, live contacts, postal code and live pets back onto CurrentUser. It then sends
 * the record with a formatted CPF, refreshes the shared user and navigates back. LoadPets needs
 * SpecieList filled first, because each pet's species is matched by name against it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels.External.Location;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.Services.ExternalDependence.Location;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom.Soldevo;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoEditResponsibleViewModel : FenroRioViewModelBase
    {
        private readonly LocationService locationService;
        private readonly SoldevoService soldevoService;

        #region Vars

        private SoldevoResponsibleFull _currentUser;
        private ObservableCollection<IbgeStateProvince> _stateProvinceList;
        private IbgeStateProvince _selectedStateProvince;
        private string _postalCode;
        private bool _postalCodeVerified;
        private ObservableCollection<SoldevoResponsibleContact> _contacts;
        private ObservableCollection<SoldevoRaceFull> _raceList;
        private ObservableCollection<SoldevoSpecie> _specieList;

        #endregion

        public SoldevoEditResponsibleViewModel(LocationService _locationService, SoldevoService _soldevoService)
        {
            locationService = _locationService;
            soldevoService = _soldevoService;
        }

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new RelayCommand that wraps the matching
        /// private method; none has a CanExecute condition.
        /// </summary>
        public RelayCommand AddNewContactCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AddNewContact();
                });
            }
        }

        public RelayCommand AddNewPetCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    AddNewPet();
                });
            }
        }

        public RelayCommand UpdateResponsibleCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await UpdateResponsible();
                });
            }
        }

        public RelayCommand NavigateToChangePasswordPageCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await NavigateToChangePasswordPage();
                });
            }
        }

        public RelayCommand<SoldevoPet> EditPetCommand
        {
            get
            {
                return new RelayCommand<SoldevoPet>(async (p) =>
                {
                    await EditPet(p);
                });
            }
        }

        #endregion

        #region Properties

        public SoldevoResponsibleFull CurrentUser { get => _currentUser; set => Set(ref _currentUser, value); }
        public ObservableCollection<IbgeStateProvince> StateProvinceList { get => _stateProvinceList; set => Set(ref _stateProvinceList, value); }

        public IbgeStateProvince SelectedStateProvince { get => _selectedStateProvince; set => Set(ref _selectedStateProvince, value); }

        public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }

        public bool PostalCodeVerified { get => _postalCodeVerified; set => Set(ref _postalCodeVerified, value); }

        public ObservableCollection<SoldevoResponsibleContact> Contacts { get => _contacts; set => Set(ref _contacts, value); }

        /// <summary>
        /// Computed view over CurrentUser.Pets that hides entries flagged Deleted and sorts by
        /// Name. It builds a fresh collection on every read, so items added to the returned
        /// collection are lost. Any change to CurrentUser.Pets must be followed by
        /// RaisePropertyChanged for Pets before the view shows it.
        /// </summary>
        public ObservableCollection<SoldevoPetFull> Pets
        {
            get
            {
                if (CurrentUser?.Pets == null)
                    return new ObservableCollection<SoldevoPetFull>();

                return CurrentUser.Pets.Where(x => !x.Deleted).OrderBy(x => x.Name).ToObservableCollection();
            }
        }
        public ObservableCollection<SoldevoRaceFull> RaceList { get => _raceList; set => Set(ref _raceList, value); }
        public ObservableCollection<SoldevoSpecie> SpecieList { get => _specieList; set => Set(ref _specieList, value); }
        #endregion

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // The navigation parameter must be a string, since the cast throws otherwise, and it
            // becomes the title. Data loads only on a New navigation, so coming back from the pet
            // or password page keeps unsaved edits.
            PageTitle = (string)parameter;

            if (mode == NavigationMode.New)
            {
                await LoadData();
            }
        }

        /// <summary>
        /// Starts the address lookup whenever PostalCode changes; VerifyPostalCode catches its own
        /// exceptions, so none escape this async void handler.
        /// </summary>
        private async void SoldevoEditResponsibleViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(PostalCode):
                    await VerifyPostalCode();
                    break;
            }
        }

        private async Task LoadPets()
        {
            var pets = await soldevoService.GetAllPetsByResponsibleId(CurrentUser.Id);

            if (pets != null)
            {
                // Sets each pet's Specie to the first SpecieList entry whose Name equals its
                // SpecieName, or to null when none matches or SpecieList is still empty. ToList
                // forces the lazy Select so the assignments actually run; the resulting list
                // itself is not used.
                var assignedSpecies = pets.Select(x => x.Specie = SpecieList.Where(y => x.SpecieName == y.Name).FirstOrDefault()).ToList();

                CurrentUser.Pets = pets.ToObservableCollection();
            }

            // Raised even when the service returns null, so the view re-reads Pets from whatever
            // CurrentUser.Pets holds.
            RaisePropertyChanged(() => Pets);
        }

        private async Task LoadStateProvinces()
        {
            try
            {
                var response = await locationService.GetStateProvinces();

                if (response != null)
                {
                    StateProvinceList = response.OrderBy(x => x.Initials).ToObservableCollection();
                }

                // An empty stored state selects the first province in Initials order. Otherwise
                // the match ignores case, so "sp" selects "SP", and no match leaves the selection
                // null. If the service returned null, StateProvinceList is still the empty list
                // set in ResetProps.
                SelectedStateProvince =
                    string.IsNullOrEmpty(CurrentUser.StateProvince) ? StateProvinceList.FirstOrDefault() : StateProvinceList.Where(x => x.Initials.ToUpper() == CurrentUser.StateProvince.ToUpper()).FirstOrDefault();

                RaisePropertyChanged(() => SelectedStateProvince);
            }
            catch (Exception)
            {
            }
        }

        private async Task LoadSpecies()
        {
            var response = await soldevoService.GetAllSpecies();

            if (response != null)
            {
                SpecieList = response.OrderBy(x => x.Name).ToObservableCollection();
            }
            RaisePropertyChanged(() => SpecieList);
        }

        private async Task LoadRaces()
        {
            var response = await soldevoService.GetAllRaces();

            if (response != null)
            {
                RaceList = response.OrderBy(x => x.Name).ToObservableCollection();
            }
        }

        private async Task VerifyPendencies()
        {
            // Only informs the user that an earlier change is still under analysis; it does not
            // block editing.
            if (CurrentUser.RegisterAnalysis)
            {
                await UserDialogService.AlertAsync("As alterações feitas no seu cadastro estão aguardando liberação.Será possível atualizá - lo novamente, assim que as mudanças forem efetivadas", "Cadastro pendente");
            }
        }

        private async Task VerifyPostalCode()
        {
            try
            {
                SetIsLoading(true, "Buscando CEP...");
                // The lookup runs only for exactly eight characters, so a partial entry or a
                // nine-character hyphenated one is ignored. The loading indicator still appears
                // and is cleared in finally.
                if (!string.IsNullOrEmpty(PostalCode) && PostalCode.Length == 8)
                {
                    var response = await locationService.GetAdressByPostalCode(PostalCode);

                    if (response != null && !response.Error)
                    {
                        CurrentUser.City = response.City;
                        CurrentUser.District = response.District;
                        CurrentUser.Adress = response.AddressLine1;
                        // Needs StateProvinceList to be loaded already; a state that matches no
                        // entry sets the selection to null.
                        SelectedStateProvince = StateProvinceList.Where(x => x.Initials.ToUpper() == response.StateProvince.ToUpper()).FirstOrDefault();
                        PostalCodeVerified = true;

                        RaisePropertyChanged(() => SelectedStateProvince);
                        // City, district and address are changed on CurrentUser itself without
                        // their own notifications, so the whole object is announced as changed to
                        // make bindings re-read those fields.
                        RaisePropertyChanged(() => CurrentUser);
                    }
                    else
                    {
                        PostalCodeVerified = false;
                        await UserDialogService.AlertAsync("CEP não encontrado, por favor preencha as informações manualmente", "CEP");
                    }

                    RaisePropertyChanged(() => PostalCodeVerified);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }


        private void AddNewContact()
        {
            try
            {
                // Adds a blank contact for the user to fill in; if Contacts is null the exception
                // is swallowed and nothing happens.
                Contacts.Add(new SoldevoResponsibleContact());

                RaisePropertyChanged(() => Contacts);
            }
            catch (Exception)
            {
            }
        }

        private void AddNewPet()
        {
            try
            {
                // New pets default to today's date of birth in yyyy-MM-dd form, sex "M" and
                // Inactive 0, and are linked to the responsible by Id. Pets is raised because the
                // bound collection is a separate computed copy.
                CurrentUser.Pets.Add(new SoldevoPetFull() { ResponsibleId = CurrentUser.Id, Inactive = 0, DateOfBirth = DateTime.Now.ToString("yyyy-MM-dd"), Sex = "M" });

                RaisePropertyChanged(() => Pets);
            }
            catch (Exception)
            {
            }
        }

        private async Task UpdateResponsible()
        {
            string rawCpf = null;
            try
            {
                SetIsLoading(true, "");
                if (await ValidateFields())
                {
                    // A null SelectedStateProvince throws here, and the catch below shows that
                    // exception through DialogExceptionService.
                    CurrentUser.StateProvince = SelectedStateProvince.Initials;

                    CurrentUser.Contacts = Contacts.Where(x => !x.Deleted).ToList();

                    CurrentUser.PostalCode = PostalCode;

                    // Replaces the pet list with the live pets in Name order, so pets marked
                    // Deleted are dropped before sending.
                    CurrentUser.Pets = Pets.Where(x => !x.Deleted).ToObservableCollection();

                    foreach (var item in CurrentUser.Pets)
                    {
                        // A failed parse leaves date at DateTime.MinValue (1 January of year 1),
                        // which passes the check below. As a result, unparseable or empty dates
                        // are sent as null, as is any 1 January date in 1900 or earlier.
                        DateTime.TryParse(item.DateOfBirth, out var date);
                        if (date.Year <= 1900 && date.Day == 1 && date.Month == 1)
                        {
                            item.DateOfBirth = null;
                        }
                    }

                    if (!string.IsNullOrEmpty(CurrentUser.CPF))
                    {
                        rawCpf = CurrentUser.CPF;
                        // Each index counts the characters inserted before it: "12345678901"
                        // becomes "123.45678901", then "123.456.78901", then "123.456.789-01". A
                        // raw value shorter than nine characters makes the last Insert throw,
                        // which the catch reports.
                        CurrentUser.CPF = CurrentUser.CPF.Insert(3, ".").Insert(7, ".").Insert(11, "-");
                    }

                    var response = await soldevoService.UpdateResponsible(CurrentUser.GetSoldevoResponsible());

                    if (response)
                    {
                        // After a successful update the shared current user's Responsible is
                        // replaced with the server copy, so the next ResetProps starts from the
                        // saved data.
                        var user = SoldevoService.CurrentSoldevoUser;

                        var responsible = await soldevoService.GetResponsibleById(CurrentUser.Id);

                        user.Responsible = responsible;

                        await UserDialogService.AlertAsync("Solicitação de atualização de cadastro enviada com sucesso", "Atualização de cadastro");

                        await NavigateBack();
                    }
                    else
                    {
                        await UserDialogService.AlertAsync("Não foi possível atualizar o cadastro, por favor tente novamente mais tarde.", "Cadastro");
                    }
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                // Restores the unformatted CPF after both success and failure so the edit field
                // keeps the raw digits. rawCpf stays null when CPF was empty or validation failed.
                if (rawCpf != null)
                {
                    CurrentUser.CPF = rawCpf;
                }
                SetIsLoading(false, "");
            }
        }

        private async Task<bool> ValidateFields()
        {
            // Messages accumulate one per line so further checks can join the same alert; here
            // only an empty Name fails.
            string m = string.Empty;
            if (string.IsNullOrEmpty(this.CurrentUser.Name))
            {
                m += "Nome inválido\n";
            }

            if (string.IsNullOrEmpty(m))
            {
                return true;
            }
            else
            {
                await UserDialogService.AlertAsync($"Por favor verifique: \n{m}", "Validação");
                return false;
            }
        }

        private async Task NavigateToChangePasswordPage()
        {
            await NavigationService.NavigateAsync(new SoldevoChangePasswordPage());
        }

        private async Task EditPet(SoldevoPet pet)
        {
            // The selected pet is handed to the management page as its navigation parameter.
            await NavigationService.NavigateAsync(new SoldevoPetManagementPage(), pet);
        }

        /// <summary>
        /// All editable state is copied from the current Soldevo user's responsible. The lookup
        /// lists start empty until they are loaded.
        /// </summary>
        private void ResetProps()
        {
            // Throws if the current Soldevo user or its Responsible is null, because CurrentUser
            // is dereferenced on the next line.
            CurrentUser = SoldevoService.CurrentSoldevoUser.Responsible;
            PostalCode = CurrentUser.PostalCode;

            StateProvinceList = new ObservableCollection<IbgeStateProvince>();

            PostalCodeVerified = false;

            // Contacts is edited on its own and only copied back, minus entries marked Deleted, in
            // UpdateResponsible.
            Contacts = CurrentUser.Contacts.ToObservableCollection();

            SpecieList = new ObservableCollection<SoldevoSpecie>();
            RaceList = new ObservableCollection<SoldevoRaceFull>();
        }
    }
}
