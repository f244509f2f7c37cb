/*
 * Holds three address shapes for the same data. Address is a stored entity with a Location, an
 * identity label and owner ids; AddressComplex is a flatter copy with raw coordinates and a
 * full-address text that can be overridden; AddressModel is a renamed subset. Data moves one way
 * through the conversions, Address.ToComplex and then AddressComplex.ToAddressModel, and each step
 * copies fewer fields. The display strings are computed on every read and marked JsonIgnore, so
 * Newtonsoft.Json neither writes them nor reads them back.
 */
using Newtonsoft.Json;

namespace FenroRio.Core.Data.DataModels
{
	public class Address : EntityBaseExtended
	{
		string _addressLine2; public string AddressLine2 { get => _addressLine2; set => Set(ref _addressLine2, value); }
		Location _location; public Location Location { get => _location; set => Set(ref _location, value); }
		bool _isActualLocation; public bool IsActualLocation { get => _isActualLocation; set => Set(ref _isActualLocation, value); }
		bool _isPreference; public bool IsPreference { get => _isPreference; set => Set(ref _isPreference, value); }
		string _identityName; public string IdentityName { get => _identityName; set => Set(ref _identityName, value); }
		string _addressLine1; public string AddressLine1 { get => _addressLine1; set => Set(ref _addressLine1, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _numberComplement; public string NumberComplement { get => _numberComplement; set => Set(ref _numberComplement, value); }
		string _referencePoint; public string ReferencePoint { get => _referencePoint; set => Set(ref _referencePoint, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }
		string _countyCode; public string CountyCode { get => _countyCode; set => Set(ref _countyCode, value); }
		string _country; public string Country { get => _country; set => Set(ref _country, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _applicationUserId; public string ApplicationUserId { get => _applicationUserId; set => Set(ref _applicationUserId, value); }
		string _dataStoreId; public string DataStoreId { get => _dataStoreId; set => Set(ref _dataStoreId, value); }
		string _dataItemId; public string DataItemId { get => _dataItemId; set => Set(ref _dataItemId, value); }
		/// <summary>
		/// Built from three nested joins: the street part from FullAddressSimple, then District,
		/// then City and StateProvince. City and StateProvince are first joined with " - " and
		/// passed in as a single part, so the city-state pair is one element of the outer join.
		/// </summary>
		[JsonIgnore] public string FullAddress => Text.Join(" - ", FullAddressSimple, District, Text.Join(" - ", City, StateProvince));
		/// <summary>
		/// Unlike FullAddressPresentation, this keeps NumberComplement and puts ", " between
		/// street, number and complement.
		/// </summary>
		[JsonIgnore] public string FullAddressSimple => Text.Join(", ", AddressLine1, Number, NumberComplement);
		/// <summary>
		/// Joins street and number with a space, whereas FullAddressSimple uses a comma; district,
		/// city and state follow with ", ".
		/// </summary>
		[JsonIgnore] public string FullAddressPresentation => Text.Join(", ", Text.Join(" ", AddressLine1, Number), District, City, StateProvince);
		/// <summary>
		/// Puts the IdentityName label and ": " in front of the simple street line.
		/// </summary>
		[JsonIgnore] public string SimpleAddressWithIdentity => Text.Join(": ", IdentityName, FullAddressSimple);
		[JsonIgnore] public string CityAndState => Text.Join(" - ", City, StateProvince);

		/// <summary>
		/// Copies only street, number, district, city, state, postal code and the coordinates;
		/// AddressLine2, NumberComplement, country and the other fields are dropped. A null
		/// Location gives a Latitude and Longitude of 0 instead of failing.
		/// </summary>
		public AddressComplex ToComplex() => new AddressComplex { AddressLine1 = AddressLine1, Number = Number, District = District, City = City, StateProvince = StateProvince, PostalCode = PostalCode, Latitude = Location?.Latitude ?? 0, Longitude = Location?.Longitude ?? 0 };
	}

	public class AddressComplex : ObservableModel
	{
		double _latitude; public double Latitude { get => _latitude; set => Set(ref _latitude, value); }
		double _longitude; public double Longitude { get => _longitude; set => Set(ref _longitude, value); }
		string _addressLine1; public string AddressLine1 { get => _addressLine1; set => Set(ref _addressLine1, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		/// <summary>
		/// Returns the stored text when one was set and otherwise builds it from the parts, so
		/// setting null brings the built form back. The built form differs from
		/// Address.FullAddress: it has no NumberComplement, and street and number are joined with
		/// ", " before the district.
		/// </summary>
		string _fullAddress; public string FullAddress { get => _fullAddress ?? Text.Join(" - ", Text.Join(", ", AddressLine1, Number), District, Text.Join(" - ", City, StateProvince)); set => Set(ref _fullAddress, value); }

		/// <summary>
		/// Renames fields for the target model: AddressLine1 becomes Street, StateProvince becomes
		/// State and PostalCode becomes ZipCode. Latitude, longitude and any FullAddress that was
		/// set are not carried over.
		/// </summary>
		public AddressModel ToAddressModel() => new AddressModel { Street = AddressLine1, Number = Number, District = District, City = City, State = StateProvince, ZipCode = PostalCode };
	}

	public class AddressModel : ObservableModel
	{
		string _street; public string Street { get => _street; set => Set(ref _street, value); }
		string _number; public string Number { get => _number; set => Set(ref _number, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _state; public string State { get => _state; set => Set(ref _state, value); }
		string _zipCode; public string ZipCode { get => _zipCode; set => Set(ref _zipCode, value); }
	}
}
