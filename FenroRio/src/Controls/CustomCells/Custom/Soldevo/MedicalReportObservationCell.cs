/*
 * Shows one observation as a horizontal row: the message label is followed by the level label, 15
 * units apart with 5 of padding. Both labels bind one-way to the observation set as the cell's
 * context, so they reflect its current Message and Level values.
 */
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    public class MedicalReportObservationCell : ViewCell
    {
        public MedicalReportObservationCell()
        {
            // Tuple deconstruction creates the two labels and the layout in one statement, matched
            // by position.
            var (
                        observation, 
                        level,
                        stackLayout
                   ) = (
                            new Label
                            {
                                FontSize = 16,
                                TextColor = Color.Black
                            },
                            new Label
                            {
                                FontSize = 16,
                                TextColor = Color.Black
                            },
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 15,
                                Padding = 5
                            }
                        );

            observation.SetBinding(Label.TextProperty, Binding.Create<MedicalReportObservation>(o => o.Message));
            level.SetBinding(Label.TextProperty, Binding.Create<MedicalReportObservation>(o => o.Level));

            // Order of the adds sets left-to-right placement: message first, then level.
            stackLayout.Children.Add(observation);
            stackLayout.Children.Add(level);

            View = stackLayout;
        }
    }
}
