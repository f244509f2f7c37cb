/*
 * Maps the codes "M" and "F" to fixed colors, with a third color for anything else.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class SexToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Matching is exact and case-sensitive. A null value takes the default branch, but a
			// value that is not a string throws.
			var val = (string)value;
			switch (val)
			{
				case "M":
					return Color.FromHex("045ef4");
				case "F":
					return Color.FromHex("f113ff");
				default:
					return Color.FromHex("5a5a5a");
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
