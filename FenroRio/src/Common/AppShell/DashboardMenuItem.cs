/*
 * A Xamarin.Forms MenuItem that also carries a title and a description string.
 */
using Xamarin.Forms;

namespace FenroRio.Common.AppShell
{
    public class DashboardMenuItem : MenuItem
    {
        public string Description { get; set; }
        public string Title { get; set; }
    }
}
