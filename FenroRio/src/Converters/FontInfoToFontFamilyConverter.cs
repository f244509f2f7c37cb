/*
 * Maps a FontInfo to the font family name used for icon glyphs. Only Awesome fonts of Solid or
 * Brand type resolve, through IconHelper.GetFontName. Every other name or type gives an empty
 * string, and a null value is returned as null.
 */
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class FontInfoToFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return value;

            var font = (FontInfo)value;

            // This first switch only filters. Awesome breaks out to the type switch below, and any
            // other name returns at once.
            switch(font.Name)
            {
                case FontNameType.Awesome:
                    break;
                default:
                    return String.Empty;
            }

            switch (font.Type)
            {

                case FontType.Solid:
                    return IconHelper.GetFontName(IconHelper.FontAwesomeType.solid);
                case FontType.Brand:
                    return IconHelper.GetFontName(IconHelper.FontAwesomeType.brand);
                default:
                    return String.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
