/*
 * Lets the current user edit their clinic's registration. It copies the clinic, postal code and
 * medics into bindable properties, looks up addresses by postal code and sends the edited clinic
 * to the service. Every navigation sets the title from the parameter, but only a New navigation
 * runs LoadData. A PostalCode change reaches the property-changed handler, which starts the lookup
 * that fills city, district, address and state. UpdateClinic validates, writes the state, postal
 * code and medics back onto CurrentClinic and sends it; on success it marks the clinic as under
 * analysis and navigates back.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Helpers;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.Services.Dialog.Models;
using FenroRio.Services.ExternalDependence.Location;
using FenroRio.ViewModels.Base;
using FenroRio.Views.Custom.Soldevo;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace FenroRio.ViewModels.Custom.Soldevo
{
    public partial class SoldevoEditClinicViewModel : FenroRioViewModelBase
    {

        #region Private Fields
        private SoldevoService soldevoService;
        private LocationService locationService;

       
        #endregion

        #region Constructor
        public SoldevoEditClinicViewModel(
            LocationService _locationService,
            SoldevoService _soldevoService            
        )
        {
            locationService = _locationService;
            soldevoService = _soldevoService;            
            
        }
        #endregion

        #region Navigation
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            PageTitle = (string)parameter;
            if (mode == NavigationMode.New)
            {
                await LoadData();                
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Has the event-handler signature, so it is async void and whatever raised the event does
        /// not wait for the lookup.
        /// </summary>
        private async void SoldevoEditClinicViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "PostalCode":
                    await VerifyPostalCode();
                    break;
            }
        }

        private async Task VerifyPendencies()
        {
            // RegisterAnalysis becomes true after a successful update, so a clinic with a pending
            // change gets this notice.
            if (CurrentClinic.RegisterAnalysis)
            {
                await UserDialogService.AlertAsync("As alterações feitas no seu cadastro estão aguardando liberação." +
                    "Será possível atualizá - lo novamente, assim que as mudanças forem efetivadas","Cadastro pendente");
            }
        }

        private async Task VerifyPostalCode()
        {
            try
            {
                SetIsLoading(true, "Buscando CEP...");
                // Only a code of exactly 8 characters is looked up. Any other value leaves the
                // fields unchanged, although the loading indicator still shows briefly.
                if (!string.IsNullOrEmpty(PostalCode) && PostalCode.Length == 8)
                {
                    var adress = await locationService.GetAdressByPostalCode(PostalCode);
                    if (adress != null && !adress.Error)
                    {                        
                        CurrentClinic.City = adress.City;
                        CurrentClinic.District = adress.District;
                        CurrentClinic.Adress = adress.AddressLine1;
                        // Matches the state by its initials, ignoring case. FirstOrDefault leaves
                        // the selection null when no state matches.
                        SelectedStateProvince = StateProvinceList.Where(x => x.Initials.ToUpper() == adress.StateProvince.ToUpper()).FirstOrDefault();
                        PostalCodeVerified = true;
                        this.RaisePropertyChanged(() => SelectedStateProvince);
                        // CurrentClinic's own properties were changed in place, which Set cannot
                        // detect, so the change is raised here to make the bindings read them
                        // again.
                        this.RaisePropertyChanged(() => CurrentClinic);
                    }
                    else
                    {
                        // After a failed lookup the user fills the address in by hand, and
                        // PostalCodeVerified false records that.
                        PostalCodeVerified = false;
                        await UserDialogService.AlertAsync("CEP não encontrado, por favor preencha as informações manualmente", "CEP");
                    }
                    this.RaisePropertyChanged(() => PostalCodeVerified);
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

        private async Task LoadStateProvinces()
        {
            try
            {
                var stateProvinceList = await locationService.GetStateProvinces();
                // When the service returns null, the list stays as it was, which after ResetProps
                // is empty, so the selection below becomes null.
                if (stateProvinceList != null)
                {
                    StateProvinceList = stateProvinceList.OrderBy(x => x.Initials).ToObservableCollection();
                }

                // With no stored state, the first state by initials is preselected; otherwise the
                // stored initials are matched, ignoring case.
                SelectedStateProvince = string.IsNullOrEmpty(CurrentClinic.StateProvince) ?
                    StateProvinceList.FirstOrDefault() :
                    StateProvinceList.Where(
                        x => x.Initials.ToUpper() == CurrentClinic.StateProvince.ToUpper()
                    ).FirstOrDefault();

                this.RaisePropertyChanged(() => SelectedStateProvince);
                
            }
            catch (Exception)
            {
            }
        }

        private async Task UpdateClinic()
        {
            try
            {
                SetIsLoading(true, "");
                if (ValidateFields())
                {
                    // The form edits the state selection, PostalCode and MedicList apart from
                    // CurrentClinic, so they are copied back before sending.
                    CurrentClinic.StateProvince = SelectedStateProvince.Initials;
                    CurrentClinic.PostalCode = PostalCode;
                    CurrentClinic.Medics = MedicList.ToList();

                    if (await soldevoService.UpdateClinic(CurrentClinic))
                    {
                        await UserDialogService.AlertAsync("Solicitação de atualização de cadastro enviada com sucesso", "Atualização de cadastro");                        
                        // Marks the clinic held by the service as under analysis, the flag
                        // VerifyPendencies checks, so the pending notice can show on a later edit.
                        SoldevoService.CurrentSoldevoUser.Clinic.RegisterAnalysis = true;
                        await NavigateBack();
                    }
                    else await UserDialogService.AlertAsync("Não foi possível atualizar o cadastro, por favor tente novamente mais tarde.", "Cadastro");                    
                }
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false, "");
            }
        }

        private async Task NavigateToChangePasswordPage()
        {
            await NavigationService.NavigateAsync(new SoldevoChangePasswordPage(), null, true);
        }

        private bool ValidateFields()
        {
            var message = string.Empty;

            // Only the fantasy name is required. Each failing rule adds one line, and an empty
            // message means every rule passed.
            if (string.IsNullOrEmpty(CurrentClinic.FantasyName))
            {
                message += "Necessário preencher o nome fantasia\n";
            }            

            if (string.IsNullOrEmpty(message))
            {
                return true;
            }

            // The alert is not awaited, so false is returned while it still shows and the finally
            // in UpdateClinic clears the loading indicator at once.
            UserDialogService.AlertAsync(message, "Falha ao salvar, por favor verifique:", null);
            return false;
        }

        private void AddNewMedic()
        {
            // A new medic starts with Deleted false and its other fields at their defaults. It
            // reaches CurrentClinic only when UpdateClinic copies MedicList over.
            MedicList.Add(new SoldevoMedic()
            {
                Deleted = false
            });
            this.RaisePropertyChanged(() => MedicList);
        }

        /// <summary>
        /// Refills the bindable state from the service's current clinic. The postal code comes from
        /// it, and the medic list is built from its Medics, or left empty when they are null. The
        /// state list stays empty until LoadStateProvinces fills it.
        /// </summary>
        private void ResetProps()
        {
            CurrentClinic = SoldevoService.CurrentSoldevoUser.Clinic;
            StateProvinceList = new System.Collections.ObjectModel.ObservableCollection<Core.Data.DataModels.External.Location.IbgeStateProvince>();
            PostalCodeVerified = false;
            PostalCode = CurrentClinic.PostalCode;
            MedicList = CurrentClinic?.Medics != null ?
                CurrentClinic.Medics.ToObservableCollection() :
                new System.Collections.ObjectModel.ObservableCollection<SoldevoMedic>();
        }
        #endregion

        #region Commands
        public RelayCommand NavigateToChangePasswordPageCommand => new RelayCommand(async () => { await NavigateToChangePasswordPage(); });

        public RelayCommand UpdateClinicCommand => new RelayCommand(async () => { await UpdateClinic(); });

        public RelayCommand AddNewMedicCommand => new RelayCommand(() => { AddNewMedic(); });
        #endregion

        #region Properties
        public System.Collections.ObjectModel.ObservableCollection<Core.Data.DataModels.External.Location.IbgeStateProvince> StateProvinceList
        {
            get => _stateProvinceList;
            set => Set(ref _stateProvinceList, value);
        }

        public Core.Data.DataModels.External.Location.IbgeStateProvince SelectedStateProvince
        {
            get => _selectedStateProvince;
            set => Set(ref _selectedStateProvince, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => Set(ref _postalCode, value);
        }

        public bool PostalCodeVerified
        {
            get => _postalCodeVerified;
            set => Set(ref _postalCodeVerified, value);
        }

        public SoldevoClinic CurrentClinic
        {
            get => _currentClinic;
            set => Set(ref _currentClinic, value);
        }

        public System.Collections.ObjectModel.ObservableCollection<SoldevoMedic> MedicList
        {
            get => _medicList;
            set => Set(ref _medicList, value);
        }
        #endregion

        #region Private Props
        /// <summary>
        /// Backing fields for the properties above, each changed through Set so that bindings get
        /// notified.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Core.Data.DataModels.External.Location.IbgeStateProvince> _stateProvinceList;
        private Core.Data.DataModels.External.Location.IbgeStateProvince _selectedStateProvince;
        private string _postalCode;
        private bool _postalCodeVerified;
        private SoldevoClinic _currentClinic;
        private System.Collections.ObjectModel.ObservableCollection<SoldevoMedic> _medicList;
        #endregion
    }
}
