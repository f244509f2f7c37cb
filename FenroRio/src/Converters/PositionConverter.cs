/*
 * Subtracts an int offset from a double width; for example, 320.0 and 20 give 300.0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class PositionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var width = value as double?;
			// Any other type, such as a string from XAML, becomes null, so the lifted subtraction
			// returns null instead of throwing.
			var v = parameter as int?;

			return width - v;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
