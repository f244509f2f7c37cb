/*
 * Implements IShare by passing either text or a URI, each with a title, to Xamarin.Essentials
 * Share.RequestAsync; ShareUri leaves Text unset.
 */
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace FenroRio.Helpers
{
    public class ShareHelper : IShare
    {
        public async Task ShareText(string text, string title)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = text,
                Title = title
            });
        }

        public async Task ShareUri(string uri, string title)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = uri,
                Title = title
            });
        }
    }
}
