/*
 * Wraps a view in a FenroRio content loader of the chosen type, white simple by default, then
 * makes that loader the page's content, so the view is shown inside it.
 */
using Xamarin.Forms;
using Naylah.Xamarin.Controls.Pages;

namespace FenroRio.Controls.Extras
{
    public static class ContentLoaderExtensions
    {
        public static void SetContentLoader(this ContentPageBase page, View content, FenroRioContentLoader.LoaderType type = FenroRioContentLoader.LoaderType.WhiteSimple)
        {
            var loader = FenroRioContentLoader.GetFenroRioLoadContent(page, type);
            loader.Content = content;
            page.Content = loader;
        }
    }
}
