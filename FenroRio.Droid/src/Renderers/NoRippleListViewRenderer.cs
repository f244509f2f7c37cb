/*
 * Registers a renderer for SearchListView whose only override passes straight to the base
 * ListViewRenderer, so the list renders like a standard ListView.
 */
using Android.Content;
using Android.Runtime;
using FenroRio.Controls;
using FenroRio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchListView), typeof(NoRippleListViewRenderer))]
namespace FenroRio.Droid.Renderers
{
    public class NoRippleListViewRenderer : ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
        }
    }
}
