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
			// A bool parameter overrides IsInverse for this call only; the instance keeps its
			// own value.
			var isInverse = IsInverse;
			if (parameter != null)
			{
				isInverse = (bool)parameter;
			}
			return !isInverse ? !string.IsNullOrEmpty(valueToCompare) : string.IsNullOrEmpty(valueToCompare);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
