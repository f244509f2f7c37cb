/*
 * Maps a pet's sex enum to a Portuguese display label.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	public class PetSexConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// No try block: a null or non-enum value throws here. Any value other than Male or
			// Female shows the not-informed label.
			var val = (DataItemPetInfo.SexOptions)value;
			switch (val)
			{
				case DataItemPetInfo.SexOptions.Male:
					return "Macho";
				case DataItemPetInfo.SexOptions.Female:
					return "Fêmea";
				default:
					return "Não informado";
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
