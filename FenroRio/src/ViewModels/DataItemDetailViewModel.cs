/*
 * Backs the detail page of one data item: it loads the item with its parent, a paged list of
 * children and tag-linked additionals, works out which actions the current user may take, and
 * carries those actions out through commands. The navigation parameter chooses the item through
 * its Publication or its DataItem. Its NavigationMode decides which action flags are computed and
 * how adding to the cart behaves. Every LoadData call begins with ResetProps, so collections and
 * flags are rebuilt for each load. The load helpers run in a fixed order because later ones read
 * what earlier ones set. Commands call the data item, user-relation, notification, tag and cached
 * cart services and report results through user dialogs.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Commands.DataItem;
using FenroRio.Core.Data.DataEvent;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Database;
using FenroRio.Helpers;
using FenroRio.Models;
using FenroRio.Services.DataItem;
using FenroRio.Services.DataStore;
using FenroRio.Services.Dialog;
using FenroRio.Services.MessageToast;
using FenroRio.Services.Notification;
using FenroRio.Services.Tags;
using FenroRio.ViewModels.Base;
using FenroRio.Views;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using DataItemUserService = FenroRio.Services.DataStore.DataItemUserService;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels;

namespace FenroRio.ViewModels
{
    public class DataItemDetailViewModel : FenroRioViewModelBase
    {
        #region Fields
        DataItem _selectedDataItem;
        IShare SharePublication;
        /// <summary>
        /// Token source for the text-to-speech started by SpeakDescriptionCommand. Each speak
        /// replaces it, so CancelSpeakDescriptionCommand can only cancel the most recent one.
        /// </summary>
        private CancellationTokenSource cts;
        private string _totalPriceItemByQuantity;
        Publication _currentPublication;
        DataItemDetailParameter _currentDataItemDetailParameter;
        private ObservableCollection<Publication> _childDataItemBySelectedDataItemList;
        private ObservableCollection<VariationGrid> _variationGridList;
        private ObservableCollection<FinancialRequestItem> _currentAdditionalNormal;
        private ObservableCollection<FinancialRequestItem> _currentAdditionalRequired;
        private bool _hasAdditionalRequired;
        private bool _hasAdditionalNormal;
        private bool _hasAdditional;
        private InteractionsViewModel _interactionsVM;
        /// <summary>
        /// Quantity used for the cart and the price label. ResetProps sets it to 1, and
        /// QuantitySalesOrderChangeCommand changes it.
        /// </summary>
        private int _salesQuantiy;
        /// <summary>
        /// Cached user relations for the current item. LoadActionUserAvailable fetches them only
        /// when this list is empty, and ResetProps empties it on each load.
        /// </summary>
        private List<DataItemUser> _dataItemUserList;
        /// <summary>
        /// Holds only the most recent page returned by LoadChild. LoadMoreChildCommand reads its
        /// count to stop paging once a page comes back empty.
        /// </summary>
        private List<DataItem> _dataItemChildListService;
        private ActionUserAvailable _currentActionUserAvailable;
        private double _additionalHeightNormal;
        private double _additionalHeightRequired;
        private ActionAdminUserAvailable _currentActionAdminUserAvailable;
        #endregion

        #region Props
        /// <summary>
        /// Used as the page size (take) for child queries and as the step LastSkip moves by. With
        /// 7, pages start at skip 0, 7, 14 and so on.
        /// </summary>
        public int DefaultChildSkip { get => 7; }
        DataItemService DataItemService { get; set; }
        DataItemUserService DataItemUserService { get; set; }
        NotificationService NotificationService { get; set; }
        public TagDataItemRelationService TagDataItemRelationService { get; set; }
        /// <summary>
        /// Resolved from the service locator on every read, so no reference is kept in this
        /// instance.
        /// </summary>
        public ShoppingCartViewModel ShoppingCartDetailVM { get => GetService<ShoppingCartViewModel>(); }
        public string TotalPriceItemByQuantity
        {
            get => _totalPriceItemByQuantity;
            set => Set(ref _totalPriceItemByQuantity, value);
        }
        public Publication CurrentPublication
        {
            get => _currentPublication;
            set => Set(ref _currentPublication, value);
        }
        public DataItemDetailParameter CurrentDataItemDetailParameter
        {
            get => _currentDataItemDetailParameter;
            set => Set(ref _currentDataItemDetailParameter, value);
        }
        public DataItem SelectedDataItem
        {
            get { return _selectedDataItem; }
            // After the value is stored, the dependent properties are raised too, so bindings on
            // HasSelectedDataItem, the medias and the inscription value refresh whenever the item
            // is replaced.
            set
            {
                Set(ref _selectedDataItem, value);
                RaiseProps();
            }
        }
        public ObservableCollection<Publication> ChildDataItemBySelectedDataItemList
        {
            get { return _childDataItemBySelectedDataItemList; }
            set { Set(ref _childDataItemBySelectedDataItemList, value); }
        }
        public ObservableCollection<VariationGrid> VariationGridList
        {
            get => _variationGridList;
            set => Set(ref _variationGridList, value);
        }
        public ObservableCollection<FinancialRequestItem> CurrentAdditionalNormal
        {
            get { return _currentAdditionalNormal; }
            set { Set(ref _currentAdditionalNormal, value); }
        }
        public ObservableCollection<FinancialRequestItem> CurrentAdditionalRequired
        {
            get { return _currentAdditionalRequired; }
            set { Set(ref _currentAdditionalRequired, value); }
        }
        public bool HasAdditionalRequired
        {
            get { return _hasAdditionalRequired; }
            set { Set(ref _hasAdditionalRequired, value); }
        }
        public bool HasAdditionalNormal
        {
            get { return _hasAdditionalNormal; }
            set { Set(ref _hasAdditionalNormal, value); }
        }
        public bool HasAdditional
        {
            get { return _hasAdditional; }
            set { Set(ref _hasAdditional, value); }
        }
        /// <summary>
        /// False both when the list is null and when it is empty, because a null count compared
        /// with 0 is not greater.
        /// </summary>
        public bool VariationListVisible { get => VariationGridList?.Count > 0; }
        /// <summary>
        /// Each variation row is given 75 units. Three variations give a height of 225, and a null
        /// list gives 0.
        /// </summary>
        public double VariationListHeightRequest { get => VariationGridList == null ? 0 : VariationGridList.Count * 75; }
        public bool HasSelectedDataItem { get => SelectedDataItem != null; }
        public InteractionsViewModel InteractionsVM
        {
            get => _interactionsVM;
            set => Set(ref _interactionsVM, value);
        }
        public int SalesQuantiy
        {
            get { return _salesQuantiy; }
            set { Set(ref _salesQuantiy, value); }
        }
        public List<DataItemUser> DataItemUserList
        {
            get => _dataItemUserList;
            set => Set(ref _dataItemUserList, value);
        }
        public List<DataItem> DataItemChildListService
        {
            get => _dataItemChildListService;
            set => Set(ref _dataItemChildListService, value);
        }
        public ActionUserAvailable CurrentActionUserAvailable
        {
            get => _currentActionUserAvailable;
            set => Set(ref _currentActionUserAvailable, value);
        }


        public double AdditionalHeightNormal
        {
            get => _additionalHeightNormal;
            set => Set(ref _additionalHeightNormal, value);
        }
        public double AdditionalHeightRequired
        {
            get => _additionalHeightRequired;
            set => Set(ref _additionalHeightRequired, value);
        }
        public ActionAdminUserAvailable CurrentActionAdminUserAvailable
        {
            get => _currentActionAdminUserAvailable;
            set => Set(ref _currentActionAdminUserAvailable, value);
        }
        /// <summary>
        /// Offset of the last child page requested. LoadMoreChildCommand moves it forward before
        /// loading and moves it back on failure.
        /// </summary>
        public int LastSkip { get; set; }
        #endregion

        #region Ctors
        public DataItemDetailViewModel(
            DataItemService _dataItemService,
            DataItemUserService _dataItemUserService,
            NotificationService _notificationService,
            TagDataItemRelationService _tagDataItemRelationService,
            IShare _share)
        {
            DataItemService = _dataItemService;
            SharePublication = _share;
            DataItemUserService = _dataItemUserService;
            NotificationService = _notificationService;
            TagDataItemRelationService = _tagDataItemRelationService;
        }
        #endregion

        #region Methods
        public async override Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // A null parameter is replaced by an empty one, so later reads of its NavigationMode
            // and Parent do not need null checks.
            CurrentDataItemDetailParameter = (DataItemDetailParameter)parameter ?? new DataItemDetailParameter();

            // A publication takes precedence over a data item. It is also kept in
            // CurrentPublication so that SharedCommand can share its HTML link.
            if (CurrentDataItemDetailParameter.Publication != null)
            {
                CurrentPublication = CurrentDataItemDetailParameter.Publication;

                await LoadData(CurrentPublication.DataItemId);
            }
            else
                await LoadData(CurrentDataItemDetailParameter.DataItem.Id);
        }

        public async override Task OnNavigatedFromAsync()
        {
            // Only when this page was opened from a parent item (NavigateDataItemDetailCommand
            // sets Parent). In that case leaving reloads the parent into this view model, still
            // using the current parameter.
            if (!string.IsNullOrEmpty(CurrentDataItemDetailParameter?.Parent?.Id))
                await LoadData(CurrentDataItemDetailParameter.Parent.Id);

            // The cart view model is reloaded on every exit, so items added on this page appear
            // there.
            await ShoppingCartDetailVM.LoadData();
        }

        /// <summary>
        /// Runs ResetProps, fetches the item, resolves its parent, and then loads children,
        /// additionals, media, title and action flags in that order. Any exception is shown in a
        /// dialog. The finally block always raises the bound properties and clears the loading
        /// state.
        /// </summary>
        public async Task LoadData(string dataItemId)
        {
            try
            {
                SetIsLoading(true);
                await ResetProps();

                var result = await DataItemService.GetDataItemById(dataItemId);
                SelectedDataItem = result;

                // A parent passed in with the parameter is attached directly, which saves a second
                // fetch.
                if (!string.IsNullOrEmpty(CurrentDataItemDetailParameter?.Parent?.Id))
                    SelectedDataItem.Parent = CurrentDataItemDetailParameter.Parent;

                // Otherwise, an item that has a ParentId but no resolved parent fetches the
                // parent. LoadActionAdminUserAvailable reads the parent's collaborators and
                // AddToCartCommand reads its type.
                if (!string.IsNullOrEmpty(SelectedDataItem?.ParentId))
                {
                    if (string.IsNullOrEmpty(SelectedDataItem?.Parent?.Id))
                        SelectedDataItem.Parent = await DataItemService.GetDataItemById(SelectedDataItem.ParentId);
                }

                // Must come before LoadActionUserAvailable, which shows the lead button only when
                // no children were loaded.
                await LoadChild(0);

                // Must come before any price recalculation, since ReloadTotalPrice sums the
                // additional lists filled here.
                await LoadAdditional();

                // Puts the wide image first in the media list, so the gallery opens on it. This is
                // skipped when Medias is null.
                SelectedDataItem.Medias?.Insert(0, new DataItemMedia { ResourceUri = SelectedDataItem.MediaImageData.WideImageUri });

                PageTitle = SelectedDataItem.Type.ToPresentation();

                InteractionsVM = GetService<InteractionsViewModel>();
                InteractionsVM.SelectedDataItem = SelectedDataItem;

                switch (CurrentDataItemDetailParameter.NavigationMode)
                {
                    case DataItemDetailNavigationMode.SetOnTag:
                        // In tag mode, items with variations must have a variation chosen instead
                        // of being added directly. The two flags are therefore set as opposites of
                        // each other.
                        CurrentActionUserAvailable.SelectVariations = SelectedDataItem.TotalVariations > 0 ? true : false;
                        CurrentActionUserAvailable.CanAddInShoppingCart = !CurrentActionUserAvailable.SelectVariations;
                        break;
                    case DataItemDetailNavigationMode.AddInCurrentShoppingCard:
                        CurrentActionUserAvailable.SelectVariations = SelectedDataItem.TotalVariations > 0 ? true : false;
                        CurrentActionUserAvailable.CanAddInShoppingCart = !CurrentActionUserAvailable.SelectVariations;
                        // The admin flags are not loaded in this mode, so IsAdmin keeps the false
                        // value from ResetProps when the sign-up button visibility is computed.
                        await LoadActionUserAvailable();
                        break;
                    default:
                        // Admin rights are computed first because LoadActionUserAvailable reads
                        // IsAdmin to hide the sign-up button for admins.
                        await LoadActionAdminUserAvailable();
                        await LoadActionUserAvailable();
                        break;
                }
                

                // For one specific company app, adding to the cart is always turned off, whatever
                // the navigation mode or the item's settings.
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.zenrofen)
                    CurrentActionUserAvailable.CanAddInShoppingCart = false;

                // With the accessibility preference on, the item's title, subtitle and body are
                // read aloud as soon as it loads.
                if (PreferenceService.IsAccessibility)
                    SpeakDescriptionCommand.Execute(null);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                RaiseProps();
                SetIsLoading(false);
            }
        }
        /// <summary>
        /// Only store and branch items list children. The query keeps visible children of this item
        /// that are not additionals, taking DefaultChildSkip items from the given offset. The first
        /// page (when the bound list is empty) replaces the collection. Later pages are appended
        /// one by one, so the existing bound collection keeps its items.
        /// </summary>
        public async Task LoadChild(int skip = 0)
        {
            if (
                SelectedDataItem.Type.Equals(DataItemEnums.DataItemType.Store.ToString()) ||
                SelectedDataItem.Type.Equals(DataItemEnums.DataItemType.Branch.ToString())
                )
            {
                var _child = await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.ParentId == SelectedDataItem.Id && x.Visible == true && x.Type != DataItemEnums.DataItemType.Additional.ToString(), skip: skip, take: DefaultChildSkip);
                DataItemChildListService = _child;
                if (ChildDataItemBySelectedDataItemList.Count.Equals(0))
                    ChildDataItemBySelectedDataItemList = DataItemChildListService.ToPublication().ToObservableCollection();
                else
                {
                    foreach (var item in DataItemChildListService.ToPublication())
                    {
                        ChildDataItemBySelectedDataItemList.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Collects the tag ids of the item. For each tag it loads the tag relations whose data
        /// item is an additional, splits them into required and not-required, and appends both to
        /// the bound lists. An additional linked through two tags is appended once per tag.
        /// </summary>
        public async Task LoadAdditional()
        {
            var tags = SelectedDataItem.TagRelations.Select(x => x.TagId).ToList();

            // With no tags the method returns early. The flags then keep the false values set by
            // ResetProps.
            if (tags == null || tags.Count == 0)
                return;

            foreach (var tag in tags)
            {
                var tagdataItensAdditional = await TagDataItemRelationService.GetAllByTagId(tag, x => x.DataItem.Type == "Additional");

                // Each additional's Quantity is reset to 0 on the fetched objects, so nothing
                // counts as chosen until the user picks it. AddToCartCommand and ValidatedAddCard
                // both read these quantities.
                var required = tagdataItensAdditional?.Where(x => x.RelationType == TagDataItemRelation.TagDataItemRelationType.Required)?.Select(x => x.DataItem)?.ToList()
                    .Select(x => { x.Quantity = 0; return x; }).ToList();
                var not_required = tagdataItensAdditional?.Where(x => x.RelationType == TagDataItemRelation.TagDataItemRelationType.NotRequired)?.Select(x => x.DataItem)?.ToList()
                    .Select(x => { x.Quantity = 0; return x; }).ToList();

                foreach (var item in not_required.ToFinancialRequestItem())
                    CurrentAdditionalNormal.Add(item);

                foreach (var item in required.ToFinancialRequestItem())
                    CurrentAdditionalRequired.Add(item);
            }

            // Each row gets 60 for its content plus 10 for spacing. Three normal additionals give
            // a height of 210.
            AdditionalHeightNormal = (60 * CurrentAdditionalNormal.Count) + (10 * CurrentAdditionalNormal.Count);
            AdditionalHeightRequired = (60 * CurrentAdditionalRequired.Count) + (10 * CurrentAdditionalRequired.Count);
            HasAdditionalNormal = CurrentAdditionalNormal.Count > 0;
            HasAdditionalRequired = CurrentAdditionalRequired.Count > 0;
            // True when either list has at least one entry.
            HasAdditional = HasAdditionalNormal || HasAdditionalRequired;
        }
        public RelayCommand LoadMoreChildCommand
        {
            get => new RelayCommand(async () =>
            {
                try
                {
                    IsBusy = true;
                    // An empty last page means the end was reached, so the offset is not advanced
                    // again.
                    if (DataItemChildListService.Count.Equals(0))
                        return;
                    // LastSkip is reset in ResetProps, so each load pages from its first page in
                    // this instance.
                    LastSkip += DefaultChildSkip;
                    await LoadChild(LastSkip);
                }
                catch (Exception ex)
                {
                    // Moves the offset back so the same page is requested again on the next
                    // attempt.
                    LastSkip -= DefaultChildSkip;
                    await DialogExceptionService.Show(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        /// <summary>
        /// Runs only for a signed-in user. Because &amp;&amp; binds tighter than ||, IsAdmin is
        /// true in two cases. The first is when the user does not own the item and their email
        /// matches one of its collaborator identities, compared in upper case. The second is when
        /// their email matches a collaborator on the parent item. The result is also copied onto
        /// the item.
        /// </summary>
        public async Task LoadActionAdminUserAvailable()
        {
            if (!string.IsNullOrEmpty(CurrentApplicationUser?.Id))
            {
                CurrentActionAdminUserAvailable.IsAdmin =
                    (string.IsNullOrEmpty(SelectedDataItem?.ApplicationUserId) || !SelectedDataItem.ApplicationUserId.Equals(CurrentApplicationUser.Id)) &&
                    (SelectedDataItem.CollaboratorUserLevels?.Count > 0 && SelectedDataItem.CollaboratorUserLevels.Any(x => x.Identity.ToUpper().Equals(CurrentApplicationUser?.Email.ToUpper()))) ||
                    (SelectedDataItem?.Parent != null && SelectedDataItem.Parent.CollaboratorUserLevels.Count > 0 && SelectedDataItem.Parent.CollaboratorUserLevels.Any(x => x.Identity.ToUpper().Equals(CurrentApplicationUser?.Email.ToUpper())));

                SelectedDataItem.IsAdmin  = CurrentActionAdminUserAvailable.IsAdmin;                
            }
        }

        /// <summary>
        /// Derives every visibility flag of the action bar from the user's relations to the item,
        /// the solutions enabled for the application, and the item's own action settings. It runs
        /// after the children and admin flags are loaded, because it reads both.
        /// </summary>
        public async Task LoadActionUserAvailable()
        {
            if (!string.IsNullOrEmpty(CurrentApplicationUser?.Id))
            {
                var hasFavorite = CurrentSolutionsAvailable.Favorite;

                // Reuses the list when it already holds relations. ResetProps clears it, so each
                // load fetches fresh relations for this user and item.
                DataItemUserList = DataItemUserList?.Count > 0 ? DataItemUserList : await DataItemUserService.GetAllByApplicationUserIdAndDataItemId(CurrentApplicationUser.Id, SelectedDataItem.Id);

                // Rating is available only to users with an undeleted CategoryAutomatic relation.
                // The sign-up flow creates relations of this kind.
                CurrentActionUserAvailable.CanRatingVisible =
                           DataItemUserList?.Count > 0 &&
                           DataItemUserList.Any(x => x.Deleted == false && x.RelationType.Equals(DataItemUser.DataItemUserType.CategoryAutomatic));

                // SelectFavoriteVisible is true when the favorite solution is on and an undeleted
                // Favorite relation exists. UnselectFavoriteVisible is its opposite, and both are
                // false when the favorite solution is off.
                CurrentActionUserAvailable.SelectFavoriteVisible = hasFavorite && (DataItemUserList?.Count > 0 ? DataItemUserList.Any(x => x.Deleted == false && x.RelationType.Equals(DataItemUser.DataItemUserType.Favorite)) : false);
                CurrentActionUserAvailable.UnselectFavoriteVisible = hasFavorite && !CurrentActionUserAvailable.SelectFavoriteVisible;

                // The sign-up button appears only when the item accepts inscriptions, the user has
                // no undeleted SignedUp relation, and the user is not an admin of the item.
                CurrentActionUserAvailable.AlreadySignedUp =
                        DataItemUserList?.Count > 0 &&
                        DataItemUserList.Any(x => x.Deleted == false && x.RelationType == DataItemUser.DataItemUserType.SignedUp);
                CurrentActionUserAvailable.SignedUpButtonVisible =
                    SelectedDataItem.Helper.Auxiliary.Actions.Inscription &&
                    !CurrentActionUserAvailable.AlreadySignedUp &&
                    !CurrentActionAdminUserAvailable.IsAdmin;
            }
            else
                CurrentActionUserAvailable.UnselectFavoriteVisible = true;

            CurrentActionUserAvailable.RatingVisible = CurrentSolutionsAvailable.Rating && SelectedDataItem.Helper.Auxiliary.HasRating;

            CurrentActionUserAvailable.WhatsAppVisible = !string.IsNullOrEmpty(SelectedDataItem?.Helper?.Auxiliary?.FirstPhone?.Number);

            // For one specific company app, the WhatsApp shortcut is hidden and the item is forced
            // to be enabled.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
            {
                CurrentActionUserAvailable.WhatsAppVisible = false;
                SelectedDataItem.IsDisabled = false;
            }


            // This flag and SelectVariations share every condition except the variation count. An
            // item with TotalVariations 0 can go straight into the cart, and one with 3 variations
            // needs a variation chosen first.
            CurrentActionUserAvailable.CanAddInShoppingCart =
                HasSelectedDataItem &&
                SelectedDataItem.Helper.Auxiliary.Actions.SalesOrder &&
                !SelectedDataItem.IsCompanyOrDepartment &&
                CurrentSolutionsAvailable.AnySalesOrder &&
                SelectedDataItem.TotalVariations == 0;

            // Set only when the item is closed by its schedule and the application's customization
            // asks to block such items.
            CurrentActionUserAvailable.CanNotAddInShoppingCartWithSchedule =
                SelectedDataItem.NotOperating &&
                CurrentApplication.Customization != null &&
                CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule;

            CurrentActionUserAvailable.SelectVariations =
                HasSelectedDataItem &&
                SelectedDataItem.Helper.Auxiliary.Actions.SalesOrder &&
                !SelectedDataItem.IsCompanyOrDepartment &&
                CurrentSolutionsAvailable.AnySalesOrder &&
                SelectedDataItem.TotalVariations > 0;

            // Leads are offered only for items that showed no children on this load.
            CurrentActionUserAvailable.LeadButtonVisible =
                HasSelectedDataItem &&
                ChildDataItemBySelectedDataItemList.Count.Equals(0) &&
                CurrentSolutionsAvailable.AnyLeads;

            CurrentActionUserAvailable.CreatedBooking =
                HasSelectedDataItem &&
                SelectedDataItem.Helper.Auxiliary.Actions.Booking;

            // A bookable item with variations has booking turned off here. The mode is switched to
            // Booking, which NavigateToVariationsCommand then passes to the variation page.
            if (CurrentActionUserAvailable.CreatedBooking && CurrentActionUserAvailable.SelectVariations)
            {
                CurrentActionUserAvailable.CreatedBooking = false;
                CurrentDataItemDetailParameter.NavigationMode = DataItemDetailNavigationMode.Booking;
            }
        }

        /// <summary>
        /// Looks up the signed-in user's InformationForWork item, taking at most one. It alerts and
        /// returns false when the item is missing or not yet visible. On success the item is added
        /// to the user's DataItems, which SignupCommand later searches for a person item.
        /// </summary>
        private async Task<bool> ValidateLannezoInscription()
        {
            var dataItemUserCurrent = (await DataItemService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.ApplicationUserId == CurrentApplicationUser.Id && x.Type == DataItemEnums.DataItemType.InformationForWork.ToString(), skip: 0, take: 1))?.FirstOrDefault();
            if (dataItemUserCurrent == null)
            {
                await UserDialogService.AlertAsync("É necessário preencher seu cadastro antes de se inscrever para a vaga", "Inscrição");
                return false;
            }
            if (!dataItemUserCurrent.Visible)
            {
                await UserDialogService.AlertAsync("Seu cadastro ainda não está ativo, aguarde a liberação de um administrador", "Inscrição");
                return false;
            }
            CurrentApplicationUser.DataItems.Add(dataItemUserCurrent);
            return true;
        }

        public RelayCommand NavigateToNewLeadCommand
        {
            get => new RelayCommand(async () =>
            {
                // Read before authentication, so the lead page type depends on the solutions as
                // they were when the command started.
                var hasLeadsWhatsApp = CurrentSolutionsAvailable.LeadsWhatsApp;
                await RequireAuthentication(async () =>
                {
                    await NavigationService.NavigateAsync(new LeadPage(), new LeadViewModelParameter()
                    {
                        CurrentDataItem = SelectedDataItem,
                        Type = hasLeadsWhatsApp ? LeadViewModelType.ConfirmLeadWhatsApp : LeadViewModelType.CaptureLead,
                    }, true);
                }, true);
            });
        }
        public RelayCommand AddToCartCommand
        {
            get => new RelayCommand(async () =>
            {
                // Both checks run before any cart work. The first needs a price text on the item,
                // and the second needs at least one required additional with a quantity above
                // zero.
                if (!await ValidatedActionHavePrice())
                    return;
                if (!await ValidatedAddCard())
                    return;
                try
                {
                    // Tag mode saves the item with the chosen quantity but without additionals,
                    // then goes straight back. HideLoading still runs in finally.
                    if (CurrentDataItemDetailParameter.NavigationMode == DataItemDetailNavigationMode.SetOnTag)
                    {
                        if(await FinancialRequestItemCachedService.Save(SelectedDataItem.ToFinancialRequestItemCached(SalesQuantiy)))
                            UserDialogService.Toast(SelectedDataItem.Description.Title + " adicionado no carrinho");

                        await NavigationService.GoBack();
                        return;
                    }

                    // Only unfinalized cached cart items are compared. The first one stands for
                    // the whole cart's parent.
                    var itens = await FinancialRequestItemCachedService.GetAll(anyNotFinalized: true);
                    if(itens?.Count > 0)
                    {
                        // A store's items must all come from the same store. If the cart already
                        // belongs to another parent, the user confirms before every cached item is
                        // removed, and cancelling leaves the cart untouched.
                        if((SelectedDataItem?.Parent?.Type.Equals(DataItemEnums.DataItemType.Store.ToString()) == true)
                            && !itens.FirstOrDefault().ParentId.Equals(SelectedDataItem.ParentId))
                        {
                            if (!await UserDialogService.ConfirmAsync("Existe um carrinho em aberto para outro estabelecimento, limpe o seu carrinho se você ainda quiser pedir esse item.", "Confirmação", "Limpar o carrinho e adicionar", "Cancelar"))
                                return;
                            foreach (var item in itens)
                            {
                                await FinancialRequestItemCachedService.Remove(item);
                            }
                        }
                    }
                    UserDialogService.ShowLoading("Adicionando no carrinho...");
                    // Only additionals with a quantity above zero are sent with the item, taken
                    // from both the normal and the required lists.
                    var additional = new List<FinancialRequestItem>();
                    additional.AddRange(CurrentAdditionalNormal.Where(x => x.Quantity > 0));
                    additional.AddRange(CurrentAdditionalRequired.Where(x => x.Quantity > 0));

                    if (await FinancialRequestItemCachedService.Save(SelectedDataItem.ToFinancialRequestItemCached(SalesQuantiy, additional)))
                        UserDialogService.Toast(SelectedDataItem.Description.Title + " adicionado no carrinho!");

                    await NavigateBack();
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
        /// <summary>
        /// Passes when there are no required additionals, or when their quantities add up to more
        /// than zero. With two required items at 0 and 0 the alert is shown, and with 0 and 1 it
        /// passes.
        /// </summary>
        private async Task<bool> ValidatedAddCard()
        {
            string msg = "";
            if (CurrentAdditionalRequired.Count > 0)
                if (CurrentAdditionalRequired.Sum(x => x.Quantity) == 0)
                    msg += "Adicionar um item requerido";

            if (!string.IsNullOrEmpty(msg))
            {
                await UserDialogService.AlertAsync(msg, "Ops! Parece que faltou algo");
                return false;
            }

            return true;
        }
        public RelayCommand NavigateToNewBookingCommand
        {
            get => new RelayCommand(async () =>
            {
                try
                {
                    // The loading indicator is shown before the price check, and finally hides it
                    // on every path, including the early return.
                    UserDialogService.ShowLoading("Navegando...");

                    if (!await ValidatedActionHavePrice())
                        return;

                    await RequireAuthentication(async () =>
                    {
                        await NavigationService.NavigateAsync(new BookingEditPage(), new BookingEditViewModelParameter()
                        {
                            DataItem = SelectedDataItem
                        }, true);
                    }, true);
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
        /// <summary>
        /// Fails and shows an alert when the item's price text is empty. The result is true only
        /// when no message was built.
        /// </summary>
        async Task<bool> ValidatedActionHavePrice()
        {
            string msg = "";
            if (string.IsNullOrEmpty(SelectedDataItem.PricePresentation))
            {
                msg += "- Não é possível completar esta ação, pois o item selecionado não possui um preço";
            }

            if (!string.IsNullOrEmpty(msg))
            {
                await UserDialogService.AlertAsync(msg, "Ops!");
            }

            return string.IsNullOrEmpty(msg);
        }
        public RelayCommand GenerateAppointmentCommand
        {
            get => new RelayCommand(async () =>
            {
                await RequireAuthentication(async () =>
                {
                    // The selected item itself is the navigation parameter, and the page only
                    // opens after authentication succeeds.
                    await NavigationService.NavigateAsync(new AppointmentCreatePage(), SelectedDataItem, true);
                }, true);
            });
        }
        public RelayCommand SignupCommand
        {
            get => new RelayCommand(async () =>
            {
                await RequireAuthentication(async () =>
                {
                    try
                    {
                        // Uses the flag computed by LoadActionUserAvailable, which avoids another
                        // service call.
                        if (CurrentActionUserAvailable.AlreadySignedUp)
                        {
                            await UserDialogService.AlertAsync(new AlertConfig()
                            {
                                Title = "Inscrição",
                                Message = "Você já se inscreveu"
                            });

                            return;
                        }

                        if (!await UserDialogService.ConfirmAsync(new ConfirmConfig()
                        {
                            Title = "Inscrição",
                            Message = "Deseja realmente se inscrever?"
                        }))
                            return;

                        SetIsLoading(true);

                        // This company app also requires an active worker profile, see
                        // ValidateLannezoInscription.
                        if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
                        {
                            if (!await ValidateLannezoInscription())
                                return;
                        }

                        // A null result from Create counts as failure and leads to the retry
                        // alert. On success, items that have an owner also get the owner linked
                        // through relations and a notification.
                        if (await DataItemUserService.Create(new DataItemUserCreateCommand()
                        {
                            ApplicationUserId = CurrentApplicationUser.Id,
                            DataItemId = SelectedDataItem.Id,
                            RelationType = DataItemUser.DataItemUserType.SignedUp
                        }) != null)
                        {
                            if (!string.IsNullOrEmpty(SelectedDataItem.ApplicationUserId))
                            {
                                // Links the current user to the item's parent with a
                                // CategoryAutomatic relation, the kind LoadActionUserAvailable
                                // checks to show rating.
                                await DataItemUserService.Create(new DataItemUserCreateCommand()
                                {
                                    ApplicationUserId = CurrentApplicationUser.Id,
                                    DataItemId = SelectedDataItem.ParentId,
                                    RelationType = DataItemUser.DataItemUserType.CategoryAutomatic,
                                });
                                // The notification goes only to the item's owner, and the default
                                // text names the user and the item title.
                                var notificationCommand = new FenroRioCreateNotificationCommand
                                {
                                    ApplicationNotification = new ApplicationNotification
                                    {
                                        ApplicationId = CurrentApplication.Id,
                                        Title = "Nova inscrição recebida!",
                                        Type = ApplicationNotificationType.NewSignedUp,
                                        Description = $"{CurrentApplicationUser.FullName} se inscreveu em {SelectedDataItem.Description.Title}"
                                    },
                                    UsersIds = new List<string>() { SelectedDataItem.ApplicationUserId }
                                };
                                // This text reads Inscription.Start and End when they are set,
                                // and leaves them empty when the item has no inscription window.
                                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin)
                                {
                                    notificationCommand.ApplicationNotification.Title = "Um Pizzaiolo se inscreveu para a sua vaga!";
                                    notificationCommand.ApplicationNotification.Description = $"O pizzaiolo {CurrentApplicationUser.FullName} se inscreveu para a sua vaga {SelectedDataItem.Description.Title}.\nInício: {SelectedDataItem.Inscription?.Start?.ToString()}\nTérmino: {SelectedDataItem.Inscription?.End?.ToString()}";
                                }
                                await NotificationService.Create(notificationCommand);
                                // Creates the reverse link: the owner is related to the current
                                // user's first person item. The id is null when the user has no
                                // such item.
                                await DataItemUserService.Create(new DataItemUserCreateCommand()
                                {
                                    ApplicationUserId = SelectedDataItem.ApplicationUserId,
                                    DataItemId = CurrentApplicationUser.DataItems?.FirstOrDefault(x => x.IsPerson)?.Id,
                                    RelationType = DataItemUser.DataItemUserType.CategoryAutomatic,
                                });
                            }
                            await UserDialogService.AlertAsync(new AlertConfig()
                            {
                                Title = "Inscrição",
                                Message = "Inscrição realizada com sucesso!"
                            });

                            // Runs only after a successful sign-up. A failed sign-up stays on the
                            // page after the alert.
                            await NavigateBack();
                        }
                        else
                        {
                            await UserDialogService.AlertAsync(new AlertConfig()
                            {
                                Title = "Inscrição",
                                Message = "Não foi possível realizar a inscrição, por favor tente novamente mais tarde"
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        SetIsLoading(false);
                    }
                }, true);
            });
        }
        public RelayCommand NavigateToImageGalleryCommand
        {
            get => new RelayCommand(async () =>
            {
                await NavigationService.NavigateAsync(new ImageGalleryPage(), SelectedDataItem);
            });
        }
        public RelayCommand<DataItem> OpenMapCommand
        {
            get => new RelayCommand<DataItem>(async (DataItem selectedDataItem) =>
            {
                try
                {
                    // Falls back to the page's item when the bound parameter is null, so the
                    // command works both from list rows and from the page itself.
                    if (selectedDataItem is null)
                        selectedDataItem = SelectedDataItem;
                    var address = selectedDataItem.FirstAddressPresentation;
                    var uriPrefix = string.Empty;
                    // Chooses the maps URI prefix for the running platform. On other platforms the
                    // prefix stays empty and the Uri is built from the address alone. If that
                    // throws, the catch shows the error in a dialog.
                    switch (Xamarin.Forms.Device.RuntimePlatform)
                    {
                        case Xamarin.Forms.Device.iOS:
                            uriPrefix = "http://maps.apple.com/?q=";
                            break;
                        case Xamarin.Forms.Device.Android:
                            uriPrefix = "geo:0,0?q=";
                            break;
                        case Xamarin.Forms.Device.UWP:
                            uriPrefix = "bingmaps:?where=";
                            break;
                    }
                    Xamarin.Forms.Device.OpenUri(new Uri($"{uriPrefix}{address}"));
                }
                catch (Exception ex)
                {
                    await DialogExceptionService.Show(ex);
                }
            });
        }
        public RelayCommand SharedCommand
        {
            get => new RelayCommand(async () =>
            {
                // A publication with an HTML link is shared as a URI. Otherwise the item's body
                // text is shared, with its title used as the share title.
                if (!string.IsNullOrEmpty(CurrentPublication?.HtmlUri))
                    await SharePublication.ShareUri(CurrentPublication.HtmlUri, SelectedDataItem.Description.Title);
                else
                    await SharePublication.ShareText(SelectedDataItem.Description.Body, SelectedDataItem.Description.Title);
            });
        }

        public RelayCommand NavigateToVariationsCommand
        {
            get => new RelayCommand(async () =>
            {
                await NavigationService.NavigateAsync(new VariationChoosePage(), new VariationChooseParameter()
                {
                    SelectedDataItem = SelectedDataItem,
                    NavigationMode = CurrentDataItemDetailParameter.NavigationMode
                });
            });
        }
        public RelayCommand NavigateVaccinationCommand
        {
            get => new RelayCommand(async () =>
            {
                await NavigationService.NavigateAsync(new VaccinationCardListPage(), SelectedDataItem, true);
            });
        }
        /// <summary>
        /// Any parameter other than "+" decreases the quantity, which never goes below 1. The total
        /// is then calculated from that value.
        /// </summary>
        public RelayCommand<string> QuantitySalesOrderChangeCommand
        {
            // parameter is compared directly with "+", so the command expects a non-null string
            // from its binding.
            get => new RelayCommand<string>(async (string parameter) =>
            {
                if (parameter.Equals("+"))
                    SalesQuantiy += 1;
                else if (SalesQuantiy > 1)
                    SalesQuantiy -= 1;

                // The label is rebuilt after every change so that it shows the new quantity.
                await ReloadTotalPrice();
            });
        }
        /// <summary>
        /// Rebuilds the cart button label off the UI thread. It does nothing when no item is
        /// loaded, and it leaves the label unchanged when the item has no initial price.
        /// </summary>
        public async Task ReloadTotalPrice()
        {
            await Task.Run(() =>
            {
                if (string.IsNullOrEmpty(SelectedDataItem?.Id))
                    return;

                if (SelectedDataItem.Price.InitialPrice.HasValue)
                {
                    // Only tag mode uses the short label here. ResetProps also gives the short
                    // label to AddInCurrentShoppingCard mode.
                    TotalPriceItemByQuantity = CurrentDataItemDetailParameter.NavigationMode == DataItemDetailNavigationMode.SetOnTag ? "Adicionar" : "Adicionar ao Carrinho";
                    // Adds the FinalPrice of every additional in both lists to the base price,
                    // then multiplies by the quantity. With a price of 20, additionals of 3 and 2,
                    // and a quantity of 2, the total is 2 × 25 = 50, formatted as currency in the
                    // current culture.
                    decimal totalAdditional = SelectedDataItem.Price.InitialPrice.Value + CurrentAdditionalNormal.Sum(x => x.FinalPrice) + CurrentAdditionalRequired.Sum(x => x.FinalPrice);
                    TotalPriceItemByQuantity += " : " + (SalesQuantiy * totalAdditional).ToString("C");
                }
            });
        }
        public RelayCommand<DataItem> NavigateDataItemDetailCommand
        {
            get => new RelayCommand<DataItem>(async (DataItem dataItem) =>
            {
                try
                {
                    UserDialogService.ShowLoading("Aguarde...");
                    // Waits one second with the loading dialog showing before opening the child
                    // page.
                    await Task.Delay(1000);
                    // Passing the current item as Parent lets the child page attach it without a
                    // fetch. It also makes the child's OnNavigatedFromAsync reload this parent
                    // when the user leaves.
                    var param = new DataItemDetailParameter { DataItem = dataItem, Parent = SelectedDataItem, NavigateFromParent = true };
                    await NavigationService.NavigateAsync(new DataItemDetailPage(), param, true);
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
        public RelayCommand OpenWhatsAppCommand
        {
            get => new RelayCommand(async () =>
            {
                // Builds the greeting from the user's first name, when one is known, and the app
                // name. The phone's presentation text is passed as the target, and a null phone is
                // passed through.
                var message = "Olá, sou ";
                if (!string.IsNullOrEmpty(CurrentApplicationUser?.FirstName))
                    message += CurrentApplicationUser.FirstName;

                message += " do app " + App.AppInfo.Info.AppName;

                await UriHelper.SendWhatsApp(SelectedDataItem?.Helper?.Auxiliary?.FirstPhone?.PhonePresentation, message);
            });
        }
        public RelayCommand InvitedCurrentDataItemCommand
        {
            get => new RelayCommand(async () =>
            {
                await RequireAuthentication(async () =>
                {
                    // When there is no full name, the text gets a single space instead of the "
                    // por" phrase.
                    var userName = !string.IsNullOrEmpty(CurrentApplicationUser?.FullName) ? $" por {CurrentApplicationUser.FullName}" : " ";
                    await NavigationService.NavigateAsync(new InvitedPage(), new InvitedViewModelParameter
                    {
                        Title = $"Olá, Somos a equipe {App.AppInfo.Info.AppName}, você foi selecionado {userName} para participar do {DataItemEnums.ToPresentation(SelectedDataItem.Type)} {SelectedDataItem.Description.Title}",
                        Message = $"Encontre ou crie eventos. Baixe agora o aplicativo na Google play ou App Store.",
                        DataItem = SelectedDataItem
                    });
                }, true);
            });
        }
        public RelayCommand AddFavoriteCommand
        {
            get => new RelayCommand(async () =>
            {
                try
                {
                    // The toggle needs a signed-in user. The loading dialog is shown inside the
                    // authenticated callback and hidden in finally on every path.
                    await RequireAuthentication(async () =>
                    {
                        UserDialogService.ShowLoading("Aguarde...");

                        // The favorites limit is checked before it is known whether this action
                        // adds or removes.
                        if (!await ValidatedFavorite())
                            return;

                        bool result = false;
                        var hasRelation = await DataItemUserService.GetAllByApplicationUserIdAndDataItemId(CurrentApplicationUser.Id, SelectedDataItem.Id, DataItemUser.DataItemUserType.Favorite);

                        // An existing Favorite relation means this action removes it. Only the
                        // first relation found is deleted, and cancelling the confirmation returns
                        // without any error alert.
                        if (hasRelation?.Count > 0)
                        {
                            if (!await UserDialogService.ConfirmAsync($"Remover { SelectedDataItem.Description.Title } dos seus favoritos?"))
                                return;

                            UserDialogService.ShowLoading($"{"Removendo"} {SelectedDataItem.Description.Title} dos seus favoritos...");

                            result = await DataItemUserService.Delete(hasRelation.FirstOrDefault().Id);

                            if (result)
                                UserDialogService.Toast($"Removido dos favoritos com sucesso!");
                        }
                        else
                        {
                            UserDialogService.ShowLoading($"Adicionando {SelectedDataItem.Description.Title} nos seus favoritos...");

                            result = await DataItemUserService.Create(new DataItemUserCreateCommand
                            {
                                ApplicationUserId = CurrentApplicationUser.Id,
                                DataItemId = SelectedDataItem.Id,
                                RelationType = DataItemUser.DataItemUserType.Favorite
                            }) != null;

                            if (result)
                                UserDialogService.Toast($"{SelectedDataItem.Description.Title} adicionado com sucesso");
                        }

                        // Shows the error alert when the delete or create call reports failure.
                        if (!result)
                        {
                            await UserDialogService.AlertAsync(ErrorMessage, "Ops!");
                        }

                    }, true);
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
        async Task<bool> ValidatedFavorite()
        {
            // Asks for at most 11 Favorite relations of the user, which is enough to tell whether
            // 10 are already reached. With exactly 10, the alert is shown and false is returned.
            var totalAvailable = await DataItemUserService.GetAllByApplicationUserId(CurrentApplicationUser.Id, x => x.RelationType.ToString() == DataItemUser.DataItemUserType.Favorite.ToString(), skip: 0, take: 11);
            if (totalAvailable?.Count >= 10)
            {
                await UserDialogService.AlertAsync("Você já atingiu o número máximo de 10 itens nos seus favoritos");
                return false;
            }

            return true;
        }
        public RelayCommand SpeakDescriptionCommand
        {
            get => new RelayCommand(async () =>
            {
                // Null parts of the description become empty, so the spoken text still joins
                // title, subtitle and body with spaces.
                var message = SelectedDataItem?.Description?.Title + " " + SelectedDataItem?.Description?.SubTitle + " " + SelectedDataItem?.Description?.Body;

                cts = new CancellationTokenSource();
                await TextToSpeech.SpeakAsync(message, cts.Token);
            });
        }
        public RelayCommand CancelSpeakDescriptionCommand
        {
            get => new RelayCommand(() =>
            {
                // Does nothing when speech was never started (null source) or was already
                // cancelled.
                if (cts?.IsCancellationRequested ?? true)
                    return;

                cts.Cancel();
            });
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clears the state before each load so stale data from a previous item is not shown.
        /// LoadChild uses the empty child list to tell a first page, LoadAdditional appends to
        /// fresh lists, and LoadActionUserAvailable refetches because the relation list is empty.
        /// </summary>
        async Task ResetProps()
        {
            SelectedDataItem = new DataItem();
            PageTitle = string.Empty;

            SalesQuantiy = 1;
            LastSkip = 0;
            // Tag mode and current-cart mode get the short label, and other modes get the full
            // cart label.
            TotalPriceItemByQuantity = CurrentDataItemDetailParameter.NavigationMode == DataItemDetailNavigationMode.SetOnTag || CurrentDataItemDetailParameter.NavigationMode == DataItemDetailNavigationMode.AddInCurrentShoppingCard ? "Adicionar" : "Adicionar ao Carrinho";

            if (!string.IsNullOrEmpty(CurrentDataItemDetailParameter?.DataItem?.Id))
            {
                // The first price label comes from the item in the navigation parameter, not the
                // fetched one. With a price of 15 and a quantity of 1, the label ends with 15
                // formatted as currency.
                if (CurrentDataItemDetailParameter.DataItem.Price.InitialPrice.HasValue)
                    TotalPriceItemByQuantity += " : " + (SalesQuantiy * CurrentDataItemDetailParameter.DataItem.Price.InitialPrice.Value).ToString("C");
            }

            // New action objects start with every flag at its default, before LoadData fills them
            // in.
            CurrentActionUserAvailable = new ActionUserAvailable();
            CurrentActionAdminUserAvailable = new ActionAdminUserAvailable();
            DataItemUserList = new List<DataItemUser>();
            DataItemChildListService = new List<DataItem>();
            ChildDataItemBySelectedDataItemList = new ObservableCollection<Publication>();
            VariationGridList = new ObservableCollection<VariationGrid>();
            CurrentAdditionalNormal = new ObservableCollection<FinancialRequestItem>();
            CurrentAdditionalRequired = new ObservableCollection<FinancialRequestItem>();
            HasAdditionalNormal = false;
            HasAdditionalRequired = false;
            HasAdditional = false;
        }
        /// <summary>
        /// Raises change notifications for the item, its medias, and the derived
        /// HasSelectedDataItem and inscription value, none of which raise on their own. It also
        /// raises the two action objects, whose inner flags were set without going through Set.
        /// </summary>
        void RaiseProps()
        {
            RaisePropertyChanged(() => SelectedDataItem);
            RaisePropertyChanged(() => SelectedDataItem.Medias);
            RaisePropertyChanged(() => HasSelectedDataItem);
            RaisePropertyChanged(() => ValueInscriptionLannezo);
            RaisePropertyChanged(() => CurrentActionUserAvailable);
            RaisePropertyChanged(() => CurrentActionAdminUserAvailable);
        }
        #endregion

        #region visões
        public bool ChildListVisible
        {
            get
            {
                // For one specific company app the child list is hidden. Every other app shows it.
                switch (CompanyAppInfo.CompanyAppSelected)
                {
                    case CompanyAppInfo.CompanyApp.TelmeLin:
                        return false;
                    default:
                        return true;
                }
            }
        }
        /// <summary>
        /// Takes 18% off the item's initial price and multiplies the rest by the inscription's
        /// duration in hours. With a price of 50 and a 4-hour duration: 50 − 9 = 41, and 41 × 4 =
        /// 164, formatted as currency.
        /// </summary>
        public string ValueInscriptionLannezo
        {
            get
            {
                try
                {
                    if (SelectedDataItem?.Price?.InitialPrice == null)
                        return string.Empty;

                    decimal value = SelectedDataItem.Price.InitialPrice.Value * new decimal(18) / 100;
                    // The hours are converted to decimal by formatting and then parsing in the
                    // current culture. Any failure, such as a missing inscription, falls through
                    // to the empty result.
                    var totalHours = decimal.Parse(SelectedDataItem.Inscription.Duration.TotalHours.ToString());
                    var result = (SelectedDataItem.Price.InitialPrice.Value - value) * totalHours;
                    return result.ToString("C");
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        } 
        #endregion
    }
}
