/*
 * Chooses a cell template for each chat list item by its IsIncoming flag and defines the incoming
 * message cell. Incoming messages become a left-aligned dark card holding the message text, with a
 * small gray date beneath.
 */
using FenroRio.Controls;
using FenroRio.Core.Data.DataModels;
using Naylah.Xamarin.Controls.Customizations;
using Xamarin.Forms;

namespace FenroRio.Views.Custom
{
    public class ChatMessageDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Built once in the constructor so every call returns the same instances, which ListView's
        /// RecycleElement caching requires of a template selector.
        /// </summary>
        readonly DataTemplate incomingDataTemplate;
        readonly DataTemplate outgoingDataTemplate;

        public ChatMessageDataTemplateSelector()
        {
            // Retain instances!
            incomingDataTemplate = new DataTemplate(typeof(ChatMessageIncomingViewCell));
            outgoingDataTemplate = new DataTemplate(typeof(ChatMessageOutgoingViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var chatMessageVm = item as ChatMessage;
            // Items that are not ChatMessage get no template.
            if (chatMessageVm == null)
                return null;

            return (!chatMessageVm.IsIncoming) ? outgoingDataTemplate : incomingDataTemplate;
        }
    }

    public class ChatMessageIncomingViewCell : ViewCell
    {
        public ChatMessageIncomingViewCell()
        {

            var label1 = new Label{ TextColor = App.Current.StyleKit.TextColorOfPrimaryColor, HorizontalTextAlignment = TextAlignment.Start};
            // String paths bind against the ChatMessage item: Text here, Date below.
            label1.SetBinding(Label.TextProperty, "Text");

            var cardView = new ContentView() { Content = label1 }.AsCardView();
            cardView.HorizontalOptions = LayoutOptions.Start;
            cardView.BackgroundColor = App.Current.StyleKit.PrimaryColorDark;
            cardView.Padding = 12;
            cardView.CornerRadius = 8;

            var label2 = new Label { TextColor = Color.Gray, FontSize = 10, Margin = new Thickness(4,0), HorizontalTextAlignment = TextAlignment.Start};
            label2.SetBinding(Label.TextProperty, "Date");



            // The 40-unit right padding stops the incoming card from spanning the full width.
            var stack = new StackLayout { Spacing = 3, Margin = new Thickness(12, 8), Children = { cardView, label2 }, Padding = new Thickness(0, 0, 40, 0) };

            View = stack;
        }
    }
}
