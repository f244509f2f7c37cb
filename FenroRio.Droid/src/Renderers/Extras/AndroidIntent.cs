/*
 * Opens the system location-settings screen by starting an intent from whichever activity the
 * CurrentActivity plugin reports as current.
 */
using Android.Content;
using FenroRio.Controls.Extras;
using Plugin.CurrentActivity;

namespace FenroRio.Droid.Renderers.Extras
{
    public class AndroidIntent : IAndroidIntent
    {
        public void OpenLocationSetting()
        {
            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }
    }
}
