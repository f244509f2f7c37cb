using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Visible for null, or for an empty string; IsInverse flips the result.
	/// </summary>
	public class NullToVisibleConverter : IValueConverter
	{
		public bool IsInverse { get; set; }

		public NullToVisibleConverter(bool isInverse = false)
		{
			IsInverse = isInverse;
		}
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			/*
			 * Passa como true a flag para considerar como visivel onde for nulo,
			 * ou seja, quando for nulo ele vai aparecer o xaml que estiver relacioando com a flag passada como nulo.
			 */
			bool setVisible = value == null ? true : false;
			// Strings are checked for emptiness as well, so "" counts as null here.
			if (value is string)
			{
				setVisible = string.IsNullOrEmpty((string)value);
			}

			return IsInverse ? !setVisible : setVisible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return false;
		}
	}
}
