/*
 * Applies a percentage to a decimal price and multiplies it by a quantity, producing currency
 * text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class NumberToPercentageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				if (value == null || parameter == null)
					return "0";

				// Needs a boxed decimal; a double or an int throws and yields "0". A parameter of
				// the wrong type leaves data null, and the resulting exception also yields "0".
				var baseValue = (decimal)value;

				var data = parameter as NumberToPercentageConverterParameter;

				var mathResult = Helpers.MathHelper.CalculatePercentage(baseValue, data.Percentage);

				// Adds the CalculatePercentage amount when SumPercentage is set and subtracts it
				// otherwise. "C" formats with the current culture, not the culture argument.
				return data.SumPercentage ? ((baseValue + mathResult) * data.Quantity).ToString("C") : ((baseValue - mathResult) * data.Quantity).ToString("C");
			}
			catch (Exception ex)
			{
				return "0";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}

	public class NumberToPercentageConverterParameter
	{
		public decimal Percentage { get; set; }
		/// <summary>
		/// Left at 0, this zeroes every result.
		/// </summary>
		public int Quantity { get; set; }
		public bool SumPercentage { get; set; } = true;
	}
}
