/*
 * Two thin services over the Appointments and Schedules resources, each forwarding to the shared
 * entity-service helpers. The schedule service also turns the server's time-zone list into
 * TimeZoneInfo objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Agenda
{
    using FenroRio.Core.Data.Commands.Agenda;
    using FenroRio.Core.Data.DataModels;

    public class AppointmentService : EntityService<Appointment>
    {
        public AppointmentService(FenroRioServiceClient client) : base(client, "Appointments")
        {
        }

        public Task<Appointment> CreateAppointment(AppointmentCreateCommand cmd) => Post(cmd);

        /// <summary>
        /// The user reference is the POST body for the ByUser action, and a null response becomes
        /// an empty list.
        /// </summary>
        public async Task<List<Appointment>> GetAllByUser(UserReference user) => await Invoke<List<Appointment>>(HttpMethod.Post, "ByUser", user) ?? new List<Appointment>();
    }

    public class ScheduleService : EntityService<Schedule>
    {
        public ScheduleService(FenroRioServiceClient client) : base(client, "Schedules")
        {
        }

        public Task<Schedule> Create(ScheduleCreateCommand cmd) => Post(cmd);

        public Task<List<Schedule>> GetAllByDadaStoreId(string dataStoreId, bool complete) => Query(scope: ("DataStoreId", dataStoreId));

        /// <summary>
        /// Each zone becomes a custom TimeZoneInfo, using DisplayName when StandardName is null.
        /// CreateCustomTimeZone throws ArgumentException for an offset that is not whole minutes or
        /// lies outside ±14 hours.
        /// </summary>
        public async Task<List<TimeZoneInfo>> GetSystemTimeZones()
            => (await Invoke<List<TimeZone>>(HttpMethod.Get, "TimeZones") ?? new List<TimeZone>())
                .Select(z => TimeZoneInfo.CreateCustomTimeZone(z.Id, z.BaseUtcOffset, z.DisplayName, z.StandardName ?? z.DisplayName)).ToList();

        /// <summary>
        /// The time-zone shape the TimeZones action returns, kept private to this service.
        /// </summary>
        class TimeZone
        {
            public string Id { get; set; }
            public string DisplayName { get; set; }
            public string StandardName { get; set; }
            public TimeSpan BaseUtcOffset { get; set; }
        }
    }
}
