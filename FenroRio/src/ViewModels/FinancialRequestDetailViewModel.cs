/*
 * Runs the order detail screen. On each navigation it resets its state, then loads the order and
 * its items, the marketplace and its payment methods, any refund solicitation, a distance-based
 * delivery fee and any related items for a tag, and decides which action button shows. One command
 * carries out the chosen action: going to payment, closing the order, sending it to WhatsApp or
 * tracking it. Unless the order is completed, that command first finalizes the cached cart items.
 * A second command either cancels the order or routes to a refund request. After loading,
 * SelectSaleOrder and CurrentParameter.CurrentSalesOrder refer to the same order object, and most
 * methods read and change that object in place.
 */
using Acr.UserDialogs;
using Autofac;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Commands.DataItem;
using FenroRio.Core.Data.Commands.ExternalDependence.Iugu;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.DataModels.External.Iugu;
using FenroRio.Core.Data.DataModels.MarketplacesAdmin;
using FenroRio.Core.Data.Enums;
using FenroRio.Core.Data.Filter;
using FenroRio.Database;
using FenroRio.Helpers;
using FenroRio.Models;
using FenroRio.Models.MarketplaceApp;
using FenroRio.Services.Booking;
using FenroRio.Services.Configurations.Helpers;
using FenroRio.Services.DataStore;
using FenroRio.Services.Delivery;
using FenroRio.Services.Dialog;
using FenroRio.Services.ExternalDependence.Iugu;
using FenroRio.Services.FInancial;
using FenroRio.Services.SalesOrder;
using FenroRio.Services.Solicitation;
using FenroRio.Services.Tags;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah;
using Naylah.Core.Collections;
using Naylah.Core.Entities;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using Naylah.Xamarin.ViewModels;
using OData.QueryBuilder.Filters;
using OData.QueryBuilder.Sorting;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    public class FinancialRequestDetailViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Resolved through GetService on every read rather than stored. It supplies the user's
        /// current address, which the delivery fee distance and the WhatsApp message both use.
        /// </summary>
        public DashboardViewModel DashboardVM => GetService<DashboardViewModel>();

        /// <summary>
        /// Holds the data item being edited. Payment saves it, and its event's expected head count
        /// drives the recommended quantities of related items.
        /// </summary>
        public DataItemEditViewModel DataItemEditVM => GetService<DataItemEditViewModel>();
        public BookingEditViewModel BookingVM => GetService<BookingEditViewModel>();

        public FinancialRequestService FinancialRequestService { get; set; }

        public FinancialRequestItemService FinancialRequestItemService { get; set; }

        public CustomerService CustomerService { get; set; }

        public DataStoreService DataStoreService { get; set; }

        public DataItemUserService DataItemUserService { get; set; }

        public RefundSolicitationService RefundSolicitationService { get; set; }

        public DeliveryFeeService DeliveryFeeService { get; set; }

        public MarketplaceService MarketplaceService { get; set; }

        public BookingService BookingService { get; set; }

        public IuguInvoiceService IuguInvoiceService { get; set; }

        public TagDataItemRelationService TagDataItemRelationService { get; set; }
        /// <summary>
        /// The order shown on screen. ResetProps replaces it with an empty order,
        /// LoadSalesOrderItems sets it to the loaded order, and CreateFinancialRequest replaces it
        /// with the order the server returns.
        /// </summary>
        private FinancialRequest _selectedSaleOrder;
        public FinancialRequest SelectSaleOrder
        {
            get { return _selectedSaleOrder; }
            set
            {
                Set(ref _selectedSaleOrder, value);
                RaisePropertyChanged(() => SelectSaleOrder);
            }
        }

        private FinancialDocument _currentFinancialDocument;

        public FinancialDocument CurrentFinancialDocument
        {
            get { return _currentFinancialDocument; }
            set { Set(ref _currentFinancialDocument, value); }
        }


        /// <summary>
        /// Ordered newest first by creation time. The WhatsApp message, the rating relations and
        /// order creation all read it rather than SelectSaleOrder.Items.
        /// </summary>
        private ObservableCollection<FinancialRequestItem> _salesOrderItems;

        public ObservableCollection<FinancialRequestItem> SalesOrderItems
        {
            get { return _salesOrderItems; }
            set
            {
                Set(ref _salesOrderItems, value);

                RaisePropertyChanged(() => SalesOrderItems);
            }
        }

        /// <summary>
        /// Items built from the tag relation by LoadItensRelationByTag. They only join the order
        /// when AtachRelationGroup runs.
        /// </summary>
        private List<FinancialRequestItem> _currentRelationItens;

        public List<FinancialRequestItem> CurrentRelationItens
        {
            get { return _currentRelationItens; }
            set
            {
                Set(ref _currentRelationItens, value);
            }

        }

        /// <summary>
        /// Set by ResetProps from the navigation type together with IconButtonCommand. A navigation
        /// type with no matching case leaves both at their previous values.
        /// </summary>
        private string _textButtonCommand;

        public string TextButtonCommand
        {
            get { return _textButtonCommand; }
            set
            {
                Set(ref _textButtonCommand, value);
            }
        }

        /// <summary>
        /// Shown next to the total, for example " + R$ 5,00" or " + Grátis", depending on the
        /// current culture's currency format.
        /// </summary>
        private string _deliveryFeeText;

        public string DeliveryFeeText
        {
            get { return _deliveryFeeText; }
            set { Set(ref _deliveryFeeText, value); }
        }

        private string _generatedTotalText;

        public string GeneratedTotalText
        {
            get { return _generatedTotalText; }
            set { Set(ref _generatedTotalText, value); }
        }

        /// <summary>
        /// Filled only when the parent item carries a discount percent. When it is not empty, the
        /// WhatsApp message gets a discount line.
        /// </summary>
        private string _discountPriceText;

        public string DiscountPriceText
        {
            get { return _discountPriceText; }
            set { Set(ref _discountPriceText, value); }
        }

        /// <summary>
        /// Text typed by the user. The action command appends it to the order's own observation
        /// rather than replacing it, so running the command twice appends it twice.
        /// </summary>
        private string _observation;
        public string Observation
        {
            get { return _observation; }
            set { Set(ref _observation, value); }
        }

        private string _iconButtonCommand;
        public string IconButtonCommand
        {
            get { return _iconButtonCommand; }
            set { Set(ref _iconButtonCommand, value); }
        }

        /// <summary>
        /// Set when the user picks an option in the action sheet. CreateInvoice matches the exact
        /// text "Boleto" for a bank slip, and any other value, including null, takes the credit
        /// card path.
        /// </summary>
        private string _selectedPaymentMethod;

        public string SelectedPaymentMethod
        {
            get { return _selectedPaymentMethod; }
            set { Set(ref _selectedPaymentMethod, value); }
        }

        /// <summary>
        /// PaymentButtonVisible and BtnVisible are set together in LoadData. At most one of the two
        /// is true.
        /// </summary>
        private bool _paymentButtonVisible;

        public bool PaymentButtonVisible
        {
            get { return _paymentButtonVisible; }
            set
            {
                Set(ref _paymentButtonVisible, value);
                RaisePropertyChanged(() => PaymentButtonVisible);
            }

        }

        /// <summary>
        /// The navigation argument. It carries the order, an optional parent item, the tag for
        /// related items and flags that control saving and hiding zero prices.
        /// </summary>
        private FinancialRequestDetailParameter _currentParameter;

        public FinancialRequestDetailParameter CurrentParameter
        {
            get { return _currentParameter; }
            set { Set(ref _currentParameter, value); }
        }
        /// <summary>
        /// Never null once ResetProps has run, because a missing marketplace is replaced by an
        /// empty one.
        /// </summary>
        private Marketplace _currentMarketplace;

        public Marketplace CurrentMarketplace
        {
            get { return _currentMarketplace; }
            set { Set(ref _currentMarketplace, value); }
        }

        private bool _btnVisible;

        public bool BtnVisible
        {
            get { return _btnVisible; }
            set { Set(ref _btnVisible, value); RaisePropertyChanged(() => BtnVisible); }
        }



        /// <summary>
        /// Options offered in the payment action sheet. It stays the empty list from ResetProps
        /// when neither the marketplace nor the parent item accepts any method, so the sheet then
        /// has no options.
        /// </summary>
        private List<string> _paymentMethod;

        public List<string> PaymentMethod
        {
            get { return _paymentMethod; }
            set { Set(ref _paymentMethod, value); }
        }

        /// <summary>
        /// ResetProps sets a placeholder linked to the current order. LoadRefundSolicitation
        /// replaces it only when the server has one, so a non-empty Id means a refund request
        /// already exists.
        /// </summary>
        private RefundSolicitation _refundSolicitation;

        public RefundSolicitation RefundSolicitation
        {
            get { return _refundSolicitation; }
            set { Set(ref _refundSolicitation, value); }
        }



        /// <summary>
        /// Every service is optional and defaults to null. The constructor only copies the
        /// arguments into the public properties, so any service left null fails on its first use.
        /// </summary>
        public FinancialRequestDetailViewModel(
            FinancialRequestService _financialRequestService = null,
            FinancialRequestItemService _financialRequestItemService = null,
            CustomerService _customerService = null,
            DataStoreService _dataStoreService = null,
            DataItemUserService _dataItemUserService = null,
            RefundSolicitationService _refundSolicitationService = null,
            DeliveryFeeService _deliveryFeeService = null,
            TagDataItemRelationService _tagDataItemRelationService = null,
            MarketplaceService _marketplaceService = null,
            IuguInvoiceService _iuguInvoiceService = null,
            BookingService _bookingService = null
            )
        {
            FinancialRequestService = _financialRequestService;
            FinancialRequestItemService = _financialRequestItemService;
            CustomerService = _customerService;
            DataStoreService = _dataStoreService;
            DataItemUserService = _dataItemUserService;
            RefundSolicitationService = _refundSolicitationService;
            DeliveryFeeService = _deliveryFeeService;
            MarketplaceService = _marketplaceService;
            IuguInvoiceService = _iuguInvoiceService;
            TagDataItemRelationService = _tagDataItemRelationService;
            BookingService = _bookingService;
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // A null parameter gives a default parameter object. A parameter of another type makes
            // the direct cast throw before any loading starts.
            CurrentParameter = (FinancialRequestDetailParameter)parameter ?? new FinancialRequestDetailParameter();
            await LoadData();

        }
        /// <summary>
        /// Leaving the page runs the same full reload as arriving, including the marketplace and
        /// refund lookups.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
            await LoadData();
        }
        private async Task LoadData()
        {
            try
            {
                // The finally block turns the loading flag off again, even when any step below
                // throws.
                SetIsLoading(true);

                // Must run first: it clears the previous order's data and loads
                // CurrentMarketplace, which LoadPaymentMethod reads on the next line.
                await ResetProps();

                LoadPaymentMethod();

                // The order and its items must be loaded before the status check and the delivery
                // fee, because LoadDeliveryFee writes DeliveryPrice onto SelectSaleOrder. Items set
                // before the fee is known would be replaced by the reload.
                await LoadSalesOrderItems();

                // Reads the order that LoadSalesOrderItems has just loaded. Only open or new
                // orders get an action button: the payment button when navigating to payment,
                // otherwise the generic button. Any other status hides both.
                if ((SelectSaleOrder.Status == FinancialRequestStatus.Open || SelectSaleOrder.Status == FinancialRequestStatus.New))
                {

                    if (CurrentParameter.FinancialRequestTypeNavigate == FinancialRequestTypeNavigate.NavigateToPayment)
                    {

                        PaymentButtonVisible = true;
                        BtnVisible = false;

                    }
                    else
                    {
                        PaymentButtonVisible = false;
                        BtnVisible = true;
                    }

                }
                else
                {
                    PaymentButtonVisible = false;
                    BtnVisible = false;
                }

                // Runs after the order is loaded. The lookup uses
                // CurrentParameter.CurrentSalesOrder, which LoadSalesOrderItems has pointed at the
                // loaded order.
                await LoadRefundSolicitation();

                await LoadDeliveryFee();

                await LoadItensRelationByTag();

                // Raises the order's change notification once more, because LoadDeliveryFee and
                // LoadMoreInfo changed fields on the existing object instead of assigning a new
                // one.
                RaisePropertyChanged(() => SelectSaleOrder);
            }
            catch (Exception ex)
            {
                // Any failure in the steps above shows the error dialog. The remaining steps are
                // skipped, and whatever was already loaded stays on screen.
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        private async Task LoadRefundSolicitation()
        {
            // Without an order id there is nothing to look up, and the placeholder set by
            // ResetProps stays in place.
            if (string.IsNullOrEmpty(CurrentParameter?.CurrentSalesOrder?.Id))
            {
                return;
            }

            var refundSolicitation = await RefundSolicitationService.GetByFinancialRequestId(CurrentParameter.CurrentSalesOrder.Id);

            if (refundSolicitation != null)
            {
                RefundSolicitation = refundSolicitation;
            }
        }

        /// <summary>
        /// Reuses the order passed in when it already has items, and otherwise fetches it by id. It
        /// then points both SelectSaleOrder and the parameter at that one object, rebuilds the item
        /// collection and refreshes the discount and total texts.
        /// </summary>
        public async Task LoadSalesOrderItems()
        {
            if (CurrentParameter == null)
            {
                return;
            }

            // Requires CurrentSalesOrder and its Items list to be non-null. An order with zero
            // items is always fetched again from the server.
            var request = CurrentParameter.CurrentSalesOrder.Items.Count > 0 ? CurrentParameter.CurrentSalesOrder : await FinancialRequestService.GetById(CurrentParameter.CurrentSalesOrder.Id);

            SelectSaleOrder = request;

            CurrentParameter.CurrentSalesOrder = request;

            // Sorting newest first means that items added later, such as those from
            // AtachRelationGroup, appear at the top.
            SalesOrderItems =
                SelectSaleOrder.Items.OrderByDescending(x => x.CreatedAt).ToObservableCollection();

            // Items with no FinancialRequestId get a back-reference to this order, and the others
            // keep their own. The ToList call only forces the lazy Select to run, and its result
            // is discarded.
            SalesOrderItems.Select(x =>
            {
                x.FinancialRequest = string.IsNullOrEmpty(x?.FinancialRequestId) ? SelectSaleOrder : x.FinancialRequest;
                return x;
            }).ToList();

            // Runs last, so that the totals text is computed from the order just assigned.
            LoadMoreInfo();
        }

        public async Task LoadDeliveryFee()
        {
            try
            {
                // The parent item's fee list wins whenever it exists, even if it is empty. The
                // data store's fee list is fetched only when the parent item or its list is null.
                var values = CurrentParameter?.ParentDataItem?.DeliveryFees ?? await DeliveryFeeService.GetAllByDataStoreId(CurrentApplication.DataStoreId);

                values ??= new List<DeliveryFee>();

                // With no fee tiers at all, no fee is applied, no alert is shown and
                // DeliveryFeeText keeps its previous value.
                if (CurrentParameter?.ParentDataItem?.DeliveryFees?.Count > 0 || values?.Count > 0)
                {

                    // The distance is measured from the parent item's first location, falling back
                    // to the company address and finally to 0.
                    var lat = CurrentParameter?.ParentDataItem?.FirstLocation?.Latitude ?? (CurrentApplication?.CompanyInformation?.Address?.Latitude ?? 0 );

                    var lon = CurrentParameter?.ParentDataItem?.FirstLocation?.Longitude ?? (CurrentApplication?.CompanyInformation?.Address?.Longitude ?? 0);

                    // A coordinate of exactly 0 counts as an unknown origin, so the method returns
                    // without setting a fee and without warning the user.
                    if (lat.Equals(0) || lon.Equals(0))
                    {
                        return;
                    }

                    // Uses the user's address selected on the dashboard, so it needs
                    // DashboardVM.CurrentAddress to have a location.
                    var distance = Xamarin.Essentials.UnitConverters.CoordinatesToKilometers(DashboardVM.CurrentAddress.Location.Latitude, DashboardVM.CurrentAddress.Location.Longitude, lat, lon);

                    // Takes the cheapest-distance tier whose rounded kilometer covers the rounded
                    // distance. With tiers at 3, 5 and 10 km, 4.4 km rounds to 4 and picks the 5
                    // km tier, while 10.6 km rounds to 11 and matches none. Math.Round uses
                    // banker's rounding, so 4.5 becomes 4.
                    var deliveryFee = values.OrderBy(y => y.Kilometer)
                       .FirstOrDefault(y => System.Math.Round(y.Kilometer) >= System.Math.Round(distance))?.Price?.FinalPrice;

                    // A matching tier whose price has no final value also lands in the else
                    // branch.
                    if (deliveryFee.HasValue)
                    {
                        SelectSaleOrder.DeliveryPrice = deliveryFee.Value;

                        // A fee of 0 shows the free label instead of a currency amount.
                        DeliveryFeeText = " + " + ((deliveryFee > 0 ? deliveryFee?.ToString("C") : "Grátis"));
                    }
                    else
                    {

                        // The user's address is outside every tier, so the screen is closed after
                        // the alert.
                        await UserDialogService.AlertAsync("Ops! Infelizmente o seu endereça atual não está no no nosso raio de entrega");

                        await NavigationService.GoBack();

                    }

                }

            }
            catch (Exception ex)
            {

                await DialogExceptionService.Show(ex);
            }
        }

        /// <summary>
        /// Computes the discount display from the parent item's percent and always refreshes the
        /// total text, even when there is no parent item.
        /// </summary>
        public void LoadMoreInfo()
        {
            if (CurrentParameter?.ParentDataItem is not null)
            {
                if (CurrentParameter.ParentDataItem.Price.DiscountPercent.HasValue)
                {

                    SelectSaleOrder.DiscountInRequest.DiscountInPercent = CurrentParameter.ParentDataItem.Price.DiscountPercent.Value;


                    // For example, 200.00 in items with discount at a 10% parent discount gives
                    // 200 × 10 / 100 = 20.00, formatted as currency for the current culture.
                    var discount = ((SelectSaleOrder.TotalItemsWithDiscount * (CurrentParameter.ParentDataItem.Price.DiscountPercent.Value)) / 100);

                    DiscountPriceText = discount.ToString("C");

                }

            }


            GeneratedTotalText = SelectSaleOrder.TotalRequestPresentation;
        }

        /// <summary>
        /// Loads the items related to the navigation tag and prices them for the event being
        /// edited. The result goes into CurrentRelationItens only when at least one relation comes
        /// back.
        /// </summary>
        private async Task LoadItensRelationByTag()
        {

            if (string.IsNullOrEmpty(CurrentParameter?.TagIdForRelationItens))
            {
                return;
            }

            try
            {

                UserDialogService.ShowLoading("Buscando Itens relacionados...");

                var eventItem = DataItemEditVM.CurrentNewDataItem;

                // Only relations whose type prints as "Normal" are kept. The filter compares the
                // enum's string form.
                var tags = await TagDataItemRelationService.GetAllByTagId(CurrentParameter.TagIdForRelationItens, x => x.RelationType.ToString() == "Normal");

                if (tags?.Count > 0)
                {

                    var items = tags.Select(x => x.DataItem).Select(x =>
                    {
                        if (eventItem != null)
                        {
                            // Scales yield per person by the event's expected head count, rounding
                            // away from zero: 0.25 × 50 = 12.5 becomes 13. Without an edited
                            // event, the item keeps its existing recommended quantity.
                            x.RecommendedQuantity = Convert.ToInt32(Math.Round(x.YieldPerPerson * eventItem.Event.ExpectedNumberPeople, MidpointRounding.AwayFromZero));
                        }

                        if (x.Price.FinalPrice.HasValue)
                        {
                            // Person and Speaker items are capped at one unit. Any non-zero
                            // quantity becomes 1, and 0 stays 0.
                            if (x.Type.Equals("Person") || x.Type.Equals("Speaker"))
                            {
                                x.RecommendedQuantity = x.RecommendedQuantity == 0 ? 0 : 1;

                            }

                            // The line total is quantity times final price, for example 13 × 4.00
                            // = 52.00. Items without a final price keep their existing TotalPrice.
                            x.TotalPrice = x.RecommendedQuantity == 0 ? 0 : (x.RecommendedQuantity * (x.Price.FinalPrice.Value));
                        }

                        return x;
                    })?.ToList();

                    // Prefixes each title in place. ToList only forces the lazy Select to run.
                    items.Select(x =>
                    {
                        x.Description.Title = $"3-🚀 " + x.Description.Title;
                        return x;
                    })?.ToList();

                    CurrentRelationItens = items.ToFinancialRequestItem();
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

        /// <summary>
        /// Sets the order's status to Closed on the server. A null result from Update counts as
        /// failure and keeps the user on the page; success shows a confirmation and navigates back.
        /// </summary>
        public async Task CloseOrder()
        {
            try
            {
                UserDialogs.Instance.ShowLoading("Fechando pedido...");

                var command = new UpdateFinancialRequestCommand()
                {
                    Id = SelectSaleOrder.Id,
                    Status = FinancialRequestStatus.Closed
                };

                if (await FinancialRequestService.Update(command) == null)
                {
                    await UserDialogService.AlertAsync("Algo de errado aconteceu, por favor, tente novamente");
                    return;
                }


                await UserDialogService.AlertAsync("Salvo com sucesso!");
                await NavigateBack();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                UserDialogs.Instance.HideLoading();
            }

        }

        /// <summary>
        /// A new command instance is built on each read of this property. The action runs inside
        /// RequireAuthentication, and the loading dialog is hidden in finally for every path,
        /// including early returns.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand<FinancialRequestTypeNavigate> ExecuteCommandByFinancialRequestTypeNavigate => new RelayCommand<FinancialRequestTypeNavigate>(async p => await RequireAuthentication(async () =>
        {
            try
            {

                UserDialogService.ShowLoading("Aguarde...");

                // Completed orders skip the cart finalization and go straight to the requested
                // action.
                if (SelectSaleOrder.Status != FinancialRequestStatus.Completed)
                {
                    if (!string.IsNullOrEmpty(Observation))
                    {
                        SelectSaleOrder.Observation += Observation;
                    }

                    // If the cached cart cannot be finalized, no action is dispatched.
                    if (!await ClearShoppingCart())
                    {
                        return;
                    }

                    ClearTagList();
                }


                switch (p)
                {


                    case FinancialRequestTypeNavigate.NavigateToPayment:

                        await SetPaymentMethodAndNavigateIt();

                        break;
                    case FinancialRequestTypeNavigate.CloseFinancialRequest:

                        // Only open orders can be closed. The items are saved first, and
                        // CloseOrder runs only if that save reported success through
                        // _currentItemsUpdated.
                        if (SelectSaleOrder.Status == FinancialRequestStatus.Open)
                        {

                            await UpdateCurrentItems();

                            if (!_currentItemsUpdated)
                            {
                                return;
                            }

                            await CloseOrder();

                            return;
                        }

                        // Reached for any status other than Open, including New.
                        await UserDialogService.AlertAsync("Este pedido já está fechado");




                        break;
                    case FinancialRequestTypeNavigate.SendWhatsApp:

                        await SendWhatsAppMessage();

                        break;
                    case FinancialRequestTypeNavigate.TrackOrder:

                        await NavigateToFinancialRequestTrack();

                        break;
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



        }), false);

        /// <summary>
        /// Builds a plain-text order summary and opens WhatsApp with it. It first makes sure the
        /// user has an address and, when the address comes from the current location, asks the user
        /// to confirm the street number.
        /// </summary>
        public async Task SendWhatsAppMessage()
        {

            // With no address, the user is sent to the address list and the message is not built.
            // The action has to be started again afterwards.
            if (DashboardVM.CurrentAddress is null)
            {
                await NavigationService.NavigateAsync(new AddressListPage(), null, false);

                UserDialogService.Toast("Necessário informar seu endereço antes.");

                return;
            }

            if (DashboardVM.CurrentAddress.IsActualLocation)
            {
                var numberConfirm = await UserDialogService.PromptAsync(new PromptConfig
                {
                    Title = "Confirmar número do seu local",
                    Message = $"Você esta usando sua localização atual para fazer este pedido, com o número {DashboardVM.CurrentAddress.Number}\n\n Favor confirmar digitando o número do seu local abaixo: ",
                    OkText = "Confirmar",
                    Placeholder = DashboardVM.CurrentAddress.Number,
                    MaxLength = 6,
                    IsCancellable = false,
                    InputType = InputType.Number
                });

                // An empty or cancelled answer keeps the existing street number.
                if (!string.IsNullOrEmpty(numberConfirm?.Text))
                {
                    DashboardVM.CurrentAddress.Number = numberConfirm.Text;
                }
            }

            await UserDialogService.AlertAsync("- Para facilitar o calculo, não altere a mensagem.\n- Não esqueça de confirmar o preço final e taxa de entrega." +
                "\n- Os Valores apresentados aqui são uma previsão.", "Você será redirecionado para o WhatsApp", "Enviar mensagem agora");

            try
            {
                UserDialogService.ShowLoading("Preparando mensagem...");

                // Where the store is a Zendania, the order goes to the parent item's first phone.
                // Otherwise it goes to the company's WhatsApp Business number. A missing number
                // throws and no message is sent.
                string number = CurrentApplication.IsZendania ? CurrentParameter?.ParentDataItem?.Helper?.Auxiliary?.FirstPhone?.PhonePresentation : CurrentApplication?.CompanyInformation?.WhatsappBusiness?.FullPhone;

                if (string.IsNullOrEmpty(number))
                {
                    throw new ArgumentException($"Parent WhatsAppNumber not found: {CurrentParameter?.ParentDataItem?.Description?.Title}");
                }

                // Before sending, the user is allowed to rate the ordered items and the parent
                // item. The result of that call is not checked.
                if (CurrentSolutionsAvailable.Rating)
                {
                    await AddApplicationUserCanRatting();
                }

                string layout = $"🆕 *NOVO PEDIDO DE {CurrentApplicationUser.FullName}*\n\n📍 ENDEREÇO: \n" +
                         $"{DashboardVM.CurrentAddress.FullAddressSimple}\n" +
                         $"🛒 ITENS: \n\n";

                foreach (var item in SalesOrderItems)
                {
                    layout += $"🏷 {item.Description}";

                    var normalText = $" ({item.Price.FinalPricePresentation}) \n 👉 Quantidade: {item.Quantity} Total: {item.TotalItemWithDiscountPresentation}\n\n";

                    // Items with a non-zero initial price always get their price, quantity and
                    // total. Zero-priced items get them only when HideNullValues is false.
                    if (!item.Price.InitialPrice.Equals(0))
                    {
                        layout += normalText;
                    }
                    else if (!CurrentParameter.HideNullValues)
                    {
                        layout += normalText;
                    }

                }

                // The delivery line depends on whether the presentation text is empty, but shows
                // the numeric DeliveryPrice, with the free label when it is 0.
                if (!string.IsNullOrEmpty(SelectSaleOrder?.DeliveryPricePresentation))
                {
                    var deliveryFee = SelectSaleOrder.DeliveryPrice;

                    layout += $"🛵 Taxa de entrega: " + (deliveryFee > 0 ? deliveryFee.ToString("C") : "Gratis") + "\n";
                }

                if (!string.IsNullOrEmpty(DiscountPriceText))
                {
                    layout += $"❤ Desconto {App.AppInfo.Info.AppName} " + DiscountPriceText;
                }

                layout += $"💵 TOTAL GERAL: {GeneratedTotalText} \n";

                if (!string.IsNullOrWhiteSpace(SelectedPaymentMethod))
                {
                    layout += $"💳 FORMA DE PAGAMENTO: \n" + SelectedPaymentMethod + "\n\n";
                }

                if (!string.IsNullOrEmpty(SelectSaleOrder?.Observation))
                {
                    layout += $"📃 OBSERVAÇÃO: \n" + SelectSaleOrder.Observation + "\n\n";
                }

                layout += $"Confirmar o valor final de {GeneratedTotalText}?\n\nMensagem gerada por {App.AppInfo.Info.AppName}";

                // The thanks page is shown only after WhatsApp has been opened without an
                // exception.
                await UriHelper.SendWhatsApp(number, layout);

                await NavigationService.NavigateAsync(new ThanksPage());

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

        /// <summary>
        /// Adds a CanRate relation between the user and each ordered item, plus the parent item,
        /// where none exists yet. It returns true when nothing needed adding or when the create
        /// call returned at least one record.
        /// </summary>
        public async Task<bool> AddApplicationUserCanRatting()
        {
            var listAdd = new List<DataItemUserCreateCommand>();

            foreach (var item in SalesOrderItems)
            {
                // Makes one lookup per order item, each awaited in turn. Each item needs a
                // non-null FromItem.
                var relation = await DataItemUserService.GetAllByApplicationUserIdAndDataItemId(CurrentApplicationUser.Id, item.FromItem.Id, DataItemUser.DataItemUserType.CanRate);

                // A null result or an empty list both mean no relation exists, and the item is
                // added.
                if (relation is not null)
                {
                    if (!relation.Count.Equals(0))
                    {
                        continue;
                    }
                }


                listAdd.Add(new DataItemUserCreateCommand()
                {
                    ApplicationUserId = this.CurrentApplicationUser.Id,
                    RelationType = DataItemUser.DataItemUserType.CanRate,
                    DataItemId = item.FromItem.Id
                });

            }

            if (!string.IsNullOrEmpty(CurrentParameter?.ParentDataItem?.Id))
            {
                var isAlreadyRelated = await DataItemUserService.GetAllByApplicationUserIdAndDataItemId(CurrentApplicationUser.Id, CurrentParameter.ParentDataItem.Id, DataItemUser.DataItemUserType.CanRate);

                if (isAlreadyRelated == null || isAlreadyRelated.Count.Equals(0))
                {
                    listAdd.Add(new DataItemUserCreateCommand()
                    {
                        ApplicationUserId = this.CurrentApplicationUser.Id,
                        RelationType = DataItemUser.DataItemUserType.CanRate,
                        DataItemId = CurrentParameter.ParentDataItem.Id
                    });
                }
            }

            // With an empty list, no create call is made and the result is true.
            return listAdd.Count <= 0 || (await DataItemUserService.Create(listAdd)).Count > 0;
        }

        /// <summary>
        /// Open orders go through validation and then a payment method sheet. Any other status goes
        /// straight to NavigateToPayment with whatever method is already selected.
        /// </summary>
        public async Task SetPaymentMethodAndNavigateIt()
        {
            if (SelectSaleOrder.StatusNotIsOpen)
            {
                await NavigateToPayment();
                return;
            }


            if (!(await NavigateToPaymentValidated()))
            {
                return;
            }
            var actionSheetOptions = new List<ActionSheetOption>();

            // Each option captures its own method text. Picking it stores the method and starts
            // NavigateToPayment.
            foreach (var item in PaymentMethod)
            {
                actionSheetOptions.Add(new ActionSheetOption(item, async () =>
                {
                    SelectedPaymentMethod = item;

                    await NavigateToPayment();

                }));
            }

            var actionSheetConfig = new ActionSheetConfig
            {
                Options = actionSheetOptions
            }.SetTitle("Selecione uma forma de pagamento");


            // The sheet is not awaited, so this method returns before the user picks anything. The
            // navigation happens in the option's callback.
            UserDialogService.ActionSheet(actionSheetConfig);


        }

        /// <summary>
        /// Optionally saves the edited data item and booking, creates the order on the server when
        /// it has no id, links booking items to the order, then creates or reopens the invoice. The
        /// invoice's secure URL is opened in a web view. A failed save or a failed order creation
        /// returns early without an invoice.
        /// </summary>
        public async Task NavigateToPayment()
        {
            try
            {


                UserDialogService.ShowLoading("Navegando para fatura...");

                var thanksPageParameter = new ThanksPageParameter();

                if (CurrentParameter.SaveCurrentDataItem)
                {

                    if (!await DataItemEditVM.SaveCurrentDataItem())
                    {
                        return;
                    }

                    // For the SocialClub app, the saved data item is added to the order as a
                    // zero-priced item with a type label in its description.
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                    {

                        var currentClubMember = DataItemEditVM.CurrentNewDataItem.ToFinancialRequestItem();

                        currentClubMember.Price = new Core.Data.DataModels.Price();

                        currentClubMember.Description = $"{currentClubMember.Description} (Seu {DataItemEnums.ToPresentation(DataItemEditVM.CurrentNewDataItem.Type, false)})";

                        SelectSaleOrder.Items.Add(currentClubMember);

                        // Drops every item without a source id, then rebuilds the on-screen
                        // collection from what is left.
                        SelectSaleOrder.Items = SelectSaleOrder.Items.Where(x => !string.IsNullOrEmpty(x?.FromItem?.Id)).ToList();

                        SalesOrderItems = SelectSaleOrder.Items.ToObservableCollection();
                    }

                }

                if (CurrentParameter.SaveCurrentBooking)
                {
                    thanksPageParameter.ShowMoreOption.Booking = true;

                    if (!await BookingVM.SaveBook(false))
                    {
                        return;
                    }
                }

                // The query is deferred but bound to the item list that exists at this point. It
                // collects the ids of booking items so that they can be pointed at the order once
                // it has an id.
                var booksIds = SelectSaleOrder.Items.Where(x => x.FromItem.Type == FinancialRequestItemParentType.Booking).Select(x => x.FromItem.Id);

                if (string.IsNullOrEmpty(SelectSaleOrder?.Id))
                {
                    if (!(await CreateFinancialRequest()))
                    {
                        return;
                    }

                }


                // Each booking is updated on its own. The update results are not checked.
                if (booksIds?.Count() > 0)
                {
                    thanksPageParameter.ShowMoreOption.Booking = true;

                    foreach (var item in booksIds)
                    {
                        await BookingService.Update(new UpdateBookingCommand()
                        {
                            Id = item,
                            FinancialRequestId = SelectSaleOrder.Id
                        });

                    }
                }

                // An order that already has an external reference reuses its invoice, and
                // otherwise a new invoice is created. Both helpers return null after showing an
                // error.
                var invoice = string.IsNullOrEmpty(SelectSaleOrder.ExternalReference.ReferenceId) ? await CreateInvoice() : await GetInvoiceById();

                if (invoice is not null && !string.IsNullOrEmpty(invoice.SecureUrl))
                {
                    thanksPageParameter.ShowMoreOption.SalesOrder = true;

                    // The thanks page is pushed only for open orders. The invoice web view is then
                    // opened in every case where a secure URL exists.
                    if (SelectSaleOrder.Status == FinancialRequestStatus.Open)
                    {
                        await NavigationService.NavigateAsync(new ThanksPage(), thanksPageParameter, false);
                    }

                    await NavigationService.NavigateAsync(new WebViewPage(), new WebViewParameters
                    {
                        Link = new Uri(invoice.SecureUrl),
                        PageTitle = "🔒 SEGURO | " + invoice.SecureUrl

                    });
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

        /// <summary>
        /// Only open orders are checked. It collects every failed rule into one message and shows
        /// it in a single alert, returning false when any rule fails.
        /// </summary>
        private async Task<bool> NavigateToPaymentValidated()
        {

            if (SelectSaleOrder.Status != FinancialRequestStatus.Open)
            {
                return true;
            }

            var contentValidated = "";

            // An order total of 0 or less cannot be paid.
            if (SelectSaleOrder.TotalRequest <= 0)
            {
                contentValidated += $"- Não é possivel realizar o pagamento com o pedido no valor de {SelectSaleOrder.TotalItensPresentation}\n";
            }

            if (!string.IsNullOrEmpty(contentValidated))
            {
                await UserDialogService.AlertAsync(contentValidated, "Ops! Parece que faltou algo");
                return false;
            }

            return true;
        }

        public async Task NavigateToFinancialRequestTrack()
        {
            await NavigationService.NavigateAsync(new FinancialRequestTrackPage(), CurrentParameter.CurrentSalesOrder);
        }

        /// <summary>
        /// Deletes one booking by id. A false result from Delete shows the inherited ErrorMessage.
        /// </summary>
        public async Task RemoveBooking(string bookId)
        {
            try
            {
                UserDialogService.ShowLoading("Excluindo reserva...");

                if (await BookingService.Delete(new List<string>() { bookId }))
                {
                    UserDialogService.Toast("Sucesso!");
                    return;
                }

                await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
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

        /// <summary>
        /// Creates an invoice for the selected payment method. Bank slip requires the user's name,
        /// document, phone and billing address, and card does not. It returns null after showing
        /// the error if either call throws.
        /// </summary>
        private async Task<IuguInvoice> CreateInvoice()
        {
            try
            {
                this.UserDialogService.ShowLoading("Gerando a fatura...");

                switch (SelectedPaymentMethod)
                {
                    case "Boleto":
                        IuguInvoice iuguInvoiceBoleto = new IuguInvoice();

                        // iuguInvoiceBoleto stays the empty instance created above unless this
                        // callback assigns the service result.
                        await RequireUserData(async () =>
                        {

                            iuguInvoiceBoleto = await IuguInvoiceService.CreateWithPaymentBankSlip(new CreateWithBankSlipCommand
                            {
                                DataStoreId = CurrentApplication.DataStoreId,
                                DataItemIds = SelectSaleOrder.Items.Select(x => x.FromItem.Id).ToList(),
                                Discount = SelectSaleOrder.Discount,
                                DueDate = DateTimeOffset.Now.AddDays(1),
                                Email = CurrentApplicationUser.Email,
                                FinancialRequestId = SelectSaleOrder.Id,
                                IgnoreSendEmail = false,
                                Items = FinancialRequestItem.ToIuguItem(SelectSaleOrder.Items),
                                PayerCustomer = new PayerModel
                                {
                                    Email = CurrentApplicationUser.Email,
                                    CpfOrCnpj = CurrentApplicationUser.DocumentIdentifier,
                                    Name = CurrentApplicationUser.FullName,
                                    PhonePrefix = CurrentApplicationUser.Phone.DDD,
                                    Phone = CurrentApplicationUser.Phone.PhoneNumber,
                                    Address = CurrentApplicationUser.BillingAddress.ToAddressModel()
                                }
                            });

                        },
                        new RequireUserDataParameter()
                        {
                            Name = true,
                            Document = true,
                            Phone = true,
                            BillingAddress = true
                        });

                        return iuguInvoiceBoleto;

                    // Covers every payment method other than "Boleto", including an unselected
                    // one.
                    default:
                        return await IuguInvoiceService.CreateWithPaymentCreditCard(new CreateWithCreditCardCommand
                        {
                            DataStoreId = CurrentApplication.DataStoreId,
                            Discount = SelectSaleOrder.Discount,
                            DueDate = DateTimeOffset.Now.AddDays(1),
                            Email = CurrentApplicationUser.Email,
                            FinancialRequestId = SelectSaleOrder.Id,
                            IgnoreSendEmail = false,
                            Items = FinancialRequestItem.ToIuguItem(SelectSaleOrder.Items),
                            DataItemIds = SelectSaleOrder.Items.Select(x => x.FromItem.Id).ToList()
                        });
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
                return null;
            }
            finally
            {
                this.UserDialogService.HideLoading();
            }
        }

        private async Task<IuguInvoice> GetInvoiceById()
        {
            try
            {
                return await IuguInvoiceService.GetInvoiceById(CurrentApplication.DataStoreId, SelectSaleOrder.ExternalReference.ReferenceId);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
                return null;
            }
        }

        /// <summary>
        /// Creates the order on the server from the on-screen items and makes it the current order.
        /// A customer is reused by email or created first, and false is returned after any
        /// exception.
        /// </summary>
        public async Task<bool> CreateFinancialRequest()
        {
            // Runs outside the try block, so a missing marketplace setting throws to the caller.
            // In NavigateToPayment, that catch shows the message.
            ValidatedRequiredConfigFinancialRequest();

            using var progress = UserDialogs.Instance.Progress("Criando pedido...");
            try
            {
                progress.Show();

                progress.Title = "Encontrando Cliente...";

                progress.PercentComplete = 10;

                // The customer is matched by the signed-in user's email. A result without an id
                // leads to a new customer built from the user's profile.
                var customer = await CustomerService.GetByEmail(CurrentApplicationUser.Email);

                if (string.IsNullOrEmpty(customer?.Id))
                {
                    progress.Title = "Criando Cliente...";

                    progress.PercentComplete = 20;

                    var customerCommand = Core.Data.Commands.CreateCustomerCommand.ConvertFromApplicationUser(CurrentApplicationUser, CurrentApplication.DataStoreId);

                    customer = await CustomerService.Create(customerCommand);
                }

                progress.Title = "Encontrando Parâmetros do pedido...";

                progress.PercentComplete = 28;

                progress.Title = "Criando Pedido...";

                progress.PercentComplete = 55;

                // The salesman, the test flag and the financial origin all come from
                // CurrentMarketplace. The validation above ensures the salesman and origin ids are
                // present.
                var salesOrder = await FinancialRequestService.Create(new CreateFinancialRequestCommand()
                {
                    CustomerId = customer.Id,
                    DataStoreId = CurrentApplication.DataStoreId,
                    Observation = "Pedido referente a uma compra do usuário " + CurrentApplicationUser.FullName + " pelo app",
                    Items = CreateFinancialRequestItemCommand.ConvertFromFinancialRequestItem(SalesOrderItems.ToList()),
                    SalesmanUserId = CurrentMarketplace.SalesmanUserId,
                    Type = FinancialRequestType.Order,
                    IsTest = CurrentMarketplace.Iugu.InTest,
                    FinancialOriginId = CurrentMarketplace.DefaultFinancialOriginId,
                    IsSimulate = false
                });

                // The server's order replaces the current one, and its Items are set to the local
                // items, which the booking and invoice steps read next.
                SelectSaleOrder = salesOrder;
                SelectSaleOrder.Items = SalesOrderItems.ToList();

                CurrentParameter.CurrentSalesOrder = SelectSaleOrder;

                return SelectSaleOrder is not null;
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
                return false;
            }
            finally
            {
                progress.Hide();
            }



        }

        /// <summary>
        /// Collects every missing marketplace setting into one message and throws an
        /// ArgumentException naming the app. With both settings present, it does nothing.
        /// </summary>
        private void ValidatedRequiredConfigFinancialRequest()
        {
            var exceptionMessage = "";

            if (string.IsNullOrEmpty(CurrentMarketplace?.SalesmanUserId))
            {
                exceptionMessage += $"Default SalesmanUserId is null\n";
            }

            if (string.IsNullOrEmpty(CurrentMarketplace?.DefaultFinancialOriginId))
            {
                exceptionMessage += $"Default DefaultFinancialOriginId is null\n";
            }

            if (!string.IsNullOrEmpty(exceptionMessage))
            {
                exceptionMessage += $"App: {CurrentApplication.Name}";
                throw new ArgumentException(exceptionMessage);
            }
        }

        /// <summary>
        /// Marks every cached cart item as finalized and saves them back to the cache. It returns
        /// true when the cache is empty or the save succeeds, and false on a failed save or any
        /// exception.
        /// </summary>
        public async Task<bool> ClearShoppingCart()
        {
            using var progress = UserDialogs.Instance.Progress("Verificando itens no pedido...");

            try
            {
                progress.PercentComplete = 55;

                await Task.Delay(1000);

                var itens = await FinancialRequestItemCachedService.GetAll(true);

                if (itens is not null && itens.Count > 0)
                {
                    // Changes the cached items in place. ToList only forces the lazy Select to
                    // run.
                    itens.Select(x =>
                   {
                       x.IsFinalized = true;
                       return x;
                   }).ToList();


                    progress.Title = "Atualizando Carrinho...";

                    progress.PercentComplete = 80;

                    if (!await FinancialRequestItemCachedService.Update(itens))
                    {
                        await UserDialogService.AlertAsync("Algo de errrado aconteceu, tente mais tarde", "Ops!");

                        progress.Hide();
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);

                return false;
            }
            finally
            {
                progress.Hide();
            }
        }

        /// <summary>
        /// Clears the tag list's pending items only when there are some. An empty or null list is
        /// left as it is.
        /// </summary>
        public void ClearTagList()
        {
            var tagListVM = GetService<TagListViewModel>();

            if (tagListVM.CurrentFinancialRequestItemList is not null && tagListVM.CurrentFinancialRequestItemList.Count > 0)
            {
                tagListVM.CurrentFinancialRequestItemList = new List<FinancialRequestItem>();
            }
        }

        /// <summary>
        /// Result channel for UpdateCurrentItems, which returns a plain Task. The close action
        /// reads it right after awaiting that method.
        /// </summary>
        private bool _currentItemsUpdated;

        public async Task UpdateCurrentItems()
        {
            // Reset first, so a true value left from an earlier call cannot let a failed update go
            // on to close the order.
            _currentItemsUpdated = false;
            try
            {
                UserDialogService.ShowLoading("Aguarde...");

                var updated = await FinancialRequestItemService.UpdateList(UpdateFinancialRequestItemCommand.ConvertFromFinancialRequestItem(SelectSaleOrder.Items));

                // An empty result counts as failure. An exception also leaves the flag false.
                if (updated.Count == 0)
                {
                    await UserDialogService.AlertAsync("Algo de errado aconteceu, por favor, tente novamente");
                    return;

                }

                _currentItemsUpdated = true;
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


        /// <summary>
        /// Cancels the order or, for completed orders within the refund window, opens the refund
        /// screen. When a refund request already exists, it goes straight there without asking for
        /// confirmation.
        /// </summary>
        public RelayCommand<FinancialRequestTypeNavigate> CanceledCommandByFinancialRequestTypeNavigate => new RelayCommand<FinancialRequestTypeNavigate>(async p =>
        {
            try
            {

                if (!string.IsNullOrEmpty(RefundSolicitation?.Id))
                {
                    await NavigateToRefundSolicitation();
                    return;
                }

                var isCanceled = await UserDialogService.ConfirmAsync("Tem certeza que deseja cancelar este pedido?");

                if (!isCanceled)
                {
                    return;
                }

                UserDialogService.ShowLoading("Cancelando o pedido...");

                bool success = true;

                // Empties the cached cart on every confirmed cancellation, whether or not the
                // order has been saved to the server.
                var itens = await FinancialRequestItemCachedService.GetAll(true);

                foreach (var item in itens)
                {
                    success = await FinancialRequestItemCachedService.Remove(item);
                }

                if (!string.IsNullOrEmpty(SelectSaleOrder?.Id))
                {

                    if (SelectSaleOrder.Status == FinancialRequestStatus.Completed)
                    {

                        // Counts whole calendar days between creation and today. An order created
                        // 8 days ago with MaxDaysToRefund set to 7 is refused, and one created 7
                        // days ago goes to the refund screen. A limit of 0 refuses every order.
                        var intervalTimeOrder = DateTime.Now.Date - SelectSaleOrder.CreatedAt.Value.Date;

                        var financialParameters = await DataStoreService.GetFinancialParametersByDataStoreId(CurrentApplication.DataStoreId);

                        if (financialParameters.MaxDaysToRefund == 0 || intervalTimeOrder.Days > financialParameters.MaxDaysToRefund)
                        {
                            await UserDialogService.AlertAsync("Não é possível cancelar este pedido", "Cancelamento");

                            return;
                        }

                        await NavigateToRefundSolicitation();

                        return;
                    }


                    // The server status is changed to Canceled only for the close and default
                    // navigation types. For the other types, only the cart and bookings are
                    // cleared.
                    if (p == FinancialRequestTypeNavigate.CloseFinancialRequest || p == FinancialRequestTypeNavigate.Default)
                    {

                        var canceled = await FinancialRequestService.Update(new UpdateFinancialRequestCommand()
                        {
                            Id = SelectSaleOrder.Id,
                            Status = FinancialRequestStatus.Canceled
                        });

                        if (canceled is null)
                        {
                            success = false;
                        }
                    }
                }


                // Bookings that were part of the order are deleted. This also applies to unsaved
                // orders.
                var booksIds = SelectSaleOrder.Items.Where(x => x.FromItem.Type == FinancialRequestItemParentType.Booking).Select(x => x.FromItem.Id);

                if (booksIds?.Count() > 0)
                {
                    await BookingService.Delete(booksIds.ToList());
                }

                // On success, the page closes without navigation animation.
                if (success)
                {
                    UserDialogService.Toast("Pedido cancelado com sucesso...");
                    await NavigationService.GoBack(false);
                }
                else
                {
                    await UserDialogService.AlertAsync("Algo de errado aconteceu, tente mais tarde", "Ops!");
                }

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                HideProgressDialog();
            }

        }, false);

        /// <summary>
        /// The parent item's payment methods override the marketplace's when the parent accepts
        /// any. When neither accepts any, the list stays as it was.
        /// </summary>
        void LoadPaymentMethod()
        {
            if (CurrentMarketplace.PaymentInfo.AcceptSomeMethod)
            {
                PaymentMethod = CurrentMarketplace.PaymentInfo.MethodsList;
            }

            if (!string.IsNullOrEmpty(CurrentParameter?.ParentDataItem?.Id) && CurrentParameter.ParentDataItem.PaymentInfo.AcceptSomeMethod)
            {
                PaymentMethod = CurrentParameter.ParentDataItem.PaymentInfo.MethodsList;

            }
        }

        private async Task NavigateToRefundSolicitation()
        {
            await NavigationService.NavigateAsync(new RefundSolicitationPage(), RefundSolicitation);
        }

        /// <summary>
        /// Appends the related items to the current order. LoadSalesOrderItems then reuses that
        /// same order, because it now has items, and rebuilds the on-screen list and totals without
        /// a server fetch.
        /// </summary>
        public GalaSoft.MvvmLight.Command.RelayCommand AtachRelationGroup => new RelayCommand(async () =>
        {
            SelectSaleOrder.Items.AddRange(CurrentRelationItens);

            await LoadSalesOrderItems();

        }, false);



        /// <summary>
        /// Clears the per-order state before a load, sets the button text and icon code for the
        /// navigation type, and loads the marketplace.
        /// </summary>
        private async Task ResetProps()
        {
            SelectSaleOrder = new FinancialRequest();
            SalesOrderItems = new ObservableCollection<FinancialRequestItem>();
            PaymentMethod = new List<string>();
            RefundSolicitation = new RefundSolicitation();
            CurrentRelationItens = new List<FinancialRequestItem>();

            switch (CurrentParameter?.FinancialRequestTypeNavigate)
            {
                case FinancialRequestTypeNavigate.NavigateToPayment:
                    TextButtonCommand = "Ir para Fatura";
                    IconButtonCommand = "\uf555";
                    break;
                case FinancialRequestTypeNavigate.CloseFinancialRequest:
                    TextButtonCommand = "Finalizar Pedido";
                    IconButtonCommand = "\uf290";
                    break;
                case FinancialRequestTypeNavigate.SendWhatsApp:
                    TextButtonCommand = "Enviar Para o WhatsApp";
                    IconButtonCommand = "\uf232";
                    break;
                case FinancialRequestTypeNavigate.TrackOrder:
                    TextButtonCommand = "Acompanhar Pedido";
                    IconButtonCommand = "\uf49e";
                    break;
            }

           

            // Replaces the empty refund request created above with one linked to the incoming
            // order. It needs CurrentSalesOrder to be non-null whenever a parameter is present.
            RefundSolicitation = new RefundSolicitation
            {
                FinancialRequest = CurrentParameter?.CurrentSalesOrder,
                FinancialRequestId = CurrentParameter?.CurrentSalesOrder.Id
            };

            // The marketplace is looked up by the app's data store on every load.
            var marketplace = await MarketplaceService.GetByDataStoreId(CurrentApplication.DataStoreId);

            CurrentMarketplace = marketplace ?? new Marketplace();
        }
    }
}
