/*
 * Returns whether an int value exceeds the int parameter, which defaults to 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class MoreThenANumberToBoolConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var val = (int)value;
				var compareNumber = 0;
				if (parameter != null)
				{
					// The unboxing needs a boxed int; a string parameter from XAML, or a null
					// value, throws and yields false. For example, 3 with parameter 5 gives false.
					compareNumber = (int)parameter;
				}
				return val > compareNumber;
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
