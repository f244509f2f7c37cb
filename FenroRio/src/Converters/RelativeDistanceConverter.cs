/*
 * Turns a distance in meters into kilometre text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Math = System.Math;

namespace FenroRio.Converters
{
	public class RelativeDistanceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var distanceKmRaw = (double)Math.Round(System.Convert.ToDouble(value) / 1000, 2);
				return distanceKmRaw + " KMs";
			}
			catch (Exception ex)
			{
				return "";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
