/*
 * Picks a menu text color: a bound hex string wins over the selection-based defaults.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class MenuTextColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var isSelected = (bool)parameter;
			// Values that are not strings become null here, so they fall through to White when
			// selected and PrimaryTextColor otherwise.
			var colorString = value as string;
			return !string.IsNullOrEmpty(colorString)
				? Color.FromHex(colorString)
				: (isSelected ? Color.White : App.Current.StyleKit.PrimaryTextColor);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
