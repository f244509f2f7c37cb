using System;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Naylah.Core.Entities;
using Naylah.Xamarin.Converters;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    /// <summary>
    /// Row for a user notification; bindings and the tap handler expect an
    /// ApplicationUserNotification as binding context.
    /// </summary>
    public class NotificationCell : ViewCell
    {
        public NotificationCell() : base()
        {
            CustomLabel title = new CustomLabel(new CustomLabelParameter() { FontType = FontHelper.FontType.Bold});
            title.SetBinding(CustomLabel.TextProperty, Binding.Create<ApplicationUserNotification>(obj => obj.Notification.Title));

            CustomLabel body = new CustomLabel();
            body.SetBinding(CustomLabel.TextProperty, Binding.Create<ApplicationUserNotification>(obj => obj.Notification.Description));

            //Content Stack

            var contentStack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(16, 12, 16, 20),
                Spacing = 4
            };

            contentStack.Children.Add(title);
            contentStack.Children.Add(body);

            //Read indicator

            AbsoluteLayout.SetLayoutFlags(contentStack, AbsoluteLayoutFlags.All);
            // Proportional bounds of 0,0,1,1 make the text fill the whole absolute layout, so the
            // bell overlays it.
            AbsoluteLayout.SetLayoutBounds(contentStack, new Rectangle(0, 0, 1, 1));

            CustomImageIcon readIcon = new CustomImageIcon(FontAwesomeSolid.Bell, IconColor.Accent) { VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 0, 0, 0) };
            // The bell shows only while the notification is unread, as the converter inverts Read.
            readIcon.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<ApplicationUserNotification>(obj => obj.ReadData.Read, BindingMode.Default, new InversiveBooleanConverter()));

            var readIndicatorLayout = new AbsoluteLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(8, 0, 8, 0)
            };
            readIndicatorLayout.Children.Add(readIcon);

            AbsoluteLayout.SetLayoutFlags(readIndicatorLayout, AbsoluteLayoutFlags.PositionProportional);
            // X of 1 pins the bell to the right edge and y of 0.2 places it near the top, at its
            // own size.
            AbsoluteLayout.SetLayoutBounds(readIndicatorLayout, new Rectangle(1, 0.2, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            var absoluteLayout = new AbsoluteLayout()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            absoluteLayout.Children.Add(contentStack);
            absoluteLayout.Children.Add(readIndicatorLayout);

            //All content

            ContentView contentView = new ContentView()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Content = absoluteLayout
            };
            
            var stack = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Padding = new Thickness(0, 4, 0, 0),
            };

            stack.Children.Add(contentView);
            // The tap is handled on the outer stack so it covers the padding and the bell area
            // too.
            stack.Behaviors.Add(new TapViewBehavior() { Command = new Command(async () => {

                // Direct cast: a context of another type throws here instead of silently doing
                // nothing.
                var dataObj = (ApplicationUserNotification)BindingContext;
                var notificationsVM = App.Resolve<NotificationsViewModel>();

                // A missing type is treated like a plain message and opens the detail page; any
                // other type navigates to its related content.
                if (dataObj.Notification.Type == null || dataObj.Notification.Type == ApplicationNotificationType.Message)
                {
                    // Runs the command without waiting, unlike the awaited branch below.
                    notificationsVM.NavigateToNotificationDetailCommand.Execute(dataObj.Id);
                }
                else
                {
                    await notificationsVM.NavigateToType(dataObj.Id);
                }
            }), });

            View = stack;         
        }
    }
}
