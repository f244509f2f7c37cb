/*
 * Shows a paged list of data items loaded from one of several sources, picked by the navigation
 * parameter's search type: nearby locations, best rated, the user's recent orders or favorites, a
 * tag, or an OData filter expression. Navigating to the page replaces the list container and loads
 * the first page. The load-more command advances LastSkip by DefaultSkip and calls the same loader
 * again. Each source method stores its latest page in DataItemListService and either seeds the
 * visible DataItemList or appends to it. The loader then flags blocked and admin items, moves
 * blocked ones aside and applies caller overrides. Tapping an item routes it by the parameter's
 * Mode to a detail, document, booking-check, tag-attach or cart flow.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Services.Address;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.DataItem;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.Services.Tags;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.Component;
using FenroRio.Views;
using Naylah.Core.Extensions;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using OData.QueryBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using static FenroRio.Core.Data.DataModels.Booking;
using static FenroRio.Core.Data.DataModels.DataItemUser;

namespace FenroRio.ViewModels
{
    public class DataItemListViewModel : FenroRioViewModelBase
    {
        #region DataServices

        public DataItemService DataItemService { get; set; }

        public DataItemUserService DataItemUserService { get; set; }

        public AddressService AddressService { get; set; }

        public ApplicationUserInteractionRatingService ApplicationUserInteractionRatingService { get; set; }

        public TagDataItemRelationService TagDataItemRelationService { get; set; }

        #endregion DataServices

        /// <summary>
        /// Resolved through GetService on each access rather than stored in a field.
        /// </summary>
        private ShoppingCartViewModel ShoppingCartDetailVM => GetService<ShoppingCartViewModel>();

        #region Properties

        /// <summary>
        /// Used both as the page size sent to every service query and as the step that LastSkip
        /// advances by, so with 10 the pages start at 0, 10, 20 and so on.
        /// </summary>
        public int DefaultSkip { get; set; } = 10;

        private DataItemListParameter _currenParameter;
        public DataItemListParameter CurrentParameter
        {
            get => _currenParameter;
            set => Set(ref _currenParameter, value);
        }

        private bool _orderByRating;
        public bool OrderByRating
        {
            get => _orderByRating;
            set => Set(ref _orderByRating, value);
        }

        /// <summary>
        /// Holds the shared paging state for one list session: the latest raw page
        /// (DataItemListService), the visible list, the blocked items, LastSkip and LastItemOnList.
        /// </summary>
        private LoadItensListAndObservableCollection _currentDataItemList;
        public LoadItensListAndObservableCollection CurrentDataItemList
        {
            get => _currentDataItemList;
            set => Set(ref _currentDataItemList, value);
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The services are kept in public settable properties, so they can be replaced after
        /// construction.
        /// </summary>
        public DataItemListViewModel(DataItemService service, DataItemUserService _dataItemUserService, ApplicationUserInteractionRatingService _applicationUserInteractionRatingService, AddressService _addressService, TagDataItemRelationService _tagDataItemRelationService)
        {
            DataItemService = service;
            DataItemUserService = _dataItemUserService;
            ApplicationUserInteractionRatingService = _applicationUserInteractionRatingService;
            AddressService = _addressService;
            TagDataItemRelationService = _tagDataItemRelationService;
        }

        #endregion Constructors

        #region HostService

        /// <summary>
        /// A bool parameter leaves CurrentParameter as it was. Any other parameter is cast to
        /// DataItemListParameter, and null falls back to a default instance. The list always
        /// reloads from the first page, and then the shopping cart reloads.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            if (!(parameter is bool))
            {
                CurrentParameter = (DataItemListParameter)parameter ?? new DataItemListParameter();
            }

            await LoadData();
            await ShoppingCartDetailVM.LoadData();
        }

        public override async Task OnNavigatedFromAsync()
        {
            // In tag-attach mode, leaving this page also pops one more page off the navigation
            // stack.
            if (CurrentParameter.Mode == DataItemListParameterMode.AtachInTag)
            {
                await NavigationService.GoBack(false);
            }

            await ShoppingCartDetailVM.LoadData();
        }

        #endregion HostService

        #region Methods

        /// <summary>
        /// LoadDataItemList catches its own exceptions, so this catch mostly sees failures from
        /// ResetProps. The loading flag is cleared either way.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                await ResetProps();
                await LoadDataItemList(0);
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

        private async Task ResetProps()
        {
            // A new container drops every page loaded before, so the source methods see an empty
            // visible list and seed it rather than append.
            CurrentDataItemList = new LoadItensListAndObservableCollection();
            var ratingSolution = CurrentSolutionsAvailable.Rating;
            // Rating ordering is enabled only for the TelmeLin company app, and only when the
            // Rating solution is available.
            OrderByRating = ratingSolution && (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin);
        }

        /// <summary>
        /// The skip value is passed unchanged to the source method, and the post-processing below
        /// runs on every call, first page or not.
        /// </summary>
        public async Task LoadDataItemList(int skip = 0)
        {
            try
            {
                // A null parameter or SearchType falls through to the OData filter load. Each case
                // also sets PageTitle.
                switch (CurrentParameter?.SearchType)
                {
                    case SearchType.LocationNear:
                        await LoadLocationNear(skip);
                        PageTitle = "Mais Próximos";
                        break;
                    case SearchType.BestRating:
                        await LoadBestRating(skip);
                        PageTitle = "Melhores Avaliados";
                        break;
                    case SearchType.UserRecentRequest:
                        await LoadUserRecentRequest(skip);
                        PageTitle = "Interações Recentes";
                        break;
                    case SearchType.UserFavorite:
                        await LoadUserFavorite(skip);
                        PageTitle = "Seus Favoritos";
                        break;
                    case SearchType.Tag:
                        await LoadByTag(skip, CurrentParameter?.Filter?.TagId);
                        PageTitle = "Lista de Itens";
                        break;
                    default:
                        await LoadByODataFilter(skip, CurrentParameter?.EntityFilter);
                        PageTitle = "Lista de Itens";
                        break;
                }

                // A caller-supplied title overrides the one set per search type, on every page load.
                if (!string.IsNullOrEmpty(CurrentParameter?.PageTitle))
                {
                    PageTitle = CurrentParameter.PageTitle;
                }

                // The visible list is reassigned through ToObservableCollection before its count
                // is checked.
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemList.ToObservableCollection();
                if (CurrentDataItemList.DataItemList.Count.Equals(0))
                {
                    // With an empty result in data-item-edit attach mode, the user gets an alert
                    // and the page goes back with no further processing. In every other mode a
                    // toast is shown and the page goes back, but the steps below still run.
                    if (CurrentParameter.Mode == DataItemListParameterMode.AtachInDataItemEdit)
                    {
                        await UserDialogService.AlertAsync("Nenhum item encontrado para as condições selecionadas.");
                        await NavigationService.GoBack();
                        return;
                    }
                    else
                    {
                        UserDialogService.Toast("Nenhum item econtrado");
                        await NavigationService.GoBack();
                    }
                }
    
                // Ponto crucial da camada de preview da loja, caso o item esteja fechado ou bloqueado por ponto exedido do pai, s(item atual é um filho.
                CurrentDataItemList.DataItemList.Select(x =>
                {
                    // The ternary binds after the whole && chain, so the flag is true only when
                    // the item has operating hours, is not operating now, a customization exists
                    // and its ShowMessageClosedAndBlockDataItemWithSchedule setting is on. ToList
                    // runs the projection only for these assignments, and the resulting list is
                    // discarded.
                    x.ShowMessageBlockIfNotOperating = x.HasOperating && x.NotOperating && CurrentApplication?.Customization != null ? CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule : false;
                    // If the item's owner id and the current user's id are both non-empty and
                    // equal, the item is admin. Otherwise it is admin when the user's email
                    // matches an Identity in the item's CollaboratorUserLevels, and failing that,
                    // one in its Parent's. For example, a user who is neither owner nor
                    // collaborator but is listed on the parent is admin.
                    x.IsAdmin = string.IsNullOrEmpty(x?.ApplicationUserId) || string.IsNullOrEmpty(CurrentApplicationUser?.Id) || !x.ApplicationUserId.Equals(CurrentApplicationUser?.Id) ? x != null && x.CollaboratorUserLevels?.Count > 0 && x.CollaboratorUserLevels.Any(y => y.Identity.Equals(CurrentApplicationUser?.Email)) ? true : x.Parent != null && x.Parent.CollaboratorUserLevels?.Count > 0 && x.Parent.CollaboratorUserLevels.Any(y => y.Identity.Equals(CurrentApplicationUser?.Email)) : true;
                    return x;
                }).ToList();

                var dataItemsBlockBySchedule = CurrentDataItemList.DataItemList.Where(x => x.ShowMessageBlockIfNotOperating).ToList();
                if (dataItemsBlockBySchedule.Count > 0)
                {
                    foreach (var dataItem in dataItemsBlockBySchedule)
                    {
                        // Load-more repeats this step on every page, so the Contains check keeps
                        // an item from entering the blocked list twice.
                        if (!CurrentDataItemList.DataItemListBlock.Contains(dataItem))
                        {
                            CurrentDataItemList.DataItemListBlock.Add(dataItem);
                        }
                    }
                }

                // Without a GroupId filter, blocked items are dropped from the visible list and
                // remain only in DataItemListBlock. With a GroupId they stay visible.
                if (string.IsNullOrEmpty(CurrentParameter?.Filter?.GroupId))
                {
                    CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemList.Where(x => !x.ShowMessageBlockIfNotOperating).ToObservableCollection();
                }

                // A caller-supplied list replaces everything loaded above. The load-more command
                // stops paging while such a list is present.
                if (CurrentParameter.DataItemList?.Count > 0)
                {
                    CurrentDataItemList.DataItemList = CurrentParameter.DataItemList.ToObservableCollection();
                }

                // Is null when the visible list is empty.
                CurrentDataItemList.LastItemOnList = CurrentDataItemList.DataItemList.LastOrDefault();
            }
            catch (Exception ex)
            {
                // A failed later page undoes its LastSkip step, so the next load-more asks for the
                // same page again. For example, LastSkip 20 fails, goes back to 10, and the next
                // command requests 20 again.
                if (skip > 0)
                    CurrentDataItemList.LastSkip -= DefaultSkip;
                await DialogExceptionService.Show(ex);
            }
        }

        #region RelayCommand

        public RelayCommand LoadMoreDataItemCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    // Paging stops once the last fetched page came back empty, because
                    // DataItemListService then has no items. It also stops when the caller
                    // supplied its own list.
                    if (CurrentDataItemList == null || CurrentDataItemList.DataItemListService.Count.Equals(0) || CurrentParameter.DataItemList.Count > 0)
                    {
                        return;
                    }

                    try
                    {
                        IsBusy = true;
                        // LastSkip is advanced before the load. For example, with DefaultSkip 10,
                        // a LastSkip of 10 becomes 20 and the third page is requested.
                        CurrentDataItemList.LastSkip += DefaultSkip;
                        await LoadDataItemList(CurrentDataItemList.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
        }

        public async Task<List<DataItem>> LoadLocationNear(int skip)
        {
            DashboardViewModel homeVM = GetService<DashboardViewModel>();
            // The search origin is the current address held by the dashboard view model. The
            // filter's Type, as a string, and its GroupId narrow the query, and skip and
            // DefaultSkip select the page.
            var results = await AddressService.GetAllDataItemByLocation(CurrentApplication.DataStoreId, homeVM.CurrentAddress.Location.Latitude, homeVM.CurrentAddress.Location.Longitude, CurrentParameter.Filter.Type.ToString(), CurrentParameter.Filter.GroupId, skip, DefaultSkip);
            if (results.Count.Equals(0))
            {
                // An empty result only sets an empty service page, which also ends further
                // load-more calls. The visible list is left untouched.
                return CurrentDataItemList.DataItemListService = new List<DataItem>();
            }

            // Copies the distance and schedule from each result onto its DataItem. The ToList only
            // forces these assignments to run.
            results.Select(x =>
            {
                x.DataItem.DistanceFromActualLocation.InMeter = x.Distance;
                x.DataItem.Schedule = x.Schedule;
                return x;
            }).ToList();

            CurrentDataItemList.DataItemListService = results.ToList().Select(x => x.DataItem).ToList();

            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService?.ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    // On later pages, only items that Contains does not already find in the
                    // visible list are added.
                    if (!CurrentDataItemList.DataItemList.Contains(item))
                        CurrentDataItemList.DataItemList.Add(item);
                }
            }

            return CurrentDataItemList.DataItemListService;
        }

        public async Task LoadBestRating(int skip)
        {
            var results = await ApplicationUserInteractionRatingService.GetAllDataItemRatingByDataStoreId(CurrentApplication.DataStoreId, skip, DefaultSkip);
            // Each item's rating is copied into Helper.Auxiliary.ActualRatting before the page is
            // reduced to its DataItems.
            CurrentDataItemList.DataItemListService = results.Select(x =>
            {
                x.DataItem.Helper.Auxiliary.ActualRatting = x.Rating;
                return x;
            }).ToList()
              .Select(x => x.DataItem).ToList();

            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService?.ToObservableCollection();
            }
            else
            {
                // Appends each item of the page as it is, with no Contains check.
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    CurrentDataItemList.DataItemList.Add(item);
                }
            }
        }

        public async Task LoadUserRecentRequest(int skip)
        {
            // The query returns the user's relations whose RelationType string equals Order. These
            // are mapped to items, and the first item per Id is kept. For example, relations for
            // A, A, B give [A, B]. Skip and DefaultSkip page the relations, not the items, so a
            // page can hold fewer than DefaultSkip distinct items.
            var results = (await DataItemUserService.GetAllByApplicationUserId(CurrentApplicationUser.Id, x => x.RelationType.ToString() == DataItemUserType.Order.ToString(), null, skip, DefaultSkip)).Select(x => x.DataItem).ToList().GroupBy(x => x.Id)
                 .Select(x => x.First())
                 .ToList();

            CurrentDataItemList.DataItemListService = results;

            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    // Items repeated from earlier pages are skipped by the Contains check, because
                    // the grouping above only works within one page.
                    if (!CurrentDataItemList.DataItemList.Contains(item))
                        CurrentDataItemList.DataItemList.Add(item);
                }
            }
        }

        public async Task LoadUserFavorite(int skip)
        {
            // Same query as recent requests but for Favorite relations, with the same per-page
            // grouping by Id.
            var results = (await DataItemUserService.GetAllByApplicationUserId(CurrentApplicationUser.Id, x => x.RelationType.ToString() == DataItemUserType.Favorite.ToString(), null, skip, DefaultSkip))
                               .Select(x => x.DataItem).ToList()
                               .GroupBy(x => x.Id)
                               .Select(x => x.First())
                               .ToList();
            CurrentDataItemList.DataItemListService = results;
            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService.ToObservableCollection();
            }
            else
            {
                // Unlike the recent-requests loader, this appends without a Contains check.
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    CurrentDataItemList.DataItemList.Add(item);
                }
            }
        }

        public async Task LoadByTag(int skip, string tagId)
        {
            // The tag id comes from the parameter's Filter. The parameter's EntityFilter is passed
            // as well, and results are ordered by the item title.
            CurrentDataItemList.DataItemListService = await DataItemService.GetAllByTagId(tagId, CurrentParameter.EntityFilter, x => x.Description.Title, skip, DefaultSkip, false);
            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    CurrentDataItemList.DataItemList.Add(item);
                }
            }
        }

        public async Task LoadByODataFilter(int skip, Expression<Func<DataItem, bool>> odataFilter = null)
        {
            var pageOrderType = CurrentParameter.Order;
            // The order key follows CurrentParameter.Order only when a filter expression is given.
            // For example, Order Event with a filter sorts by the event date and time, and Order
            // Alphabetical sorts by title.
            if (odataFilter != null)
            {
                if (pageOrderType == PageOrderType.Alphabetical)
                {

                    CurrentDataItemList.DataItemListService = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, odataFilter, x => x.Description.Title, skip, DefaultSkip, false);
                }
                else if (pageOrderType == PageOrderType.Event)
                {
                    CurrentDataItemList.DataItemListService = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, odataFilter, x => x.Event.EventDateTime, skip, DefaultSkip, true);
                }
                else
                {
                    CurrentDataItemList.DataItemListService = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, odataFilter, x => x.CreatedAt, skip, DefaultSkip, true);
                }
            }
            else
            {
                // With no filter expression, the list is always ordered by title with the flag set
                // to true, whatever Order holds.
                CurrentDataItemList.DataItemListService = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, odataFilter, x => x.Description.Title, skip, DefaultSkip, true);
            }

            if (CurrentDataItemList.DataItemList.Count.Equals(0))
            {
                CurrentDataItemList.DataItemList = CurrentDataItemList.DataItemListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDataItemList.DataItemListService)
                {
                    CurrentDataItemList.DataItemList.Add(item);
                }
            }
        }

        public RelayCommand<DataItem> NavigateDataItemDetailCommand
        {
            get
            {
                // HideLoading in the finally block also runs after each early return below.
                return new RelayCommand<DataItem>(async (DataItem dataItem) =>
                {
                    try
                    {
                        UserDialogService.ShowLoading("Aguarde...");
                        await Task.Delay(1000);
                        // Blocked items open only for admins. Everyone else gets a toast and
                        // nothing else happens.
                        if (dataItem.ShowMessageBlockIfNotOperating && !dataItem.IsAdmin)
                        {
                            UserDialogService.Toast(dataItem.Description.Title + " indisponível no momento");
                            return;
                        }

                        // If Type does not parse, type keeps the enum's default value, and the
                        // item is then routed as that value.
                        Enum.TryParse(dataItem.Type, out DataItemEnums.DataItemType type);
                        if (CurrentParameter == null)
                        {
                            // A missing parameter means a plain tap opens the item's detail.
                            CurrentParameter = new DataItemListParameter { Mode = DataItemListParameterMode.NavigateDetail };
                        }

                        switch (CurrentParameter.Mode)
                        {
                            case DataItemListParameterMode.NavigateDetail:
                            default:

                                // Document categories open the document list with the item itself
                                // as parameter. Every other type opens the detail page.
                                if (type != DataItemEnums.DataItemType.DocumentCategory)
                                {
                                    var dataItemDetailParameter = new DataItemDetailParameter { DataItem = dataItem };
                                    await NavigationService.NavigateAsync(new DataItemDetailPage(), dataItemDetailParameter, true);
                                    break;
                                }

                                await NavigationService.NavigateAsync(new DocumentListPage(), dataItem, true);
                                break;

                            case DataItemListParameterMode.AtachInDataItemEdit:

                                // Only for this one company app, the booking view model is primed
                                // with the item and a booking that spans the filter's start and
                                // end dates at zero price. Its configuration and the item's
                                // existing bookings then load in that order. Blackout dates and
                                // configuration are read only after both loads finish.
                                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub)
                                {
                                    var bookingEditVM = GetService<BookingEditViewModel>();
                                    bookingEditVM.CurrentParameter = new BookingEditViewModelParameter();
                                    bookingEditVM.CurrentDataItemToBooking = dataItem;
                                    bookingEditVM.CurrentNewBook = new Booking
                                    {
                                        CheckInDate = CurrentParameter.Filter.EventDateTimeStart,
                                        CheckOutDate = CurrentParameter.Filter.EventDateTimeEnd,
                                        Price = new Price
                                        {
                                            InitialPrice = 0M
                                        }
                                    };

                                    await bookingEditVM.LoadConfig();
                                    await bookingEditVM.LoadBookingsFromCurrentDataItem();

                                    var dateLocked = bookingEditVM.CurrentBlackoutDates;
                                    var configBooking = bookingEditVM.CurrentBookingConfiguration;

                                    // Each check compares only the date part of the filter start.
                                    // For example, a 10:30 start on a blackout day is refused. Any
                                    // failed check shows an alert and returns without attaching
                                    // the item.
                                    if (CurrentParameter.Filter.EventDateTimeStart.Date < configBooking.FirstDateToStart)
                                    {
                                        await UserDialogService.AlertAsync("Este estabelecimento esta disponível somente a partir de " + configBooking.FirstDateToStart.ToString("dd/MM/yy"));
                                        return;
                                    }
                                    else if (CurrentParameter.Filter.EventDateTimeStart.Date > configBooking.LastDateToStart)
                                    {
                                        await UserDialogService.AlertAsync("Este estabelecimento está disponível no máximo até " + configBooking.LastDateToStart.ToString("dd/MM/yy"));
                                        return;

                                    }
                                    else if (dateLocked.Select(x => x.Date).Contains(CurrentParameter.Filter.EventDateTimeStart.Date))
                                    {
                                        await UserDialogService.AlertAsync("Este estabelecimento já esta ocupado para está data, selecione um outro.");
                                        return;
                                    }
                                }

                                // For other apps, or once every date check passes, the item
                                // becomes the parent of the item being edited and this page is
                                // closed.
                                App.Resolve<DataItemEditViewModel>().SetParentInfo(dataItem);
                                await NavigationService.GoBack();
                                break;

                            case DataItemListParameterMode.AtachInTag:
                                // Items with a positive initial price go to the detail page in tag
                                // mode first. Items with a null or zero price are selected on the
                                // tag list at once, with 0 as the second argument, and the page
                                // goes back.
                                if (dataItem.Price != null && dataItem.Price.InitialPrice != null && dataItem.Price.InitialPrice > 0)
                                {
                                    var dataItemDetailParameterData = new DataItemDetailParameter { DataItem = dataItem, NavigationMode = DataItemDetailNavigationMode.SetOnTag };
                                    await this.NavigationService.NavigateAsync(new DataItemDetailPage(), dataItemDetailParameterData, true);
                                }
                                else
                                {
                                    await App.Resolve<TagListViewModel>().SetSelectedDataItemByTag(dataItem, 0);
                                    await NavigationService.GoBack();
                                }
                                break;

                            case DataItemListParameterMode.AddInCurrentShoppingCart:

                                // Cart mode always opens the detail page in its add-to-cart
                                // navigation mode, whatever the price or type.
                                var dataItemDetailParameterCart = new DataItemDetailParameter { DataItem = dataItem, NavigationMode = DataItemDetailNavigationMode.AddInCurrentShoppingCard };
                                await NavigationService.NavigateAsync(new DataItemDetailPage(), dataItemDetailParameterCart, true);
                                break;
                        }

                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        this.UserDialogService.HideLoading();
                    }
                });
            }
        }

        #endregion RelayCommand

        #endregion Methods
    }
}
