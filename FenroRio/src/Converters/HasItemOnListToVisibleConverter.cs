using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Visible when the bound collection has at least one item; null and non-collections hide.
	/// </summary>
	public class HasItemOnListToVisibleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			switch (value)
			{
				case ICollection collection:
					return collection.Count > 0;
				case IEnumerable enumerable when !(value is string):
					return enumerable.GetEnumerator().MoveNext();
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
