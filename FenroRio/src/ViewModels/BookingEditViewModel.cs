/*
 * Lets the user pick dates to book a data item or one of its variations, then adds the booking to
 * the order. On navigation it resolves the item to book, taking a variation's item and price when
 * a variation id is given. It then resets per-visit state and loads data in order: the booking
 * configuration, existing bookings turned into blackout dates, and the store's marketplace.
 * CalculePrice prices the selected period from the configuration's minutes per unit.
 * SaveBookCommand validates the selection, requires authentication and confirmation, and then
 * SaveBook creates the booking and caches it as an order item. Leaving the page reloads this data
 * and the shopping cart's.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using FenroRio.Database;
using FenroRio.Models;
using FenroRio.Services.Booking;
using FenroRio.Services.Dialog;
using FenroRio.Services.FInancial;
using FenroRio.Services.SalesOrder;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace FenroRio.ViewModels
{

	public class BookingEditViewModel : FenroRio.ViewModels.Base.FenroRioViewModelBase
	{
		private BookingConfiguration _currentBookingConfiguration;

		public BookingConfiguration CurrentBookingConfiguration
		{
			get { return _currentBookingConfiguration; }
			set { Set(ref _currentBookingConfiguration, value); }
		}

		private DataItem _currentDataItemToBooking;

		public DataItem CurrentDataItemToBooking
		{
			get { return _currentDataItemToBooking; }
			set { Set(ref _currentDataItemToBooking, value); }
		}

		private Variation _currentVariationToBooking;

		public Variation CurrentVariationToBooking
		{
			get { return _currentVariationToBooking; }
			set { Set(ref _currentVariationToBooking, value); }
		}

		private List<DateTime> _currentSelectionRange;

		public List<DateTime> CurrentSelectionRange
		{
			get { return _currentSelectionRange; }
			set { Set(ref _currentSelectionRange, value); }
		}
		private DateTime _selectedDate;

		public DateTime SelectedDate
		{
			get { return _selectedDate; }
			set { Set(ref _selectedDate, value); }
		}
		private SelectionMode _currentSelectionMode;

		public SelectionMode CurrentSelectionMode
		{
			get { return _currentSelectionMode; }
			set { this.Set(ref _currentSelectionMode, value); }
		}
		private Booking _currentNewBook;

		public Booking CurrentNewBook
		{
			get { return _currentNewBook; }
			set { Set(ref _currentNewBook, value); }
		}

		private string _buttonText;

		public string ButtonText
		{
			get { return _buttonText; }
			set { Set(ref _buttonText, value); }
		}

		private List<DateTime> _currenBlackoutDates;

		public List<DateTime> CurrentBlackoutDates
		{
			get { return _currenBlackoutDates; }
			set { Set(ref _currenBlackoutDates, value); }
		}

		private CalendarEventCollection _currentBooks;

		public CalendarEventCollection CurrentBooks
		{
			get { return _currentBooks; }
			set { Set(ref _currentBooks, value); }
		}

		private BookingEditViewModelParameter _currentParameter;

		public BookingEditViewModelParameter CurrentParameter
		{
			get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}

		public BookingService BookingService { get; set; }
		public BookingConfigurationService BookingConfigurationService { get; set; }
		public FinancialRequestService FinancialRequestService { get; set; }
		public CustomerService CustomerService { get; set; }
		public MarketplaceService MarketplaceService { get; set; }

		private Marketplace _currentMarketplace;

		public Marketplace CurrentMarketplace
		{
			get { return _currentMarketplace; }
			set { Set(ref _currentMarketplace, value); }
		}


		public BookingEditViewModel(BookingService _bookingService, BookingConfigurationService _bookingConfigurationService, FinancialRequestService _financialRequestService, CustomerService _customerService, MarketplaceService _marketplaceService)
		{
			BookingService = _bookingService;
			BookingConfigurationService = _bookingConfigurationService;
			FinancialRequestService = _financialRequestService;
			CustomerService = _customerService;
			MarketplaceService = _marketplaceService;
		}

		public override async System.Threading.Tasks.Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{

			try
			{
				SetIsLoading(true);
				// A null parameter becomes an empty one; a parameter of another type makes the
				// cast throw, and the catch below shows the error.
				this.CurrentParameter = (BookingEditViewModelParameter)parameter ?? new BookingEditViewModelParameter();
				this.CurrentDataItemToBooking = CurrentParameter?.DataItem ?? new DataItem();
				this.CurrentVariationToBooking = CurrentParameter?.Variation ?? new Variation();
				// When a variation with an id is given, its DataItem replaces the passed item.
				// That item's price is overwritten with the variation's initial and final prices,
				// so CalculePrice later uses the variation's price.
				if (!string.IsNullOrEmpty(this.CurrentVariationToBooking?.Id))
				{
					this.CurrentDataItemToBooking = this.CurrentVariationToBooking.DataItem;
					this.CurrentDataItemToBooking.Price = new DataItemPriceInfo()
					{
						InitialPrice = this.CurrentVariationToBooking.Price.InitialPrice,
						FinalPrice = this.CurrentVariationToBooking.Price.FinalPrice
					};
				}
				// This runs after the item is resolved. It keeps a configuration that already has
				// an id, so LoadConfig can reuse it.
				ResetProps();
				await LoadData();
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

		public override async System.Threading.Tasks.Task OnNavigatedFromAsync()
		{
			// Both this page's data and the shopping cart's are reloaded when leaving, this page's
			// first.
			var card = GetService<ShoppingCartViewModel>();
			await LoadData();
			await card.LoadData();
		}


		/// <summary>
		/// Order matters: LoadConfig throws when no configuration exists, which skips the bookings
		/// and marketplace. The error is caught and shown here, so OnNavigatedToAsync's own catch
		/// never sees it.
		/// </summary>
		private async System.Threading.Tasks.Task LoadData()
		{
			try
			{
				await LoadConfig();
				await LoadBookingsFromCurrentDataItem();
				this.CurrentMarketplace = await MarketplaceService.GetByDataStoreId(CurrentApplication.DataStoreId);
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
		}
		public async System.Threading.Tasks.Task LoadConfig()

		{
			// A configuration loaded earlier is reused when it is the current item's configuration and only attached to the current item.
			if (!string.IsNullOrEmpty(CurrentBookingConfiguration?.Id) && CurrentBookingConfiguration.Id == CurrentDataItemToBooking?.BookingConfigurationId)
			{
				this.CurrentDataItemToBooking.BookingConfiguration = CurrentBookingConfiguration;
				return;
			}
			// An item that names a configuration fetches it by id; otherwise the first
			// configuration of the data store (skip 0, take 1) is used.
			if (!string.IsNullOrEmpty(CurrentDataItemToBooking?.BookingConfigurationId))
			{
				this.CurrentBookingConfiguration = await BookingConfigurationService.GetById(CurrentDataItemToBooking.BookingConfigurationId);
			}

			else
			{
				var configurationList = await this.BookingConfigurationService.GetAllByDataStoreId(this.CurrentApplication.DataStoreId, skip: 0, take: 1);
				this.CurrentBookingConfiguration = configurationList.FirstOrDefault();
			}
			// Navigation goes back first and the exception follows, so the error dialog appears
			// after the page has been left.
			if (string.IsNullOrEmpty(CurrentBookingConfiguration?.Id))
			{
				await NavigationService.GoBack(false);
				throw new ArgumentException("Configuration booking not found " + CurrentApplication.Name);
			}
			CurrentDataItemToBooking.BookingConfiguration = CurrentBookingConfiguration;
		}
		/// <summary>
		/// Which filter applies is decided by the parameter, not by CurrentDataItemToBooking. The
		/// parameter's DataItem id wins, and its Variation id is used only when the item id is
		/// empty. With neither id, the method returns and the blackout list stays empty from
		/// ResetProps.
		/// </summary>
		public async System.Threading.Tasks.Task LoadBookingsFromCurrentDataItem()
		{
			var bookings = new List<Booking>();
			if (!string.IsNullOrEmpty(CurrentParameter?.DataItem?.Id))
			{
				 bookings = await this.BookingService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.DataItemId == CurrentParameter.DataItem.Id);
			}
			else if(!string.IsNullOrEmpty(CurrentParameter?.Variation?.Id))
			{
				 bookings = await this.BookingService.GetAllByDataStoreId(CurrentApplication.DataStoreId, x => x.VariationId == CurrentParameter.Variation.Id);
			}
			else
			{
				return;
			}
			this.CurrentDataItemToBooking.Bookings = bookings;


			var blackoutDates = new List<DateTime>();
			foreach (var item in CurrentDataItemToBooking.Bookings)
			{
				if (item.CheckInDate.Date != item.CheckOutDate.Date)
				{
					// A multi-day booking blacks out every day from check-in up to the day before
					// check-out. For check-in on the 10th and check-out on the 13th, the range
					// gives 10, 11, 12 and 13, and the removal below drops 13. Each generated date
					// keeps check-in's time of day.
					var blackoutDatesTemp = Enumerable.Range(0, 1 + item.CheckOutDate.Date.Subtract(item.CheckInDate.Date).Days)
											.Select(offset => item.CheckInDate.AddDays(offset))
											.ToList();
					var last = blackoutDatesTemp.LastOrDefault();
					blackoutDatesTemp.Remove(last);
					blackoutDates.AddRange(blackoutDatesTemp);
				}
				else
				{
					// A same-day booking blacks out only its check-in date.
					blackoutDates.Add(item.CheckInDate);
				}
			}
			CurrentBlackoutDates = blackoutDates.ToList();
		}
		public void CalculePrice()
		{
			// The number of units is the minutes between check-in and check-out divided by
			// DurationInMinutesToCheckOut, rounded by Convert.ToInt32 to the nearest integer, with
			// ties going to the even one. For example, 2880 minutes with a duration of 1440 gives
			// 2. A zero duration makes Convert.ToInt32 throw OverflowException.
			var days = Convert.ToInt32((CurrentNewBook.CheckOutDate - CurrentNewBook.CheckInDate).TotalMinutes / CurrentBookingConfiguration.DurationInMinutesToCheckOut);
			// Without a final price, CurrentNewBook.Price and ButtonText keep their previous
			// values.
			if (this.CurrentDataItemToBooking.Price.FinalPrice != null)
			{
				// For example, 2 units at a FinalPrice of 150 give 300, stored only as
				// InitialPrice and shown in the current culture's currency format.
				var totalPrice = days * CurrentDataItemToBooking.Price.FinalPrice.Value;
				CurrentNewBook.Price = new Price
				{
					InitialPrice = totalPrice
				};
				ButtonText = "Reservar, Preço: " + totalPrice.ToString("C");
			}
		}

		public RelayCommand SaveBookCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					// Validation runs before authentication, so an invalid range stops with an
					// alert and no login prompt.
					if (!await ValidatedSave())
					{
						return;
					}
					await base.RequireAuthentication(async () =>
					{
						if (!await UserDialogService.ConfirmAsync(CurrentNewBook.PeriodPresentation, "Confirmar Reserva?", "Sim", "Cancelar"))
						{
							return;
						}
						await this.SaveBook();
					});
				}, false);
			}
		}
		/// <summary>
		/// The result is true when the created booking has an id. If the RequireUserData callback
		/// does not run, book stays the empty Booking and the result is false.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> SaveBook(bool redirectToThanksPage = true)
		{
			try
			{
				var book = new Booking();
				var require = new RequireUserDataParameter();
				// Only the zenrofen app requires name, document, phone and delivery place; other
				// apps pass the parameter with its defaults.
				if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.zenrofen)
				{
					require.Name = true;
					require.Document = true;
					require.Phone = true;
					require.DeliveryPlace = true;
				}
				await base.RequireUserData(async () =>
				{
					UserDialogService.ShowLoading("Reservando " + CurrentDataItemToBooking.Description.Title + ", aguarde...", MaskType.Black);

					book = await this.BookingService.Create(new CreateBookingCommand
					{
						CheckInDate = CurrentNewBook.CheckInDate,
						CheckOutDate = CurrentNewBook.CheckOutDate,
						Price = CurrentNewBook.Price,
						DataItemId = CurrentDataItemToBooking?.Id,
						VariationId = CurrentVariationToBooking?.Id,
						DataStoreId = CurrentApplication.DataStoreId,
						User = new UserReference { ClientType = UserReferenceType.ApplicationUser, UserApplicationInfo = new CreatedByApplicationInfo { ApplicationId = CurrentApplication.Id, ApplicationUserId = CurrentApplicationUser.Id } }

					});

					// For SocialClub the booking is created but not cached as an order item, and
					// no toast, navigation or alert follows.
					if (CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.SocialClub)
					{
						if (await FinancialRequestItemCachedService.Save(book.ToFinancialRequestItemCached()))
						{
							if (!string.IsNullOrEmpty(book?.Id))
							{
								UserDialogService.Toast("Reserva adicionada no pedido!");
								// Three pages are popped on success. The return below leaves only
								// the callback, after which SaveBook returns true because book has
								// an id.
								await NavigationService.GoBack(false);
								await NavigationService.GoBack(false);
								await NavigationService.GoBack(false);
								return;
							}

						}

						// Reached when caching fails or the created booking has no id.
						await UserDialogService.AlertAsync(ErrorMessage, "Ops!");

					}
				}, require);

				return !string.IsNullOrEmpty(book?.Id);
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
				return false;
			}
			finally
			{
				// Placing this in finally hides the indicator shown inside the callback, including
				// when an exception is thrown.
				UserDialogService.HideLoading();
			}
		}

		private async System.Threading.Tasks.Task<bool> ValidatedSave()
		{
			// Single selection is accepted without any checks; only range mode is validated.
			if (CurrentSelectionMode == SelectionMode.SingleSelection)
			{
				return true;
			}
			var e = "";
			// An empty range yields DateTime.MinValue here. Its first and last values are then
			// equal, so no blackout date can also match below.
			if (CurrentSelectionRange.FirstOrDefault().Equals(DateTime.MinValue))
			{
				e += "Nenhum dia selecionado";
			}
			foreach (var item in CurrentBlackoutDates)
			{
				// Only blackout dates strictly between the first and last selected dates are
				// reported. With a selection from the 10th to the 13th, a blackout on the 10th
				// passes and one on the 11th is reported. Every offending date is listed in one
				// alert.
				if (item > CurrentSelectionRange.FirstOrDefault() && item < CurrentSelectionRange.LastOrDefault())
				{
					e += "Selecão passa sobre uma data bloqueada: " + item.ToString("dd/MM/yyyy") + "\n";
				}
			}
			if (!string.IsNullOrEmpty(e))
			{
				await UserDialogService.AlertAsync(e, "Ops! Parece que algo esta errado");
				return false;
			}

			return true;
		}

		public void ResetProps()
		{
			// A configuration that already has an id survives the reset; every other piece of
			// per-visit state is replaced with a fresh value.
			this.CurrentBookingConfiguration = !string.IsNullOrEmpty(CurrentBookingConfiguration?.Id) ? CurrentBookingConfiguration : new BookingConfiguration();
			CurrentBooks = new CalendarEventCollection();
			CurrentSelectionRange = new List<DateTime>();
			CurrentNewBook = new Booking();
			CurrentBlackoutDates = new List<DateTime>();
			ButtonText = "Reservar";
			CurrentSelectionMode = SelectionMode.SingleSelection;
		}

	}
	/// <summary>
	/// The constructor fills DataItem and Variation with new objects, so a constructed parameter
	/// holds non-null objects rather than null.
	/// </summary>
	public class BookingEditViewModelParameter
	{
		public DataItem DataItem { get; set; }
		public BookingEditViewModelParameter()
		{
			this.DataItem = new DataItem();
			Variation = new Variation();
		}
		public Variation Variation { get; set; }
	}
}
