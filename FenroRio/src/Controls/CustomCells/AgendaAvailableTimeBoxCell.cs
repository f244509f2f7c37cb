/*
 * Builds a list cell that shows one available agenda slot as its start time. The whole binding
 * context, a DateTimeZonePeriod, is bound to one centred label, and the nested converter turns the
 * period into that text. The converter works in one direction only, so the binding is OneWay.
 */
using System;
using FFImageLoading.Forms;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Views;
using Naylah.Xamarin.Views.ListViewCellCustom;
using Naylah.Xamarin.Views.Xaml;
using Xamarin.Forms;
using Syncfusion.SfRating.XForms;

namespace FenroRio.Controls.CustomCells
{
    public class AgendaAvailableTimeBoxCell : ViewCell
    {
        public AgendaAvailableTimeBoxCell()
        {
            var lbGrupoCama = new Label {
                Text = DateTime.Now.ToString(),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            // Path "." binds to the cell's whole BindingContext rather than to a property of it,
            // so the converter receives the period object itself.
            lbGrupoCama.SetBinding(Label.TextProperty, new Binding(".", BindingMode.OneWay, new AgendaAvailableTimeBoxCellDateTimeZonePeridToPresentationConverter()));

            var stackRoot = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 5.0,
                Margin = new Thickness(12, 0, 12, 0),
                Children = { lbGrupoCama }
            };

            View = stackRoot;
        }

        public class AgendaAvailableTimeBoxCellDateTimeZonePeridToPresentationConverter : IValueConverter
        {

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // A context that is not a DateTimeZonePeriod, including null, yields null.
                // Otherwise the start is formatted on a 24-hour clock, so a start at 9:05 PM
                // becomes "21:05".
                var order = value as DateTimeZonePeriod;
                if (order == null) return null;
                return order.Start.DateTime.ToString("HH:mm");
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
