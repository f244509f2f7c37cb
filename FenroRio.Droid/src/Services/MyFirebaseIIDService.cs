/*
 * Registers this device's Firebase token with an Azure Notification Hub, tagged with the signed-in
 * user and the current application. When Firebase issues a new token, OnTokenRefresh stores it in
 * a static field and calls SendRegistrationToServer. That method reads hub settings from the
 * current application and loads the account if needed. Exceptions in either method are caught and
 * dropped, so a failed registration leaves no trace.
 */
using Android.App;
using Firebase.Iid;
using FenroRio.Services.Account;
using FenroRio.Services.Application;
using FenroRio.Services.Notification;
using WindowsAzure.Messaging;

namespace FenroRio.Droid.Services
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService, IMyFirebaseIIDService
    {
        private const string TAG = "MyFirebaseIIDService";
        private static NotificationHub Hub { get; set; }
        private static string Token { get; set; }

        public override void OnTokenRefresh()
        {
            try
            {
                Token = FirebaseInstanceId.Instance.Token;
                SendRegistrationToServer(Token);
            }
            catch (System.Exception)
            {
            }
        }

        // This is async void, so callers cannot await it. Nothing is registered when there is no
        // current application, or no user after the account is loaded.
        public async void SendRegistrationToServer(string token)
        {
            try
            {
                var appService = App.Resolve<ApplicationService>();
                if (appService?.CurrentApplication != null)
                {
                    // The static Hub is replaced on every call by a new instance built from the
                    // current application's hub name and connection string.
                    Hub = new NotificationHub(appService.CurrentApplication.Settings.AzureNotificationHubName, appService.CurrentApplication.Settings.AzureNotificationHubConnectionString, this);

                    var accountService = App.Resolve<AccountService>();
                    if (accountService.CurrentAccount == null)
                        await accountService.LoadAccount();

                    if (accountService?.CurrentAccount?.User != null)
                    {
                        // Example: user Id 42 and application Id 7 give the tags "userId:42" and
                        // "applicationId:7" alongside the email tag. A non-empty custom tag is
                        // appended as is.
                        var Tags = new System.Collections.Generic.List<string>()
                        {
                            "userId:" + accountService?.CurrentAccount?.User?.Id,
                            "userEmail:" + accountService?.CurrentAccount?.User?.Email,
                            "applicationId:" + appService?.CurrentApplication?.Id
                        };

                        if (!string.IsNullOrEmpty(appService?.CurrentApplication?.Customization?.NotificationCustomization?.CustomTag))
                            Tags.Add(appService.CurrentApplication.Customization.NotificationCustomization.CustomTag);

                        var regID = Hub.Register(token, Tags.ToArray()).RegistrationId;
                    }

                    accountService = null;
                    appService = null;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
