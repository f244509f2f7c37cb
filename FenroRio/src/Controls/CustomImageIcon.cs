/*
 * Image that shows a FontAwesome glyph through CustomFontImageSource. It is built from a glyph
 * with optional colour and size, from a ready source, or from a CustomLabelIconParameter.
 */
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;
using Xamarin.Forms;

namespace FenroRio.Controls
{
    public class CustomImageIcon : Image
    {
        /// <summary>
        /// Icono de fuente
        /// </summary>
        public CustomImageIcon(string glyph = "", IconColor? iconColor = null, NamedSize? size = null)
        {
            Source = new CustomFontImageSource(glyph, iconColor, size, type: IconHelper.FontAwesomeType.solid);
        }

        public CustomImageIcon(CustomFontImageSource fontImageSource)
        {            
            Source = fontImageSource;            
        }

        /// <summary>
        /// Control CustomImage Icono de fuente
        /// </summary>
        public CustomImageIcon(string text, CustomLabelIconParameter options = null)
        {
            // The brand font is used only when options are supplied with IsBrand set. Null options
            // give the solid font plus the parameter defaults of OnAccentColor and
            // NamedSize.Default.
            var fontAwesomeType = options != null ? options.IsBrand ? IconHelper.FontAwesomeType.brand : IconHelper.FontAwesomeType.solid : IconHelper.FontAwesomeType.solid;
            var param = options ?? new CustomLabelIconParameter();
            Source = new CustomFontImageSource(text, param.Color, param.Size, fontAwesomeType);
        }
    }
}
