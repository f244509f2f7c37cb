// Stand-in for the Naylah framework: opens the maps app on an address.
using System;
using Xamarin.Forms;

namespace Naylah.Xamarin.Helpers
{
    public static class LocationHelper
    {
        public static void SearchAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
                return;
            try { Device.OpenUri(new Uri("geo:0,0?q=" + Uri.EscapeDataString(address.Trim()))); }
            catch (Exception) { }
        }
    }
}
