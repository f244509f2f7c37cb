/*
 * Maps an order status to a display color.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class SaleOrderStatusColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything that is not a boxed FinancialRequestStatus, including null, becomes null
			// and ends up gray.
			var status = value as FinancialRequestStatus?;
			if (status.HasValue)
			{
				switch (status.Value)
				{
					case FinancialRequestStatus.None:
						return Color.Gray;
					case FinancialRequestStatus.Open:
						return Color.Blue;
					case FinancialRequestStatus.Progress:
						return Color.FromHex("#ff7400");
					case FinancialRequestStatus.Cancelled:
						return Color.Red;
					case FinancialRequestStatus.Closed:
					// Closed and Approved share green; enum values not listed break out of the
					// switch and also return gray.
					case FinancialRequestStatus.Approved:
						return Color.Green;
					default:
						break;
				}
			}
			return Color.Gray;
		}

		/// <summary>
		/// Returns its input unchanged.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
