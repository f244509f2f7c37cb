/*
 * Declares a single method that takes a registration token string.
 */
namespace FenroRio.Services.Notification
{
    public interface IMyFirebaseIIDService
    {
        void SendRegistrationToServer(string token);
    }
}
