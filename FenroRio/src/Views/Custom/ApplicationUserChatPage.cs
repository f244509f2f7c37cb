/*
 * Lays out a chat screen as a two-row grid, with a message list filling the space above and a send
 * bar sized to its content below. The list draws each message through
 * ChatMessageDataTemplateSelector, reloads via pull-to-refresh into LoadMoreChatMessagesCommand,
 * and ties its refresh state to IsLoading. Typing is bound two-way to MessageToSend, and both the
 * send button and the entry's Completed event run SendChatMessageCommand. On each appearance the
 * page hands the view model a callback that scrolls to the newest message.
 */
using Acr.UserDialogs;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.Services.Http;
using FenroRio.ViewModels.Custom;
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Helpers;
using Xamarin.Forms;

namespace FenroRio.Views.Custom
{
    public class ApplicationUserChatPage:ContentPageDataBase<ApplicationUserChatViewModel>
    {
        /// <summary>
        /// Kept as a field because the scroll callback set in OnAppearing needs it after the layout
        /// is built.
        /// </summary>
        ListView listViewMessages;

        public ApplicationUserChatPage():base(false, navigationBarButtonVisible:false)
        {
            Title = "Chat";            
        }

        /// <summary>
        /// Builds the whole layout. listViewMessages stays null until this runs.
        /// </summary>
        public override void OnCreate()
        {
            Content = GetCenterLayout();
        }

        View GetCenterLayout()
        {
            var mainGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };


            // RecycleElement reuses cells, which is why the template selector returns fixed
            // template instances.
            listViewMessages = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new ChatMessageDataTemplateSelector(),
                SeparatorColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = true
            };

            listViewMessages.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.ChatMessages));
            listViewMessages.SetBinding(ListView.RefreshCommandProperty, CreateBinding(x => x.LoadMoreChatMessagesCommand));
            // The list's refresh indicator follows IsLoading.
            listViewMessages.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsLoading));

            var loadingActivityIndicator = new ActivityIndicator
            {
                HeightRequest = 40,
                WidthRequest = 40,
                Color = StyleKit.PrimaryColor,
                BackgroundColor = Color.Transparent,
            };
            loadingActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsLoading));
            loadingActivityIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var loadingMessageLabel = new Label { Text = "Atualizando Mensagens", HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            loadingMessageLabel.SetBinding(Label.IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var loadingLayout = new ContentView
            {
                Padding = new Thickness(12),
                Content = new StackLayout
                {
                    Children =
                    {
                        loadingActivityIndicator,
                        loadingMessageLabel
                    }
                }
            };
            loadingLayout.SetBinding(ContentView.IsVisibleProperty, CreateBinding(x => x.IsLoading));

            // Adds 6 units of empty space below the last message.
            listViewMessages.Footer = new ContentView() { HeightRequest = 2 * 3 };

            listViewMessages.AsNoSelectable((i, g) => { });


            mainGrid.Children.Add(listViewMessages, 0, 0);
            var messageSendLayout = new Grid { Padding = 2 * 3, BackgroundColor = App.Current.StyleKit.PrimaryColorDark, ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } } };
            var messageEntry = new Entry { TextColor = App.Current.StyleKit.TextColorOfPrimaryColor, BackgroundColor = Color.Transparent, Placeholder = "Escreva sua mensagem...", PlaceholderColor = Color.LightGray };
            messageEntry.SetBinding(Entry.TextProperty, CreateBinding(x => x.MessageToSend, BindingMode.TwoWay));
            // Pressing return sends without using the button. Execute is called directly with a
            // null parameter and without a CanExecute check.
            messageEntry.Completed += (s, e) => Vm.SendChatMessageCommand.Execute(null);
            // A MinimumWidthRequest of 60 keeps the auto-sized column from shrinking the button
            // below that width.
            var sendMessageButton = new Button { Text = "Enviar", MinimumWidthRequest = 2 * 30 };
            sendMessageButton.SetBinding(Button.CommandProperty, CreateBinding(x => x.SendChatMessageCommand));
            messageSendLayout.Children.Add(messageEntry, 0, 0);
            messageSendLayout.Children.Add(sendMessageButton, 1, 0);


            mainGrid.Children.Add(messageSendLayout, 0, 1);

            return mainGrid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reassigned on every appearance, replacing any earlier delegate. The callback
            // captures this page's list view, so it relies on GetCenterLayout having already
            // created it.
            Vm.RefreshScrollDown = () => {
                // The guard avoids indexing at -1 on an empty list. With 5 messages it scrolls to
                // index 4, aligned to the list's end with no animation.
                if (Vm.ChatMessages.Count > 0)
                {
                    // Marshalled to the main thread so the callback can be invoked from any
                    // thread, since ListView scrolling must run on the UI thread.
                    Device.BeginInvokeOnMainThread(() => listViewMessages.ScrollTo(Vm.ChatMessages[Vm.ChatMessages.Count - 1], ScrollToPosition.End, false));
                }
            };
        }
    }
}
