/*
 * Adjusts the native Android SearchView behind each Xamarin.Forms SearchBar to use plain text
 * input, stay expanded and have a transparent search plate. The inner views are found at runtime
 * by their framework resource names.
 */
using Android;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;
using FenroRio.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(SearchBar), typeof(MySearchBarRenderer))]
namespace FenroRio.Droid.Renderers
{
    public class MySearchBarRenderer : SearchBarRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SearchBar> args)
        {
            base.OnElementChanged(args);

            var searchView = Control;
            // ClassText with no variation flags requests a plain text keyboard.
            searchView.SetInputType(Android.Text.InputTypes.ClassText);

            searchView.Iconified = true;
            

            // Called after setting Iconified, so the view ends up expanded rather than collapsed
            // to an icon.
            searchView.SetIconifiedByDefault(false);
            int id = Context.Resources.GetIdentifier("android:id/search_mag_icon", null, null);
            var img = searchView.FindViewById(id) as ImageView;


            // Replacing the search plate background with a transparent colour removes the
            // framework's default field background.
            int id2 = Context.Resources.GetIdentifier("android:id/search_plate", null, null);
            var image = (searchView.FindViewById(id2) as LinearLayout);
            image.Background = new ColorDrawable(Color.Transparent.ToAndroid()); //transparent
        }
    }
}
