/*
 * Decides whether an icon is visible from its name string, with the converter parameter selecting
 * the mode. In "awesome" mode the result is true unless the name contains http, so a URL gives
 * false. In any other mode the result is true only for a non-empty name.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class IconSourceToVisibilityConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string iconName = (string)value;

            // A non-string parameter makes this cast throw.
            if ((string)parameter == "awesome")
            {
                if (!String.IsNullOrEmpty(iconName) && iconName.Contains("http"))
                {
                    return false;
                }
                return true;
            }

            if (String.IsNullOrEmpty(iconName))
            {
                return false;
            }
            return true;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
