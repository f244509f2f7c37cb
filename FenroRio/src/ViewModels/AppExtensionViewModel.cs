/*
 * Runs the app's startup sequence in LoadData. It first hooks account and application events
 * (re-hooking is harmless), then loads application data and tries a background sign-in. After that
 * it configures the app phase, refreshes the cached subscription solutions and, when no user is
 * signed in, records that the sign-in question was handled. The event handlers register or
 * unregister push notifications on sign-in and sign-out, and retheme the app when the selected
 * application changes. Errors escaping LoadData are shown in a dialog.
 */
using Acr.UserDialogs;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Extensions;
using FenroRio.Database;
using FenroRio.Platform;
using FenroRio.Services.Account;
using FenroRio.Services.Dialog;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.Subscription;
using FenroRio.ViewModels.Base;
using Plugin.PushNotification;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRio.ViewModels
{
    public class AppExtensionViewModel : FenroRioViewModelBase
    {

        public enum StartupType
        {
            LoginRegister,
            Main
        }
        public SQLiteConnection connection { get; set; }

        public SubscriptionSolutionService SubscriptionSolutionService { get; set; }

        private ICacheService cacheService;
        #region Constructor
        public AppExtensionViewModel(ICacheService _cacheService,
            SubscriptionSolutionService _subscriptionSolutionService)
        {
            cacheService = _cacheService;
            SubscriptionSolutionService = _subscriptionSolutionService;
        }
        #endregion

        #region Methods
        public async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                await ConfigureAppServices();
                await LoadFenroRio();
                // LoadUser runs after LoadFenroRio because sign-in depends on the loaded app data.
                bool userSigned = await LoadUser();
                await LoadApplication();
                await ReloadDataBase();
                // CheckAskForSignIn runs only when LoadUser reported no signed-in user.
                if (!userSigned)
                    await CheckAskForSignIn();

            }
            catch (Exception ex)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Skips the refresh when the application has no company Id. The cache is replaced only
        /// when the service returns at least one entry and RemoveAll succeeds, so an empty or null
        /// result keeps the previously cached solutions.
        /// </summary>
        private async Task ReloadDataBase()
        {
            //reload de subscription 
            if (string.IsNullOrEmpty(CurrentApplication?.CompanyInformation?.CompanyId))
                return;

            List<SubscriptionSolutionApp> subscriptionSolutions = await SubscriptionSolutionService.GetAllByCompanyId(CurrentApplication.CompanyInformation.CompanyId);
            if (subscriptionSolutions?.Count > 0)
            {
                if (await SubscriptionSolutionCachedService.RemoveAll())
                {
                    await SubscriptionSolutionCachedService.Save(subscriptionSolutions.ToBase());
                }
            }
        }

        public async Task CheckAskForSignIn()
        {
            // Writes the AskedForUser flag only when it is not already true. Repeated calls after
            // the first therefore do nothing.
            if (!await cacheService.Get<bool>("AskedForUser"))
                await cacheService.Put("AskedForUser", true);
        }

        private async Task LoadFenroRio()
        {
            try
            {
                // Any exception from loading is ignored here. The null check below is what reports
                // a failed load to the user.
                await ApplicationService.LoadApplicationData();
            }
            catch (Exception ex)
            {
              
            }

            if (ApplicationService.CurrentApplication == null)
            {
                await UserDialogService.AlertAsync("App is null", "pp");
            }
        }

        private async Task LoadApplication()
        {
            //base de apps para carregar personalizações 
            App.Current.ConfigureAppPhase();
        }

        /// <summary>
        /// Returns true only when the background sign-in succeeds and the architecture check
        /// returns false. In every other case, including an exception, the user is treated as
        /// signed out.
        /// </summary>
        public async Task<bool> LoadUser()
        {
            try
            {
                bool signedIn = await AccountService.SignInBackground();
                // Despite its name, this value is true when the cached key differs from the
                // expected constant, and that forces a sign-out.
                bool architectureDesignSameVersion = await CheckAccountArchitectureDesignChanges();
                if (!signedIn || architectureDesignSameVersion)
                {
                    signedIn = false;
                    // The external-login flag is cleared before SignOut, so the app no longer
                    // counts the user as externally authenticated.
                    App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = false;
                    await AccountService.SignOut();
                }
                return signedIn;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        private async Task<bool> CheckAccountArchitectureDesignChanges()
        {
            try
            {
                // Compares the cached value with a fixed constant. A missing or different value
                // returns true, and an exception also returns true, so any doubt leads to
                // sign-out.
                return (await App.Resolve<ICacheService>().Get<string>("CurrentAccountArchitectureDesignKey") != "F30A6CE5-3E5F-48FB-9BE5-A97F86F5AFA6");
            }
            catch (Exception ex)
            {
                return true;
            }
        }

        private async Task ConfigureAppServices()
        {
            // Each handler is removed before being added, so calling LoadData again does not
            // attach it twice.
            var accountService = App.Resolve<AccountService>();
            accountService.SignedIn -= AccountService_SignedIn;
            accountService.SignedIn += AccountService_SignedIn;
            accountService.SignedOut -= AccountService_SignedOut;
            accountService.SignedOut += AccountService_SignedOut;
            ApplicationService.SelectedApplicationChanged -= ApplicationService_SelectedApplicationChanged;
            ApplicationService.SelectedApplicationChanged += ApplicationService_SelectedApplicationChanged;
        }

        private void ApplicationService_SelectedApplicationChanged(object sender, EventArgs e)
        {
            try
            {
                // The theme is changed only when an application is selected. Exceptions while
                // applying the style are ignored.
                if (ApplicationService.CurrentApplication == null)
                    return;

                App.Current.StyleKit.ChangeTheme(ApplicationService?.CurrentApplication);

                // The device style is updated only when an IDeviceStyle implementation resolves,
                // because of the null-conditional call.
                App.Resolve<IDeviceStyle>()?.SetColorStyle(App.Current.StyleKit);

            }
            catch (Exception ex)
            {

            }
        }



        private async void AccountService_SignedOut(object sender, EventArgs e)
        {
            try
            {
                // Push notifications are unregistered whenever the account service signals
                // sign-out. Failures are ignored.
                CrossPushNotification.Current.UnregisterForPushNotifications();
            }
            catch (Exception ex)
            {

            }
        }

        private async void AccountService_SignedIn(object sender, EventArgs e)
        {
            try
            {
                // Push notifications are registered on each sign-in event. Because the handler is
                // async void, the catch here is the only place its failures are handled.
                await CrossPushNotification.Current.RegisterForPushNotifications();
            }
            catch (Exception ex)
            {

            }
        }

        #endregion
    }
}
