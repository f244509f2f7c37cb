/*
 * Handles sign-in to an external portal: the user enters a registration and password, the pair is
 * validated through EvrodexService, and on success the password is encrypted and saved on the
 * current application user before the app's root page is replaced. The portal's reply fills shared
 * static state on EvrodexService (Url, DashboardItem, MenuItens). ConfigureMenu then pushes the
 * menu into MenuListData and gives the dashboard view model the initial module's address. IsBusy
 * keeps login attempts from overlapping, and RefreshLogin revalidates with the current user's
 * stored values without touching the UI.
 */
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.AppShell;
using FenroRio.Mvvm;
using FenroRio.Services.Account;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Custom;
using FenroRio.Services.Dialog;
using FenroRio.Services.Encryption;
using Naylah.Kernel;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.DataModels;
using Naylah.Core.Entities;
using FenroRio.ViewModels.Dashboard;
using FenroRio.Views.Custom;
using FenroRio.ViewModels.Base;

namespace FenroRio.ViewModels.Custom.Evrodex
{
    /// <summary>
    /// Login screen for the portal, checking registration and password with EvrodexService and
    /// building the menu from its reply.
    /// </summary>
    public class EvrodexLoginViewModel : AppViewModelBase
    {
        private EvrodexService evrodexService;
        AccountService accountService;
        ApplicationUserService ApplicationUserService { get; set; }

        public EvrodexLoginViewModel(AccountService _accountService, ApplicationUserService _applicationUserService)
        {
            this.accountService = _accountService;
            this.ApplicationUserService = _applicationUserService;
            // Unlike the two injected services, EvrodexService is constructed here, so each view
            // model gets its own instance while the values reached through the type name are
            // shared.
            this.evrodexService = new EvrodexService();
        }

        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            // Every navigation, whatever its mode, resets the form through LoadData, so previously
            // typed credentials are discarded.
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                ResetProps();
            }
            catch (Exception ex)
            {

            }
            finally
            {
                SetIsLoading(false);
            }
        }

        ApplicationUser _userToLogin;
        public ApplicationUser UserToLogin { get => _userToLogin; set => Set(ref _userToLogin, value); }

        public RelayCommand LoginCommand
        {
            get
            {
                return new RelayCommand(async () =>
                {
                    await Login();
                });
            }
        }


        private async Task Login()
        {
            // IsBusy is set only after validation passes, so this guard stops a second tap while a
            // server check is running. It is cleared in finally even when the call throws.
            if (IsBusy)
            {
                return;
            }
            try
            {
                var canLogin = !IsBusy;
                if (canLogin)
                {
                    canLogin = await ValidateFields();
                }
                if (canLogin)
                {
                    SetIsLoading(true);
                    IsBusy = true;

                    var parameters = new EvrodexParammeters(UserToLogin.Registration, UserToLogin.CustomProperties.Password);

                    ResponseEvrodex valid = await evrodexService.ValidateLogin(parameters);
                    // Only an Authenticated value of exactly 1 counts as success; any other value
                    // shows the portal's ErrorMessage in an alert and leaves the user on the page.
                    if (valid.Authenticated == 1)
                    {
                        var container = GetService<DashboardViewModel>();

                        var encryptionService = App.Resolve<EncryptionService>();
                        // The password the user typed is encrypted before being saved on the
                        // current application user, together with the registration entered on the
                        // form.
                        var passwordEncrypted = await encryptionService.Encrypt(parameters.Password);

                        await ApplicationUserService.Update(new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                        {
                            CustomProperties = new ApplicationUserProperties() { Password = passwordEncrypted },
                            Registration = UserToLogin.Registration
                        });

                        EvrodexService.Url = valid.Url;
                        App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = true;

                        // The menu is configured before navigation. The root is then replaced with
                        // a new MainMasterDetailPage rather than pushed onto the stack.
                        ConfigureMenu(valid.ListMenu);
                        await NavigationService.NavigateSetRootAsync(new MainMasterDetailPage());
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(valid.ErrorMessage, "Não foi possível realizar o login");
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                SetIsLoading(false);
                IsBusy = false;
            }
        }

        public void ConfigureMenu(List<EvrodexMenuItens> listMenu)
        {
            // MenuItens is replaced on each call, so items from an earlier login do not accumulate
            // in it.
            EvrodexService.MenuItens = new List<MenuItens>();
            foreach (var item in listMenu)
            {
                // An item with InitialModule 1 becomes the dashboard and is not added to the menu.
                // If several have it, the last one wins, each overwriting DashboardItem and the
                // dashboard's web view source; for example, [A(1), B(0), C(1)] leaves C as the
                // dashboard and only B in the menu.
                if (item.InitialModule == 1)
                {
                    EvrodexService.DashboardItem = item;
                    var dashboardViewModel = GetService<DashboardExtendedViewModel>();
                    dashboardViewModel.SetWebViewSource(EvrodexService.DashboardItem.Url);
                }
                else
                {
                    EvrodexService.MenuItens.Add(new MenuItens()
                    {
                        Name = item.Name,
                        Url = item.Url,
                        IconUrl = item.IconSource
                    });
                }
            }
            MenuListData.InsertUrlMenuItems(EvrodexService.MenuItens);
        }

        private bool _registrationTitleVisible;
        private bool _passwordTitleVisible;
        public bool RegistrationTitleVisible { get => _registrationTitleVisible; set => Set(ref _registrationTitleVisible, value); }
        public bool PasswordTitleVisible { get => _passwordTitleVisible; set => Set(ref _passwordTitleVisible, value); }

        public void ChangeTitlesVisibility(string propertyName)
        {
            // Both flags are cleared first, so at most one title is shown; a name other than
            // "registration" or "password" leaves both hidden.
            PasswordTitleVisible = false;
            RegistrationTitleVisible = false;

            switch (propertyName)
            {
                case "registration":
                    RegistrationTitleVisible = true;
                    break;
                case "password":
                    PasswordTitleVisible = true;
                    break;
            }
        }

        private async Task<bool> ValidateFields()
        {
            string message = "";
            // All empty fields are reported together in one alert, each on its own line. The
            // method then returns false, so Login stops before any server call.
            if (string.IsNullOrEmpty(UserToLogin.Registration))
            {
                message += "Necessário preencher a matrícula\n";
            }
            if (string.IsNullOrEmpty(UserToLogin.CustomProperties.Password))
            {
                message += "Necessário preencher a senha\n";
            }
            if (!string.IsNullOrEmpty(message))
            {
                await UserDialogs.Instance.AlertAsync(message, "Falha na Validação", "Ok");
                return false;
            }
            return true;
        }

        public async Task RefreshLogin()
        {
            try
            {
                var parameters = new EvrodexParammeters(CurrentApplicationUser.Registration, CurrentApplicationUser.CustomProperties.Password);
                // The second argument is true here, unlike in Login. The reply is not used and any
                // exception is swallowed, so the caller cannot tell whether revalidation
                // succeeded.
                ResponseEvrodex valid = await evrodexService.ValidateLogin(parameters, true);
            }
            catch (Exception ex)
            {
                return;
            }
        }

        private void ResetProps()
        {
            UserToLogin = new ApplicationUser();
        }



    }
}
