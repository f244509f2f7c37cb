/*
 * Picks an icon glyph string for an address label by substring match on its trimmed, upper-cased
 * text, so matching ignores case. Null or empty input, and text with no match, both fall back to
 * the same default glyph.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace FenroRio.Converters
{
    public class AddressIconPresentationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var typeName = (string)value;
            if (string.IsNullOrEmpty(typeName))
                return "\uf3c5";


            string oTypeString = typeName.Trim().ToUpper();

            // The checks run in order, so a label containing both ATUAL and CASA gets the glyph
            // for ATUAL.
            if (oTypeString.Contains("ATUAL"))
                return "\uf124";

            if (oTypeString.Contains("CASA") || oTypeString.Contains("HOME"))
                return "\uf015";

            if (oTypeString.Contains("TRABALHO") || oTypeString.Contains("WORK") || oTypeString.Contains("JOB"))
                return "\uf0b1";

            return "\uf3c5";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack hands the glyph string back unchanged.
            return value;
        }
    }

}
