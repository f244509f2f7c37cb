/*
 * Renders one chat message as a cell: a rounded card holding the message text, with the message
 * date in small gray text beneath it. Every binding uses a string path, so it reads Text, Date and
 * SentBySelfUser from whatever item the cell's binding context is. The SentBySelfUser flag drives
 * both the card color and the side of the row that the card and the date sit on.
 */
using FenroRio.Converters;
using FenroRio.Controls;
using FenroRio.Helpers;
using Naylah.Xamarin.Controls.Customizations;
using Xamarin.Forms;

namespace FenroRio.Views.Custom
{
    public class ChatMessageOutgoingViewCell : ViewCell
    {
        public ChatMessageOutgoingViewCell()
        {
            var messageFrame = new ContentView
            {
                Content = new Label
                {
                    TextColor = App.Current.StyleKit.TextColorOfPrimaryColor,
                    HorizontalTextAlignment = TextAlignment.End,
                }.Assign(view => view.SetBinding(Label.TextProperty, "Text"))
            }.AsCardView().Assign(view => {
                view.Padding = 12;
                view.CornerRadius = 8;
                // The converter maps the flag to a color: true gives the style kit's PrimaryColor
                // and false gives its AccentColor.
                view.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SentBySelfUser", converter: new BoolToColorConverter(), converterParameter: new BoolToColorParameter { TrueColor = App.Current.StyleKit.PrimaryColor, FalseColor = App.Current.StyleKit.AccentColor }));
                // Alignment comes from the same flag, so the card moves to one side or the other
                // depending on who sent the message.
                view.SetBinding(View.HorizontalOptionsProperty, "SentBySelfUser", converter: new ChatMessageHorizontalOptionsConverter());
            });

            var messageDate = new Label
            {
                TextColor = Xamarin.Forms.Color.Gray,
                FontSize = 10,
                Margin = new Thickness(4, 0)
            }.Assign(view =>
            {
                view.SetBinding(Label.TextProperty, "Date");
                // Uses the same converter as the card, so the date always lines up under its own
                // message.
                view.SetBinding(View.HorizontalOptionsProperty, "SentBySelfUser", converter: new ChatMessageHorizontalOptionsConverter());
            });

            // The left padding of 5 adds to the horizontal margin of 12, so the left inset is 17
            // while the right inset is 12.
            var content = new StackLayout
            {
                Margin = new Thickness(12, 8),
                Spacing = 3,
                Children =
                {
                    messageFrame,
                    messageDate
                },
                Padding = new Thickness(5,0,0,0)
            };

            View = content;
        }
    }
}
