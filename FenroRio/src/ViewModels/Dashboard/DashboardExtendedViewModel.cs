/*
 * Builds and pages the dashboard's content sections. In the common timeline, SetHorizontalMenu
 * fills MenuDashboardItens with one slot per visible middle structure. FirstLoadItens then walks
 * those slots and calls a loader chosen by each slot's page type. In feed mode it loads a single
 * feed into CurrentDashboardItens instead. Each loader stores the raw page in a *ListService
 * property, used to detect the end of data, and either replaces or appends to the bound list. The
 * LoadMore commands advance the slot's LastSkip, call the same loader and roll LastSkip back on
 * failure. RefreshDashboardContent runs ResetProps, SetHorizontalMenu and FirstLoadItens in that
 * order, because the loaders write into the objects those calls create.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Address;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.DataItem;
using FenroRio.Services.DataStore;
using FenroRio.Services.Delivery;
using FenroRio.Services.Dialog;
using FenroRio.Services.Publication;
using FenroRio.Services.Tags;
using FenroRio.Utils;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.CartPayment.Helper;
using FenroRio.Views;
using FenroRio.ViewsModels.Contacts;
using Naylah.Core.Entities;
using Naylah.Xamarin.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenroRio.ViewModels.Dashboard
{
    public class DashboardExtendedViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// All nine services come in through the constructor and are stored as given. Six of them
        /// live in private fields; the other three are public settable properties, read by the
        /// loaders at each call.
        /// </summary>
        DataItemService dataItemService;
        PublicationService publicationService;
        AddressService addressService;
        TagService tagService;
        TagDataItemRelationService tagDataItemRelationService;
        TagTagRelationService tagTagRelationService;

        /// <summary>
        /// Because this is settable, a replacement assigned after construction is the one
        /// LoadUserFavorite and LoadUserRecentOrder use on their next call.
        /// </summary>
        public DataItemUserService DataItemUserService { get; set; }

        public DeliveryFeeService DeliveryFeeService { get; set; }

        public ApplicationUserInteractionRatingService ApplicationUserInteractionRatingService { get; set; }

        public DashboardExtendedViewModel(
            PublicationService _publicationService, 
            DataItemService _dataItemService, 
            AddressService _addressService,
            DataItemUserService _dataItemUserService,
            ApplicationUserInteractionRatingService _applicationUserInteractionRatingService,
            DeliveryFeeService _deliveryFeeService,
            TagService _tagService,
            TagDataItemRelationService _tagDataItemRelationService,
            TagTagRelationService _tagTagRelationService
            )
        {
            // There are no null checks, so a missing service only fails when a loader first calls
            // it, inside that loader's try or its caller's.
            this.publicationService = _publicationService;
            this.dataItemService = _dataItemService;
            this.addressService = _addressService;
            this.DataItemUserService = _dataItemUserService;
            this.ApplicationUserInteractionRatingService = _applicationUserInteractionRatingService;
            this.DeliveryFeeService = _deliveryFeeService;
            this.tagService = _tagService;
            this.tagDataItemRelationService = _tagDataItemRelationService;
            this.tagTagRelationService = _tagTagRelationService;
        }

        #region Private

        /// <summary>
        /// Rebuilds the slot list for the common timeline. Slot positions follow structure Index
        /// order, and those positions are the int indexes the LoadMore commands receive from the
        /// view.
        /// </summary>
        public void SetHorizontalMenu()
        {
            try
            {
                // In any other timeline type this returns without touching MenuDashboardItens, so
                // in feed mode the slot list keeps whatever it held before.
                if (CurrentApplication.Customization.Timeline.Type != ApplicationTimelineCustomization.TimelineType.Commom)
                    return;

                // Keeps only structures visible to the current user and placed in the middle
                // position, then sorts them by Index so slot 0 holds the lowest Index.
                var structures = CurrentApplication.Structures.Where(x => x.IsVisible(CurrentApplicationUser) && x.Position == StructureConfiguration.StructurePosition.Middle).OrderBy(x => x.Index).ToList();
                // Fixed slot capacity: at most 30 sections can be shown.
                int count = 30;

                // The collection is prefilled with 30 null entries, so right after this its Count
                // is 30 whatever the number of structures. Example: with 4 structures, slots 0 to
                // 3 get items and slots 4 to 29 stay null. That is why FirstLoadItens stops at the
                // first null slot and ValidateDashboardIndex checks for a Structure.
                MenuDashboardItens = new ObservableCollection<DashboardMenuitem>(new DashboardMenuitem[count]);

                int index = 0;
                foreach (var structure in structures)
                {
                    // index reaches 30 only after the 30th slot is filled, so this return triggers
                    // on a 31st structure, and that structure and any later ones are dropped.
                    if (index == count)
                        return;

                    // Each slot is a fresh item holding only its Structure. Its lists are filled
                    // later by the loader that FirstLoadItens picks for it.
                    MenuDashboardItens[index] = new DashboardMenuitem()
                    {
                        Structure = structure,
                    };

                    index++;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported here rather than thrown, so a failure partway through leaves
                // the slots filled so far in place.
                DialogExceptionService.Show(ex);
            }
        }

        public async Task FirstLoadItens()
        {
            try
            {
                // IsFirstLoad stays true for the whole load and is cleared in the finally block,
                // including when a loader throws.
                IsFirstLoad = true;

                // Feed mode ignores the slots and loads the first feed page from skip 0.
                if (CurrentApplication.Customization.Timeline.Type == ApplicationTimelineCustomization.TimelineType.Feed)
                {
                    await LoadFeed();
                }
                else
                {
                    // The loaders are awaited one after another, so each section starts loading
                    // only after the previous one finishes.
                    foreach (var item in MenuDashboardItens)
                    {
                        // break, not continue: SetHorizontalMenu fills slots contiguously from 0,
                        // so the first null slot, or a slot without a Structure, marks the end of
                        // the used slots.
                        if (item?.Structure == null)
                            break;

                        // The target page type picks the loader; every initial load starts at skip
                        // 0.
                        switch (item.Structure.Target.TargetInfo.Page)
                        {
                            case PageNameType.Group:
                                await LoadGroups(item);
                                break;

                            case PageNameType.UserFavoriteOrder:
                                // User sections read CurrentApplicationUser.Id, so without a
                                // signed-in user they are skipped and their slots stay empty.
                                if (HasUser)
                                {
                                    await LoadUserFavorite(item);
                                }
                                break;

                            case PageNameType.UserRecentOrder:
                                if (HasUser)
                                {
                                    await LoadUserRecentOrder(item);
                                }
                                break;

                            case PageNameType.DataItem:
                                // DataItem pages are split again by order type. An order type not
                                // listed here leaves the slot unloaded.
                                switch (item.Structure.Target.TargetInfo.OrderType)
                                {
                                    case PageOrderType.Nearest:
                                        // Nearby items are fetched from the dashboard's current
                                        // address. LoadLocationNear catches its own errors, so a
                                        // failure there does not stop the remaining slots.
                                        await LoadLocationNear(item, 0);
                                        break;

                                    case PageOrderType.Rating:
                                        // Best-rated items come from a store-wide rating list, not
                                        // from the slot's parameter.
                                        await LoadBestRating(item, 0);
                                        break;

                                    case PageOrderType.Apphabetical:
                                        // Both alphabetical and date orders go through LoadItens,
                                        // which picks the sort key from the order and the slot
                                        // parameter.
                                        await LoadItens(item, 0, PageOrderType.Apphabetical);
                                        break;

                                    case PageOrderType.Date:
                                        await LoadItens(item, 0, PageOrderType.Date);
                                        break;
                                }
                                break;

                            case PageNameType.Feed:
                                await LoadHorizontalFeed(item, 0);
                                break;

                            case PageNameType.Tag:
                                await LoadTags(item);
                                break;

                            // These two page types are recognised but load nothing here, so their
                            // slots keep empty lists.
                            case PageNameType.PopularStores:
                                break;

                            case PageNameType.MyCompany:
                                break;
                        }
                    }
                }
                // One notification after all slots are loaded, so bindings over the slot list
                // re-read the lists the loaders replaced.
                RaisePropertiesChanged(() => MenuDashboardItens);

            }
            catch (Exception ex)
            {
                // Apart from LoadLocationNear, loaders let exceptions escape, so one failing
                // section ends the loop and the later slots stay unloaded.
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsFirstLoad = false;
            }
        }

        /// <summary>
        /// True only when index points at a populated slot. Example: with the 30-slot list and 4
        /// structures, index 2 passes; index 7 fails on the null slot; index 30 fails because 31 is
        /// greater than 30.
        /// </summary>
        private bool ValidateDashboardIndex(int index)
        {
            // Before SetHorizontalMenu has run, for example in feed mode, there is no slot list
            // and every index is rejected.
            if (MenuDashboardItens == null)
                return false;

            if (index + 1 > MenuDashboardItens.Count)
                return false;

            if (MenuDashboardItens[index]?.Structure == null)
                return false;

            return true;
        }

        #endregion

        #region Feed

        /// <summary>
        /// Loads one page of up to 7 publications at the given skip into the feed. For one
        /// CompanyApp value and a signed-in user, some inscription-type items are held back from
        /// the visible list, as the branches below show. For other apps nothing is filtered.
        /// </summary>
        public async Task LoadFeed(int skip = 0)
        {
            // Stays empty in the branches that do not fill it, so Contains never excludes anything
            // there.
            var hiddenPublications = new List<Publication>();
            if(CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TelmeLin && HasUser)
            {
                // Members of this fixed group are also the users for whom ShowOnlyPaidDataItems is
                // true, so this branch always queries with that flag set.
                if (CurrentApplicationUser.Groups.Any(x => x.Id == "09316185-FF6F-441D-95B6-45B5D55C9B67"))
                {
                    CurrentDashboardItens.Feed.Collection.PublicationListService = await publicationService.GetAllByDataStoreId(
                        CurrentApplication.DataStoreId,
                        showOnlyPaidDataItems: ShowOnlyPaidDataItems,
                        skip,
                        7);
                    // Inscription items are held back when they are over 50 km from the current
                    // location, have inscription turned off, or have an inscription start before
                    // now. They remain in PublicationListService, so the end-of-feed check still
                    // counts them. Example: a page of 7 with 2 held back adds 5 to PublicationList
                    // while the service list keeps 7.
                    hiddenPublications = CurrentDashboardItens.Feed.Collection.PublicationListService.Where(x => x.DataItem != null && x.DataItem.Helper.Auxiliary.Type.IsInscription &&
                    (x.DataItem.DistanceFromActualLocation.InKilometer > 50 || !x.DataItem.Helper.Auxiliary.Actions.Inscription || x.DataItem.Inscription?.Start?.DateTime < DateTime.Now)).ToList();
                }
                else
                {
                    // OData filter sent to the service so this page has only publications not
                    // linked to a data item.
                    var ODataQuery = "DataItemId eq null";

                    CurrentDashboardItens.Feed.Collection.PublicationListService = await publicationService.GetAllByDataStoreId(
                        CurrentApplication.DataStoreId,
                        showOnlyPaidDataItems: ShowOnlyPaidDataItems,
                        skip,
                        7,
                        oDataQuery: ODataQuery);

                    // Inscription items are removed from the fetched page itself, so unlike the
                    // other branch the service list shrinks too. A page that loses all its items
                    // looks like the end of the feed to LoadMoreFeedCommand.
                    CurrentDashboardItens.Feed.Collection.PublicationListService.RemoveAll(x => x.DataItem != null && x.DataItem.Helper.Auxiliary.Type.IsInscription);
                }

                
            }
            else
            {
                CurrentDashboardItens.Feed.Collection.PublicationListService = await publicationService.GetAllByDataStoreId(
                    CurrentApplication.DataStoreId,
                    showOnlyPaidDataItems: ShowOnlyPaidDataItems,
                    skip,
                    7);
            }

            

            // The first page replaces PublicationList with a new collection; later pages are
            // appended one by one, so a bound list sees additions rather than a reset.
            if (CurrentDashboardItens.Feed.Collection.PublicationList.Count.Equals(0))
            {
                CurrentDashboardItens.Feed.Collection.PublicationList = CurrentDashboardItens.Feed.Collection.PublicationListService.Where(x => !hiddenPublications.Contains(x)).ToObservableCollection();
            }
            else
            {
                foreach (var item in CurrentDashboardItens.Feed.Collection.PublicationListService.Where(x => !hiddenPublications.Contains(x)))
                {
                    CurrentDashboardItens.Feed.Collection.PublicationList.Add(item);
                }
            }
            // Recomputed after every page. It is null while PublicationList is empty.
            CurrentDashboardItens.Feed.Collection.LastItemOnList = CurrentDashboardItens.Feed.Collection.PublicationList.LastOrDefault();
        }
        /// <summary>
        /// Each read of this property builds a new command around the same lambda, so each binding
        /// holds its own instance.
        /// </summary>
        public RelayCommand LoadMoreFeedCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    try
                    {
                        // The busy flag is set before the end check, and the finally block clears
                        // it even when the check returns early.
                        CurrentDashboardItens.Feed.Collection.IsBusy = true;

                        // An empty previous page means the service has no more items, so no
                        // request is made.
                        if (CurrentDashboardItens.Feed.Collection.PublicationListService.Count.Equals(0))
                            return;

                        // LastSkip is advanced before the request and rolled back in the catch
                        // block, so a failed page is requested again at the same offset. Example:
                        // after two good pages LastSkip is 2×DefaultSkip; if the third fails it
                        // returns to 2×DefaultSkip.
                        CurrentDashboardItens.Feed.LastSkip += DashboardItens.DefaultSkip;

                        await LoadFeed(CurrentDashboardItens.Feed.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        CurrentDashboardItens.Feed.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        CurrentDashboardItens.Feed.Collection.IsBusy = false;
                    }
                }, false);
            }
        }

        #endregion

        #region HorizontalFeed

        /// <summary>
        /// Loads a page of up to 10 publications for a feed slot, then replaces or appends to that
        /// slot's PublicationList in the same way LoadFeed does.
        /// </summary>
        public async Task LoadHorizontalFeed(DashboardMenuitem menuitem, int skip = 0)
        {
            var queryBuilder = new OData.QueryBuilder.Builders.ODataQueryBuilder<DataItem>(string.Empty)
                .For<DataItem>(x => x).ByList().Top(DashboardItens.DefaultSkip).Skip(skip)
                .OrderByDescending(x => x.CreatedAt);

            // The skip comes from the caller: 0 on the first load, the slot's LastSkip when
            // paging.
            menuitem.Itens.Collection.PublicationListService = await publicationService.GetAllByDataStoreId(
                CurrentApplication.DataStoreId,
                showOnlyPaidDataItems: ShowOnlyPaidDataItems,
                skip,
                10);

            // Replacing the collection only on the first page keeps later pages as in-place
            // additions to the list the view is bound to.
            if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
            {
                menuitem.Itens.Collection.PublicationList = menuitem.Itens.Collection.PublicationListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in menuitem.Itens.Collection.PublicationListService)
                {
                    menuitem.Itens.Collection.PublicationList.Add(item);
                }
            }
        }
        /// <summary>
        /// Pages a horizontal feed slot. The int argument is the slot's position in
        /// MenuDashboardItens.
        /// </summary>
        public RelayCommand<int> LoadMoreHorizontalFeedCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        // Invalid or empty slots are rejected before any state is changed.
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        // Notifies here so the view can show the busy flag before the request
                        // starts.
                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // An empty previous page marks the end of this slot's feed. The return
                        // still passes through finally, which clears the flag.
                        if (MenuDashboardItens[index].Itens.Collection.PublicationListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        await LoadHorizontalFeed(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        // Undoes the advance so the next call requests the same page again.
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        // The slot is read again after the await and its flag is cleared only if
                        // it still holds a Structure.
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }

        #endregion

        #region LocationNear

        /// <summary>
        /// Loads items near the dashboard's current address into the given slot. Items flagged as blocked when not operating go to PublicationsBlock
        /// instead of the visible list. That list is shown only after the nearby results run out.
        /// </summary>
        public async Task LoadLocationNear(DashboardMenuitem menuitem, int skip = 0)
        {
            try
            {
                if (menuitem == null)
                    return;

                // The busy flag is set on the given slot itself.
                menuitem.Itens.Collection.IsBusy = true;

                // Records the slot position of the first nearby section loaded. The list is added
                // to only while it is empty, so later nearby slots, and later pages of the same
                // slot, add nothing.
                if (CurrentDashboardItens.IndexInfo.LocationNearIndexList.Count.Equals(0))
                {
                    CurrentDashboardItens.IndexInfo.LocationNearIndexList.Add(MenuDashboardItens.IndexOf(menuitem));
                }

                // The current address lives on DashboardViewModel, fetched through GetService each
                // time.
                var dashboardVM = this.GetService<DashboardViewModel>();

                // A zero latitude counts as no location. In that case nothing is fetched and the
                // slot's lists, including the previous DataItemAddressListService, are left as
                // they were.
                if (dashboardVM?.CurrentAddress?.Location != null && dashboardVM.CurrentAddress.Location.Latitude != 0)
                {
                    // The slot's target Parameter and an empty string go to the service with the
                    // coordinates, and DefaultSkip is the page size.
                    menuitem.Itens.Collection.DataItemAddressListService = await addressService.GetAllDataItemByLocation(
                        CurrentApplication.DataStoreId,
                        dashboardVM.CurrentAddress.Location.Latitude,
                        dashboardVM.CurrentAddress.Location.Longitude,
                        menuitem.Structure.Target.Parameter,
                        "",
                        skip: skip,
                        DashboardItens.DefaultSkip);

                    // Copies each address row's Distance (as meters) and Schedule onto its
                    // DataItem. Select is lazy, so ToList is what runs the lambda; the returned
                    // list itself is discarded.
                    menuitem.Itens.Collection.DataItemAddressListService.Select(x =>
                    {
                        x.DataItem.DistanceFromActualLocation.InMeter = x.Distance;
                        x.DataItem.Schedule = x.Schedule;
                        return x;
                    }).ToList();

                    // From here on only the DataItems, now carrying distance and schedule, are
                    // used.
                    var dataItens = menuitem.Itens.Collection.DataItemAddressListService.ToList().Select(x => x.DataItem);
                    // With no Customization the flag is false.
                    var showMessageClosedAndBlockDataItemWithSchedule = CurrentApplication?.Customization != null && CurrentApplication.Customization.ShowMessageClosedAndBlockDataItemWithSchedule;

                    if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
                    {
                        // ToPublication receives the flag and marks publications with
                        // ShowMessageBlockIfNotOperating. Marked ones are kept aside instead of
                        // shown.
                        var dataitemPublications = dataItens.ToList().ToPublication(showMessageClosedAndBlockDataItemWithSchedule);

                        menuitem.Itens.Collection.PublicationList = dataitemPublications.Where(x=>!x.ShowMessageBlockIfNotOperating).ToObservableCollection();
                        // PublicationsBlock accumulates across pages and is never cleared here;
                        // LoadMoreLocationNearCommand appends it to the visible list only at the
                        // end.
                        menuitem.Itens.Collection.PublicationsBlock.AddRange(dataitemPublications.Where(x => x.ShowMessageBlockIfNotOperating));
                    }
                    else
                    {
                        // Later pages split each publication the same way, appending it either to
                        // the visible list or to the blocked list.
                        foreach (var item in dataItens.ToList().ToPublication(showMessageClosedAndBlockDataItemWithSchedule))
                        {
                            if(!item.ShowMessageBlockIfNotOperating)
                                menuitem.Itens.Collection.PublicationList.Add(item);
                            else
                                menuitem.Itens.Collection.PublicationsBlock.Add(item);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Only a paging call has advanced LastSkip; the first load uses skip 0 and has
                // nothing to undo.
                if (skip > 0)
                    menuitem.Itens.LastSkip -= DashboardItens.DefaultSkip;
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                // Runs after success, failure or the missing-location case, so the slot never
                // stays busy.
                menuitem.Itens.Collection.IsBusy = false;
                RaisePropertiesChanged(() => MenuDashboardItens);
            }
        }
        /// <summary>
        /// Pages a nearby-items slot. When the nearby results are used up, the blocked publications
        /// kept aside are appended once.
        /// </summary>
        public RelayCommand<int> LoadMoreLocationNearCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        // Unlike the other LoadMore commands this ignores calls while a page is
                        // loading, so repeated scroll events do not request the same page twice.
                        if (MenuDashboardItens[index].Itens.Collection.IsBusy) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // An empty previous page means no more nearby items. Example: pages gave 8
                        // visible and 3 blocked; the next call appends the 3 blocked ones at the
                        // end, and every call after that just returns.
                        if (MenuDashboardItens[index].Itens.Collection.DataItemAddressListService.Count.Equals(0))
                        {
                            // IsAddBlock makes the append happen only once per slot, which keeps
                            // later calls from duplicating the blocked items.
                            if (!MenuDashboardItens[index].Itens.Collection.IsAddBlock)
                            {
                                foreach (var item in MenuDashboardItens[index].Itens.Collection.PublicationsBlock)
                                {
                                    MenuDashboardItens[index].Itens.Collection.PublicationList.Add(item);
                                }
                                MenuDashboardItens[index].Itens.Collection.IsAddBlock = true;
                            }
                            return;
                        }


                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        // If this load fails, LoadLocationNear shows the error and rolls LastSkip
                        // back itself because skip is above 0.
                        await LoadLocationNear(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        // No LastSkip rollback here, since the rollback is done inside
                        // LoadLocationNear.
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                        }
                    }
                }, false);
            }
        }

        #endregion

        #region DataItens

        /// <summary>
        /// Loads one page of visible data items whose Type equals the slot's target Parameter,
        /// converts them to publications and adds them to the slot.
        /// </summary>
        public async Task LoadItens(DashboardMenuitem menuitem, int skip = 0, PageOrderType order = PageOrderType.Date)
        {
            // Any page type other than DataItem returns without fetching.
            if (menuitem == null || menuitem.Structure.Target.TargetInfo.Page != PageNameType.DataItem)
                return;

            // The alphabetical order sorts by title ascending. Other orders sort by event date when the
            // Parameter is "Event", and by creation date otherwise, both newest first.
            if (order == PageOrderType.Apphabetical)
            {
                menuitem.Itens.Collection.DataItemListService = await dataItemService.GetAllByDataStoreId(
                    CurrentApplication.DataStoreId,
                    x => x.Type == menuitem.Structure.Target.Parameter && x.Visible == true,
                    x => x.Description.Title,
                    skip: skip,
                    take: DashboardItens.DefaultSkip,
                    descending: false);
            }
            else if (menuitem.Structure.Target.Parameter.Equals("Event"))
            {
                // The comparison with "Event" is exact and case-sensitive, so a different casing
                // falls through to creation-date order.
                menuitem.Itens.Collection.DataItemListService = await dataItemService.GetAllByDataStoreId(
                    CurrentApplication.DataStoreId,
                    x => x.Type == menuitem.Structure.Target.Parameter && x.Visible == true,
                    x => x.Event.EventDateTime,
                    skip: skip,
                    take: DashboardItens.DefaultSkip,
                    descending: true);
            }
            else
            {
                menuitem.Itens.Collection.DataItemListService = await dataItemService.GetAllByDataStoreId(
                    CurrentApplication.DataStoreId,
                    x => x.Type == menuitem.Structure.Target.Parameter && x.Visible == true,
                    x => x.CreatedAt,
                    skip: skip,
                    take: DashboardItens.DefaultSkip,
                    descending: true);
            }

            // The first page sets PublicationList; later pages append to it in order.
            if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
            {
                menuitem.Itens.Collection.PublicationList  = menuitem.Itens.Collection.DataItemListService.ToPublication().ToObservableCollection();
            }
            else
            {
                foreach (var item in menuitem.Itens.Collection.DataItemListService.ToPublication())
                {
                    menuitem.Itens.Collection.PublicationList.Add(item);
                }
            }
        }
        /// <summary>
        /// The parameter carries the slot index, the sort order and the source. A Tag source is
        /// routed to the tag pager.
        /// </summary>
        public RelayCommand<DataItemLoadMoreParameter> LoadMoreItensCommand
        {
            get
            {
                return new RelayCommand<DataItemLoadMoreParameter>(async (DataItemLoadMoreParameter) =>
                {
                    try
                    {
                        // The tag pager runs as its own async command, so its errors are shown by
                        // its own catch block and not this one.
                        if (DataItemLoadMoreParameter.ItensSource == DataItemLoadMoreParameter.LoadMoreItensSource.Tag)
                        {
                            LoadMoreTagsCommand.Execute(DataItemLoadMoreParameter.Index);
                            return;
                        }

                        // The index is validated only after the Tag route, because
                        // LoadMoreTagsCommand validates it itself.
                        if (!ValidateDashboardIndex(DataItemLoadMoreParameter.Index)) return;

                        MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // An empty previous page means the slot has no more items.
                        if (MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.Collection.DataItemListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        // The order comes from the parameter, not from the slot's OrderType. The
                        // view must pass the same order used on the first load, or later pages
                        // follow a different sort than the first.
                        await LoadItens(MenuDashboardItens[DataItemLoadMoreParameter.Index], MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.LastSkip, DataItemLoadMoreParameter.Order);
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the advance so the same page is requested again next time.
                        MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[DataItemLoadMoreParameter.Index]?.Structure != null)
                        {
                            MenuDashboardItens[DataItemLoadMoreParameter.Index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }

        #endregion

        #region BestRating

        /// <summary>
        /// Fetches a page of rated data items for the whole data store. The slot only decides where
        /// the results go.
        /// </summary>
        public async Task LoadBestRating(DashboardMenuitem menuitem, int skip = 0)
        {
            var result = await ApplicationUserInteractionRatingService.GetAllDataItemRatingByDataStoreId(CurrentApplication.DataStoreId, skip: skip, DashboardItens.DefaultSkip);

            // Stored so LoadMoreBestRatingCommand can tell from an empty page that the list has
            // ended.
            menuitem.Itens.Collection.RatingDataItemListService = result;

            if (menuitem.Itens.Collection.RatingList.Count.Equals(0))
            {
                // The first page builds RatingList from the result; a null result leaves
                // RatingList null.
                menuitem.Itens.Collection.RatingList = result != null ? result.ToObservableCollection() : null; ;
            }
            else
            {
                // Later pages append each rating to the existing list.
                foreach (var item in result)
                {
                    menuitem.Itens.Collection.RatingList.Add(item);
                }
            }
        }

        /// <summary>
        /// Pages a best-rated slot, with the same busy, end-check and rollback steps as the other
        /// slot pagers.
        /// </summary>
        public RelayCommand<int> LoadMoreBestRatingCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // An empty previous page means no more ratings.
                        if (MenuDashboardItens[index].Itens.Collection.RatingDataItemListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        await LoadBestRating(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }


        #endregion

        #region UserFavorite

        /// <summary>
        /// Loads a page of the signed-in user's data item relations of type Favorite. It needs
        /// CurrentApplicationUser, which FirstLoadItens ensures by checking HasUser.
        /// </summary>
        public async Task LoadUserFavorite(DashboardMenuitem menuitem, int skip = 0)
        {
            // The relation type is matched by comparing enum names as strings.
            var result = await DataItemUserService.GetAllByApplicationUserId(CurrentApplicationUser.Id,
                x => x.RelationType.ToString() == DataItemUser.DataItemUserType.Favorite.ToString(),
                skip: skip,
                take: DashboardItens.DefaultSkip);

            // Removes repeated data items
            var list =
                result
                .Select(y => y.DataItem)
                .GroupBy(z => z.Id)
                .Select(x => x.First())
                .ToList();

            // Duplicates are removed only within this page, keeping each item's first occurrence.
            // Example: items A, A, B give A, B. An item that appears again on a later page is
            // added again.
            menuitem.Itens.Collection.DataItemListService = list;

            // The first page sets PublicationList; later pages append.
            if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
            {
                menuitem.Itens.Collection.PublicationList = menuitem.Itens.Collection.DataItemListService.ToPublication().ToObservableCollection(); ;
            }
            else
            {
                foreach (var item in menuitem.Itens.Collection.DataItemListService.ToPublication())
                {
                    menuitem.Itens.Collection.PublicationList.Add(item);
                }
            }
        }
        /// <summary>
        /// Pages a favourites slot. The end check uses the deduplicated list, so a page whose rows
        /// all point to one item still counts as non-empty.
        /// </summary>
        public RelayCommand<int> LoadMoreUserFavoriteCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // Stops once the previous page returned no data items.
                        if (MenuDashboardItens[index].Itens.Collection.DataItemListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        await LoadUserFavorite(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }


        #endregion

        #region UserRecentOrder

        /// <summary>
        /// Same flow as LoadUserFavorite, with relations of type Orders.
        /// </summary>
        public async Task LoadUserRecentOrder(DashboardMenuitem menuitem, int skip = 0)
        {
            var result = await DataItemUserService.GetAllByApplicationUserId(CurrentApplicationUser.Id,
                x => x.RelationType.ToString() == DataItemUser.DataItemUserType.Orders.ToString(),
                skip: skip,
                take: DashboardItens.DefaultSkip);

            // Removes repeated data items
            var list =
                result
                .Select(y => y.DataItem)
                .GroupBy(z => z.Id)
                .Select(x => x.First())
                .ToList();

            // Holds the deduplicated page, which LoadMoreUserRecentOrderCommand uses for its end
            // check.
            menuitem.Itens.Collection.DataItemListService = list;

            // The first page sets PublicationList; later pages append.
            if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
            {
                menuitem.Itens.Collection.PublicationList = menuitem.Itens.Collection.DataItemListService.ToPublication().ToObservableCollection(); ;
            }
            else
            {
                foreach (var item in menuitem.Itens.Collection.DataItemListService.ToPublication())
                {
                    menuitem.Itens.Collection.PublicationList.Add(item);
                }
            }
        }
        /// <summary>
        /// Pages a recent-orders slot, with the same rollback on failure as the other pagers.
        /// </summary>
        public RelayCommand<int> LoadMoreUserRecentOrderCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // Stops once the previous page returned no data items.
                        if (MenuDashboardItens[index].Itens.Collection.DataItemListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        await LoadUserRecentOrder(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }


        #endregion

        #region Groups

        /// <summary>
        /// Fetches a page of groups that have data items of the slot's target Parameter type.
        /// </summary>
        public async Task LoadGroups(DashboardMenuitem menuitem, int skip = 0)
        {
            var result = await dataItemService.GetAllGroupHasDataItemByDataStoreId(
                CurrentApplication.DataStoreId,
                dataItemType: menuitem.Structure.Target.Parameter,
                skip: skip,
                DashboardItens.DefaultSkip);

            // The raw page is kept for the end check in LoadMoreGroupsCommand.
            menuitem.Itens.Collection.GroupItemListService = result;

            // The first page sets GroupList; later pages append.
            if (menuitem.Itens.Collection.GroupList.Count.Equals(0))
            {
                menuitem.Itens.Collection.GroupList = result.ToObservableCollection();
            }
            else
            {
                foreach (var item in menuitem.Itens.Collection.GroupItemListService)
                {
                    menuitem.Itens.Collection.GroupList.Add(item);
                }
            }
        }
        /// <summary>
        /// Pages a groups slot.
        /// </summary>
        public RelayCommand<int> LoadMoreGroupsCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // An empty previous page means no more groups.
                        if (MenuDashboardItens[index].Itens.Collection.GroupItemListService.Count.Equals(0))
                            return;

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        await LoadGroups(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }
        #endregion

        #region Tags

        /// <summary>
        /// Pages a tag slot, which holds either child tags or tagged data items, depending on the
        /// slot's navigation type.
        /// </summary>
        public RelayCommand<int> LoadMoreTagsCommand
        {
            get
            {
                return new RelayCommand<int>(async (index) =>
                {
                    try
                    {
                        if (!ValidateDashboardIndex(index)) return;

                        MenuDashboardItens[index].Itens.Collection.IsBusy = true;

                        RaisePropertiesChanged(() => MenuDashboardItens);

                        // The end check applies only while TagList is empty, which is the
                        // data-item case. With child tags shown there is no end check here: each
                        // call advances LastSkip and fetches, and an empty page adds nothing.
                        if (MenuDashboardItens[index].Itens.Collection.TagList.Count.Equals(0))
                        {
                            if (MenuDashboardItens[index].Itens.Collection.DataItemListService.Count.Equals(0))
                                return;
                        }

                        MenuDashboardItens[index].Itens.LastSkip += DashboardItens.DefaultSkip;

                        // LoadTags chooses between the tag and data-item branches from the slot,
                        // not from this command.
                        await LoadTags(MenuDashboardItens[index], MenuDashboardItens[index].Itens.LastSkip);
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the advance so the same page is requested again next time.
                        MenuDashboardItens[index].Itens.LastSkip -= DashboardItens.DefaultSkip;
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        if (MenuDashboardItens[index]?.Structure != null)
                        {
                            MenuDashboardItens[index].Itens.Collection.IsBusy = false;
                            RaisePropertiesChanged(() => MenuDashboardItens);
                        }
                    }
                }, false);
            }
        }


        public async Task LoadTags(DashboardMenuitem menuitem, int skip = 0)
        {
            // The navigation type decides what the slot lists. Any other navigation type loads
            // nothing.
            switch (menuitem.Structure.Target.TargetInfo.NavigationType)
            {
                case NavigationType.Tag:
                    // Relations of the tag whose id is the slot's target Parameter, keeping only
                    // those that have a ChildTag.
                    var tagRelationList = await tagTagRelationService.GetAllByTagId(menuitem.Structure.Target.Parameter,
                      x => x.ChildTag != null, skip: skip, DashboardItens.DefaultSkip);

                    // Only the child tags are kept, and this list is what later pages append.
                    menuitem.Itens.Collection.TagListService = tagRelationList.Select(x => x.ChildTag).ToList();

                    if (menuitem.Itens.Collection.TagList.Count.Equals(0))
                    {
                        // The first page builds TagList from the relations.
                        menuitem.Itens.Collection.TagList = tagRelationList.Select(x => x.ChildTag).ToObservableCollection();
                    }
                    else
                    {
                        foreach (var item in menuitem.Itens.Collection.TagListService)
                        {
                            menuitem.Itens.Collection.TagList.Add(item);
                        }
                    }
                    break;

                case NavigationType.DataItem:
                    // No filter is passed; every data item related to the tag is paged.
                    var dataItemRelationList = await tagDataItemRelationService.GetAllByTagId(menuitem.Structure.Target.Parameter,
                        null,skip: skip, DashboardItens.DefaultSkip);

                    // This list is what LoadMoreTagsCommand uses for its end check in the
                    // data-item case.
                    menuitem.Itens.Collection.DataItemListService = dataItemRelationList.Select(x => x.DataItem).ToList();

                    // The first page sets PublicationList; later pages append each converted
                    // publication.
                    if (menuitem.Itens.Collection.PublicationList.Count.Equals(0))
                    {
                        menuitem.Itens.Collection.PublicationList = menuitem.Itens.Collection.DataItemListService.ToPublication().ToObservableCollection(); ;
                    }
                    else
                    {
                        foreach (var item in menuitem.Itens.Collection.DataItemListService.ToPublication().ToObservableCollection())
                        {
                            menuitem.Itens.Collection.PublicationList.Add(item);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the service result directly.
        /// </summary>
        public async Task<Tag> GetTagById(string id)
        {
            return await tagService.GetById(id);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Builds a new Xamarin.Forms Command on each read. It opens the data items list with the
        /// given filters, passed through unchanged as the navigation parameter.
        /// </summary>
        public Command<DataItemListParameter> NavigateMainDataItensCommand
        {
            get
            {
                return new Command<DataItemListParameter>(async (dataItemListParameterFilters) =>
                {
                    try
                    {
                        // The loading overlay is shown before a one-second pause and navigation,
                        // and the finally block always hides it.
                        UserDialogService.ShowLoading("Aguarde, buscando itens...");
                        await Task.Delay(1000);
                        await NavigationService.NavigateAsync(new DataItemsListPage(), dataItemListParameterFilters);
                    }
                    catch (Exception ex)
                    {
                        // A failed navigation is reported in a dialog; the overlay is still hidden
                        // by finally.
                        await DialogExceptionService.Show(ex);
                    }
                    finally
                    {
                        UserDialogService.HideLoading();
                    }
                    return;
                });
            }
        }
        /// <summary>
        /// Opens the tag list page with the tag's id as the navigation parameter.
        /// </summary>
        public RelayCommand<Tag> OpenTagCommand
        {
            get
            {
                return new RelayCommand<Tag>(async (Tag t) =>
                {
                    try
                    {
                        // A null tag makes the t.Id access throw, which is caught and shown in a
                        // dialog.
                        await NavigationService.NavigateAsync(new TagListPage(), t.Id);
                    }
                    catch (Exception ex)
                    {
                        await DialogExceptionService.Show(ex);
                    }
                }, false);
            }
        }

        /// <summary>
        /// Opens a publication: the data item detail page when it has a DataItemId, otherwise the
        /// publication detail page.
        /// </summary>
        public RelayCommand<Publication> OpenPublicationCommand
        {
            get
            {
                return new RelayCommand<Publication>(async (Publication p) =>
                {
                    try
                    {
                        try
                        {
                            // The loading text includes the publication's title.
                            UserDialogService.ShowLoading("Abrindo " + p.Description.Title + "...");
                            await Task.Delay(1000);

                            // A non-empty DataItemId sends the publication, wrapped in a
                            // DataItemDetailParameter, to the data item page.
                            if (!string.IsNullOrEmpty(p?.DataItemId))
                            {
                                await NavigationService.NavigateAsync(
                                    new DataItemDetailPage(),
                                    new DataItemDetailParameter() { Publication = p },
                                    true
                                    );
                            }
                            else
                            {
                                // Publications without a data item go to their own detail page as
                                // the bare object.
                                await NavigationService.NavigateAsync(new PublicationDetailPage(), p, true);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The inner catch shows the error, so the outer try only ensures the
                            // overlay is hidden.
                            await DialogExceptionService.Show(ex);
                        }
                    }
                    finally
                    {
                        // Hides the overlay in every case, including after an error dialog.
                        UserDialogService.HideLoading();
                    }
                }, false);
            }
        }

        #endregion

        #region Refresh
        /// <summary>
        /// Waits one second, resets every dashboard collection, then reloads the sections.
        /// MenuDashboardItens is rebuilt, so the menu slots start again with empty lists and
        /// LastSkip values.
        /// </summary>
        public async Task RefreshDashboardContent()
        {
            try
            {
                // Cleared in finally, so the refresh indicator stops even if a step fails.
                IsRefreshing = true;

                await Task.Delay(1000);

                // Must come first: it gives the feed fresh objects before FirstLoadItens writes
                // into them.
                ResetProps();
                // In feed mode this returns early and the old slot list is kept; only the feed
                // objects are fresh.
                SetHorizontalMenu();

                // Its own errors are caught inside it, so this catch mostly sees failures from the
                // earlier steps.
                await FirstLoadItens();
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        #endregion

        /// <summary>
        /// Stores the URL and notifies again explicitly, so bindings re-read it even when the same
        /// URL is set twice.
        /// </summary>
        public void SetWebViewSource(string url)
        {
            WebViewSource = url;
            RaisePropertyChanged(() => WebViewSource);
        }
        /// <summary>
        /// IsInitialWebViewPage is computed from WebViewSource and has no setter, so it has to be
        /// announced by hand after the source changes.
        /// </summary>
        public void ChangeTopBarVisibility()
        {
            var dashboardvm = this.GetService<DashboardViewModel>();

            RaisePropertyChanged(() => IsInitialWebViewPage);
        }
        /// <summary>
        /// Acts only for the two CompanyApp values tested here; for any other app the call does
        /// nothing.
        /// </summary>
        public void ChangeWebViewTitle(string title)
        {
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.BrireNix)
            {
                // The whole string becomes WebViewSource as well, so IsInitialWebViewPage turns
                // false once it holds the marker.
                WebViewSource = title;

                // Without the marker, WebViewTitle keeps its previous value.
                if (title.Contains("TITULO="))
                {
                    // The title is everything after the first marker. Example: "page?TITULO=Menu"
                    // gives "Menu".
                    WebViewTitle = title.Substring(title.IndexOf("TITULO=") + "TITULO=".Length);
                }
                ChangeTopBarVisibility();
            }
        }

        /// <summary>
        /// Replaces the feed, group and publication holders with new, empty instances;
        /// MenuDashboardItens is left alone.
        /// </summary>
        public void ResetProps()
        {
            CurrentPublicationsList = new List<Publication>();
            GroupsDashboard = new ObservableCollection<Group>();
            // In this class this is the only assignment of CurrentDashboardItens, and LoadFeed
            // writes into it.
            CurrentDashboardItens = new DashboardItens();

            LoadFirstItens = new LoadFirstItens();
        }
        #region Props

        List<Publication> _currentPublicationsList;
        public List<Publication> CurrentPublicationsList
        {
            get { return _currentPublicationsList; }
            set { Set(ref _currentPublicationsList, value); }
        }

        ObservableCollection<Group> _groupsDashboard;
        public ObservableCollection<Group> GroupsDashboard
        {
            get { return _groupsDashboard; }
            set { Set(ref _groupsDashboard, value); }
        }

        string _webViewSource;
        public string WebViewSource
        {
            get { return _webViewSource; }
            set { Set(ref _webViewSource, value); }
        }

        string _webViewTitle;
        public string WebViewTitle
        {
            get { return _webViewTitle; }
            set { Set(ref _webViewTitle, value); }
        }

        bool _isFirstLoad;
        public bool IsFirstLoad
        {
            get { return _isFirstLoad; }
            set { Set(ref _isFirstLoad, value); }
        }

        /// <summary>
        /// Holds the feed state used in feed mode: its lists and its LastSkip.
        /// </summary>
        DashboardItens _currentDashboardItens;
        public DashboardItens CurrentDashboardItens
        {
            get { return _currentDashboardItens; }
            set { Set(ref _currentDashboardItens, value); }
        }

        /// <summary>
        /// The slot list built by SetHorizontalMenu; the slot indexes used by the view's LoadMore
        /// calls refer to positions in it.
        /// </summary>
        ObservableCollection<DashboardMenuitem> _menuDashboardItens;
        public ObservableCollection<DashboardMenuitem> MenuDashboardItens
        {
            get { return _menuDashboardItens; }
            set
            {
                // The false argument turns off messenger broadcast. The explicit notification
                // after it fires even when the same instance is assigned again, a case where Set
                // raises nothing.
                Set(ref _menuDashboardItens, value, false);
                RaisePropertyChanged(() => MenuDashboardItens);
            }
        }

        LoadFirstItens _loadFirstItens;
        public LoadFirstItens LoadFirstItens
        {
            get { return _loadFirstItens; }
            set
            {
                // Notifies again explicitly so bindings refresh even when an equal value is
                // assigned.
                Set(ref _loadFirstItens, value);
                RaisePropertyChanged(() => LoadFirstItens);
            }
        }

        /// <summary>
        /// True while the web view shows no page or a page without the title marker;
        /// ChangeWebViewTitle sets a title only once the marker appears.
        /// </summary>
        public bool IsInitialWebViewPage
        {
            get
            {
                if (string.IsNullOrEmpty(WebViewSource))
                    return true;

                return !WebViewSource.Contains("TITULO=");
            }
        }

        /// <summary>
        /// Sent with every publication query. It is true only for one CompanyApp value when the
        /// signed-in user belongs to the fixed group checked here, and false in every other case.
        /// </summary>
        public bool ShowOnlyPaidDataItems
        {
            get
            {
                switch (CompanyAppInfo.CompanyAppSelected)
                {
                    case CompanyAppInfo.CompanyApp.TelmeLin:
                        // Without a signed-in user the group list is not read at all.
                        if (HasUser)
                        {
                            if (CurrentApplicationUser.Groups.Any(x => x.Id == "09316185-FF6F-441D-95B6-45B5D55C9B67"))
                            {
                                return true;
                            }
                        }
                        return false;
                    default:
                        return false;
                }
            }
        }
        #endregion
    }
}
