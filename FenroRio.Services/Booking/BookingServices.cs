/*
 * Bookings and booking configurations, each scoped by data store and forwarded to the shared
 * entity-service helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Booking
{
    using FenroRio.Core.Data.Commands;
    using FenroRio.Core.Data.DataModels;

    public class BookingService : EntityService<Booking>
    {
        public BookingService(FenroRioServiceClient client) : base(client, "Bookings")
        {
        }

        /// <summary>
        /// Here take defaults to null and is passed through as is, while other services default to
        /// 10 or 100.
        /// </summary>
        public Task<List<Booking>> GetAllByDataStoreId(string dataStoreId, Expression<Func<Booking, bool>> filter = null, int skip = 0, int? take = null)
            => Query(filter, skip: skip, take: take, scope: ("DataStoreId", dataStoreId));

        public Task<Booking> Create(CreateBookingCommand cmd) => Post(cmd);

        public Task<Booking> Update(UpdateBookingCommand cmd) => Update(cmd.Id, cmd);

        /// <summary>
        /// The id list is posted to DeleteMany. A null result counts as true, so only an explicit
        /// false from the server reports failure.
        /// </summary>
        public async Task<bool> Delete(List<string> ids) => await Invoke<bool?>(HttpMethod.Post, "DeleteMany", ids) ?? true;
    }

    public class BookingConfigurationService : EntityService<BookingConfiguration>
    {
        public BookingConfigurationService(FenroRioServiceClient client) : base(client, "BookingConfigurations")
        {
        }

        public Task<BookingConfiguration> GetById(string id) => Get(id);

        /// <summary>
        /// Same parameters as the booking query, against the BookingConfigurations resource.
        /// </summary>
        public Task<List<BookingConfiguration>> GetAllByDataStoreId(string dataStoreId, Expression<Func<BookingConfiguration, bool>> filter = null, int skip = 0, int? take = null)
            => Query(filter, skip: skip, take: take, scope: ("DataStoreId", dataStoreId));
    }
}
