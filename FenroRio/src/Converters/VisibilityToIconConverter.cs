/*
 * Chooses the toolbar icon from a search-mode flag.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using FenroRio.Controls;
using static FenroRio.Helpers.Icon;

namespace FenroRio.Converters
{
	public class VisibilityToIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// A non-bool value throws. False gives the search icon and true gives the times icon,
			// both in OnPrimaryColor, with a new icon built on each call.
			var isSearchMode = (bool)value;
			return isSearchMode == false
				? new CustomImageIcon(FontAwesomeSolid.Search, IconColor.OnPrimaryColor)
				: new CustomImageIcon(FontAwesomeSolid.Times, IconColor.OnPrimaryColor);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
