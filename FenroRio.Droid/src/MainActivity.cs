/*
 * Hosts the Xamarin.Forms app in a single Android activity. OnCreate sets up the UI plugins, the
 * barcode scanner, App Center, Firebase and the notification channel, then loads the shared App
 * held by MainApplication. OnStart and OnResume refresh the dark-mode preference from the OS
 * theme. OnStart initializes the App until it reports itself initialized. OnResume and OnNewIntent
 * send notification intents to the notification detail page. Back presses go to shared code
 * through BootStrapper, whose three-state answer decides what Android does with them.
 */
using System;
using System.Threading.Tasks;

using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Runtime;
using CarouselView.FormsPlugin.Android;
using FFImageLoading.Forms.Droid;
using FenroRio.DI;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.UI;
using FenroRio.ViewModels;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Microsoft.WindowsAzure.MobileServices;
using Naylah.Xamarin.Common;
using Naylah.Xamarin.Security.Permissions;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing.Mobile;

namespace FenroRio.Droid
{
    [Activity(Label = "Salon Market", Icon = "@drawable/ic_LorreTo_launcher", MainLauncher = true, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;
        /// <summary>
        /// Set in OnCreate, so it refers to the most recently created instance of this activity.
        /// </summary>
        internal static MainActivity Instance { get; private set; }

        /// <summary>
        /// Forwards every result to both the permissions plugin and the ZXing handler, so a request
        /// made by either one can complete; an exception from the first handler means the second is
        /// not called.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                ZXing.Net.Mobile.Android.PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Zallevia ignores the hardware back key. True lets Android go back, null closes the
        /// activity except in CompanyApp1 and CompanyApp6, and false leaves the press consumed.
        /// </summary>
        public override async void OnBackPressed()
        {
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Zallevia)
                return;

            // The method is async void, so the system regards the press as handled at once;
            // Android's default back navigation only happens through the explicit base call below,
            // after shared code has answered.
            bool? userHandlingBackHardwarePressed = await BootStrapper.CallHardwareBackPressed();

            if (userHandlingBackHardwarePressed == true)
            {
                base.OnBackPressed();
            }
            else if (userHandlingBackHardwarePressed == null
                && CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.CompanyApp1
                && CompanyAppInfo.CompanyAppSelected != CompanyAppInfo.CompanyApp.CompanyApp6)
            {
                Finish();
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            Instance = this;

            // These must be set before base.OnCreate, because FormsAppCompatActivity reads them
            // while it creates the activity.
            ToolbarResource = Resource.Layout.toolbar;
            TabLayoutResource = Resource.Layout.tabs;

            base.OnCreate(bundle);

            if (Convert.ToInt32(Android.OS.Build.VERSION.Sdk) <= 17) //17=API Level 4.2.2
            {
                SetTheme(Android.Resource.Style.ThemeHoloLight);
            }

            // Forms must be initialized before the renderer and plugin setup that follows, and
            // before LoadApplication.
            global::Xamarin.Forms.Forms.Init(this, bundle);

            // The activity is resolved through Forms.Context each time a dialog is shown, not
            // captured here.
            UserDialogs.Init(() => (Activity)Forms.Context);

            ActionSheetConfig.DefaultUseBottomSheet = true;

            CurrentPlatform.Init();

            CachedImageRenderer.Init(true);

            CarouselViewRenderer.Init();

            // Initialize ZXing
            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            MobileBarcodeScanner.Initialize(Application);

            //Xamarin Essentials Initialization
            Xamarin.Essentials.Platform.Init(this, bundle);

            // App Center Crash Analytics and more 
            AppCenter.Start("<APP_CENTER_APP_SECRET>",
                              typeof(Analytics), typeof(Crashes));

            // CurrentApp is static, so when the activity is recreated it reuses the App already
            // built instead of creating a second one.
            if (MainApplication.CurrentApp == null)
            {
                MainApplication.CurrentApp = new App();
            }

            Firebase.FirebaseApp.InitializeApp(this);

            CreateNotificationChannel();

            // Only the exact value "Notification" sets the flag, which the App reads to open the
            // notification page once it loads.
            string notificationType = Intent.GetStringExtra("NotificationType");

            if (!string.IsNullOrEmpty(notificationType))
            {
                if (notificationType == "Notification")
                {
                    App.AppInfo.OpenNotificationPage = true;
                }
            }

            LoadApplication(MainApplication.CurrentApp);
        }

        /// <summary>
        /// With LaunchMode.SingleTop, an intent for an activity already on top arrives here instead
        /// of creating a new activity.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            // Replacing Intent lets the following OnResume read the new extras.
            Intent = intent;

            string notificationType = intent.GetStringExtra("NotificationType");

            if (!string.IsNullOrEmpty(notificationType))
            {
                if (notificationType == "Notification")
                {

                    // The app is already loaded at this point, so navigation happens immediately
                    // rather than through the startup flag used in OnCreate.
                    App.Resolve<NotificationsViewModel>().NavigateToNotificationDetailCommand.Execute(null);
                }
            }
        }


        protected override async void OnResume()
        {
            base.OnResume();

            await SetTheme();

            Bundle extras = Intent.Extras;


            // The extra is removed after use, so later resumes with the same Intent do not
            // navigate a second time.
            if (extras != null && extras.ContainsKey("FenroRiolicationUserNotificationId"))
            {
                string applicationUserNotificationId = extras.GetString("FenroRiolicationUserNotificationId");

                // The id is stored in the static NotificationData before the command runs so the
                // detail page can read it.
                NotificationDetailViewModel.NotificationData.Id = applicationUserNotificationId;

                Intent.RemoveExtra("FenroRiolicationUserNotificationId");

                App.Resolve<NotificationsViewModel>().NavigateToNotificationDetailCommand.Execute(null);
            }
        }

        protected override async void OnStart()
        {
            base.OnStart();

            await SetTheme();

            // OnStart runs each time the activity becomes visible; the Initialized check limits
            // InitializeApp to calls made before the App reports itself ready. CurrentApp is
            // already set because OnCreate runs before OnStart.
            if (!MainApplication.CurrentApp.Initialized)
            {
                await MainApplication.CurrentApp.InitializeApp();
            }
        }

        /// <summary>
        /// On API level 8 or lower IsDarkMode is left as it was. If reading the OS theme fails, the
        /// app falls back to the light theme.
        /// </summary>
        private async Task SetTheme()

        {
            try
            {
                if ((int)Android.OS.Build.VERSION.SdkInt <= 8)
                {
                    return;
                }

                FenroRio.Services.UI.Theme theme = await DependencyService.Get<IEnvironment>().GetOperatingSystemTheme();

                PreferenceService.IsDarkMode = theme == FenroRio.Services.UI.Theme.Dark;
            }
            catch (Exception ex)
            {
                PreferenceService.IsDarkMode = false;
            }
        }

        protected override void OnDestroy()
        {

            base.OnDestroy();


        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// Notification channels only exist from API 26 onward. Creating a channel with an existing
        /// id again does not add a second channel. The id used here is "DefaultChannel".
        /// </summary>
        void CreateNotificationChannel()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt < 26)
                {
                    return;
                }

                var channelName = "Default";
                var channelDescription = "Default messages channel";

                var channel = new NotificationChannel("DefaultChannel", channelName, NotificationImportance.Default)
                {
                    Description = channelDescription,

                };

                var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(channel);

            }
            catch (Exception ex)
            {
            }


        }
    }
}
