/*
 * Formats a number as currency text and reads currency text back into a decimal.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class ValueFormatAsCurrencyConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null || string.IsNullOrEmpty(value?.ToString()))
				return "";

			var format = (string)parameter ?? "C";
			var formatBase = culture.NumberFormat;
			// Parses with the current culture and formats with the parameter's format string, or
			// "C" if none is given.
			var decVal = decimal.Parse(value.ToString());
			return decVal.ToString(format);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return value;

			// Keeps only the digits and treats them as cents: "1,234.56" becomes 123456, then
			// 1234.56. A minus sign is dropped too.
			var intValueRaw = Regex.Replace(value.ToString(), @"\D", "");
			if (intValueRaw.Length <= 0)
				return decimal.Zero;

			// Digit strings too long for a long, and zero, both give 0.
			if (!long.TryParse(intValueRaw, out long intValue))
				return decimal.Zero;

			if (intValue <= 0)
				return decimal.Zero;

			return (decimal)intValue / 100;
		}
	}
}
