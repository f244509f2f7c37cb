using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Appends the unit given as parameter to the value ("5 mL"); null gives an empty text.
	/// </summary>
	public class ExtraStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var text = value?.ToString();
			if (string.IsNullOrEmpty(text))
				return string.Empty;
			return parameter == null ? text : $"{text} {parameter}";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
