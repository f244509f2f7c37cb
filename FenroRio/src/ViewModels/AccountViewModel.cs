/*
 * Drives the account edit screen: the first navigation resets form state, decides whether the user
 * is a company user, and loads per-app profile settings that control which identity, phone and
 * address fields show. Saving validates required fields against both those profile settings and
 * the navigation parameter, sends an update command built from AccountService.CurrentAccount.User,
 * then reloads the account, runs the optional after-save callback and navigates back. The billing
 * address can be filled by postal-code lookup or by picking a place suggestion, and either path
 * reveals the address form. OnNavigatedToAsync must run before saving, because validation reads
 * CurrentParameter and AppUserProfilesList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.DataModels.External.Location;
using FenroRio.Extensions;
using FenroRio.Resx;
using FenroRio.Services.Account;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Customization;
using FenroRio.Services.Dialog;
using FenroRio.Services.ExternalDependence.Location;
using FenroRio.Services.FormValidation;
using FenroRio.ViewModels.Base;
using Naylah.Core.Extentions;
using Naylah.Core.Validation;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using Xamarin.Essentials;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Extensions;
using FenroRio.Core.Data.Commands.Version_2;
using Helpers = FenroRio.Services.ExternalDependence.Location.Helpers;

namespace FenroRio.ViewModels
{
    public class AccountViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Source of the per-application profile entries that LoadCustomizationProfile filters into
        /// AppUserProfilesList.
        /// </summary>
        CustomizationAppUserProfileService appUserProfileService;

        private List<CustomizationAppUserProfile> _appUserProfilesList;
        /// <summary>
        /// Holds the non-deleted profile entries; ResetProps sets it to an empty list, so it is
        /// non-null after LoadData starts, which ValidateFields relies on when it calls Any on it.
        /// </summary>
        public List<CustomizationAppUserProfile> AppUserProfilesList
        {
           get { return _appUserProfilesList; }
           set { Set(ref _appUserProfilesList, value); }
        }

        /// <summary>
        /// Only sets IsPhysicalPerson; calling it with no argument sets the flag to false.
        /// </summary>
        public void LoadPlaceholderByDataItemType(bool isPhysicalPerson = false)
        {
            IsPhysicalPerson = isPhysicalPerson;
        }

        private bool _isPhysicalPerson;
        public bool IsPhysicalPerson
        {
            get { return _isPhysicalPerson; }
            set { Set(ref _isPhysicalPerson, value); }
        }

        /// <summary>
        /// Computed with no backing field, so the view learns of changes only through the explicit
        /// RaisePropertyChanged calls in LoadCustomizationProfile; the same holds for AdressVisible
        /// and PhoneVisible.
        /// </summary>
        public bool IdentityVisible
        {
            get {
                if (AppUserProfilesList == null)
                    return false;

                return AppUserProfilesList.Any(x => x.Type == ProfileField.Identify);
                }
        }

       

        public bool AdressVisible
        {
            get
            {
                if (AppUserProfilesList == null)
                    return false;

                return AppUserProfilesList.Any(x => x.Type == ProfileField.Endereco);
            }
        }

        public bool PhoneVisible
        {
            get {
                if (AppUserProfilesList == null)
                    return false;

                return AppUserProfilesList.Any(x => x.Type == ProfileField.Telefone) ;
                }
        }

       


        private bool _isCompanyUser;
        /// <summary>
        /// Set only by CheckIfUserIsCompany and read by IdentityDocumentDescription.
        /// </summary>
        public bool IsCompanyUser
        {
            get => _isCompanyUser;
            set => Set(ref _isCompanyUser, value);
        }

        private string _birthDate;

        public string BirthDate
        {
            get => _birthDate;
            set => Set(ref _birthDate, value);
        }


        /// <summary>
        /// Feeds the missing-document line in ValidateFields, so the alert names the document type
        /// that matches the user kind.
        /// </summary>
        public string IdentityDocumentDescription
            => IsCompanyUser ? "CNPJ" : "CPF";

       
        /// <summary>
        /// Assigned on every navigation and replaced with a default instance when null, so it is
        /// non-null afterwards.
        /// </summary>
        public AccountViewModelParameter CurrentParameter { get; set; }

        /// <summary>
        /// Sends the update command when the account is saved.
        /// </summary>
        ApplicationUserService ApplicationUserService { get; set; }

        public AccountViewModel(CustomizationAppUserProfileService _appUserProfileService,
                                ApplicationUserService _applicationUserService,
                                LocationService _locationService)
        {
            appUserProfileService = _appUserProfileService;
            ApplicationUserService = _applicationUserService;
            LocationService = _locationService;
            // Created here rather than injected, unlike the other services.
            PlaceService = new PlaceService();
        }




        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A direct cast: null passes through and is handled below, but a parameter of any
            // other type throws.
            CurrentParameter = (AccountViewModelParameter)parameter;

            if (CurrentParameter == null)
                CurrentParameter = new AccountViewModelParameter();

            // Data loads only on a new navigation, so coming back to this page keeps the user's
            // unsaved edits.
            if (mode == NavigationMode.New)
            {
                await LoadData();
            }
        }

        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true, "Carregando...");
                // ResetProps reads CurrentApplicationUser.BillingAddress, so a null user or
                // address throws here, and the catch below shows the error.
                ResetProps();

                RaisePropertyChanged(() => CurrentApplicationUser);

                // Runs before the profile load so IdentityDocumentDescription is settled before
                // any validation message uses it.
                CheckIfUserIsCompany();

                AccountService.RaiseCurrentAccountChanged();

                await LoadCustomizationProfile();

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
        /// Resets the flag first, so a user is a company user only on the TelmeLin app and only
        /// when they belong to that specific group.
        /// </summary>
        private void CheckIfUserIsCompany()
        {
            // Cleared first so that a flag left over from an earlier user cannot carry over.
            IsCompanyUser = false;

            var whitelabelSelected = CompanyAppInfo.CompanyAppSelected;

            if (whitelabelSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                // The user counts as a company user only if one of their groups has this exact Id.
                var isCompanyUser = CurrentApplicationUser.Groups.Any(x => x.Id == "B2570A9B-91DF-4F39-B3A4-D087C68EE4F2");

                if (isCompanyUser)
                {
                    IsCompanyUser = true;
                }

            }

            // IdentityDocumentDescription is computed from IsCompanyUser, so the view has to be
            // told explicitly that it may have changed.
            RaisePropertyChanged(() => IdentityDocumentDescription);
        }

        private async Task LoadCustomizationProfile()
        {
            var allByApplication = await  appUserProfileService.GetAllByApplicationId();

            // When the service returns null, the empty list from ResetProps stays, so all three
            // visibility flags read false.
            if (allByApplication != null)
            {
                AppUserProfilesList = allByApplication.Where(x => !x.Deleted).ToList();
            }
                

            // Defaults the international dialling prefix when none is stored, so the phone fields
            // and the FullPhone length check start from a prefixed number.
            if (string.IsNullOrEmpty(AccountService.CurrentAccount.User.Phone.IDD))
            {
                AccountService.CurrentAccount.User.Phone.IDD = "+55";
            }

          

            // These getters are computed, so they must be raised by hand after the list is
            // replaced.
            RaisePropertyChanged(() => IdentityVisible);
            RaisePropertyChanged(() => PhoneVisible);
            RaisePropertyChanged(() => AdressVisible);
            RaisePropertiesChanged(() => AccountService);
        }


        public RelayCommand SaveAccountCommand
        {
            get
            {
                // A new command is built each time the property is read.
                return new RelayCommand(async () =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Salvando...");

                        var  isValable = await ValidateFields();

                        if (isValable)
                        {
                            UpdateApplicationUserCommand command = new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                            {
                                FirstName = AccountService.CurrentAccount.User.FirstName,
                                LastName = AccountService.CurrentAccount.User.LastName,
                                DocumentIdentifier = AccountService.CurrentAccount.User.DocumentIdentifier,
                                SocialMedia = AccountService.CurrentAccount.User.SocialMedia,
                                PhoneNumber = AccountService.CurrentAccount.User.Phone.PhoneNumber,
                                DDD = AccountService.CurrentAccount.User.Phone.DDD,
                                IDD = AccountService.CurrentAccount.User.Phone.IDD,
                                BillingAddress = AccountService.CurrentAccount.User.BillingAddress
                            };


                            // DateTime.MinValue (the default of an unset DateTime) and today's
                            // date are both treated as "no birthday", so the command leaves
                            // BirthDay unset in either case.
                            if (AccountService.CurrentAccount.User.BirthDay != DateTime.MinValue)
                            {
                                if (AccountService.CurrentAccount.User.BirthDay.Date != DateTime.Now.Date)
                                {
                                    command.BirthDay = AccountService.CurrentAccount.User.BirthDay;
                                }
                            }

                            var update = await ApplicationUserService.Update(command);
                            // A null result means the update failed, and ErrorMessage is shown
                            // instead of saving locally and leaving the page.
                            if (update != null)
                            {
                                await AccountReload();

                                UserDialogService.Toast("Salvo com sucesso...");

                                // The caller's callback runs after the account reload and before
                                // the page is left.
                                if (CurrentParameter?.InvokeThisActionAfterSave != null)
                                    await CurrentParameter.InvokeThisActionAfterSave();

                                await NavigationService.GoBack();
                            }
                            else
                            {
                               await UserDialogService.AlertAsync(this.ErrorMessage, "Ops!");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                });

            }
        }



        /// <summary>
        /// Raises the account-changed notification, saves the account through AccountService,
        /// reloads SignInViewModel so it shows the updated user, and then refreshes this page's
        /// binding.
        /// </summary>
        public async Task AccountReload()
        {
            AccountService.RaiseCurrentAccountChanged();

            await AccountService.SaveAccount();

            await GetService<SignInViewModel>().LoadData();

            RaisePropertyChanged(() => CurrentApplicationUser);
        }


        private async Task<bool> ValidateFields()
        {
            try
            {
                string requiredField = string.Empty;

                // Builds one message holding every problem found and shows it in a single alert;
                // for example, a missing required name and a missing required phone produce "-
                // Nome não informado\n- Telefone não informado\n".
                if (CurrentParameter.CurrentRequiredData.Name)
                {
                    if (string.IsNullOrEmpty(CurrentApplicationUser?.FirstName))
                    {
                        // Uses assignment rather than += because this is the first check and the
                        // message is still empty.
                        requiredField = "- Nome não informado\n";
                    }
                }

                // The document is required when the app profile marks it Required or when the
                // caller asked for it.
                if (AppUserProfilesList.Any(x=> x.Type == ProfileField.Identify &&  x.Required) || CurrentParameter.CurrentRequiredData.Document)
                {
                    if (string.IsNullOrEmpty(this.AccountService?.CurrentAccount?.User?.DocumentIdentifier))
                    {
                        requiredField += $"- {IdentityDocumentDescription} não informado\n";
                    }
                }

                if (AppUserProfilesList.Any(x => x.Type == ProfileField.Telefone && x.Required) || CurrentParameter.CurrentRequiredData.Phone)
                {
                    if (string.IsNullOrEmpty(this.AccountService?.CurrentAccount?.User?.Phone?.PhoneNumber))
                    {
                        requiredField += "- Telefone não informado\n";
                    }
                }


                // The length check runs whenever a number is present, even if the phone is
                // optional; a FullPhone shorter than 14 characters is rejected.
                if (!string.IsNullOrEmpty(this.AccountService?.CurrentAccount?.User?.Phone?.PhoneNumber))
                {
                    if (this.AccountService?.CurrentAccount?.User?.Phone?.FullPhone.Length < 14)
                    {
                        requiredField += "- Telefone informado é inválido\n";
                    }
                }


                if (CurrentParameter.CurrentRequiredData.BirthDay)
                {
                    // A birthday equal to today counts as missing, matching how SaveAccountCommand
                    // treats today's date as unset.
                    if (string.IsNullOrEmpty(CurrentApplicationUser?.BirthDatePresentation) || CurrentApplicationUser.BirthDay.Date == DateTime.Now.Date)
                    {
                        requiredField += "- Data de nascimento não informado\n";
                    }
                }

                // The address line and the postal code are checked separately under the same flag,
                // so either one can be reported on its own.
                if (CurrentParameter.CurrentRequiredData.BillingAddress)
                {
                    if (string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress.AddressLine1))
                    {
                        requiredField += "- Endereço de Cobrança não informado\n";
                    }
                }

                if (CurrentParameter.CurrentRequiredData.BillingAddress)
                {
                    if (string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress.PostalCode))
                    {
                        requiredField += "- Cep do Endereço de Cobrança não informado\n";
                    }
                }

                // Runs on every save, whatever the required-data flags say; it is appended last
                // and has no trailing newline, so it ends the alert text.
                if (!AccountService.CurrentAccount.User.DocumentIdentifier.IsCPF())
                {
                    requiredField += "- CPF Inválido";
                }

                // Any text in the message means failure; the caller then skips the update.
                if(!string.IsNullOrEmpty(requiredField))
                {
                    await UserDialogService.AlertAsync(requiredField, "Ops! Parece que faltou algo");
                    return false;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                // An exception also yields false, so the save stops after the error dialog.
                await DialogExceptionService.Show(ex);
                return false;
            }
        }


		#region Endereco


		public RelayCommand SearchAdressByZipCodeCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					// The postal code is validated before the try block, so an invalid entry never
					// turns the loading animation on.
					if (!await ValidatedEntry())
						return;

					try
					{
						LottieLoading = true;

						var result = await LocationService.GetAdressByPostalCode(CepSearchText);

						if (!result.Error)
						{
							// The billing address is replaced before the completeness check, so
							// even an incomplete result overwrites the earlier address.
							CurrentApplicationUser.BillingAddress = ViaCepResponse.ToDornerexAddressComplex(result);

							// The address form is revealed only when the street line, district and
							// city were all found.
							if (string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress?.AddressLine1) || string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress?.District) || string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress?.City)) {
								await UserDialogService.AlertAsync("Não foi possível encontrar a localização, tente novamente");
							}
							else
							{
								FormsVisibleChange();
							}
						}
						else
						{
							await UserDialogService.AlertAsync("Cep não encontrado");
						}
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
					finally
					{
						LottieLoading = false;
					}
				});
			}
		}

		private async Task<bool> ValidatedEntry()
		{
			// Exactly nine characters are required; for example, a masked "12345-678" passes,
			// while the unmasked "12345678" (eight characters) is rejected.
			if (string.IsNullOrEmpty(CepSearchText) || !CepSearchText.Length.Equals(9))
			{
				await UserDialogService.AlertAsync("Cep inválido");
				return false;
			}

			return true;
		}

		public async Task GetPlacesByName(string placeText)
		{
			var autoCompletePlaces = await PlaceService.GetPlaces(placeText);

			var listAutoCompletePlaces = autoCompletePlaces.AutoCompletePlaces;

			// An empty or null suggestion list leaves the previous Places untouched rather than
			// clearing them.
			if (listAutoCompletePlaces != null && listAutoCompletePlaces.Count > 0)
			{
				Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>(listAutoCompletePlaces);
			}


		}

		/// <summary>
		/// Fetches the details of the chosen suggestion, converts them to an address, and replaces
		/// the billing address with it; it does nothing further when the details carry no result.
		/// </summary>
		public async Task SetPlaceDetail(string placeId)
		{
			try
			{
				UserDialogService.ShowLoading("Aguarde...");

				var autoCompletePlacesDetail = await PlaceService.GetPlaceDetails(placeId);

				if (autoCompletePlacesDetail?.result != null)
				{
					var address = autoCompletePlacesDetail.ToAddress();

					CurrentApplicationUser.BillingAddress = address.ToComplex();

					// Empties Places so the suggestion list disappears once a place is chosen.
					ResetProps();

					// Forces the form to show even when the new address has no street line,
					// overriding the value ResetProps just computed.
					FormsVisibleChange();

					RaisePropertiesChanged(() => CurrentApplicationUser);

				}

			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
			finally
			{
				UserDialogService.HideLoading();
			}
		}
		#endregion

		#region properties

		private string _cepSearchText;

		public string CepSearchText
		{
			get => _cepSearchText;
			set => Set(ref _cepSearchText, value);
		}


		private string _addressSearchText;

		public string AddressSearchText
		{
			get => _addressSearchText;
			set => Set(ref _addressSearchText, value);
		}

		private bool _resultByAddressVisible;

		public bool ResultByAddressVisible
		{
			get => _resultByAddressVisible;
			set => Set(ref _resultByAddressVisible, value);
		}

		private bool _searchByZipCodeVisible;

		public bool SearchByZipCodeVisible
		{
			get => _searchByZipCodeVisible;
			set => Set(ref _searchByZipCodeVisible, value);
		}


		/// <summary>
		/// Suggestions shown for the typed place text, filled by GetPlacesByName.
		/// </summary>
		private ObservableCollection<GooglePlaceAutoCompletePrediction> _places;

		public ObservableCollection<GooglePlaceAutoCompletePrediction> Places
		{
			get => _places;
			set => Set(ref _places, value);
		}

		private bool _formsVisible;

		public bool FormsVisible
		{
			get => _formsVisible;
			set => Set(ref _formsVisible, value);
		}


		/// <summary>
		/// Only ever shows the form; the only place it is hidden is ResetProps.
		/// </summary>
		public void FormsVisibleChange()
		{
			FormsVisible = true;
		}

		/// <summary>
		/// Returns the page to its starting state: no profile entries and no suggestions, with the
		/// address form shown only when the user already has a billing street line.
		/// </summary>
		private void ResetProps()
		{
			AppUserProfilesList = new List<CustomizationAppUserProfile>();
			Places = new ObservableCollection<GooglePlaceAutoCompletePrediction>();
			FormsVisible = String.IsNullOrEmpty(CurrentApplicationUser.BillingAddress.AddressLine1) ? false : true;
			ResultByAddressVisible = false;
		}

		/// <summary>
		/// Used only for the postal-code lookup.
		/// </summary>
		LocationService LocationService { get;  set; }
		private PlaceService PlaceService { get; set; }
		#endregion

	}
}
