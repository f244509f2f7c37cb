/*
 * Builds a FontAwesome glyph image source whose colour is picked from a small IconColor palette
 * tied to the app theme and dark mode, and whose size comes from FontHelper.
 */
using Xamarin.Forms;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Helpers;

namespace FenroRio.Controls
{
    public class CustomFontImageSource : FontImageSource
    {
        public CustomFontImageSource(string glyph, IconColor? iconColor = null, NamedSize? size = null, IconHelper.FontAwesomeType type = IconHelper.FontAwesomeType.solid)
        {
            // A fresh CustomLabelIconParameter supplies the defaults: OnAccentColor for a missing
            // colour and NamedSize.Default for a missing size.
            var param = new CustomLabelIconParameter();

            //Le indica que la fuente es de tipo fa-solid, en caso de necesitar usar la fuente fa-regular debe indicarlo en la propiedad type             
            IconColor color = iconColor ?? param.Color;
            var colorXamarin = new Color();
            // PrimaryColor and SecondaryColor switch to white and light grey in dark mode. Any
            // other value falls to default and keeps the default-constructed Color.
            switch (color)
            {
                case IconColor.OnAccentColor:
                    colorXamarin = App.Current.StyleKit.TextColorOfAccentColor;
                    break;
                case IconColor.OnPrimaryColor: colorXamarin = App.Current.StyleKit.TextColorOfPrimaryColor;
                    break;
                case IconColor.White:
                    colorXamarin = Color.White;
                    break;
                case IconColor.Accent:
                    colorXamarin = App.Current.StyleKit.AccentColor;
                    break;
                case IconColor.PrimaryColor:
                    colorXamarin = PreferenceService.IsDarkMode ? Color.White : App.Current.StyleKit.PrimaryTextColor;
                    break;
                case IconColor.SecondaryColor:
                    colorXamarin = PreferenceService.IsDarkMode ? Color.LightGray : App.Current.StyleKit.SecondaryTextColor;
                    break;
                default:
                    break;
            }
            var size2 = FontHelper.GetSizeFontImage(size ?? param.Size);
            // The font family follows the type argument, which is solid unless the caller asks
            // otherwise.
            this.FontFamily = IconHelper.GetFontName(type);
            this.Color = colorXamarin;
            this.Size = size2;
            this.Glyph = glyph;
        }
    }
}
