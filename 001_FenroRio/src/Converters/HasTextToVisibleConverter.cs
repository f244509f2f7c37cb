using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Visible when a value has text; IsInverse flips the result so it shows only for null or
	/// empty.
	/// </summary>
	public class HasTextToVisibleConverter : IValueConverter
	{
		public bool IsInverse { get; set; }

		public HasTextToVisibleConverter(bool isInverse = false)
		{
			IsInverse = isInverse;
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var valueToCompare = value?.ToString();
			// A bool parameter overwrites IsInverse on the instance, so later calls without a
			// parameter keep that last value.
			if (parameter != null)
			{
				IsInverse = (bool)parameter;
			}
			return !IsInverse ? !string.IsNullOrEmpty(valueToCompare) : string.IsNullOrEmpty(valueToCompare);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
