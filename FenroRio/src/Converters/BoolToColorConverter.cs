/*
 * Turns a bool binding value into one of two colors taken from a BoolToColorParameter passed as
 * the converter parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenroRio.Converters
{


    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // A parameter of any other type makes this cast throw. Only a null parameter falls
            // back to green for true and red for false.
            var input = (BoolToColorParameter)parameter;
            if (input == null)
            {
                input = new BoolToColorParameter();
                input.TrueColor = Color.Green;
                input.FalseColor = Color.Red;
            }

            var param = input as BoolToColorParameter;

            // The value must be a bool; a null or non-bool value throws here.
            return (bool)value ? param.TrueColor : param.FalseColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BoolToColorParameter
    {
        public Color TrueColor { get; set; }
        public Color FalseColor { get; set; }

    }
}
