/*
 * Small static helpers that branch on Device.RuntimePlatform to return or run the Android or iOS
 * variant, plus helpers that normalise image file names and read named font sizes.
 */
using System;
using Xamarin.Forms;

namespace FenroRio.Helpers
{
   public static class DeviceHelper
    {
        public static object AllPlatforms(object android, object ios, object uwp)
        {
            // Any platform other than Android or iOS yields null.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Exactly one of the two delegates runs, and the chosen one is invoked without a null
        /// check.
        /// </summary>
        public static void IsAndroid(Action android, Action others)
        {
            if(Device.RuntimePlatform == Device.Android)
            {
                android();
            }
            else
            {
                others();
            }
        }

        public static void IsIOS(Action ios, Action others)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                ios();
            }
            else
            {
                others();
            }
        }

        public static object IsIOS(object ios, object others)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                return ios;
            }
            else
            {
                return others;
            }
        }

        public static string ImageResource(string imageName)
        {
            // Appends the extension only when it is missing: "logo" becomes "logo.png" and
            // "logo.png" is returned as is. The check is case-sensitive under the current culture,
            // so "logo.PNG" becomes "logo.PNG.png".
            if (!imageName.EndsWith(".png"))
                imageName = imageName + ".png";
            return imageName;
        }

        [Obsolete("Use FontHelper.GetSize()")]
        public static double GetFontSize(Type elementType, NamedSize namedSize = NamedSize.Default)
        {
            return Device.GetNamedSize(namedSize, elementType);
        }        
    }
}
