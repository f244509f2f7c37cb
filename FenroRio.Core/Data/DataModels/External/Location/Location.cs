/*
 * Holds reference data for Brazilian states and the result of a ViaCEP postal-code lookup. Two
 * static helpers copy the looked-up address parts into the program's own address types.
 */
namespace FenroRio.Core.Data.DataModels.External.Location
{
	public class IbgeStateProvince : ObservableModel
	{
		string _initials; public string Initials { get => _initials; set => Set(ref _initials, value); }
		string _name; public string Name { get => _name; set => Set(ref _name, value); }
	}

	public class ViaCepResponse : ObservableModel
	{
		bool _error; public bool Error { get => _error; set => Set(ref _error, value); }
		string _city; public string City { get => _city; set => Set(ref _city, value); }
		string _district; public string District { get => _district; set => Set(ref _district, value); }
		string _addressLine1; public string AddressLine1 { get => _addressLine1; set => Set(ref _addressLine1, value); }
		string _stateProvince; public string StateProvince { get => _stateProvince; set => Set(ref _stateProvince, value); }
		string _postalCode; public string PostalCode { get => _postalCode; set => Set(ref _postalCode, value); }

		/// <summary>
		/// Fills the given Address, or a new one when it is null. It overwrites street, district,
		/// city, state and postal code and sets Country to Brasil. Other fields keep their values,
		/// and Error is not read.
		/// </summary>
		public static Address ToDornerexAddress(ViaCepResponse response, Address address)
		{
			address = address ?? new Address();
			address.AddressLine1 = response.AddressLine1;
			address.District = response.District;
			address.City = response.City;
			address.StateProvince = response.StateProvince;
			address.PostalCode = response.PostalCode;
			address.Country = "Brasil";
			return address;
		}

		/// <summary>
		/// Always builds a new AddressComplex with the same five fields but sets no country. The
		/// response must not be null.
		/// </summary>
		public static AddressComplex ToDornerexAddressComplex(ViaCepResponse response) => new AddressComplex { AddressLine1 = response.AddressLine1, District = response.District, City = response.City, StateProvince = response.StateProvince, PostalCode = response.PostalCode };
	}
}
