using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	
	/// <summary>
	/// Esse converte é usado para habilitar, desabilitar um component para edição de itens do financial
	/// </summary>
	public class FinancialRequestStatusToVisibleConverter : IValueConverter
	{

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Editing is allowed only while the request is awaiting; a null value throws on the
			// cast.
			return (FinancialRequestStatus)value == FinancialRequestStatus.Awaiting;

		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
