/*
 * Picks a menu font size from a bound size and a selection flag.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class MenuFontSizeConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// No try block: a parameter that is not a bool, or a value that is not an int, throws.
			// For example, 12 stays 12, while 0 becomes 9 when selected and 16 otherwise.
			var isSelected = (bool)parameter;
			var fontSize = (int)value;
			return fontSize >= 9
				? fontSize //Tamanho minimo da fonte
				: (isSelected ? 9 : 16);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
