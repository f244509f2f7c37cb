/*
 * Collects a user's interest in a DataItem and sends it either as a lead record or as a WhatsApp
 * message, depending on the parameter's Type. On navigation, ResetProps fills the button text, the
 * discounted total and the payment methods from the item and its parent. SendLeadCommand then
 * validates the payment choice, asks for confirmation and calls SendWhatsAppLead or
 * SendDefaultLead. When rating is available, it also registers the user as allowed to rate the
 * item. Loading indicators wrap these steps, and exceptions are shown through the dialog service.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands.DataItem;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Core.Data.DataModels.DataItemUser;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.Services.Lead;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{
    public class LeadViewModel : FenroRioViewModelBase
    {

        private ObservableCollection<string> _paymentMethod;
        public ObservableCollection<string> PaymentMethod
        {
            get
            {
                return _paymentMethod;
            }
            set
            {
                Set(ref _paymentMethod, value, false);
            }
        }

        private string _selectedPayment;
        public string SelectedPayment
        {
            get
            {
                return _selectedPayment;
            }
            set
            {
                Set(ref _selectedPayment, value, false);
            }
        }

        private string _textButtonCommand;
        public string TextButtonCommand
        {
            get
            {
                return _textButtonCommand;
            }
            set
            {
                Set(ref _textButtonCommand, value, false);
            }
        }

        private string _discountText;
        public string DiscountText
        {
            get
            {
                return _discountText;
            }
            set
            {
                Set(ref _discountText, value, false);
            }
        }

        private string _totalText;
        public string TotalText
        {
            get
            {
                return _totalText;
            }
            set
            {
                Set(ref _totalText, value, false);
            }
        }
        private string _leadObservations;
        public string LeadObservations
        {
            get
            {
                return _leadObservations;
            }
            set
            {
                Set(ref _leadObservations, value, false);
            }
        }

        private LeadViewModelParameter _currentParameter;
        public LeadViewModelParameter CurrentParameter
        {
            get
            {
                return _currentParameter;
            }
            set
            {
                Set(ref _currentParameter, value, false);
            }
        }

        /// <summary>
        /// Resolved from the service container on each read; SendWhatsAppLead reads its
        /// CurrentAddress for the message.
        /// </summary>
        public DashboardViewModel dbVM { get => GetService<DashboardViewModel>(); }
        private LeadService leadService { get; set; }

        public DataItemUserService DataItemUserService { get; set; }

        public LeadViewModel(LeadService _leadService,
                             DataItemUserService _dataItemUserService)
        {
            leadService = _leadService;
            DataItemUserService = _dataItemUserService;
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            try
            {
                SetIsLoading(true);

                // A null parameter falls back to one whose CurrentDataItem is an empty DataItem.
                // ResetProps must run after this assignment because it reads CurrentParameter.
                CurrentParameter = (LeadViewModelParameter)parameter ?? new LeadViewModelParameter();
                ResetProps();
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

        public RelayCommand SendLeadCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {

                    // Validation and confirmation run before the try block, so the loading overlay
                    // appears only after the user agrees to send.
                    var isValidated = await ValidatedSendLead();

                    if (!isValidated)
                        return;

                    var confirmed = await UserDialogService.ConfirmAsync(message: "Enviar agora?", title: "Confirmação", okText: "Sim", cancelText: "Cancelar");

                    if (!confirmed)
                        return;

                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");

                        // Any Type other than SendWhatsApp takes the lead record path.
                        switch (CurrentParameter.Type)
                        {
                            case LeadViewModelType.SendWhatsApp:
                                await SendWhatsAppLead();
                                break;
                            default:
                                await SendDefaultLead();
                                break;
                        }

                        // Runs after either send path, even when SendDefaultLead only alerted
                        // about a null lead. An exception from a send skips it.
                        if (CurrentSolutionsAvailable.Rating)
                        {
                            await AddApplicationUserCanRatting();
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        // HideLoading runs even when a send throws, so the overlay does not stay
                        // up.
                        UserDialogService.HideLoading();
                    }
                });
            }
        }

        public async Task SendDefaultLead()
        {
            // Observation takes the free text, and the lead links the item and its DataStoreId to
            // the current user's application and id.
            var command = new CreateLeadCommand
            {
                InterestedItemId = CurrentParameter.CurrentDataItem.Id,
                InterestedUserApplicationId = CurrentApplicationUser.ApplicationId,
                InterestedUserApplicationUserId = CurrentApplicationUser.Id,
                Observation = LeadObservations,
                DataStoreId = CurrentParameter.CurrentDataItem.DataStoreId,
                Status = Status.Enabled
            };


            var lead = await leadService.Register(command);

            // A null result counts as failure and shows ErrorMessage under an "Ops!" title.
            // Success returns to the previous page.
            if (lead != null)
            {
                UserDialogService.Toast("Leads enviado com sucesso!");
                await NavigationService.GoBack(false);
            }
            else
            {
                await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
            }
        }

        public async Task SendWhatsAppLead()
        {
            // For a Zendania application the item's phone is used, then its parent's phone;
            // otherwise the company WhatsApp Business number is used.
            var whatsApp = (CurrentApplication.IsZendania)
                            ? CurrentParameter.CurrentDataItem?.Helper?.Auxiliary?.FirstPhone?.PhonePresentation 
                            ?? CurrentParameter.CurrentDataItem?.Parent?.Helper?.Auxiliary?.FirstPhone?.PhonePresentation
                            : CurrentApplication?.CompanyInformation?.WhatsappBusiness?.FullPhone ;

            // An empty number is raised as an exception, so the command's catch shows it instead
            // of opening WhatsApp with no recipient.
            if (string.IsNullOrEmpty(whatsApp))
            {
                throw new ArgumentException("Parent WhatsAppNumber not found: " + CurrentParameter?.CurrentDataItem?.Description?.Title);
            }

            // Built in a fixed order: greeting, address, item with price, optional discount,
            // total, optional payment, optional observation, and a closing line that repeats
            // TotalText.
            var msg = "🆕 Olá, sou " + CurrentApplicationUser.FullName + " e tenho interesse por um item\n\n" +
                      "📍 ENDEREÇO: \n" + dbVM.CurrentAddress.FullAddressSimple + "\n" +
                      "🏷 ITEM: " + CurrentParameter?.CurrentDataItem.Description.Title + " " + CurrentParameter.CurrentDataItem.PricePresentation + " \n\n";

            // Skipped when no discount text was computed.
            if (!string.IsNullOrEmpty(DiscountText))
            {
                msg += "❤ Desconto " + App.AppInfo.Info.AppName + " " + DiscountText + " \n";
            }

            msg += "💵 TOTAL GERAL: " + TotalText + " \n";

            // Whitespace-only choices are skipped here, while validation rejects only null or
            // empty ones.
            if (!string.IsNullOrWhiteSpace(SelectedPayment))
            {
                msg += "💳 FORMA DE PAGAMENTO DESEJADA: \n" +
                       SelectedPayment + "\n\n";
            }

            if (!string.IsNullOrEmpty(LeadObservations))
            {
                msg += "📃 OBSERVAÇÃO: \n" +
                        LeadObservations + "\n\n";
            }

            msg += "Confirmar o valor final de " + TotalText + "?\n" +
                   "\nMensagem gerada por " + App.AppInfo.Info.AppName;

            await UriHelper.SendWhatsApp(whatsApp, msg);

            // The thanks page opens once the WhatsApp call returns, instead of the GoBack used by
            // the lead path.
            await NavigationService.NavigateAsync(new Views.ThanksPage());
        }

        public async Task<bool> ValidatedSendLead()
        {
            string message = "";

            // Payment is required only when the parent offered methods. With none listed, an empty
            // selection passes.
            if (PaymentMethod?.Count > 0 && string.IsNullOrEmpty(SelectedPayment))
            {
                message += "Selecione como deseja pagar";
            }

            // message gathers every failed rule; any text means failure and is shown in one alert.
            if (!string.IsNullOrEmpty(message))
            {
                await UserDialogService.AlertAsync(message, "Ops! Parece que faltou algo.");
                return false;
            }

            return true;
        }

        public async Task<bool> AddApplicationUserCanRatting()
        {
            DataItemUser dataItemUser = await DataItemUserService.Create(new DataItemUserCreateCommand
                {
                    ApplicationUserId = CurrentApplicationUser.Id,
                    RelationType = DataItemUserType.CanRatting,
                    DataItemId = CurrentParameter.CurrentDataItem.Id
                });

            // True when the service returned a record, false for null.
            return dataItemUser == null ? false : true;
        }

        void ResetProps()
        {
            TextButtonCommand = CurrentParameter.Type == LeadViewModelType.SendWhatsApp ? "Enviar para o WhatsApp" : "Enviar Lead";
            // Stays zero unless every condition below holds, in which case TotalText equals
            // FinalPrice minus the discount.
            var discountValue = default(decimal);

            // The discount is the parent's DiscountPercent applied to the item's FinalPrice.
            // FinalPrice 50.00 with 10 percent gives 5.00, formatted as currency for the current
            // culture.
            if (CurrentParameter.CurrentDataItem.Price.FinalPrice != null)
            {
                if (CurrentParameter.CurrentDataItem?.Parent != null)
                {
                    if (CurrentParameter.CurrentDataItem.Parent.Price.DiscountPercent != null)
                    {
                        discountValue = (CurrentParameter
                                         .CurrentDataItem.Price.FinalPrice.Value * CurrentParameter
                                                                                 .CurrentDataItem.Parent.Price.DiscountPercent.Value) / 100;

                        DiscountText = discountValue.ToString("C");
                    }
                }
            }

            // The total is FinalPrice minus the discount: 50.00 - 5.00 gives 45.00. Without a
            // FinalPrice, TotalText is left as it was.
            if (CurrentParameter.CurrentDataItem.Price.FinalPrice != null)
            {
                TotalText = (CurrentParameter.
                             CurrentDataItem.Price.FinalPrice.Value - discountValue).ToString("C");
            }

            //Forma de Pagamento
            if (!string.IsNullOrEmpty(CurrentParameter?.CurrentDataItem.Parent?.Id))
            {
                // Methods are listed only when the parent has an Id and accepts at least one
                // method; otherwise PaymentMethod is not assigned here.
                if (CurrentParameter.CurrentDataItem.Parent.PaymentInfo.AcceptSomeMethod)
                {
                    PaymentMethod = CurrentParameter
                                      .CurrentDataItem.Parent.PaymentInfo
                                                        .MethodsList.ToObservableCollection();
                }
            }
        }
    }

    /// <summary>
    /// Navigation parameter. CurrentDataItem is the item of interest and is created empty by the
    /// constructor, and Type picks the send path and the button text.
    /// </summary>
    public class LeadViewModelParameter
    {

        public LeadViewModelParameter()
        {
            CurrentDataItem = new DataItem();
        }

        public DataItem CurrentDataItem { get; set; }
        public LeadViewModelType Type { get; set; }
    }
}
