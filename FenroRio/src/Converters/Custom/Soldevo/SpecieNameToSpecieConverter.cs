/*
 * Maps a species to the item in the parameter list whose name matches regardless of case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Converters.Custom.Soldevo
{
	public class SpecieNameToSpecieConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// A null value throws here, and a null Name on a list item throws in the
				// comparison. Both exceptions are caught and produce string.Empty.
				var specieName = ((SoldevoSpecie)value).Name;
				var itemsSource = (IList<SoldevoSpecie>)parameter;

				if (specieName != null && itemsSource != null)
				{
					// When no name matches, the first item in the list is returned. A null name or
					// null list returns null.
					return itemsSource.Where(x => x.Name.ToUpper() == specieName.ToUpper()).FirstOrDefault() ?? itemsSource.FirstOrDefault(); ;
				}
				else
				{
					return null;
				}
			}
			catch (Exception ex)
			{
				return string.Empty;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return string.Empty;
		}
	}
}
