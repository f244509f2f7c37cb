/*
 * Web view that fills and expands both horizontally and vertically within its parent layout.
 */
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomWebView : WebView
    {
        public CustomWebView()
        {
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.VerticalOptions = LayoutOptions.FillAndExpand;

        }
    }
}
