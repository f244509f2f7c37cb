/*
 * Reports whether the system is in night mode by masking the application configuration's UiMode
 * with NightMask. NightNo maps to Light and NightYes to Dark. An undefined night mode, or an API
 * level below Froyo, falls back to Light, and every path returns an already-computed value.
 */
using Android.Content.Res;
using Android.OS;
using FenroRio.Services.UI;
using Plugin.CurrentActivity;
using System;
using System.Threading.Tasks;

[assembly: Xamarin.Forms.Dependency(typeof(FenroRio.Droid.Services.Environment_Android))]

namespace FenroRio.Droid.Services
{
    public class Environment_Android : IEnvironment
    {
        public async Task<Theme> GetOperatingSystemTheme()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Froyo)
            {
                var currentMode = CrossCurrentActivity.Current.AppContext.Resources.Configuration.UiMode & UiMode.NightMask;

                switch (currentMode)
                {
                    case UiMode.NightNo:
                        return await Task.FromResult(Theme.Light);

                    case UiMode.NightYes:
                        return await Task.FromResult(Theme.Dark);
                }
            }

            return await Task.FromResult(Theme.Light);
        }
    }
}
