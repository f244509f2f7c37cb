/*
 * Maps a font style to the font family string a Xamarin.Forms element needs, choosing the Android
 * form "file.ttf#Name" or the bare name elsewhere. It also reads platform named font sizes for
 * labels and font images.
 */
using Xamarin.Forms;

namespace FenroRio.Helpers
{
    public abstract class FontHelper
    {
        /// <summary>
        /// Styles for which GetFont knows an OpenSans face; LigthItalic maps to the
        /// OpenSans-LightItalic face.
        /// </summary>
        public enum FontType
        {
            Bold,
            BoldItalic,
            ExtraBold,
            ExtraBoldItalic,
            Italic,
            Light,
            LigthItalic,
            Regular,
            SemiBold,
            SemiBoldItalic
        }

        /// <summary>
        /// Font families GetFont can resolve; OpenSans is the only member, and a value outside the
        /// enum leaves the result empty.
        /// </summary>
        public enum FontAvailable
        {
            OpenSans
        }

        public static string GetFont(FontType fonteType = FontType.Regular, FontAvailable fonteAvailable = FontAvailable.OpenSans)
        {
            // Stays empty when the family or style is not matched, so callers receive an empty
            // string rather than null.
            var fontName = "";
            if (fonteAvailable == FontAvailable.OpenSans)
            {
                switch (fonteType)
                {
                    case FontType.Bold:
                        // Each case runs exactly one of the two lambdas through
                        // DeviceHelper.IsAndroid, and that lambda writes the captured fontName. On
                        // Android, GetFont(FontType.Bold) gives "OpenSans-Bold.ttf#OpenSans-Bold";
                        // on iOS and other platforms it gives "OpenSans-Bold". The remaining cases
                        // follow the same pattern with their own face name.
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-Bold.ttf#OpenSans-Bold"; }, 
                          () => { fontName = "OpenSans-Bold"; }
                          );
                        break;


                    case FontType.BoldItalic:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-BoldItalic.ttf#OpenSans-BoldItalic"; },
                          () => { fontName = "OpenSans-BoldItalic"; }
                          );
                        break;


                    case FontType.ExtraBold:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-ExtraBold.ttf#OpenSans-ExtraBold"; },
                          () => { fontName = "OpenSans-ExtraBold"; }
                          );
                        break;

                    case FontType.ExtraBoldItalic:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-ExtraBoldItalic.ttf#OpenSans-ExtraBoldItalic"; },
                          () => { fontName = "OpenSans-ExtraBoldItalic"; }
                          );
                        break;


                    case FontType.Italic:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-Italic.ttf#OpenSans-Italic"; },
                          () => { fontName = "OpenSans-Italic"; }
                          );
                        break;


                    case FontType.Light:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-Light.ttf#OpenSans-Light"; },
                          () => { fontName = "OpenSans-Light"; }
                          );
                        break;


                    case FontType.LigthItalic:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-LightItalic.ttf#OpenSans-LightItalic"; },
                          () => { fontName = "OpenSans-LightItalic"; }
                          );
                        break;


                    case FontType.Regular:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-Regular.ttf#OpenSans-Regular"; },
                          () => { fontName = "OpenSans-Regular"; }
                          );
                        break;


                    case FontType.SemiBold:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-SemiBold.ttf#OpenSans-SemiBold"; },
                          () => { fontName = "OpenSans-SemiBold"; }
                          );
                        break;


                    case FontType.SemiBoldItalic:
                        DeviceHelper.IsAndroid(
                          () => { fontName = "OpenSans-SemiBoldItalic.ttf#OpenSans-SemiBoldItalic"; },
                          () => { fontName = "OpenSans-SemiBoldItalic"; }
                          );
                        break;


                    // Reached only for a FontType value outside the declared members, leaving
                    // fontName empty.
                    default:
                        break;
                }
            }

            return fontName;
        }

        /// <summary>
        /// Returns the platform size for the named size as applied to a Label; the default Medium
        /// gives that platform's medium label size.
        /// </summary>
        public static double GetSize(NamedSize size = NamedSize.Medium)
        {
            return Device.GetNamedSize(size, typeof(Label));
        }

        /// <summary>
        /// Same lookup measured against FontImageSource, for sizing font-based icons rather than
        /// text.
        /// </summary>
        public static double GetSizeFontImage(NamedSize size = NamedSize.Medium)
        {
            return Device.GetNamedSize(size, typeof(FontImageSource));
        }
    }
}
