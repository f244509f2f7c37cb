/*
 * Drives the address edit screen and fills in an Address in one of three ways: a postal-code
 * lookup followed by geocoding, the device's current location, or a place chosen from autocomplete
 * suggestions. OnNavigatedToAsync takes the AddressEditParameter passed in and sets the starting
 * visibility flags through ResetProps. Each successful search replaces CurrentAddress and calls
 * FormsVisibleChange to reveal the form. SaveAddressCommand then validates the fields and requires
 * authentication. It creates the address when it has no Id and updates it otherwise, optionally
 * makes it the default, pushes it to the dashboard and navigates back.
 */
using Acr.UserDialogs;
using System;
using FenroRio.ViewModels.Base;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Address;
using FenroRio.Services.ExternalDependence.Location;
using FenroRio.Core.Data.DataModels.External.Location;
using FenroRio.Core.Data.Commands;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using FenroRio.Core.Extensions;
using FenroRio.Services.NativeApiAccess;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{
    public class AddressEditViewModel : FenroRioViewModelBase
    {
        private Address _currentAddress;
        /// <summary>
        /// Holds the parameter received on navigation. Its CurrentDataItem Id decides whether a
        /// saved address is linked to a data item, and whether the extra-info section, the
        /// default-address prompt and the dashboard refresh are used.
        /// </summary>
        private AddressEditParameter _currentParameter;
        private bool _resultByAddressVisible;
        private bool _formsVisible;
        private bool _extraInfoVisible;
        private bool _searchByZipCodeVisible;
        private bool _saveButtonVisible;
        private string _cepSearchText;
        private string _addressSearchText;
        private bool _useMyLocationVisible;
        private ObservableCollection<GooglePlaceAutoCompletePrediction> _places;

        public FenroRio.Services.ExternalDependence.Location.LocationService LocationService { get; set; }
        public AddressService AddressService { get; set; }
        public PlaceService PlaceService { get; set; }

        #region Construtor
        public AddressEditViewModel(FenroRio.Services.ExternalDependence.Location.LocationService _locationService,
            AddressService _addressService)
        {
            LocationService = _locationService;
            AddressService = _addressService;
            // PlaceService is created here rather than injected, so every instance of this view
            // model gets its own.
            PlaceService = new PlaceService();

        }
        #endregion

        #region Methods
        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            try
            {
                SetIsLoading(true);
                // A null parameter becomes an empty AddressEditParameter. A parameter of any other
                // type makes the cast throw, and the catch below shows that exception in a dialog.
                CurrentParameter = (AddressEditParameter)parameter ?? new AddressEditParameter();
                // CurrentAddress is never left null after entry. SaveValidated and the save
                // command read its fields without null checks.
                CurrentAddress = CurrentParameter?.CurrentAddress ?? new Address();
                // The title depends on which company app is selected in CompanyAppInfo.
                PageTitle = CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.ZendaNia ? "Endereço de entrega" : "Cadastro de endereço";
                // ResetProps runs after CurrentAddress is set because its flags read
                // CurrentAddress.Id.
                ResetProps();
            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Puts the screen back into search mode by clearing both search texts and showing the
        /// zip-code search and the use-my-location option.
        /// </summary>
        public void ResetProps()
        {
            CepSearchText = "";
            AddressSearchText = "";
            UseMyLocationVisible = true;

            SearchByZipCodeVisible = true;
            ResultByAddressVisible = false;

            // The save button and the form start visible only for an existing address. A new
            // address with a null or empty Id keeps them hidden until a search succeeds.
            SaveButtonVisible = !string.IsNullOrEmpty(CurrentAddress?.Id);
            FormsVisible = !string.IsNullOrEmpty(CurrentAddress?.Id);
            // Extra info shows only when the form is visible and no data item is attached. Editing
            // an existing address that has no data item therefore shows it.
            ExtraInfoVisible = FormsVisible && string.IsNullOrEmpty(CurrentParameter?.CurrentDataItem?.Id);

        }


        #region Methods
        #region SearchAdressByZipCode
        public RelayCommand SearchAdressByZipCodeCommand
        {
            get
            {
                // A new RelayCommand is built on every read of the property, so each binding gets
                // its own instance.
                return new RelayCommand(async () =>
                {
                    // Validation runs before the loading animation starts, so an invalid postal
                    // code only shows an alert.
                    if (!await ValidatedEntry())
                        return;

                    try
                    {
                        LottieLoading = true;
                        ViaCepResponse addressResponse = await LocationService.GetAdressByPostalCode(CepSearchText);
                        if (!addressResponse.Error)
                        {
                            // The lookup result replaces CurrentAddress straight away. Even if
                            // geocoding fails below, the old address is already gone.
                            CurrentAddress = ViaCepResponse.ToDornerexAddress(addressResponse, null);

                            // Geocoding is attempted only when street, district and city all came
                            // back non-empty. Otherwise the user gets the location-not-found
                            // alert.
                            if (!string.IsNullOrEmpty(CurrentAddress?.AddressLine1) && !string.IsNullOrEmpty(CurrentAddress?.District) && !string.IsNullOrEmpty(CurrentAddress?.City))
                            {
                                // Converts the full address text into coordinates through the
                                // native location service.
                                Xamarin.Essentials.Location location = await FenroRio.Services.NativeApiAccess.LocationService.GetLocationByFullAddress(CurrentAddress.FullAddressPresentation);
                                if (location == null)
                                {
                                    // The early return skips ResetProps and FormsVisibleChange, so
                                    // the form stays hidden. The finally block still clears
                                    // LottieLoading.
                                    await UserDialogService.AlertAsync("Não foi possível encontrar a localização, tente novamente");
                                    return;
                                }
                                CurrentAddress.Location = new Core.Data.DataModels.Location()
                                {
                                    Altitude = location?.Altitude ?? 0.0,
                                    Latitude = location.Latitude,
                                    Longitude = location.Longitude
                                };

                                // ResetProps must come before FormsVisibleChange. For a new
                                // address without an Id, ResetProps hides the form, and
                                // FormsVisibleChange then shows it again; the reverse order would
                                // leave the form hidden.
                                ResetProps();
                                FormsVisibleChange();
                            }
                            else
                            {
                                await UserDialogService.AlertAsync("Não foi possível encontrar a localização, tente novamente");
                            }
                        }
                        else
                        {
                            await UserDialogService.AlertAsync("Cep não encontrado");
                        }
                    }
                    catch (Exception ex)
                    {
                        await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        LottieLoading = false;
                    }
                });
            }
        }

        #region Validated
        private async Task<bool> ValidatedEntry()
        {

            // Only a text of exactly nine characters passes, so an eight-digit value typed without
            // a separator is rejected before any lookup.
            if (string.IsNullOrEmpty(CepSearchText) || !CepSearchText.Length.Equals(9))
            {
                await UserDialogService.AlertAsync("Cep inválido");
                return false;
            }
            return true;
        }
        #endregion

        #endregion
        #region SearchAdressByDeviceLocation
        public RelayCommand<bool> SearchAdressByDeviceLocationCommand
        {
            get
            {
                // The boolean argument required by the command signature is not read in the body.
                return new RelayCommand<bool>(async (bool navigateToDashboard) =>
                {
                    try
                    {
                        LottieLoading = true;
                        // The device location comes from DashboardViewModel.GetActualLocation as
                        // an Address. A null result means no position was obtained.
                        Address location = await GetService<DashboardViewModel>().GetActualLocation();
                        if (location != null)
                        {
                            // IdentityName and Number are cleared so the user has to fill them in.
                            // SaveValidated rejects an empty Number.
                            location.IdentityName = "";
                            location.Number = "";
                            await SetCurrentAddressByLocation(location);
                        }
                        else
                        {
                            await UserDialogService.AlertAsync("Não foi possível encontrar sua localização, tente novamente");
                        }
                    }
                    catch (Exception ex)
                    {
                        await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        // The address list view model's loading flag is cleared together with this
                        // one's, whatever the outcome.
                        GetService<AddressListViewModel>().LottieLoading = false;
                        this.LottieLoading = false;
                    }
                });
            }
        }
        #endregion

        #region GetPlaceList
        /// <summary>
        /// Replaces Places only when the service returns at least one prediction. A null or empty
        /// result leaves the previous suggestions on screen. Exceptions are not caught here and
        /// reach the caller.
        /// </summary>
        public async Task GetPlacesByName(string placeText)
        {
            List<GooglePlaceAutoCompletePrediction> googlePlaces = (await PlaceService.GetPlaces(placeText)).AutoCompletePlaces;
            if (googlePlaces != null && googlePlaces.Count > 0)
            {
                Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>(googlePlaces);
            }
        }
        #endregion

        /// <summary>
        /// Loads details for the selected prediction and, when they contain a result, converts them
        /// to an Address owned by the current user. A missing result changes nothing and shows no
        /// message.
        /// </summary>
        public async Task SetPlaceDetail(string placeId)
        {
            try
            {
                UserDialogService.ShowLoading("Aguarde...");
                Core.Extensions.GooglePlaceDetail placeDetails = await PlaceService.GetPlaceDetails(placeId);
                if (placeDetails?.result != null)
                {
                    Address placeAddress = placeDetails.ToAddress();
                    // With no signed-in user, ApplicationUserId is left null here.
                    // SaveAddressCommand assigns it again after authentication.
                    placeAddress.ApplicationUserId = CurrentApplicationUser?.Id;
                    CurrentAddress = placeAddress;
                    ResetProps();
                    FormsVisibleChange();
                }

            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                UserDialogService.HideLoading();
            }
        }

        #region SetCurrentAddressByLocation
        /// <summary>
        /// Accepts the location only when postal code, city and district are all present. Unlike
        /// the other search paths it skips ResetProps, so any typed search text remains.
        /// </summary>
        private async Task SetCurrentAddressByLocation(Address location)
        {
            if (!string.IsNullOrEmpty(location?.PostalCode) && !string.IsNullOrEmpty(location?.City) && !string.IsNullOrEmpty(location?.District))
            {
                CurrentAddress = location;
                FormsVisibleChange();
            }
            else
            {
                await UserDialogService.AlertAsync("Localização não encontrada, tente novamente");
            }

        }
        #endregion


        #region SaveAddress
        public RelayCommand SaveAddressCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {

                    // Field validation runs before the authentication requirement, so an
                    // incomplete form never triggers a sign-in prompt.
                    if (!await SaveValidated())
                        return;

                    await RequireAuthentication(async () =>
                    {
                        try
                        {
                            UserDialogService.ShowLoading("Aguarde...");
                            // CurrentApplicationUser is dereferenced without a null check. This
                            // relies on RequireAuthentication having produced a signed-in user.
                            CurrentAddress.ApplicationUserId = CurrentApplicationUser.Id;
                            Address modelReturn = new Address();
                            // An address with no Id is created, taking the application's
                            // DataStoreId and, when present, the data item's Id. An address with
                            // an Id is sent as an update.
                            if (string.IsNullOrEmpty(CurrentAddress?.Id))
                            {
                                CurrentAddress.DataStoreId = CurrentApplication.DataStoreId;

                                if (!string.IsNullOrEmpty(CurrentParameter?.CurrentDataItem?.Id))
                                {
                                    CurrentAddress.DataItemId = CurrentParameter.CurrentDataItem.Id;
                                }
                                modelReturn = await AddressService.Create(CreateAddressCommand.FromAddress(CurrentAddress));
                            }
                            else
                            {
                                modelReturn = await AddressService.Update(UpdateAddressCommand.FromAddress(CurrentAddress));
                            }
                            if (modelReturn != null)
                            {
                                // The returned model replaces the edited one, so the Id assigned
                                // on creation is what the prompt and the dashboard receive.
                                CurrentAddress = modelReturn;
                                // When the address belongs to a data item, the default-address
                                // prompt and the dashboard update are both skipped.
                                if (string.IsNullOrEmpty(CurrentParameter?.CurrentDataItem?.Id))
                                {
                                    if (await UserDialogService.ConfirmAsync("Deseja que o endereço na rua " + modelReturn.AddressLine1 + " seja o seu endereço padrão?"))
                                    {
                                        // Accepting the prompt stores this address Id as the
                                        // preferred one. AddressListViewModel uses that Id to mark
                                        // IsPreference.
                                        PreferenceService.AddressId = modelReturn.Id;
                                        PreferenceService.SavePickAddress = true;
                                    }
                                    // The dashboard gets the saved address whether or not the user
                                    // accepted it as the default.
                                    GetService<DashboardViewModel>().CurrentAddress = CurrentAddress;
                                    await GetService<Dashboard.DashboardExtendedViewModel>().RefreshDashboardContent();
                                }
                                UserDialogService.Toast("Endereço salvo com sucesso!");

                                await NavigationService.GoBack();
                            }
                            else
                            {
                                await UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde");
                                // A null result from the service still navigates back, after the
                                // alert.
                                await NavigationService.GoBack();
                            }
                        }
                        catch (Exception ex)
                        {
                            await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
                        }
                        finally
                        {
                            UserDialogService.HideLoading();
                        }

                    }, true, true);
                });
            }
        }

        /// <summary>
        /// Collects every missing required field into one message with one line per field. For
        /// example, a missing Number and District give two lines shown in a single alert. It
        /// returns true only when nothing is missing.
        /// </summary>
        private async Task<bool> SaveValidated()
        {
            string messageError = "";
            if (string.IsNullOrEmpty(CurrentAddress.AddressLine1))
            {
                messageError += "- Rua não informada\n";
            }

            if (string.IsNullOrEmpty(CurrentAddress.Number))
            {
                messageError += "- Número não informado\n";
            }

            if (string.IsNullOrEmpty(CurrentAddress.City))
            {
                messageError += "- Cidade não informada\n";
            }

            if (string.IsNullOrEmpty(CurrentAddress.StateProvince))
            {
                messageError += "- Estado não informado\n";
            }

            if (string.IsNullOrEmpty(CurrentAddress.District))
            {
                messageError += "- Bairro não informado\n";
            }

            if (!string.IsNullOrEmpty(messageError))
            {
                await UserDialogService.AlertAsync(messageError, "Ops, Parece que faltou algo");
                return false;
            }

            return true;
        }


        #endregion

        #region FormsVisibleChange
        /// <summary>
        /// Reveals the form and the save button after any successful search. Extra info is shown
        /// only when no data item is attached. It also shows the success toast, so a caller that
        /// only toggles visibility would show that toast as well.
        /// </summary>
        public void FormsVisibleChange()
        {
            SaveButtonVisible = true;
            FormsVisible = true;
            ExtraInfoVisible = string.IsNullOrEmpty(CurrentParameter?.CurrentDataItem?.Id);
            UserDialogService.Toast("Endereço encontrado com sucesso, complete as outras informações");
        }
        #endregion
        #endregion
        #endregion

        #region Propertys
        /// <summary>
        /// Every bindable property below raises PropertyChanged through Set only when the value
        /// actually changes.
        /// </summary>
        public Address CurrentAddress
        {
            get { return _currentAddress; }
            set { Set(ref _currentAddress, value); }
        }
        public AddressEditParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }


        public bool ResultByAddressVisible
        {
            get { return _resultByAddressVisible; }
            set { Set(ref _resultByAddressVisible, value); }
        }

        public bool FormsVisible
        {
            get { return _formsVisible; }
            set { Set(ref _formsVisible, value); }
        }
        public bool ExtraInfoVisible
        {
            get { return _extraInfoVisible; }
            set { Set(ref _extraInfoVisible, value); }
        }

        public bool SearchByZipCodeVisible
        {
            get { return _searchByZipCodeVisible; }
            set { Set(ref _searchByZipCodeVisible, value); }
        }
        public bool SaveButtonVisible
        {
            get { return _saveButtonVisible; }
            set { Set(ref _saveButtonVisible, value); }
        }

        public string CepSearchText
        {
            get { return _cepSearchText; }
            set { Set(ref _cepSearchText, value); }
        }

        public string AddressSearchText
        {
            get { return _addressSearchText; }
            set { Set(ref _addressSearchText, value); }
        }
        public bool UseMyLocationVisible
        {
            get { return _useMyLocationVisible; }
            set { Set(ref _useMyLocationVisible, value); }
        }
        public ObservableCollection<GooglePlaceAutoCompletePrediction> Places
        {
            get { return _places; }
            set { Set(ref _places, value); }
        }
        #endregion

    }
}
