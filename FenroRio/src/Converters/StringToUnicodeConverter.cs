/*
 * Turns a four-hex-digit code into the matching character.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class StringToUnicodeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// This cast is outside the try block, so a non-string value throws to the caller.
			var unicode = (string)value;

			try
			{
				// Strings containing "http" and strings of any other length pass through
				// unchanged.
				if (string.IsNullOrEmpty(unicode) || unicode.Contains("http") || unicode.Length != 4)
					return value;

				// Four hex digits cap the code at 0xFFFF. Surrogate-range codes make
				// ConvertFromUtf32 throw, and the catch returns a fixed fallback character.
				if (int.TryParse(unicode, NumberStyles.HexNumber, null, out int codePoint))
					return char.ConvertFromUtf32(codePoint);

				return value;
			}
			catch (Exception ex)
			{
				return "\uF00D";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
