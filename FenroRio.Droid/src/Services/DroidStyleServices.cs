/*
 * Paints the current activity's status bar and navigation bar with the style kit's
 * PrimaryColorDark, read through a cast to StyleKitBase. Nothing happens when there is no current
 * activity or window.
 */
using Android.Views;
using FenroRio.Platform;
using FenroRio.Styles;
using Naylah.Xamarin.Controls.Style;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;

namespace FenroRio.Droid.Services
{
    public class DroidStyleServices : IDeviceStyle
    {
        public void SetColorStyle(FenroRioStyleKit style)
        {
            if (CrossCurrentActivity.Current?.Activity?.Window != null)
            {
                CrossCurrentActivity.Current.Activity.Window.SetNavigationBarColor(((StyleKitBase)style).PrimaryColorDark.ToAndroid());
                CrossCurrentActivity.Current.Activity.Window.SetStatusBarColor(((StyleKitBase)style).PrimaryColorDark.ToAndroid());
            }
        }
    }
}
