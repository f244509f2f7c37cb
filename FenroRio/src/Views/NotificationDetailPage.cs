/*
 * Shows one selected notification. The page title and description come from the notification, and
 * the sent date, turned into text, sits right-aligned under a divider. The bindings are built with
 * Binding.Create against the NotificationDetailViewModel type, so they resolve through the page's
 * binding context. The layout is wrapped in the white content loader.
 */
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Converters;
using Naylah.Xamarin.Converters.Comparer;
using Naylah.Xamarin.Extensions;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class NotificationDetailPage : ContentPageDataBase<NotificationDetailViewModel>
    {
        public override void OnCreate()
        {
            // The title path goes through SelectedNotification and then its Notification, so the
            // page title is only filled once a notification has been selected.
            SetBinding(Page.TitleProperty, Binding.Create<NotificationDetailViewModel>(x => x.SelectedNotification.Notification.Title));

            var lblDescription = new CustomLabel();
            lblDescription.SetBinding(Label.TextProperty, Binding.Create<NotificationDetailViewModel>(x => x.SelectedNotification.Notification.Description));

            var lblDate = new CustomLabel() { HorizontalTextAlignment = TextAlignment.End };
            // SentDate goes through DateTimeConverter, and the label shows whatever text that
            // converter produces.
            lblDate.SetBinding(Label.TextProperty, Binding.Create<NotificationDetailViewModel>(x => x.SelectedNotification.SentData.SentDate, converter: new DateTimeConverter()));

            var layout = new StackLayout()
            {
                Padding = 16,
                Spacing = 8,
                HorizontalOptions = LayoutOptions.Fill,
                Children =
                {
                    lblDescription,
                    new HeaderDivider(){BackgroundColor = App.Current.StyleKit.DividerColor },
                    lblDate
                }
            };

            this.SetContentLoader(layout, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        public NotificationDetailPage() : base(true)
        {
        }
    }
}
