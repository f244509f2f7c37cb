/*
 * Opens the system share sheet for text through Xamarin.Essentials, passing subject as the sheet's
 * title.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace FenroRio.Services.NativeApiAccess
{
    public static class ShareService
    {
        public static Task Share(string text, string subject) => Xamarin.Essentials.Share.RequestAsync(new ShareTextRequest { Text = text, Title = subject });
    }
}
