/*
 * Maps a solicitation status to a Portuguese label.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class SolicitationStatusConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// A null or non-enum value throws and yields an empty string.
				var status = (Solicitation.SolicitationStatus)value;

				switch (status)
				{
					case Solicitation.SolicitationStatus.Approved:
						return "Aprovado";
					case Solicitation.SolicitationStatus.Refused:
						return "Recusado";
					// Every status other than Approved and Refused shows the in-analysis label.
					default:
						return "Em Análise";
				}
			}
			catch (Exception ex)
			{
				return string.Empty;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
