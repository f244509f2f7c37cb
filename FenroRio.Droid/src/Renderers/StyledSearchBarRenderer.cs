/*
 * Registers a SearchBar renderer that, after the base setup, copies the element's background,
 * placeholder, text and cancel-button colours onto the element.
 */
using FenroRio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(StyledSearchBarRenderer))]
namespace FenroRio.Droid.Renderers
{
    public class StyledSearchBarRenderer : SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> e)
        {
            base.OnElementChanged(e);

            // Element and base.Element refer to the same SearchBar, so each line assigns a colour
            // property its current value.
            var element = Element as SearchBar;
            element.BackgroundColor = base.Element.BackgroundColor;
            element.PlaceholderColor = base.Element.PlaceholderColor;
            element.TextColor = base.Element.TextColor;
            element.CancelButtonColor = base.Element.CancelButtonColor;
        }
    }
}
