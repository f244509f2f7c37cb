/*
 * Shows one WeekConfigurationTimeOperating as a single horizontal row, with fixed captions
 * followed by labels bound to DayOfWeek, StartIn and EndIn of the cell's BindingContext.
 */
using System;
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;

namespace FenroRio.Controls.CustomCells
{
    public class WeekTimeOperatingCell : ViewCell
    {
        public WeekTimeOperatingCell()
        {

            // Each value label is centered in both directions so its text lines up with the
            // vertically centered captions beside it.
            var dayNameBinding = new Label { Text = DateTime.Now.ToString() , VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            dayNameBinding.SetBinding(Label.TextProperty, Binding.Create<WeekConfigurationTimeOperating>(x => x.DayOfWeek));

            var startInBinding = new Label { Text = DateTime.Now.ToString() , VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            startInBinding.SetBinding(Label.TextProperty, Binding.Create<WeekConfigurationTimeOperating>(x => x.StartIn));

            var endInBinding = new Label { Text = DateTime.Now.ToString() , VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center};
            endInBinding.SetBinding(Label.TextProperty, Binding.Create<WeekConfigurationTimeOperating>(x => x.EndIn));

            // Children are laid out left to right in this order, so each caption sits just before
            // its value: day, start, then end after the plus sign. The margin of 12 applies only
            // on the left and right.
            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 5,
                Margin = new Thickness(12, 0 ),
                Children =
                {
                    new Label { Text = "Dia: " , VerticalTextAlignment = TextAlignment.Center},
                    dayNameBinding,
                    new Label { Text = "Entre: " , VerticalTextAlignment = TextAlignment.Center},
                    startInBinding,
                    new Label { Text = "+ " , VerticalTextAlignment = TextAlignment.Center},
                    endInBinding ,
                }
            };

            // The row itself becomes the cell's view, with no frame around it, unlike the
            // card-style cells.
            View = stackLayout;
        }
    }
}
