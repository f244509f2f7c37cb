/*
 * Supplies an image binding with its URL string, or with the converter parameter as a placeholder
 * when the value is null, empty or not a string. The binding target must be ImageSource, or
 * Convert throws InvalidOperationException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class ImageToPlaceholderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(ImageSource))
                throw new InvalidOperationException("The target must be a ImageSource");

            var url = value as string;
            if (String.IsNullOrEmpty(url))
            {
                return parameter;
            }
            return url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
