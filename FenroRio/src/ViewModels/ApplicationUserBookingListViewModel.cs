/*
 * Shows the current application user's bookings one page at a time. Navigating to the page clears
 * all state and loads the first page. LoadMoreBookingCommand advances LastSkip by DefaultSkip and
 * appends the next page to the same bound collection. BookingListService holds only the most
 * recently fetched page, and paging stops once that page comes back empty. The first load is shown
 * through SetIsLoading, while each extra page is shown through IsBusy.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Booking;
using FenroRio.ViewModels.Base;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace FenroRio.ViewModels
{
    public class ApplicationUserBookingListViewModel : FenroRioViewModelBase
    {
        private ObservableCollection<Booking> _bookingList;
        private List<Booking> _bookingListService;
        private int _lastSkip;
        private Booking _lastItemOnList;

        /// <summary>
        /// Serves both as the page size passed as take and as the step added to LastSkip, so pages
        /// never overlap or leave gaps.
        /// </summary>
        public int DefaultSkip => 10;
        public BookingService BookingService { get; set; }
        public ApplicationUserBookingListViewModel(BookingService _bookingService)
        {
            BookingService = _bookingService;
        }

        public override async System.Threading.Tasks.Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Clearing first makes every arrival start again from offset zero with an empty list,
            // instead of appending to bookings left from an earlier visit.
            ResetProps();

            try
            {
                SetIsLoading(true);
                await LoadData();
            }
            catch (Exception ex)
            {
                await Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        async System.Threading.Tasks.Task LoadData(int skip = 0)
        {
            // Only bookings whose user matches the current application user are requested, a page
            // of DefaultSkip at a time.
            var bookingListResponse = await BookingService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.User.UserApplicationInfo.ApplicationUserId == CurrentApplicationUser.Id, skip: skip, take: DefaultSkip);

            BookingListService = bookingListResponse;
            // While the collection is empty it is replaced whole. Later pages are added one item
            // at a time to the existing ObservableCollection, so the bound list grows in place.
            if (BookingList.Count.Equals(0))
            {
                BookingList = BookingListService.ToObservableCollection();
            }
            else
            {
                foreach (var item in BookingListService)
                    BookingList.Add(item);
            }
            LastItemOnList = BookingListService.LastOrDefault();
        }

        public RelayCommand LoadMoreBookingCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {

                    // A null or empty last page ends paging. For example, after fetches of 10, 10
                    // and then 0 bookings, further commands return without any request.
                    if (BookingListService == null || BookingListService.Count.Equals(0))
                        return;

                    try
                    {
                        IsBusy = true;
                        // Example: LastSkip goes from 0 to 10, so bookings 11 to 20 are requested.
                        // If that fails, the catch takes 10 off again, so the next attempt asks
                        // for the same page.
                        LastSkip = LastSkip + DefaultSkip;
                        await LoadData(LastSkip);
                    }
                    catch (Exception ex) { LastSkip -= DefaultSkip; await Services.Dialog.DialogExceptionService.Show(ex); }
                    finally { IsBusy = false; }
                });
            }
        }

        void ResetProps()
        {
            BookingList = new ObservableCollection<Booking>();
            BookingListService = new List<Booking>();
            // LastItemOnList starts as an empty Booking rather than null, so it holds a non-null
            // value until the first page is fetched.
            LastItemOnList = new Booking();
            LastSkip = 0;
        }

        public ObservableCollection<Booking> BookingList { get => _bookingList; set => Set(ref _bookingList, value); }
        public List<Booking> BookingListService { get => _bookingListService; set => Set(ref _bookingListService, value); }
        public int LastSkip { get => _lastSkip; set => Set(ref _lastSkip, value); }
        public Booking LastItemOnList { get => _lastItemOnList; set => Set(ref _lastItemOnList, value); }
    }
}
