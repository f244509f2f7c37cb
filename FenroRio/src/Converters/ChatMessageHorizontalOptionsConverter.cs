using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Places the user's own chat messages on the right and the others on the left.
	/// </summary>
	public class ChatMessageHorizontalOptionsConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool sentBySelf && sentBySelf ? LayoutOptions.End : LayoutOptions.Start;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
