/*
 * Loads the cached financial request items into a shopping cart for display and starts the order
 * flow from them. Loading runs from the constructor and again on every navigation to the page. It
 * replaces ShoppingCart, fetches and converts the cached items, and puts the same list into
 * ShoppingCart.CartItems and, as an observable collection, into CurrentFinancialRequestItemList.
 * The detail command runs behind RequireAuthentication and builds a new open FinancialRequest from
 * CurrentFinancialRequestItemList. It then picks the navigation type, attaches the parent data
 * item of the last cached item when one exists, and opens the detail page.
 */
namespace FenroRio.ViewModels
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;

    using Naylah.Core.Data.Model.ModelBase;
    using Naylah.Core.Extensions;
    using Naylah.Xamarin.Extensions;
    using Naylah.Xamarin.Services.NavigationService;
    using GalaSoft.MvvmLight.Command;

    using FenroRio.Mvvm;
    using FenroRio.Services.Dialog;
    using FenroRio.Core.Data.DataModels;
    using FenroRio.Models;
    using FenroRio.Database;
    using FenroRio.Services.DataItem;
    using FenroRio.ViewModels.Base;
    using FenroRio.Views;

    using FenroRio.Services.Booking;
    using FenroRio.Services.FInancial;
    using FenroRio.Services.SalesOrder;
    using FenroRio.Services.Variations;
    using FenroRio.Common;

    public class ShoppingCartViewModel : FenroRioViewModelBase
    {
        private ShoppingCart _shoppingCart;
        private bool _showMessageBlock;
        private ObservableCollection<FinancialRequestItem> _currentFinancialRequestItemList;

        public DataItemService DataItemService { get; set; }
        public BookingService BookingService { get; set; }

        public FinancialRequestService FiancialRequestService { get; set; }
        public CustomerService CustomerService { get; set; }
        public FinancialOriginService FinancialOriginService { get; set; }
        public VariationService VariationService { get; set; }

        public ShoppingCartViewModel(DataItemService _dataItemService, 
                                        FinancialRequestService _financialRequestService,
                                        CustomerService _customerService,
                                        FinancialOriginService _financialOriginService,
                                        VariationService _variationService,
                                        BookingService _bookingService)
        {
            DataItemService = _dataItemService;
            FiancialRequestService = _financialRequestService;
            CustomerService = _customerService;
            FinancialOriginService = _financialOriginService;
            VariationService = _variationService;
            BookingService = _bookingService;
            // Not awaited, so the constructor returns before the cart is filled; errors are still
            // caught and shown inside LoadData.
            LoadData();
        }

        public async Task LoadData()
        {
            try
            {
                // ShowMessageBlock is true only while the cart loads and is cleared in finally,
                // even after an error.
                ShowMessageBlock = true;
                await GetCartItens();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally { ShowMessageBlock = false; }

        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }

        public override Task OnNavigatedFromAsync()
        {
            return base.OnNavigatedFromAsync();
        }

        async Task GetCartItens()
        {
            try
            {
                // A new ShoppingCart is created before fetching, so items from an earlier load do
                // not carry over.
                ResetProps();
                var listFinancialRequestItem = await GetAllToFinancialRequestItem();
                CurrentFinancialRequestItemList = listFinancialRequestItem.ToObservableCollection();
                // The converted list is given to the cart and also used to build
                // CurrentFinancialRequestItemList, so both start with the same items.
                ShoppingCart.CartItems = listFinancialRequestItem;
                // Raised after CartItems is set because ShoppingCart was assigned in ResetProps
                // before its items existed.
                RaisePropertiesChanged(() => ShoppingCart);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        async Task<List<FinancialRequestItem>> GetAllToFinancialRequestItem()
        {
            // Reads every cached item and maps it to FinancialRequestItem; ConfigureAwait(false)
            // lets the mapping continue off the caller's context.
            return (await FinancialRequestItemCachedService.GetAll(true).ConfigureAwait(false)).ToFinancialRequestItem();
        }

        void ResetProps()
        {
            ShoppingCart = new ShoppingCart();
        }

        /// <summary>
        /// Runs only through RequireAuthentication. Its body shows a loading overlay, prepares the
        /// parameter for FinancialRequestDetailPage and hides the overlay in finally, whether
        /// navigation succeeds or fails.
        /// </summary>
        public RelayCommand NavigateFinancialRequestDetail
        {
            get
            {
                return new RelayCommand(async () =>
                {

                    await RequireAuthentication(async () =>
                    {
                        try
                        {
                            UserDialogService.ShowLoading("Aguarde, Navegando para Pedido...");
                            // The WhatsApp order flow is chosen when the current solutions enable
                            // it; otherwise the normal flow is used.
                            var financialRequestTypeNavigate = CurrentSolutionsAvailable.SalesOrderWhatsApp ? FinancialRequestTypeNavigate.WhatsApp : FinancialRequestTypeNavigate.Normal;

                            // The order is built from CurrentFinancialRequestItemList, not from
                            // ShoppingCart.CartItems.
                            var currentSalesOrder = new FinancialRequest
                            {
                                CreatedAt = DateTime.Now,
                                Status = FinancialRequestStatus.Open,
                                Items = CurrentFinancialRequestItemList.ToList()
                            };
                            var parameter = new FinancialRequestDetailParameter
                            {
                                CurrentSalesOrder = currentSalesOrder,
                                FinancialRequestTypeNavigate = financialRequestTypeNavigate,
                            };

                            // The cache is read again and only its last item counts; a null result
                            // or an empty cache leaves financial null.
                            var financial = (await FinancialRequestItemCachedService
                                                        .GetAll(true))?
                                                        .LastOrDefault();

                            if (!string.IsNullOrEmpty(financial?.ParentId))
                            {
                                var dataItem = await DataItemService.GetDataItemById(financial.ParentId);
                                // When a parent id exists the parameter always gets a DataItem, an
                                // empty one if the lookup returns null; without a parent id,
                                // ParentDataItem is left unset.
                                parameter.ParentDataItem = dataItem ?? new DataItem();
                            }

                            // Null values are hidden only when the selected company app is
                            // SolleNo.
                            parameter.HideNullValues = CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SolleNo;
                            await NavigationService.NavigateAsync(new FinancialRequestDetailPage(), parameter, false);
                        }
                        catch (Exception ex)
                        {
                            await DialogExceptionService.Show(ex);
                        }
                        finally
                        {
                            UserDialogService.HideLoading();
                        }

                    }, true, true);
                });
            }
        }

        public ShoppingCart ShoppingCart
        {
            get { return _shoppingCart; }
            set { Set(ref _shoppingCart, value); }
        }

        public bool ShowMessageBlock
        {
            get { return _showMessageBlock; }
            set { Set(ref _showMessageBlock, value); }
        }

        public ObservableCollection<FinancialRequestItem> CurrentFinancialRequestItemList
        {
            get { return _currentFinancialRequestItemList; }
            set { Set(ref _currentFinancialRequestItemList, value); }
        }
    }
}
