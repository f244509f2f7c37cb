/*
 * Passes a string through only if it parses as an absolute URI.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	class SystemValidUriExceptionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valStr = (string)value;
			try
			{
				// A relative path or null makes the constructor throw, so null is returned. A
				// non-string value already throws at the cast above.
				new Uri(valStr);
				return valStr;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
