/*
 * Maps an order status to a Portuguese label.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class SalesOrderStatusToStringConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Non-status input yields an empty nullable, which boxes to null and is returned as
			// null.
			var status = value as FinancialRequestStatus?;
			if (status.HasValue)
			{
				switch (status.Value)
				{
					case FinancialRequestStatus.None:
						return "Nenhum";
					case FinancialRequestStatus.Open:
						return "Aberto";
					case FinancialRequestStatus.Progress:
						return "Em Progresso";
					case FinancialRequestStatus.Cancelled:
						return "Cancelado";
					case FinancialRequestStatus.Closed:
						return "Finalizado";
					case FinancialRequestStatus.Approved:
						return "Aprovado";
					default:
						break;
				}
			}
			// An enum value not listed returns the boxed enum itself, not a string.
			return status;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
