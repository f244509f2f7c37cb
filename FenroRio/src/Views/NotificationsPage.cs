/*
 * Lists notifications with pull-to-refresh and overlays an icon that marks all of them as read.
 * Both views share the one grid cell, and the icon is aligned to the bottom-right corner so it
 * floats over the list.
 */
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using static FenroRio.Helpers.Icon;

namespace FenroRio.Views
{
    public class NotificationsPage : ContentPageDataBase<NotificationsViewModel>
    {
        public override void OnCreate()
        {
            Title = "Notificações";
            var grid = new Grid();
            grid.Children.Add(ListNotifications());
            grid.Children.Add(ButtonMark());

            Content = grid;
        }

        private View ListNotifications()
        {
            var listView = new CustomListView()
            {
                ItemTemplate = new DataTemplate(typeof(NotificationCell)),
                IsPullToRefreshEnabled = true
            };

            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(vm => vm.NotificationsList));
            listView.SetBinding(ListView.RefreshCommandProperty, CreateBinding(vm => vm.RefreshNotificationsCommand));

            // IsRefreshing follows IsBusy, so the refresh spinner stops once the view model clears
            // that flag. Any other work that sets IsBusy also shows the spinner.
            listView.SetBinding(ListView.IsRefreshingProperty, CreateBinding(vm => vm.IsBusy));

            return listView;
        }

        private View ButtonMark()
        {
            return new CustomImageIcon(FontAwesomeSolid.Stream,IconColor.Accent,NamedSize.Large)
            {
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(15),
                Behaviors =
                {
                    new TapViewBehavior()
                    {
                        // The command is read from Vm once, when the icon is built, and is not
                        // bound. A command replaced later on the view model is not picked up.
                        Command = Vm.MarkAllAsReadCommand
                    }
                }
            };
        }

        public NotificationsPage() : base(true)
        {
        }
    }
}
