/*
 * Formats a DateTime as 24-hour time, so 14:05 gives "14:05".
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class TimeLabelConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valueToConvert = value as DateTime?;

			// A null or non-DateTime value leaves the nullable empty, and .Value throws
			// InvalidOperationException.
			return valueToConvert.Value.ToString("HH:mm");
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
