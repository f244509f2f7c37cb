/*
 * Static properties holding an action bar and a decor view, shared process-wide.
 */
namespace FenroRio.Droid.Renderers.Extras
{
    public static class StatusBarHelper
    {
        public static Android.App.ActionBar AppActionBar { get; set; }
        public static Android.Views.View DecorView { get; set; }
    }
}
