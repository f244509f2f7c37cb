/*
 * Runs an external sign-in screen. Navigation hands in parameters that supply the field labels,
 * and LoadData stores them and replaces LoginCommand with an empty one that the view fills with
 * the entered username and password. SignInCommand runs Login, which validates the two fields and,
 * when the partner company is selected, authenticates with the partner service. On success it adds
 * the current user to a group, updates the user record with the registration and the encrypted
 * password, and resets the navigation root. Each step shows its own errors through
 * DialogExceptionService, and the loading flag brackets the work.
 */
using Acr.UserDialogs;
using GalaSoft.MvvmLight.Command;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Commands.Login;
using FenroRio.Models;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Dialog;
using FenroRio.Services.Encryption;
using Naylah.Core.Entities;
using Naylah.Xamarin.Services.NavigationService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using FenroRio.Common.AppShell;
using static FenroRio.CompanyAppInfo;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Screen model for signing in through the Soldevo partner. It validates the fields,
    /// authenticates with the partner, assigns a user group, saves the encrypted credentials and
    /// then opens the main page.
    /// </summary>
    public class ExternalLoginViewModel : FenroRio.Mvvm.AppViewModelBase
    {
        #region Services
        /// <summary>
        /// Injected through the constructor; in this class only Login uses it, to authenticate the
        /// entered credentials.
        /// </summary>
        SoldevoService soldevoService;
        ApplicationUserService ApplicationUserService { get; set; }
        #endregion
       
        #region Fields
        /// <summary>
        /// Backing field for UsernameTitleVisible.
        /// </summary>
        bool _registrationTitleVisible;
        bool _passwordTitleVisible;
        ExternalLoginParameters _externalLoginParameters;
        LoginCommand _loginCommand;
        #endregion


        #region Construtor/Override Methods
        public ExternalLoginViewModel(SoldevoService _soldevoService, ApplicationUserService _applicationUserService)
        {
            soldevoService = _soldevoService;
            ApplicationUserService = _applicationUserService;
        }

        /// <summary>
        /// The cast requires the navigation parameter to be an ExternalLoginParameters: any other
        /// type throws InvalidCastException, while null passes through as null.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            var _parameter = ((ExternalLoginParameters)parameter);

            await LoadData(_parameter);
        }
        #endregion

        #region Command
        /// <summary>
        /// Wraps Login without a CanExecute predicate. Login catches exceptions in its own catch
        /// block.
        /// </summary>
        public RelayCommand SignInCommand
        {
            get { return new RelayCommand(async () => { await Login(); }); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs on each navigation to the page. ResetProps clears any username and password left
        /// from an earlier visit before the new parameters are stored.
        /// </summary>
        private async Task LoadData(ExternalLoginParameters loginParameters)
        {
            try
            {
                SetIsLoading(true);
                this.ResetProps();

                ExternalLoginParameters = loginParameters;
            }
            catch(Exception ex)
            {
                throw ex.InnerException;
            }
            finally
            {
                SetIsLoading(false);
            }            
        }

        private async Task Login()
        {
            try
            {
                // ValidateFields shows its own alert, so a false result simply ends Login, and the
                // finally block still clears the loading flag.
                if (await ValidateFields())
                {
                    this.SetIsLoading(true);
                    var loginSuccessfully = false;
                    // The message is built up front so that every failure path shares it. If the
                    // selected company is not Soldevo, loginSuccessfully stays false and this
                    // message is always shown.
                    var errorMessage = $"{ExternalLoginParameters.UsernameDescription} e/ou {ExternalLoginParameters.PasswordDescription} inválidos";

                    var company = CompanyAppInfo.CompanyAppSelected;

                    if (company == CompanyAppInfo.CompanyApp.Soldevo)
                    {
                        // The company is set on the command just before the command is sent to the
                        // service.
                        this.LoginCommand.Company = LoginCommand.CompanyLogon.Soldevo;

                        var response = await soldevoService.Login(this.LoginCommand);

                        // A null response and an unauthenticated response both leave
                        // loginSuccessfully false, which leads to the shared error alert.
                        if(response != null)
                        {
                            if (response.Authenticated)
                            {
                                loginSuccessfully = true;
                                // This flag is set before the group step.
                                // AddUserToApplicationUserGroup catches and shows its own errors,
                                // so the flag stays true even if adding the group fails.
                                App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = true;
                                string groupId;
                                // The group depends only on whether the response carries a Clinic:
                                // if it does, the first fixed id is used; otherwise the second.
                                if (response.Clinic != null)
                                {
                                      groupId = "8AE9D83F-6C66-4248-942E-0D6F87032ED3";
                                }
                                else
                                {
                                    groupId = "AB2B3C7D-D712-4005-B4CF-3072250691C6";
                                }                                                                
                                await AddUserToApplicationUserGroup(groupId);
                            }                               
                        }
                    }                    

                    // Login proceeds even if the group step or the user update failed, because
                    // both methods catch their exceptions and return normally.
                    if (loginSuccessfully)
                    {
                        await UpdateUser();
                        // Setting a new root replaces the navigation stack. The return skips the
                        // failure alert, and finally still clears the loading flag.
                        await this.NavigationService.NavigateSetRootAsync(new MainMasterDetailPage(), null);
                        return;
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(errorMessage, "Não foi possível realizar o login");
                    }
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
            finally
            {
                this.SetIsLoading(false);
            }
        }

        /// <summary>
        /// Resolves the group service from the app container on each call and sends a command
        /// naming only the current user. The returned group is added to the in-memory
        /// CurrentApplicationUser.Groups only if it is not null. Exceptions are shown and
        /// swallowed, so the caller continues.
        /// </summary>
        public async Task AddUserToApplicationUserGroup(string groupId)
        {
            try
            {
                var service = App.Resolve<ApplicationUserGroupService>();


                var applicationUserGroup = await service.AddUserToGroup(new ApplicationUserGroupManageCommand()
                {
                    GroupId = groupId,
                    UserIds = new List<string>() { CurrentApplicationUser.Id }
                });

                if (applicationUserGroup != null)
                {
                    CurrentApplicationUser.Groups.Add(applicationUserGroup);
                }
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        private async Task UpdateUser()
        {
            try
            {
                var encryptionService = App.Resolve<EncryptionService>();

                // Encryption runs before the update command is built, so if it throws, no update
                // is sent and the error is shown instead.
                var encryptedPassword = await encryptionService.Encrypt(LoginCommand.Password);

                // The entered username becomes the user's Registration, and the encrypted password
                // goes into CustomProperties.
                var updateApplicationUserCommand = new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                {
                    Registration = LoginCommand.Username,
                    CustomProperties = new Core.Data.DataModels.ApplicationUserProperties { Password = encryptedPassword }
                };

                await ApplicationUserService.Update(updateApplicationUserCommand);
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);
            }
        }

        public void ChangeTitlesVisibility(ExternalLoginParameters.ExternalLoginEntryType propertyName)
        {
            // Both titles are hidden first, so at most one is visible afterward. An entry type
            // that matches neither case leaves both hidden.
            PasswordTitleVisible = false;
            UsernameTitleVisible = false;


            switch (propertyName)
            {
                case ExternalLoginParameters.ExternalLoginEntryType.username:
                    UsernameTitleVisible = true;
                    break;

                case ExternalLoginParameters.ExternalLoginEntryType.password:
                    PasswordTitleVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Adds one line for each empty field. With both Username and Password empty, the alert
        /// lists two lines. Null and empty strings count alike, while whitespace-only values pass.
        /// </summary>
        async Task<bool> ValidateFields()
        {
            var message = $"";

            if (string.IsNullOrEmpty(this.LoginCommand.Username))
            {
                message += $"Necessário preencher o campo {ExternalLoginParameters.UsernameDescription}\n";
            }

            if (string.IsNullOrEmpty(this.LoginCommand.Password))
            {
                message += $"Necessário preencher o campo {ExternalLoginParameters.PasswordDescription}\n";
            }

            if (!string.IsNullOrEmpty(message))
            {
                await UserDialogs.Instance.AlertAsync(message, "Falha na Validação", "Ok");
                return false;
            }

            return true;
        }

        void ResetProps()
        {
            // A new instance differs from the old one, so Set raises PropertyChanged for
            // LoginCommand and the bindings move to the new empty command.
            this.LoginCommand = new LoginCommand();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Set raises PropertyChanged only when the value changes, and that notification lets the
        /// view show or hide the title.
        /// </summary>
        public bool UsernameTitleVisible
        {
            get { return _registrationTitleVisible; }
            set { Set(ref _registrationTitleVisible, value); }
        }

        public bool PasswordTitleVisible
        {
            get { return _passwordTitleVisible; }
            set { Set(ref _passwordTitleVisible, value); }
        }

        /// <summary>
        /// Supplies the labels used in the validation and login error messages, so it must be set
        /// by LoadData before Login runs.
        /// </summary>
        public ExternalLoginParameters ExternalLoginParameters
        {
            get { return _externalLoginParameters; }
            set { Set(ref _externalLoginParameters, value); }
        }

        public LoginCommand LoginCommand
        {
            get { return _loginCommand; }
            set { Set(ref _loginCommand, value); }
        }

        #endregion
    }
}
