/*
 * Sends login validation and logoff as POST requests through a FenroRioServiceClient resolved from
 * App on every call. It also holds static URL and menu state shared by all instances, which
 * nothing in this class assigns.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FenroRio.Common.AppShell;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Services.Custom
{
    /// <summary>
    /// Partner portal login, through the backend's Evrodex endpoints.
    /// </summary>
    public class EvrodexService
    {
        public static string Url { get; set; }

        public static List<MenuItens> MenuItens { get; set; }

        public static EvrodexMenuItens DashboardItem { get; set; }

        public Task<ResponseEvrodex> ValidateLogin(EvrodexParammeters parameters, bool refresh = false)
        {
            // refresh travels in the query string as lowercase true or false, and parameters
            // become the request body.
            return App.Resolve<FenroRioServiceClient>().Send<ResponseEvrodex>(HttpMethod.Post, "Evrodex/ValidateLogin?refresh=" + (refresh ? "true" : "false"), parameters);
        }

        public Task Logoff()
        {
            return App.Resolve<FenroRioServiceClient>().Send<object>(HttpMethod.Post, "Evrodex/Logoff");
        }
    }
}
