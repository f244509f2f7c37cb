/*
 * Handles push notification callbacks. A new token is registered with the installation service,
 * together with a platform name picked from the running OS, and unregistration removes it; both
 * calls swallow any exception. Received messages and errors are ignored, and every notification is
 * allowed to show. A separate class holds constant keys and default channel names for
 * notifications.
 */
using Newtonsoft.Json.Linq;
using System;
using Xamarin.Forms;

namespace FenroRio.Core.Notification
{
    public class CrossPushNotificationListener
    {
        #region Methods 
        public async void OnMessage(JObject values)
        {

        }

        /// <summary>
        /// As async void, this cannot be awaited by its caller, and registration errors never reach
        /// the caller because the catch below discards them.
        /// </summary>
        public async void OnRegistered(string token)
        {
            try
            {
                await App.Resolve<Services.Notification.NotificationInstalationService>().Register(token, PushPlatformHelper.GetPushPlatform(), null);
            }
            catch (Exception)
            { }
        }

        public async void OnUnregistered()
        {
            try
            {
                // Unregister for push notifications.
                await App.Resolve<Services.Notification.NotificationInstalationService>().Unregister();
            }
            catch (Exception)
            { }
        }

        public void OnError(string message)
        {

        }

        /// <summary>
        /// Returns true unconditionally, so every incoming notification is shown.
        /// </summary>
        public bool ShouldShowNotification()
        {
            return true;
        }

        #endregion
    }

    public static class PushPlatformHelper
    {
        public static string GetPushPlatform()
        {
            // Returned as an empty string when the OS is none of the three platforms checked
            // below.
            string platform = string.Empty;

            if (Device.OS == TargetPlatform.Android)
                return platform = "gcm";
            else if (Device.OS == TargetPlatform.iOS)
                return platform = "apns";
            else if (Device.OS == TargetPlatform.Windows)
                return platform = "wns";
            else
                return platform;
        }
    }
}

namespace FenroRio.Services.Notification
{
    public class NotificationKeys
    {
        // Notification keys
        public const String PushNotificationIdKey = "FenroRiolicationUserNotificationId";
        public const String NotificationType = "Notification";
        public const String DefaultNotificationChannelName = "Default";
        public const String DefaultNotificationChannelId = "DefaultChannel";


    }
}
