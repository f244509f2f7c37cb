/*
 * Models the parts of a Google Places details response read here, with snake_case names mirroring
 * its fields, and turns one response into the app's Address by searching address components by
 * type tag and copying the coordinates.
 */
using FenroRio.Core.Data;
using System.Collections.Generic;
using System.Linq;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Core.Extensions
{
	public class GooglePlaceDetail : ObservableModel
	{
		GooglePlaceDetailResult _result; public GooglePlaceDetailResult result { get => _result; set => Set(ref _result, value); }

		public Address ToAddress()
		{
			// Returns the first component whose types contain the tag, by long or short name; a
			// null result, null component list or no match all yield null instead of throwing.
			string Part(string type, bool shortName = false)
			{
				var c = result?.address_components?.FirstOrDefault(x => x.types?.Contains(type) == true);
				return shortName ? c?.short_name : c?.long_name;
			}
			// Location stays null when the response has no geometry location, instead of becoming
			// coordinates 0,0.
			var location = result?.geometry?.location;
			// District and City try several tags in order through ??, so the first present one
			// wins: with no sublocality_level_1 but a sublocality, District takes the sublocality.
			// StateProvince and CountyCode use short names, Country the long name.
			return new Address
			{
				AddressLine1 = Part("route"),
				Number = Part("street_number"),
				District = Part("sublocality_level_1") ?? Part("sublocality") ?? Part("neighborhood"),
				City = Part("administrative_area_level_2") ?? Part("locality"),
				StateProvince = Part("administrative_area_level_1", true),
				Country = Part("country"),
				CountyCode = Part("country", true),
				PostalCode = Part("postal_code"),
				Location = location == null ? null : new Location { Latitude = location.lat, Longitude = location.lng },
			};
		}
	}

	public class GooglePlaceDetailResult : ObservableModel
	{
		List<GoogleAddressComponent> _address_components; public List<GoogleAddressComponent> address_components { get => _address_components; set => Set(ref _address_components, value); }
		GoogleGeometry _geometry; public GoogleGeometry geometry { get => _geometry; set => Set(ref _geometry, value); }
	}

	public class GoogleAddressComponent : ObservableModel
	{
		string _long_name; public string long_name { get => _long_name; set => Set(ref _long_name, value); }
		string _short_name; public string short_name { get => _short_name; set => Set(ref _short_name, value); }
		List<string> _types; public List<string> types { get => _types; set => Set(ref _types, value); }
	}

	public class GoogleGeometry : ObservableModel
	{
		GoogleLatLng _location; public GoogleLatLng location { get => _location; set => Set(ref _location, value); }
	}

	public class GoogleLatLng : ObservableModel
	{
		double _lat; public double lat { get => _lat; set => Set(ref _lat, value); }
		double _lng; public double lng { get => _lng; set => Set(ref _lng, value); }
	}
}
