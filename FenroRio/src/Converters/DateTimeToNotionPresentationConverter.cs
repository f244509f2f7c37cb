/*
 * Renders a moment as relative, human-readable text through Humanizer, for DateTime,
 * DateTimeOffset and DateTimeZone values. Anything else, null included, gives an empty string.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Humanizer;
using Humanizer.Localisation;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class DateTimeToNotionPresentationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DateTime time:
                    // The true argument makes Humanizer treat the value as UTC and compare it with
                    // the current UTC time.
                    return time.Humanize(true);
                case DateTimeOffset offset:
                    return offset.Humanize();
                // A type pattern never matches null, so zone is non-null here. Its DateTime is
                // humanized as UTC.
                case DateTimeZone zone:
                    return zone?.DateTime.Humanize(true);
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
