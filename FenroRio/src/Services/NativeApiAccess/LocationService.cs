/*
 * Static helpers over Xamarin.Essentials geolocation and geocoding. They cover reading the current
 * position after a permission check, with a cached-position fallback, turning an address into a
 * location, turning a location into a placemark, and measuring the distance between two
 * coordinates. Each method stands alone and shares no state with the others.
 */
using Acr.UserDialogs;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenroRio.Services.NativeApiAccess
{
    public abstract class LocationService
    {
        public static async Task<Location> GetLastLocationAsync(GeolocationAccuracy geolocationAccuracy = GeolocationAccuracy.Medium, TimeSpan? timeOutParameter = null)
        {
            // If permission is refused, this default Location is returned unchanged, so callers
            // get an empty object rather than null.
            var location = new Location();

            // When no timeout is given, it defaults to 15 seconds.
            var timeOut = timeOutParameter ?? new TimeSpan(0, 0, 15);

            if (await PermissionService.CheckPermission(Permission.Location, true))
            {
                location = await Geolocation.GetLocationAsync(new GeolocationRequest(geolocationAccuracy, timeOut));

                // If no fresh fix arrives, it falls back to the last cached position, which may
                // itself be null.
                if (location == null)
                    location = await Geolocation.GetLastKnownLocationAsync();
            }

            return location;
        }

        public static async Task<Location> GetLocationByFullAddress(string fullAddress)
        {
            var locations = await Geocoding.GetLocationsAsync(fullAddress);

            // Returns null when geocoding finds no match or returns no list.
            return locations?.FirstOrDefault();
        }

        public static async Task<Placemark> GetPlacemarksAsync(Location location)
        {
            var placemarks = await Geocoding.GetPlacemarksAsync(location);

            // Returns an empty Placemark rather than null when nothing is found.
            return placemarks?.FirstOrDefault() ?? new Placemark();
        }

        public static double CalculateDistance(double latitudeStart, double longitudeStart, double latitudeEnd, double longitudeEnd, DistanceUnits units = DistanceUnits.Kilometers)
        {
            return Location.CalculateDistance(latitudeStart, longitudeStart, latitudeEnd, longitudeEnd, units);
        }
    }
}
