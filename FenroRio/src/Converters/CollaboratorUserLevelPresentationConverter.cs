using System;
using System.Globalization;
using System.Linq;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
	/// <summary>
	/// Shows a collaborator level by its Portuguese name, taken from the level list of the editor.
	/// </summary>
	public class CollaboratorUserLevelPresentationConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is CollaboratorUserLevelType level))
				return string.Empty;
			return new CollaboratorUserLevelViewModelParameter().CollaboratorUserLevelPresentationList
				.FirstOrDefault(x => x.Level == level)?.Name ?? level.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
