/*
 * Drives the sign-in page: it loads the identity authorize, redirect and account-creation URLs for
 * the view, and turns the callback URI the view reports into a signed-in session. Navigation runs
 * LoadData from OnNavigatingToAsync, and OnNavigatedToAsync stores a follow-up action from its
 * parameter in NavigateTask. After a successful callback login, ValidateResponseCommand caches a
 * design key, clears the modal history, refreshes the current user binding and runs NavigateTask.
 * ValidatingResponse and the loading indicator are both raised while the callback is handled.
 */
using FenroRio.Services.Settings;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using FenroRio.Services.Account;
using System;
using FenroRio.Services.Dialog;
using Xamarin.Forms;
using FenroRio.ViewModels.Base;
using FenroRio.Requests;
using Acr.UserDialogs;

namespace FenroRio.ViewModels
{
    public class SignInViewModel : FenroRioViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Set to true only while ValidateResponseCommand processes a callback, and reset to false
        /// in its finally block whatever the outcome.
        /// </summary>
        public bool ValidatingResponse;

        #endregion

        #region ViewModel inherited
        public override async Task OnNavigatingToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            await LoadData();
        }

        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            // The as cast leaves NavigateTask null when the parameter is missing or is not a
            // Func<Task>, and the success path then simply skips the follow-up.
            NavigateTask = parameter as Func<Task>;
        }

        public async Task LoadData()
        {
            try
            {
                // This is raised inside the try, so a failure here is shown through
                // DialogExceptionService like any other load error, and the finally block still
                // clears loading.
                AccountService.RaiseCurrentAccountChanged();

                SetIsLoading(true);

                // The URLs are blanked before they are read again, so if a lookup throws, the
                // properties not yet reassigned stay empty rather than keeping values from an
                // earlier visit.
                ResetProps();

                RedirectUri = AccountService.GetNaylahIdentityRedirectUrl();
                AuthorizeUri = AccountService.GetNaylahIdentityAuthorizeUrl();
                CreateAccountUrl = AccountService.GetNaylahClientIdCreateAccount();
                // Skipping is offered only when the customization does not require a user.
                CanSkipLogin = !CurrentApplication.Customization.AppUserCustomization.NeedUser;

            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
            }
        }

        #endregion

        #region Validate User

        private bool _canSkipLogin;
        public bool CanSkipLogin
        {
            get
            {
                return _canSkipLogin;
            }
            set
            {
                Set(() => CanSkipLogin, ref _canSkipLogin, value);
            }
        }
        public RelayCommand<string> ValidateResponseCommand
        {
            get
            {
                // The getter builds a new RelayCommand on every read. The async lambda catches its
                // own exceptions because nothing awaits it.
                return new RelayCommand<string>(
                    async (uri) =>
                    {
                        try
                        {
                            SetIsLoading(true);

                            ValidatingResponse = true;

                            var response = await AccountService.NaylahCallbackLogin(uri);

                            // A false result leaves the page where it is, and only the finally
                            // block runs.
                            if (response)
                            {
                                await UpdateCurrentAccountArchitectureDesignCount();

                                await NavigationService.ModalClearHistory(false);

                                RaisePropertyChanged(() => CurrentApplicationUser);

                                // NavigateTask is invoked without awaiting its task, so the
                                // command completes as soon as the follow-up starts.
                                if (NavigateTask != null)
                                    NavigateTask();
                            }

                        }
                        catch (Exception ex)
                        {
                            await DialogExceptionService.Show(ex);
                        }
                        finally
                        {
                            SetIsLoading(false);

                            ValidatingResponse = false;
                        }

                    });
            }
        }


        public void ResetProps()
        {
            AuthorizeUri = "";
            RedirectUri = "";
            CreateAccountUrl = "";
        }

        /// <summary>
        /// This writes the current design key that the start checks, and any cache failure is
        /// swallowed, so sign-in still completes.
        /// </summary>
        public async Task UpdateCurrentAccountArchitectureDesignCount()
        {
            try
            {
                await App.Resolve<Services.Infrastructure.ICacheService>().Put("CurrentAccountArchitectureDesignKey",
                    "F30A6CE5-3E5F-48FB-9BE5-A97F86F5AFA6");
            }
            catch (Exception)
            {
                //Insucccess save cache
            }
        }

        #endregion

        #region Properties

        private string _authorizeUri;
        public string AuthorizeUri
        {
            get
            {
                return _authorizeUri;
            }
            set
            {
                Set(() => AuthorizeUri, ref _authorizeUri, value);
            }
        }

        private string _createAccountUrl;
        public string CreateAccountUrl
        {
            get
            {
                return _createAccountUrl;
            }
            set
            {
                Set(() => CreateAccountUrl, ref _createAccountUrl, value);
            }
        }

        private string _redirectUri;
        public string RedirectUri
        {
            get
            {
                return _redirectUri;
            }
            set
            {
                Set(() => RedirectUri, ref _redirectUri, value);
            }
        }

        public Func<Task> NavigateTask { get; set; }

        #endregion
    }
}
