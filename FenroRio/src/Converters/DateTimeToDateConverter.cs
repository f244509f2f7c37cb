/*
 * Formats DateTime or DateTimeOffset values as a day/month/year string. Any other value, null
 * included, passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class DateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DateTime time:
                    // No format provider is passed, so the slash in the format is replaced by the
                    // current culture's date separator.
                    return time.ToString("dd/MM/yyyy");
                case DateTimeOffset offset:
                    return offset.ToString("dd/MM/yyyy");
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
