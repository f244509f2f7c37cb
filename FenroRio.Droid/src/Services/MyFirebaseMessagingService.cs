/*
 * Turns incoming Firebase messages into a local notification that reopens MainActivity.
 * OnMessageReceived takes the title and body from the message's notification payload when one is
 * present, and otherwise from the data keys "title" and "subtitle". It passes them to
 * SendNotification, which builds and posts the notification. Both methods catch and drop every
 * exception.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;
using FenroRio.Services.Application;

namespace FenroRio.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        private const string TAG = "MyFirebaseMsgService";

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                var messageBody = string.Empty;
                // This fixed default title is kept when there is neither a notification payload
                // nor a "title" data key.
                var title = "Contoso Store";

                var notification = message.GetNotification();

                if (notification != null)
                {
                    messageBody = string.IsNullOrEmpty(notification?.Body) ? string.Empty : notification.Body;
                    // A null or empty payload title passes through here and is later replaced by
                    // the current application's name.
                    title = notification.Title;
                }
                else
                {
                    foreach (var item in message.Data)
                    {
                        if (item.Key == "title")
                        {
                            title = item.Value;
                        }
                        else if (item.Key == "subtitle")
                        {
                            messageBody = item.Value;
                        }
                    }
                }

                SendNotification(messageBody, title);
            }
            catch (System.Exception)
            {
            }
        }

        private void SendNotification(string messageBody, string title)
        {
            try
            {
                // ClearTop with SingleTop delivers the intent to an existing MainActivity at the
                // top of the stack instead of stacking a new one. The NotificationType extra marks
                // the intent as coming from a notification.
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                intent.AddFlags(ActivityFlags.SingleTop);
                intent.PutExtra("NotificationType", "Notification");
                intent.SetAction(Intent.ActionMain);
                intent.AddCategory(Intent.CategoryLauncher);
                // Request code 0 with UpdateCurrent reuses one pending intent and refreshes its
                // extras each time.
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);

                if (string.IsNullOrEmpty(title))
                {
                    var appService = App.Resolve<ApplicationService>();
                    title = appService.CurrentApplication.Name;
                }

                var iconNotification = ApplicationInfo.Icon;
                // The notification icon resource is looked up by name through reflection. If the
                // field is missing or its value is zero, the application icon is used.
                var drawableField = typeof(Resource.Drawable).GetField("ic_BoutiquedoProfissional_notification");
                if (drawableField != null)
                {
                    var value = (int)drawableField.GetValue(null);
                    if (value != 0)
                        iconNotification = value;
                }

                // On Android 8 and later, the notification appears only if a channel with the id
                // "DefaultChannel" exists.
                var notificationBuilder = new NotificationCompat.Builder(this)
                .SetSmallIcon(iconNotification)
                .SetContentTitle(title)
                .SetContentText(messageBody)
                .SetAutoCancel(true)
                .SetSound(defaultSoundUri)
                .SetChannelId("DefaultChannel")
                .SetContentIntent(pendingIntent);

                var notificationManager = NotificationManager.FromContext(this);
                // A fixed id of 0 means each new notification replaces the previous one instead of
                // adding another.
                notificationManager.Notify(0, notificationBuilder.Build());
            }
            catch (System.Exception)
            {
            }
        }
    }
}
