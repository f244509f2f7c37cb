/*
 * Returns false for type strings exactly equal to Person or Speaker, with case-sensitive
 * comparison, and true for any other string. ConvertBack always returns true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class DataItemTypeToEnableConverter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var model = value as string;
			return (!(model.Equals("Person") || (model.Equals("Speaker"))));
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return true;
		}
	}

}
