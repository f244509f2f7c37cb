/*
 * Phone numbers come in two shapes. Phone is a stored entity tied to a user or data item, with a
 * number type and WhatsApp availability. PhoneComplex is a plain value whose ToString returns its
 * formatted number.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class AvailableInApp : ObservableModel
	{
		bool _whatsApp; public bool WhatsApp { get => _whatsApp; set => Set(ref _whatsApp, value); }
	}

	public class Phone : EntityBaseExtended
	{
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _dDD; public string DDD { get => _dDD; set => Set(ref _dDD, value); }
		string _countryCode; public string CountryCode { get => _countryCode; set => Set(ref _countryCode, value); }
		/// <summary>
		/// Joins country code, DDD and number with spaces. A DDD of 21 appears as (21), and a blank
		/// or whitespace DDD is passed as null instead of as empty parentheses.
		/// </summary>
		[JsonIgnore] public string PhonePresentation => Text.Join(" ", CountryCode, string.IsNullOrWhiteSpace(DDD) ? null : $"({DDD})", Number);
		PhoneNumberType _phoneNumberType; public PhoneNumberType PhoneNumberType { get => _phoneNumberType; set => Set(ref _phoneNumberType, value); }
		AvailableInApp _availableInApp; public AvailableInApp AvailableInApp { get => _availableInApp; set => Set(ref _availableInApp, value); }
	}

	public class PhoneComplex : ObservableModel
	{
		string _iDD; public string IDD { get => _iDD; set => Set(ref _iDD, value); }
		string _dDD; public string DDD { get => _dDD; set => Set(ref _dDD, value); }
		string _phoneNumber; public string PhoneNumber { get => _phoneNumber; set => Set(ref _phoneNumber, value); }
		/// <summary>
		/// Same layout as Phone.PhonePresentation, with IDD in place of the country code.
		/// </summary>
		[JsonIgnore] public string FullPhone => Text.Join(" ", IDD, string.IsNullOrWhiteSpace(DDD) ? null : $"({DDD})", PhoneNumber);
		public override string ToString() => FullPhone;
	}
}
