/*
 * Platform hooks for refreshing the push token and for push registration.
 */
namespace FenroRio.Services.Notification
{
    public interface INotificationHubHelper
    {
        void RefreshToken();
    }

    public interface IPushService
    {
        void Register();
    }
}
