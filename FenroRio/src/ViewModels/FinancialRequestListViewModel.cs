/*
 * Shows the financial requests of the current data store and user in pages of 12, with a status
 * filter and a tracking-code search. On navigation the parameter is taken or created, ResetProps
 * clears the list and the page offset, InitializeFilter builds the status choices, and LoadData
 * fetches the first page. LoadData writes each fetched page into
 * CurrentParameter.FinancialRequestList and then replaces SaleOrderList with it or appends to it,
 * so SaleOrderList collects every page. LoadMoreItens advances LastSkip and loads the next page,
 * and tapping an item opens the detail page with a FinancialRequestDetailParameter.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.DataModels.AppSettings;
using FenroRio.ViewModels.Base;
using FenroRio.Services.Dialog;
using FenroRio.Services.FInancial;
using Naylah.Xamarin.Extensions;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenroRio.Views;
using Naylah.Xamarin.Services.NavigationService;

namespace FenroRio.ViewModels
{
    public class FinancialRequestListViewModel:FenroRioViewModelBase
    {
        private string _searchInput;
        private ICollection<FinancialRequestStatus> _status;
        private FinancialRequestStatus _selectedStatus;
        private ObservableCollection<FinancialRequest> _saleOrderList;
        private ObservableCollection<FinancialRequest> _salesOrderListFilter;
        private FianancialRequestListParameter _currentParameter;

        /// <summary>
        /// Passed to GetAllByDataStoreId right after the offset, and also the step LoadMoreItens
        /// adds to LastSkip, so successive loads ask for offsets 0, 12, 24 and so on.
        /// </summary>
        public int DefaultSkip => 12;
        
        private FinancialRequestService SalesOrderService { get; set; }
        public FinancialRequestService InvoiceService { get; set; }
        /// <summary>
        /// LoadData calls SalesOrderService, so it must be supplied before navigation for loading
        /// to work.
        /// </summary>
        public FinancialRequestListViewModel(
            FinancialRequestService _salesOrderService = null,
            FinancialRequestService _invoiceService = null
            )
        {
            SalesOrderService = _salesOrderService;
            InvoiceService = _invoiceService;
        }

        public override async Task OnNavigatedToAsync(
            object parameter,
            Naylah.Xamarin.Services.NavigationService.NavigationMode mode
            )
        {
            // IsLoading covers the whole start-up sequence and is cleared in finally, whether the
            // cast, the reset or the fetch fails.
            try
            {
                SetIsLoading(true);
                // A parameter of any other type makes this cast throw, and the catch then shows an
                // error dialog.
                CurrentParameter = parameter != null ? (FianancialRequestListParameter) parameter : new FianancialRequestListParameter();
                ResetProps();
                // InitializeFilter runs after ResetProps, so SelectedStatus ends as All rather
                // than the SolicitacaoPendente value set in ResetProps.
                InitializeFilter();
                await LoadData();
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Reloads from the start: a fresh empty SaleOrderList and LastSkip of 0 make LoadData take
        /// its replace branch for offset 0.
        /// </summary>
        public RelayCommand LoadDataCommand => new RelayCommand(async () =>
        {
            SaleOrderList = new ObservableCollection<FinancialRequest>();
            LastSkip = 0;
            await LoadData();
        });

        /// <summary>
        /// Fetches one page at offset skip for the current application's data store id and the
        /// signed-in user's email, passing null through unchanged, and publishes the result in two
        /// places.
        /// </summary>
        private async Task LoadData(int skip = 0)
        {
            var parameter = CurrentParameter;
            var currentDataItemList = await SalesOrderService.GetAllByDataStoreId(
                ApplicationService.CurrentApplication.DataStoreId,
                CurrentApplicationUser.Email,
                null,
                skip,
                DefaultSkip
                );
            
            // Overwritten on every call, so after an append this holds only the newest page, which
            // is what LoadMoreItens checks for emptiness.
            parameter.FinancialRequestList = currentDataItemList;
            
                    // An empty list means a first load, and the page becomes a new collection that
                    // raises PropertyChanged for SaleOrderList. Otherwise items are added one by
                    // one to the existing collection, so bound views get a change per item. For
                    // example, pages of 12 and then 5 leave 17 items.
                    if (SaleOrderList.Count.Equals(0))
                    { 
                        SaleOrderList = CurrentParameter.FinancialRequestList.ToObservableCollection();
                    }
                    else { 
                        foreach (var item in CurrentParameter.FinancialRequestList)
                        {
                            SaleOrderList.Add(item);
                        }
                    }

                    // Null when SaleOrderList is empty; otherwise the last item across all pages
                    // loaded so far.
                    LastItemOnList = SaleOrderList.LastOrDefault();
                
        }

        /// <summary>
        /// Next-page command. When the last fetched page was empty it returns without moving
        /// LastSkip, so scrolling past the end stops requesting. Otherwise, with LastSkip at 12, it
        /// becomes 24 and the page at offset 24 is appended.
        /// </summary>
        public RelayCommand LoadMoreItens {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        IsBusy = true;
                        if (CurrentParameter.FinancialRequestList.Count.Equals(0))
                        {
                            return;
                        }
                        // LastSkip is cleared in ResetProps, so counting starts again when the
                        // page is opened again.
                        LastSkip += DefaultSkip;
                        await LoadData(LastSkip);
                    }
                    catch (Exception exception)
                    {
                        // Undoes the advance on failure so the same offset is requested on the
                        // next attempt. For example, 24 goes back to 12, and the next try asks for
                        // 24 again.
                        LastSkip -= DefaultSkip;
                        await DialogExceptionService.Show(exception);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        /// <summary>
        /// Builds the status choices in a fixed order with All first and selects All. Each call
        /// assigns a new list to Status, replacing the previous one.
        /// </summary>
        private void InitializeFilter()
        {
            var _status = new List<FinancialRequestStatus>();
            _status.Add(FinancialRequestStatus.All);
            _status.Add(FinancialRequestStatus.SolicitacaoPendente);
            _status.Add(FinancialRequestStatus.SolicitacaoFinalizada);
            _status.Add(FinancialRequestStatus.EmRota);
            _status.Add(FinancialRequestStatus.Cancelada);
            Status = _status;
            SelectedStatus = Status.FirstOrDefault();
        }
        
        /// <summary>
        /// All copies every item into a new collection, and any other status keeps only the items
        /// whose Status matches. Nothing changes while SaleOrderList is null.
        /// </summary>
        private void LoadSalesOrderHistory()
        {
            if (SaleOrderList != null)
            {
                SalesOrderListFilter = SelectedStatus == FinancialRequestStatus.All
                    ? SaleOrderList.ToObservableCollection()
                    : SaleOrderList.Where(x => x.Status == SelectedStatus).ToObservableCollection();
            }
        }

        public RelayCommand<FinancialRequest> NavigateToDetailCommand => new RelayCommand<FinancialRequest>(async (s) =>
        {
            await NavigateToDetail(s);
        });
        
        /// <summary>
        /// The progress dialog stays up until navigation finishes or fails, and finally hides it in
        /// both cases.
        /// </summary>
        private async Task NavigateToDetail(FinancialRequest s)
        {
            try
            {
                ShowProgressDialog("Aguarde...");
                var pageParam = new FinancialRequestDetailParameter()
                {
                    CurrentSalesOrder = s,
                };

                // The WhatsApp flag picks OrderByWhatsApp or Order, and EmRota then overrides
                // either choice with TrackOrder. A request in route therefore always opens in
                // tracking mode, whatever the flag says.
                var hasWhatsAppService = CurrentSolutionsAvailable.SalesOrderWhatsApp;
                    pageParam.FinancialRequestTypeNavigate =  hasWhatsAppService ? FinancialRequestTypeNavigate.OrderByWhatsApp : FinancialRequestTypeNavigate.Order;
                if (s.Status == FinancialRequestStatus.EmRota)
                {
                    pageParam.FinancialRequestTypeNavigate = FinancialRequestTypeNavigate.TrackOrder;
                }
                await NavigationService.NavigateAsync(new FinancialRequestDetailPage(),pageParam);
            }
            catch (Exception e)
            {
                await DialogExceptionService.Show(e);
            }
            finally
            {
                HideProgressDialog();
            }
        }
        
        public RelayCommand NavigateToClientsCommand => new RelayCommand(async () =>
        {
            await NavigationService.NavigateAsync(new CustomerListPage());
        });

        public List<FinancialRequest> AuxSalesOrderList { get; set; }
        public FinancialRequest LastItemOnList { get; set; }
        public string SearchInput
        {
            get => _searchInput;
            set => Set(ref _searchInput, value);
        }

        public ICollection<FinancialRequestStatus> Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        public int LastSkip { get; set; }

        public FinancialRequestStatus SelectedStatus
        {
            get => _selectedStatus;
            set
            {
                Set(ref _selectedStatus, value); RaisePropertyChanged(() => SelectedStatus);
            }
        }

        public ObservableCollection<FinancialRequest> SaleOrderList
        {
            get => _saleOrderList;
            set => Set(ref _saleOrderList, value);
        }
        public ObservableCollection<FinancialRequest> SalesOrderListFilter
        {
            get => _salesOrderListFilter;
            set => Set(ref _salesOrderListFilter, value);
        }

        public FianancialRequestListParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value);
        }

        /// <summary>
        /// Compares the search text, ignoring case, with the tracking code number as text, so input
        /// 12 finds 512 and 1203. The search reads AuxSalesOrderList rather than SaleOrderList, and
        /// empty input puts all of AuxSalesOrderList back into the filter.
        /// </summary>
        public RelayCommand SearchCommand => new RelayCommand(() =>
        {
            if (!string.IsNullOrEmpty(SearchInput))
            {
                var resultList = AuxSalesOrderList.Where(x => x.TrackingCode.Number.ToString().ToLower().Contains(SearchInput.ToLower()));
                SalesOrderListFilter = new ObservableCollection<FinancialRequest>(resultList);
            }
            else
            {
                SalesOrderListFilter = AuxSalesOrderList.ToObservableCollection();
            }
        });
        
        /// <summary>
        /// Reruns the status filter only when SelectedStatus changes and ignores every other
        /// property name.
        /// </summary>
        private void SalesOrderHistoryViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedStatus")
            {
                LoadSalesOrderHistory();
            }
        }

        /// <summary>
        /// Clears state from an earlier visit. The empty list makes LoadData take its replace
        /// branch, and LastSkip restarts at 0.
        /// </summary>
        private void ResetProps()
        {
            SelectedStatus = FinancialRequestStatus.SolicitacaoPendente;
            SaleOrderList = new ObservableCollection<FinancialRequest>();
            LastSkip = 0;
        }
    }
}
