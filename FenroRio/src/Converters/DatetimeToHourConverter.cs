using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Formats a DateTime or DateTimeOffset as 24-hour "HH:mm"; any other value gives an empty text.
	/// </summary>
	public class DatetimeToHourConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case DateTime time:
					return time.ToString("HH:mm");
				case DateTimeOffset offset:
					return offset.ToString("HH:mm");
			}
			return string.Empty;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
