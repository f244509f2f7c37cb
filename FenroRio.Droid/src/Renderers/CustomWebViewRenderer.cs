/*
 * Gives each rendered WebView a CustomDownloadListener built from the renderer's context, so
 * download requests from loaded pages are passed to it. A new listener is installed on every
 * element change.
 */
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace FenroRio.Droid.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);

            var listenerPdf = new CustomDownloadListener(Context);
            Control.SetDownloadListener(listenerPdf);
        }
    }
}
