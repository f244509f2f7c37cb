/*
 * Edits one phone number and saves it. On navigation the PhoneEditParameter is stored, and
 * ResetProps puts its phone, or a new Phone, into CurrentPhone. SaveWhatsAppPhoneCommand checks
 * that a number is present and asks the user to confirm it. It then passes the save to
 * RequireConfirmationCode as a callback. That callback creates a phone when CurrentPhone has no Id
 * and updates it otherwise, then either sets the thanks page as root or goes back. InfoMessage
 * returns one of two texts chosen by the selected company app, or an empty string without a
 * parameter.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using FenroRio.Services.Phone;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Core.Entities;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class PhoneViewModel : FenroRioViewModelBase
    {
        public PhoneService PhoneService { get; set; }
        private Phone _currentPhone;
        private string _currentPhonePresentation;

        private PhoneEditParameter _currentParameter;

        public PhoneViewModel(PhoneService _phoneService)
        {
            this.PhoneService = _phoneService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            try
            {
                SetIsLoading(true, "");

                // A null parameter passes the cast, and ResetProps then falls back to a new, empty
                // Phone.
                CurrentParameter = (PhoneEditParameter)parameter;
                ResetProps();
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

        /// <summary>
        /// Requires CurrentPhone to be non-null. After navigation, ResetProps ensures it is.
        /// </summary>
        public void Reload()
        {
            CurrentPhonePresentation = CurrentPhone.PhonePresentation;
        }

        public RelayCommand SaveWhatsAppPhoneCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Only Number is checked. An empty DDD still passes and is concatenated as is.
                    if (string.IsNullOrEmpty(CurrentPhone?.Number))
                    {
                        await UserDialogService.AlertAsync("- O Número informado não é valido, corrija e tente novamente.", "Ops!");
                        return;
                    }

                    // Choosing "Editar" returns false, which leaves the user on the page to change
                    // the number.
                    var confirmed = await UserDialogService.ConfirmAsync("O número " + CurrentPhone.PhonePresentation + " está correto?", "Confirme o número: ", "Sim", "Editar");

                    if (!confirmed)
                        return;

                    // The save runs only as the callback handed to RequireConfirmationCode,
                    // together with the formatted number. Whether and when it runs is decided
                    // there.
                    await RequireConfirmationCode(async () =>
                    {
                        try
                        {
                            this.UserDialogService.ShowLoading("Salvando, aguarde...");

                            var savedPhone = new Phone();

                            // No Id means a new phone. It is created for the current user with
                            // WhatsApp available and type Mobile, and linked to the parameter's
                            // data item when one is present.
                            if (string.IsNullOrEmpty(CurrentPhone?.Id))
                            {
                                // Number is DDD followed by the local number, so DDD "21" and
                                // Number "987654321" become "21987654321".
                                savedPhone = await this.PhoneService.Create(new CreatePhoneCommand
                                {
                                    ApplicationUserId = CurrentApplicationUser.Id,
                                    AvailableInApp = new AvailableInApp()
                                    {
                                        WhatsApp = true,
                                    },
                                    Number = CurrentPhone.DDD + CurrentPhone.Number,
                                    CountryCode = CurrentPhone?.CountryCode,
                                    PhoneNumberType = PhoneNumberType.Mobile,
                                    DataItemId = CurrentParameter?.CurrentDataItem?.Id ?? null,
                                });
                            }
                            else
                            {

                                // An existing phone keeps its own PhoneNumberType and
                                // AvailableInApp flags rather than being forced to Mobile and
                                // WhatsApp.
                                savedPhone = await this.PhoneService.Update(new UpdatePhoneCommand
                                {
                                    Number = CurrentPhone.DDD + CurrentPhone.Number,
                                    CountryCode = CurrentPhone?.CountryCode,
                                    Id = CurrentPhone.Id,
                                    PhoneNumberType = CurrentPhone.PhoneNumberType,
                                    AvailableInApp = CurrentPhone.AvailableInApp
                                });

                            }

                            // Success is judged only by the returned phone having an Id. A null
                            // result, or one without an Id, shows a generic alert and stays on the
                            // page.
                            if (!string.IsNullOrEmpty(savedPhone?.Id))
                            {
                                // Replaces the edited object with the server's copy before any
                                // navigation.
                                this.CurrentPhone = savedPhone;
                                this.UserDialogService.Toast("Telefone salvo com sucesso");

                                // When the parameter carries a thanks message, the thanks page
                                // becomes the new navigation root; otherwise the app goes back one
                                // page. A null CurrentParameter also goes back one page.
                                if (!string.IsNullOrEmpty(CurrentParameter?.ThanksPageMessage))
                                {
                                    await NavigationService.NavigateSetRootAsync(new ThanksPage(), new ThanksPageParameter()
                                    {
                                        Message = CurrentParameter.ThanksPageMessage
                                    });
                                }
                                else
                                {
                                    await this.NavigateBack();
                                }

                            }
                            else
                            {
                                await this.UserDialogService.AlertAsync("Algo de errado aconteceu, tente novamente mais tarde");
                            }
                        }
                        catch (Exception e)
                        {
                            await DialogExceptionService.Show(e);
                        }
                        finally
                        {
                            // Runs after the navigation awaited above, and also after failures.
                            this.UserDialogService.HideLoading();
                        }
                    }
                    , this.CurrentPhone.PhonePresentation);

                });
            }

        }

        #region Properties

        public Phone CurrentPhone
        {
            get => _currentPhone; set
            {
                Set(ref _currentPhone, value);
            }
        }


        public string CurrentPhonePresentation
        {
            get => _currentPhonePresentation; set
            {
                Set(ref _currentPhonePresentation, value);
            }
        }

        public PhoneEditParameter CurrentParameter { get => _currentParameter; set => Set(ref _currentParameter, value); }

        #endregion

        private void ResetProps()
        {
            // Phone is a reference type, so the page edits the same Phone object the caller put in
            // the parameter.
            this.CurrentPhone = CurrentParameter?.CurrentPhone ?? new Phone();
            // InfoMessage has no backing field, so its change is raised by hand once the parameter
            // has been applied.
            this.RaisePropertyChanged(() => this.InfoMessage);

        }

        public string InfoMessage
        {
            get
            {
                // Without a parameter no info text is shown.
                if (CurrentParameter == null)
                    return string.Empty;


                // One company app gets a general contact notice; every other app gets the WhatsApp
                // redirect text.
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.AluguelPizzaiolo)
                    return
                            "O telefone informado poderá ser utilizado para entrar em contato com você. Desta forma, não informe números falsos ou que não tenha acesso.";
                else
                    return
                            "Precisamos do número usado no WhatsApp, para redirecionar as mensagens dos seus clientes para o seu WhatsApp.\n Desta forma não informe números falsos ou que não tenha acesso.";
            }
        }


    }

    /// <summary>
    /// Carries the phone to edit, the data item to link a newly created phone to, and an optional
    /// thanks message that changes where a successful save goes next.
    /// </summary>
    public class PhoneEditParameter : GalaSoft.MvvmLight.ObservableObject
    {
        private Phone _currentPhone;
        private DataItem _currentDataItem;


        public Phone CurrentPhone { get => _currentPhone; set => Set(ref _currentPhone, value); }
        public DataItem CurrentDataItem { get => _currentDataItem; set => Set(ref _currentDataItem, value); }

        /// <summary>
        /// Plain auto-property without change notification, unlike the two properties above.
        /// </summary>
        public string ThanksPageMessage { get; set; }
    }
}
