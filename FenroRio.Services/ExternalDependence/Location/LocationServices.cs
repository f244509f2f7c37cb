/*
 * Wraps the service's postal-code, state and place lookups; postal codes are normalized and
 * checked on the client before any request is sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.ExternalDependence.Location
{
    using FenroRio.Core.Data.DataModels.External.Location;
    using FenroRio.Core.Extensions;

    public class LocationService : ServiceBase
    {
        public LocationService(FenroRioServiceClient client) : base(client)
        {
        }

        /// <summary>
        /// Only the digits are kept and exactly eight are required, so "12345-678" is sent as
        /// 12345678. A wrong length, an empty reply or a 404 all return a response with Error set,
        /// while other failures still throw ServiceException.
        /// </summary>
        public async Task<ViaCepResponse> GetAdressByPostalCode(string cep)
        {
            var digits = new string((cep ?? "").Where(char.IsDigit).ToArray());
            if (digits.Length != 8)
                return new ViaCepResponse { Error = true };
            try
            {
                return await Client.Send<ViaCepResponse>(HttpMethod.Get, "Location/PostalCode/" + digits) ?? new ViaCepResponse { Error = true };
            }
            catch (ServiceException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return new ViaCepResponse { Error = true };
            }
        }

        public Task<List<IbgeStateProvince>> GetStateProvinces() => Client.Send<List<IbgeStateProvince>>(HttpMethod.Get, "Location/StateProvinces");
    }

    public class PlaceService : ServiceBase
    {
        /// <summary>
        /// Takes the static Current client, so FenroRioServiceClient.Create must have run first;
        /// otherwise Client is null and every call fails.
        /// </summary>
        public PlaceService() : base(FenroRioServiceClient.Current)
        {
        }

        public Task<GooglePlaceAutoCompleteResult> GetPlaces(string text)
            => Client.Send<GooglePlaceAutoCompleteResult>(HttpMethod.Get, "Places/Autocomplete?text=" + Uri.EscapeDataString(text ?? ""));

        public Task<GooglePlaceDetail> GetPlaceDetails(string placeId)
            => Client.Send<GooglePlaceDetail>(HttpMethod.Get, "Places/" + Uri.EscapeDataString(placeId ?? ""));
    }
}
