/*
 * Location holds latitude, longitude and altitude as doubles; Place declares no members of its
 * own.
 */
namespace FenroRio.Core.Data.DataModels
{
	public class Location : ObservableModel
	{
		double _latitude; public double Latitude { get => _latitude; set => Set(ref _latitude, value); }
		double _longitude; public double Longitude { get => _longitude; set => Set(ref _longitude, value); }
		double _altitude; public double Altitude { get => _altitude; set => Set(ref _altitude, value); }
	}

	public class Place : ObservableModel
	{
	}
}
