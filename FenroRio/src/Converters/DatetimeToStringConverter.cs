/*
 * Formats DateTime and DateTimeOffset values as abbreviated weekday, day, full month name, year
 * and 24-hour time, with names in the current culture. Any other value passes through unchanged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class DatetimeToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case DateTime time:
					return time.ToString("ddd, dd MMMM yyyy HH:mm");
				case DateTimeOffset offset:
					return offset.ToString("ddd, dd MMMM yyyy HH:mm");
			}
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}
}
