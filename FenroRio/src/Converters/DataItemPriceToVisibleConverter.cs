/*
 * Shows a price only when the price info exists, is marked visible and has a final price above
 * zero. A visible price of 0, or a negative one, stays hidden.
 */
using System;
using System.Globalization;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;

namespace FenroRio.Converters
{
    public class DataItemPriceToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of another type makes this cast throw, while null passes the cast and yields
            // false.
            var model = (DataItemPriceInfo)value;
            if (model != null && model.PriceVisible)
            {
                if (model.FinalPrice <= 0) return false;
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
