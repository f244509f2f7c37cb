/*
 * Reports whether an activity's list of action data items contains the action type given as the
 * converter parameter. Any failed cast, or a missing activity or list, is caught and yields false
 * instead of an exception.
 */
using System;
using System.Globalization;
using System.Linq;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class ActionTypeDataitemToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var dataitem = (CustomizationVisible)value;
                var targetAction = (ActivityVisible.ActionTypeDataitem)parameter;



                // An empty ActionDataItem list gives false.
                return dataitem.Activity.ActionDataItem.Any(x => x == targetAction);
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
