/*
 * Returns true only when the bound value is a boxed int equal to zero, and false for any other
 * int. A null or non-int value makes the unboxing throw, which is caught and also gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class ListEmptyVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return (int)value == 0 ? true : false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
