/*
 * Shows a placeholder instead of a null or empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class StringEmptyToPresentationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// A string parameter replaces the default placeholder. A non-string parameter or
				// value throws and yields an empty string.
				var valueString = (string)parameter ?? "Não informado";
				if (value == null)
					return valueString;

				var stringValue = (string)value;

				// Whitespace-only text is not empty, so it is shown as is.
				return (string.IsNullOrEmpty(stringValue) ? valueString : stringValue);
			}
			catch (Exception ex)
			{
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
