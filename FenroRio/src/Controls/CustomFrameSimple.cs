/*
 * Frame with the theme's secondary background that casts a shadow only when running on Android.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Controls
{
    public class CustomFrameSimple : Frame
    {
        public CustomFrameSimple()
        {
            BackgroundColor = App.Current.StyleKit.BackgroundSecondary;
            HasShadow = App.DeviceInfo.IsAndroid;
        }
    }
}
