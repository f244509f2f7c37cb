// Stand-in for Xamarin.Essentials location types, Geolocation and Geocoding: positions come from FENRORIO_DEVICE_LOCATION or a "pick" dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public enum DistanceUnits { Kilometers, Miles }

	public enum GeolocationAccuracy { Default, Lowest, Low, Medium }

	public class GeolocationRequest
	{
		public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
		{
			DesiredAccuracy = accuracy;
			Timeout = timeout;
		}

		public GeolocationAccuracy DesiredAccuracy { get; }
		public TimeSpan Timeout { get; }
	}

	public class Location
	{
		public Location() { }

		public Location(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double? Altitude { get; set; }

		public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units)
		{
			var km = UnitConverters.CoordinatesToKilometers(latitudeStart, longitudeStart, latitudeEnd, longitudeEnd);
			return units == DistanceUnits.Kilometers ? km : km / 1.609344;
		}
	}

	public class Placemark
	{
		public Location Location { get; set; }
		public string CountryCode { get; set; }
		public string CountryName { get; set; }
		public string AdminArea { get; set; }
		public string SubAdminArea { get; set; }
		public string SubLocality { get; set; }
		public string Thoroughfare { get; set; }
		public string SubThoroughfare { get; set; }
		public string PostalCode { get; set; }
	}

	public static class UnitConverters
	{
		public static double CoordinatesToKilometers(double lat1, double lon1, double lat2, double lon2)
		{
			double Rad(double degrees) => degrees * Math.PI / 180;
			var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
			return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
		}
	}

	public static class Geolocation
	{
		static Location lastKnown;

		/// <summary>
		/// The request's accuracy and timeout are ignored here; Xamarin.Essentials applies both
		/// when asking the device.
		/// </summary>
		public static async Task<Location> GetLocationAsync(GeolocationRequest request)
		{
			var location = DeviceHost.ParseLocation(Environment.GetEnvironmentVariable("FENRORIO_DEVICE_LOCATION"))
				?? DeviceHost.ParseLocation(await DeviceHost.PickAsync("Localização do aparelho (latitude,longitude)"));
			return location == null ? null : lastKnown = location;
		}

		public static Task<Location> GetLastKnownLocationAsync() =>
			Task.FromResult(lastKnown ?? DeviceHost.ParseLocation(Environment.GetEnvironmentVariable("FENRORIO_DEVICE_LOCATION")));
	}

	public static class Geocoding
	{
		public static async Task<IEnumerable<Location>> GetLocationsAsync(string address)
		{
			var location = DeviceHost.ParseLocation(await DeviceHost.PickAsync($"Coordenadas de \"{address}\" (latitude,longitude)"));
			return location == null ? Enumerable.Empty<Location>() : new[] { location };
		}

		public static async Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
		{
			var text = await DeviceHost.PickAsync(FormattableString.Invariant($"Endereço em {location.Latitude},{location.Longitude}") + " (rua, número, bairro, cidade, UF, CEP, país, código do país)");
			if (text == null)
				return Enumerable.Empty<Placemark>();
			var parts = text.Split(',').Select(p => p.Trim()).ToArray();
			string Part(int i) => i < parts.Length && parts[i].Length > 0 ? parts[i] : null;
			return new[]
			{
				new Placemark
				{
					Location = location, Thoroughfare = Part(0), SubThoroughfare = Part(1), SubLocality = Part(2), SubAdminArea = Part(3),
					AdminArea = Part(4), PostalCode = Part(5), CountryName = Part(6), CountryCode = Part(7)
				}
			};
		}
	}
}
