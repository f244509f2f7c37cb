/*
 * Loads and holds the currently selected application, which AccountService and
 * CustomizationAppUserProfileService read to scope their queries. It also looks up applications by
 * app id or visibility.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRio.Services.Application
{
    using FenroRio.Core.Data.DataModels;

    public class ApplicationService : EntityService<Application>
    {
        public ApplicationService(FenroRioServiceClient client) : base(client, "Applications")
        {
        }

        public event EventHandler SelectedApplicationChanged;

        public Application CurrentApplication { get; private set; }

        /// <summary>
        /// SelectedApplicationChanged fires after every load, even when the result is null.
        /// </summary>
        public async Task LoadApplicationData()
        {
            CurrentApplication = await Invoke<Application>(HttpMethod.Get, "Current");
            SelectedApplicationChanged?.Invoke(this, EventArgs.Empty);
        }

        public Task<Application> GetByAppId(string appId) => First(("AppId", appId));

        public async Task<List<Application>> GetAllVisibleInBrilaRix() => await Invoke<List<Application>>(HttpMethod.Get, "VisibleInBrilaRix") ?? new List<Application>();

        /// <summary>
        /// Forwards straight to the client. The method never awaits, so it finishes synchronously.
        /// </summary>
        public async Task ChangeCurrentApplicationInfo(string appId, string appSecret) => Client.ChangeApplicationInfo(appId, appSecret);
    }
}
