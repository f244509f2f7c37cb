/*
 * Models a booking of a data item, and optionally one of its variations, between check-in and
 * check-out dates, with a price and a financial request. It also holds the per-data-item booking
 * configuration and its selected hour. Display strings are computed on read and left out of JSON.
 */
using System;
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Booking : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		UserReference _user; public UserReference User { get => _user; set => Set(ref _user, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _variationId; public string VariationId { get => _variationId; set => Set(ref _variationId, value); }
		DataItem _dataItem; public DataItem DataItem { get => _dataItem; set => Set(ref _dataItem, value); }
		/// <summary>
		/// Joins the two date-time presentations below with " - ", so it follows any change to
		/// their format.
		/// </summary>
		[JsonIgnore] public string PeriodPresentation => Text.Join(" - ", CheckInDatePresentation, CheckOutDatePresentation);
		Price _price; public Price Price { get => _price; set => Set(ref _price, value); }
		DateTime _checkInDate; public DateTime CheckInDate { get => _checkInDate; set => Set(ref _checkInDate, value); }
		DateTime _checkOutDate; public DateTime CheckOutDate { get => _checkOutDate; set => Set(ref _checkOutDate, value); }
		FinancialRequest _financialRequest; public FinancialRequest FinancialRequest { get => _financialRequest; set => Set(ref _financialRequest, value); }
		string _financialRequestId; public string FinancialRequestId { get => _financialRequestId; set => Set(ref _financialRequestId, value); }
		[JsonIgnore] public string CheckInDatePresentation => Text.DateTime(CheckInDate);
		[JsonIgnore] public string CheckOutDatePresentation => Text.DateTime(CheckOutDate);
		/// <summary>
		/// CreatedAt is nullable here. A missing value gives an empty string; a present one is
		/// converted to the local time zone before formatting. CheckInDate and CheckOutDate, by
		/// contrast, are plain DateTime values formatted as stored.
		/// </summary>
		[JsonIgnore] public string CreatedAtPresentation => CreatedAt.HasValue ? Text.DateTime(CreatedAt.Value.LocalDateTime) : string.Empty;
		/// <summary>
		/// Free text rather than an enum like Appointment.Status, so comparisons depend on the
		/// exact strings used.
		/// </summary>
		string _status; public string Status { get => _status; set => Set(ref _status, value); }
	}

	public class BookingConfiguration : EntityBaseExtended
	{
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		double _durationInMinutesToCheckOut; public double DurationInMinutesToCheckOut { get => _durationInMinutesToCheckOut; set => Set(ref _durationInMinutesToCheckOut, value); }
		DateTime _firstDateToStart; public DateTime FirstDateToStart { get => _firstDateToStart; set => Set(ref _firstDateToStart, value); }
		DateTime _lastDateToStart; public DateTime LastDateToStart { get => _lastDateToStart; set => Set(ref _lastDateToStart, value); }
		BookingConfigurationHour _hourToCheckIn; public BookingConfigurationHour HourToCheckIn { get => _hourToCheckIn; set => Set(ref _hourToCheckIn, value); }
	}

	public class BookingConfigurationHour : ObservableModel
	{
		/// <summary>
		/// A double with no range check in this class.
		/// </summary>
		double _hourSelected; public double HourSelected { get => _hourSelected; set => Set(ref _hourSelected, value); }
	}
}
