/*
 * Maps a race to the instance with the same Id in the list passed as the parameter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Converters.Custom.Soldevo
{
	public class RaceFromListConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var race = (SoldevoRaceFull)value;
				var itemsSource = (IList<SoldevoRaceFull>)parameter;

				if (race != null && itemsSource != null)
				{
					// Returns the list's own instance, so a picker bound to that list finds its
					// selection by reference. If no Id matches, the first item is returned. A null
					// race or list returns the race unchanged, and a failed cast returns null.
					return itemsSource.Where(x => x.Id == race.Id).FirstOrDefault() ?? itemsSource.FirstOrDefault();
				}
				else
				{
					return race;
				}
			}
			catch (Exception ex)
			{
				return null;
			}
		}
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
