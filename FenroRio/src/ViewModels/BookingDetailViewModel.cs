/*
 * Shows one booking and the financial request linked to it. On navigation it clears its state,
 * takes the booking from the passed parameter, and fetches the request through
 * FinancialRequestService using the booking's FinancialRequestId. A command opens the request's
 * detail page, choosing the navigation kind from the current solutions and the request's status.
 * Errors on both paths are shown through DialogExceptionService, and the loading indicator is
 * cleared in a finally block.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Dialog;
using FenroRio.Services.FInancial;
using FenroRio.Views;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{

	public class BookingDetailViewModel : FenroRio.ViewModels.Base.FenroRioViewModelBase
	{
		private Booking _currentBooking;
		
		public Booking CurrentBooking
		{
			get { return _currentBooking; }
			set { Set(ref _currentBooking, value); }
		}
		private FinancialRequest _currentFinancialRequest;
		
		public FinancialRequest CurrentFinancialRequest
		{
			get { return _currentFinancialRequest; }
			set { Set(ref _currentFinancialRequest, value); }
		}


		private BookingDetailParameter _currentParameter;
		
		public BookingDetailParameter CurrentParameter
		{
			get { return _currentParameter; }
			set { Set(ref _currentParameter, value); }
		}
		public FinancialRequestService FinancialRequestService { get; set; }

		public BookingDetailViewModel(FinancialRequestService _financialRequestService) : base()
		{
			this.FinancialRequestService = _financialRequestService;
		}

		public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
		{
			try
			{
				this.SetIsLoading(true);
				// Resetting before reading the parameter keeps a previous visit's data from
				// lingering: if the new booking has no FinancialRequestId, CurrentFinancialRequest
				// stays an empty object rather than the last booking's request.
				ResetProps();
				// A null parameter gives an empty parameter whose Booking is null. A parameter of
				// another type makes the cast throw, and the catch below reports it.
				this.CurrentParameter = (BookingDetailParameter)parameter ?? new BookingDetailParameter();
				// This can set CurrentBooking back to null, replacing the empty Booking from
				// ResetProps.
				this.CurrentBooking = this.CurrentParameter.Booking;
				await LoadFinancialRequestItems();
			}
			catch (Exception ex)
			{
				await DialogExceptionService.Show(ex);
			}
			finally
			{
				this.SetIsLoading(false);
			}
		}

		public RelayCommand NavigateToFinancialRequestDetailCommand
		{
			get
			{
				return new RelayCommand(async () =>
				{
					try
					{
						UserDialogService.ShowLoading("Navegando para o pedido...");

						// The request passed on is the one carried on the booking itself, not the
						// one fetched into CurrentFinancialRequest.
						var parameter = new FinancialRequestDetailParameter() { CurrentSalesOrder = this.CurrentBooking.FinancialRequest };

						// This is the default destination; a request already in Send status is
						// overridden just below.
						parameter.FinancialRequestTypeNavigate = CurrentSolutionsAvailable.SalesOrderWhatsApp == true ? FinancialRequestTypeNavigate.WhatsApp : FinancialRequestTypeNavigate.Bookings;

						if (this.CurrentBooking?.FinancialRequest?.Status == FinancialRequestStatus.Send)
						{
							parameter.FinancialRequestTypeNavigate = FinancialRequestTypeNavigate.TrackOrder;
						}
						await NavigationService.NavigateAsync(new FinancialRequestDetailPage(), parameter, true);
					}
					catch (Exception ex)
					{
						await DialogExceptionService.Show(ex);
					}
					finally
					{
						// Placing this in finally dismisses the indicator shown at the start of
						// the command even when navigation throws.
						UserDialogService.HideLoading();
					}
				}, false);
			}
		}
		private async Task LoadFinancialRequestItems()
		{

			// With a null booking or an empty id, the service call is skipped and
			// CurrentFinancialRequest keeps the empty object set by ResetProps.
			if (!string.IsNullOrEmpty(this.CurrentBooking?.FinancialRequestId))
			{
				this.CurrentFinancialRequest = await this.FinancialRequestService.GetById(this.CurrentBooking.FinancialRequestId);
			}
		}

		private void ResetProps()
		{
			this.CurrentParameter = new BookingDetailParameter();
			this.CurrentBooking = new Booking();
			this.CurrentFinancialRequest = new FinancialRequest();
		}

	}


	public class BookingDetailParameter
	{
		public Booking Booking { get; set; }
	}
}
