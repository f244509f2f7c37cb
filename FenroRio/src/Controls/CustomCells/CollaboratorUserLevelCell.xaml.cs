/*
 * Renders a collaborator's user level as a shadowless framed card. The identity text sits on the
 * left and the level sits on the right as a badge with the accent colour. Both labels bind to a
 * CollaboratorUserLevel binding context, and a converter turns the level value into display text.
 */
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroRio.Controls.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class CollaboratorUserLevelCell : ViewCell
    {
        public CollaboratorUserLevelCell()
        {
            var mainGrid = new Grid()
            {
                ColumnSpacing = 10,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        // The star column takes whatever width the auto column leaves, so a long
                        // identity is truncated instead of pushing the badge out of view.
                        Width = GridLength.Star,
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto,
                    },
                },
            };

            var lblDescription = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation,
            })
            {
                // With one line and tail truncation, text that overflows ends with an ellipsis.
                MaxLines = 1,
            };

            lblDescription.SetBinding(Label.TextProperty, Binding.Create<CollaboratorUserLevel>(x => x.Identity));

            var lblLevel= new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.OnAccentColor,
            });

            lblLevel.SetBinding(Label.TextProperty, Binding.Create<CollaboratorUserLevel>(x => x.Level, converter: new CollaboratorUserLevelPresentationConverter()));

            // The label is wrapped in a stack so that the 5-unit padding shows the accent
            // background around the text as a badge.
            var lblLevelBorder = new StackLayout
            {
                Padding = 5,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children =
                {
                    lblLevel,
                }
            };

            // The arguments are column then row: column 0 is the star column and column 1 is the
            // auto column, both in row 0.
            mainGrid.Children.Add(lblDescription, 0, 0);
            mainGrid.Children.Add(lblLevelBorder, 1, 0);

            View = new CustomFrameSimple()
            {
                HasShadow = false,
                Content = mainGrid,
            };
        }
    }
}
