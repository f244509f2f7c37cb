/*
 * Drives the app's home dashboard: each navigation to it loads the shopping cart, runs the page
 * set-up, and then loads the dashboard content, after first resolving an address when geolocation
 * is on. The set-up can send the user to group selection or run an external login for the selected
 * company app, and only after that does it build the hamburger and bottom menus from the
 * application's structures. The view model keeps the current address, the detected location, the
 * five bottom-menu slots and the unread-notification flag as bindable properties. The bottom-menu
 * commands and the derived visibility flags read those slots.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using FenroRio.Common.AppShell;
using FenroRio.Core.Data.Commands;
using FenroRio.Core.Data.Commands.Login;
using FenroRio.Core.Data.DataModels;
using FenroRio.Services.Address;
using FenroRio.Services.Notification;
using FenroRio.Services.ApplicationUserService;
using FenroRio.Services.Custom;
using FenroRio.Services.Custom.Soldevo;
using FenroRio.Services.Custom.Soldevo.Models;
using FenroRio.Services.Encryption;
using FenroRio.Services.NativeApiAccess;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.Custom.Evrodex;
using FenroRio.ViewModels.Dashboard;
using FenroRio.Views;
using FenroRio.Views.Custom.Evrodex;
using Naylah.Core.Entities.Identity;
using Naylah.Xamarin.Helpers;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenroRio.ViewModels
{
    /// <summary>
    /// Gets its services from the base class or through GetService and App.Resolve, so most of its
    /// collaborators are resolved again on each use rather than stored.
    /// </summary>
    public class DashboardViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Public field with no change notification, so assigning it does not update any binding.
        /// </summary>
        public bool Initialized = false;

        private bool _showNotificationIcon;
        private Address _currentAddress;
        private Address _actualLocation;
        private ObservableCollection<Address> _addressList;
        private DashboardViewModelParameter _currentParameter;
        private ToolbarItem _notificationToolbar;

        /// <summary>
        /// Slots for up to five bottom-menu entries. SetBottomMenu fills them from structures with
        /// Index 0 to 4, and NavigateToBottomStructureCommand reads them with 1-based numbers.
        /// </summary>
        private StructureConfiguration _bottomMenu1;
        private StructureConfiguration _bottomMenu2;
        private StructureConfiguration _bottomMenu3;
        private StructureConfiguration _bottomMenu4;
        private StructureConfiguration _bottomMenu5;

        /// <summary>
        /// Resolved through GetService on every access rather than cached in a field.
        /// </summary>
        public ShoppingCartViewModel ShoppingCartVM =>
            GetService<ShoppingCartViewModel>();

        public AddressService AddressService { get; set; }
        public NotificationService NotificationService { get; set; }
        private ApplicationUserService ApplicationUserService { get; set; }

        /// <summary>
        /// The three services are injected. Only ApplicationUserService is private, and
        /// ValidateEvrodex is the only method here that uses it.
        /// </summary>
        public DashboardViewModel(AddressService _addressService, ApplicationUserService _applicationUserService, NotificationService _notificationService)
        {
            AddressService = _addressService;
            ApplicationUserService = _applicationUserService;
            NotificationService = _notificationService;
        }

        public DashboardExtendedViewModel DashboardExtendedVM =>
            GetService<DashboardExtendedViewModel>();

        /// <summary>
        /// A null parameter becomes a new default parameter, and any other type throws an
        /// InvalidCastException at the cast. The cart loads first, and only when the solution has
        /// sales orders. LoadData runs next, and the dashboard loads last. The dashboard content
        /// still loads when LoadData returns early for group selection or a pending external login.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, Naylah.Xamarin.Services.NavigationService.NavigationMode mode)
        {
            CurrentParameter = (DashboardViewModelParameter)parameter ?? new DashboardViewModelParameter();

            if (CurrentSolutionsAvailable.AnySalesOrder)
            {
                await LoadShoppingCart();
            }
            await LoadData();

            // With geolocation on, forceUpdate is true, so a saved preferred address is always
            // fetched again rather than reused.
            if (CurrentApplication.UseGeolocation)
            {
                await LoadDashboardWithPreferenceAddress(true);
            }
            else
            {
                await LoadDashboard();
            }
        }

        /// <summary>
        /// Leaving the page reloads the cart and refreshes the notification flag, so both are
        /// current when the user comes back.
        /// </summary>
        public override async Task OnNavigatedFromAsync()
        {
            await LoadShoppingCart();
            await HasNewsNotifications();
        }

        /// <summary>
        /// Carrega o carrinho de compras.
        /// </summary>
        /// <returns></returns>
        public async Task LoadShoppingCart()
        {
            await ShoppingCartVM.LoadData();
        }
        /// <summary>
        /// Logica a ser carregada da pagina
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                SetIsLoading(true);
                LottieLoading = true;
                ResetProps();

                // Either the application customization or the app info can require a user group. A
                // missing user or a user with no groups opens the group chooser modally and stops,
                // so the menus are not built on this pass.
                if (CurrentApplication.Customization.AppUserCustomization.NeedUserGroup || App.AppInfo.CustomizationInfo.NeedAppUserGroup)
                {
                    if (!HasUser || CurrentApplicationUser.Groups.Count == 0)
                    {
                        await NavigationService.NavigateModalAsync(new ApplicationUserGroupChoosePage(), null, false);
                        return;
                    }
                }

                await App.Current.CheckNotification();

                //Login Externo
                await VerifyExternalLogin();
                // Menus are built only when external login is off or has already succeeded.
                // Otherwise the flow stops here and VerifyExternalLogin's navigation takes over.
                if (App.AppInfo.ExternalLoginInfo.UseExternalLogin && !App.AppInfo.ExternalLoginInfo.AuthenticatedExternal)
                    return;

                ConfigureMenus();
                //Mostrar traço das empresas/clinicas que contem multiplas unidades
                if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.PrimeApp)
                {
                    // Only the Evrodex and PrimeApp apps show the top bar for companies with more
                    // than one unit.
                    DashboardExtendedVM.ChangeTopBarVisibility();
                }

                await HasNewsNotifications();
            }
            catch (Exception e)
            {
                await FenroRio.Services.Dialog.DialogExceptionService.Show(e);
            }
            finally
            {
                LottieLoading = false;
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// ConfigureAwait(false) is safe here because nothing in this method runs after the await.
        /// </summary>
        public async Task LoadDashboard()
        {
            await DashboardExtendedVM.RefreshDashboardContent().ConfigureAwait(false);
        }

    
        /// <summary>
        /// Picks the address for the dashboard, then loads it. A saved address is used only when
        /// address saving is on, an id is stored and a user is signed in. Otherwise the device
        /// location is tried, but only if the location permission check passes.
        /// </summary>
        public async Task LoadDashboardWithPreferenceAddress(bool forceUpdate = false)
        {
            try
            {
                var addressId = PreferenceService.SavePickAddress ? PreferenceService.AddressId : "";

                if (!string.IsNullOrEmpty(addressId) && !string.IsNullOrEmpty(CurrentApplicationUser?.Id))
                {
                    // Without forceUpdate, a CurrentAddress that already has a first address line
                    // is kept and no fetch is made. With forceUpdate, the address is always read
                    // again by id.
                    CurrentAddress = (forceUpdate == false)
                    ? !string.IsNullOrEmpty(CurrentAddress?.AddressLine1) ? CurrentAddress : await AddressService.GetById(addressId)
                    : await AddressService.GetById(addressId);
                }
                else
                {

                    if (await PermissionService.CheckPermission(Permission.Location, true))
                    {
                        await GetActualLocation();
                    }

                }

                //Ler dashboard
                await LoadDashboard();

            }
            catch (Exception e)
            {
                await Services.Dialog.DialogExceptionService.Show(e);
            }
            finally
            {
                // Only the general loading flag is cleared here. GetActualLocation handles its own
                // loading dialog.
                SetIsLoading(false);
            }
        }

        /// <summary>
        /// Returns the cached ActualLocation when it already has a street line, so the lookup runs
        /// at most once per view model while it succeeds. On a null location, a null placemark or
        /// an exception, it returns whatever ActualLocation held before, which may be null. The
        /// finally block hides the loading dialog on every path, including the early return.
        /// </summary>
        public async Task<Address> GetActualLocation()
        {
            try
            {
                UserDialogService.ShowLoading("Buscando localização...");

                if (!string.IsNullOrEmpty(ActualLocation?.AddressLine1))
                    return ActualLocation;

                var currentLocation = new Xamarin.Essentials.Location();
                
                // Off Wi-Fi, one request is made at the lowest accuracy with a 15-second span. On
                // Wi-Fi, default accuracy with an 8-second span is tried first, then low accuracy
                // with the same span if the first request returned null.
                if (!ConnectivityService.IsConnectOnWifi())
                {
                    var locationTimeOffset = new TimeSpan(0, 0, 15);
                    currentLocation = await LocationService.GetLastLocationAsync(Xamarin.Essentials.GeolocationAccuracy.Lowest, locationTimeOffset);                 
                }
                else
                {
                    var locationTimeOffset = new TimeSpan(0, 0, 8);
                    currentLocation = await LocationService.GetLastLocationAsync(Xamarin.Essentials.GeolocationAccuracy.Default, locationTimeOffset);

                    if (currentLocation == null)
                        currentLocation = await LocationService.GetLastLocationAsync(Xamarin.Essentials.GeolocationAccuracy.Low, locationTimeOffset);
                }
             

                if (currentLocation == null)
                    return ActualLocation;

                var placemark = await LocationService.GetPlacemarksAsync(currentLocation);
                if (placemark != null)
                {
                    CurrentAddress = new Address()
                    {
                        Id = "",
                        CreatedAt = DateTime.Now,

                        IdentityName = "Localização Atual",
                        PostalCode = placemark?.PostalCode,

                        Location = new Core.Data.DataModels.Location()
                        {
                            Altitude = placemark?.Location?.Altitude ?? 0,
                            Latitude = placemark.Location.Latitude,
                            Longitude = placemark.Location.Longitude
                        },
                        CountyCode = placemark?.CountryCode,
                        Country = placemark?.CountryName,
                        StateProvince = placemark?.AdminArea,
                        City = placemark?.SubAdminArea,
                        Number = placemark?.SubThoroughfare,
                        District = placemark?.SubLocality,
                        AddressLine1 = placemark?.Thoroughfare,
                        ApplicationUserId = CurrentApplicationUser?.Id
                    };
                    ActualLocation = CurrentAddress;
                }

                return ActualLocation;

            }
            catch (Exception exp)
            {
                //Erro
                await Services.Dialog.DialogExceptionService.Show(exp);
                return ActualLocation;
            }
            finally
            {
                UserDialogService.HideLoading();
            }
        }


        /// <summary>
        /// Does nothing when no user id is known, so ShowNotificationIcon keeps its last value.
        /// Otherwise it asks for the user's notifications filtered to unread ones, with the
        /// arguments 0 and 1. It shows the icon only when the returned count is not zero.
        /// </summary>
        private async Task HasNewsNotifications()
        {            
            if (!string.IsNullOrEmpty(CurrentApplicationUser?.Id))
            {
                var UserNotifications = await NotificationService.GetUserNotificationsByUserId(CurrentApplicationUser.Id, x => x.ReadData.Read == false, 0, 1);
                if (UserNotifications.Count.Equals(0))
                {
                    ShowNotificationIcon = false;
                }
                else
                {
                    ShowNotificationIcon = true;
                }
            }

        }

        /// <summary>
        /// Runs only while external login is enabled and not yet authenticated. It gathers
        /// credentials, then dispatches on the selected company app. Only the Soldevo branch and
        /// ValidateEvrodex set AuthenticatedExternal. Other apps leave it unchanged, so LoadData
        /// keeps stopping early for them.
        /// </summary>
        private async Task VerifyExternalLogin()
        {
            try
            {
                if (App.AppInfo.ExternalLoginInfo.UseExternalLogin && !App.AppInfo.ExternalLoginInfo.AuthenticatedExternal)
                {
                    await RequireAuthentication(async () =>
                    {
                        // Credentials are gathered in two steps each. The username comes from the
                        // user's registration, then the service account's user name. The password
                        // comes from the user's custom properties, then the account claim whose
                        // type matches the configured password claim name.
                        string username = CurrentApplicationUser?.Registration;
                        string password = CurrentApplicationUser?.CustomProperties?.Password;

                        if (string.IsNullOrEmpty(username))
                        {
                            username = AccountService.CurrentAccount?.ServiceUser?.UserName;
                        }

                        if (string.IsNullOrEmpty(password))
                        {
                            var claim = ((User)AccountService.CurrentAccount.ServiceUser).Claims.Where(x => x.ClaimType != null && x.ClaimType == App.AppInfo.ExternalLoginInfo.NaylahPasswordClaimName).FirstOrDefault();
                            password = claim?.ClaimValue;
                        }

                        var haveUsernameAndPassword = (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password)) ? false : true;

                        // Decryption is attempted only when both values exist. A null result from
                        // Decrypt keeps the value as found, so an unencrypted password passes
                        // through unchanged.
                        if (haveUsernameAndPassword)
                        {
                            //Decrypt stored password
                            var result = await App.Resolve<EncryptionService>().Decrypt(password);
                            password = result ?? password;

                        }

                        // Default labels and a numeric keyboard for the external login page. The
                        // Soldevo failure branch changes them before navigating.
                        var externalLoginParameters = new FenroRio.Models.ExternalLoginParameters
                        {
                            UsernameDescription = "Usuário",
                            PasswordDescription = "Senha",
                            KeyboardType = Keyboard.Numeric
                        };

                        switch (CompanyAppInfo.CompanyAppSelected)
                        {
                            case CompanyAppInfo.CompanyApp.Soldevo:
                                //Carteirinha
                                SoldevoService soldevoService = App.Resolve<SoldevoService>();
                                // Without both credentials no login call is made.
                                // AuthenticatedExternal then takes the Authenticated value of this
                                // freshly created response.
                                SoldevoResponseLogin result = new SoldevoResponseLogin();
                                if (haveUsernameAndPassword)
                                {
                                    result = await soldevoService.Login(new LoginCommand()
                                    {
                                        Company = Core.Data.Commands.Login.LoginCommand.CompanyLogon.Soldevo, // Plano Soldevo
                                        Password = password,
                                        Username = username
                                    });
                                }

                                //Definindo boolean de loginExterno autorizado
                                App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = result.Authenticated;

                                if (result.Authenticated)
                                {
                                    var externalLoginVM = GetService<ExternalLoginViewModel>();
                                    // The group the user is added to depends only on whether the
                                    // login response includes a clinic.
                                    var groupId = result.Clinic != null ? "8AE9D83F-6C66-4248-942E-0D6F87032ED3" : "AB2B3C7D-D712-4005-B4CF-3072250691C6";
                                    //Inserir usuario no Grupo
                                    await externalLoginVM.AddUserToApplicationUserGroup(groupId);
                                }
                                else
                                {
                                    // On a failed Soldevo login, the page asks for user or card
                                    // and switches to the default keyboard, so non-numeric input
                                    // can be typed.
                                    externalLoginParameters.UsernameDescription = "Usuário / Carteirinha";
                                    externalLoginParameters.KeyboardType = Keyboard.Default;

                                    // Navigation is queued on the main thread, because this
                                    // callback may run on another thread.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        NavigationService.NavigateAsync(new ExternalLoginPage(), externalLoginParameters, true);
                                    });
                                }
                                break;
                            case CompanyAppInfo.CompanyApp.Evrodex:
                            case CompanyAppInfo.CompanyApp.PrimeApp:
                                // Evrodex and PrimeApp share one validation. The password passed
                                // here has already been decrypted when both credentials were
                                // found.
                                await ValidateEvrodex(username, password);
                                break;
                            default:
                                break;
                        }

                    }, true, true);
                }
            }
            catch (Exception e)
            {
                await Services.Dialog.DialogExceptionService.Show(e);
            }
        }

        /// <summary>
        /// The hamburger menu is built before the bottom menu.
        /// </summary>
        private void ConfigureMenus()
        {
            SetHamburgerMenu();
            SetBottomMenu();
        }

        /// <summary>
        /// Because the list is sorted by target-group count in descending order, the structure with
        /// the most target groups wins when several share one index. For example, two entries with
        /// Index 1 and 3 and 1 groups put the 3-group entry in BottomMenu2. An index with no entry
        /// leaves its slot null.
        /// </summary>
        private void SetBottomMenu()
        {
            //Obter Estruturas do Bottom Menu já ordenadas pela quantidade de grupos que possui em ordem decrescente
            var bottomMenuAppStructuresList = CurrentApplication.Structures.Where(x => x.Position == Core.Data.DataModels.StructureConfiguration.StructurePosition.BottomMenu && x.IsVisible(CurrentApplicationUser)).OrderByDescending(x => x.TargetGroups.Count).ToList();
            BottomMenu1 = bottomMenuAppStructuresList.FirstOrDefault(x => x.Index == 0);
            BottomMenu2 = bottomMenuAppStructuresList.FirstOrDefault(x => x.Index == 1);
            BottomMenu3 = bottomMenuAppStructuresList.FirstOrDefault(x => x.Index == 2);
            BottomMenu4 = bottomMenuAppStructuresList.FirstOrDefault(x => x.Index == 3);
            BottomMenu5 = bottomMenuAppStructuresList.FirstOrDefault(x => x.Index == 4);


            // BottomMenuBarVisible is computed from the slots, and their setters notify only
            // themselves, so the bar's visibility is raised once after all five are set.
            RaisePropertyChanged(() => BottomMenuBarVisible);
        }


        /// <summary>
        /// Builds the menu from structures that are visible to the current user and placed in the
        /// hamburger menu, and tells it whether a user is signed in. It then adds the URL items
        /// held in EvrodexService.MenuItens. Last, it raises TopItems on the resolved MenuViewModel
        /// so the drawer shows the new items.
        /// </summary>
        private void SetHamburgerMenu()
        {
            //Obter estruturas do hamburguer menu visiveis para usuario
            var hamburguerMenuAppStructuresList = CurrentApplication.Structures.Where(x => x.IsVisible(CurrentApplicationUser) && x.Position == Core.Data.DataModels.StructureConfiguration.StructurePosition.HamburuerMenu).ToList();

            //criar estrutura
            MenuListData.CreateMenu(hamburguerMenuAppStructuresList.ToList(), CurrentApplicationUser != null);
            MenuListData.InsertUrlMenuItems(EvrodexService.MenuItens);
            var menuVm = GetService<MenuViewModel>();
            //Atualizar estrutura
            menuVm.RaisePropertyChanged(() => menuVm.TopItems);
        }

        private void ResetProps()
        {
        }

        /// <summary>
        /// Validates Evrodex credentials. Empty arguments fall back to the current user's
        /// registration and to the decrypted stored password. A result with Authenticated equal to
        /// 1 counts as success and opens the main page; any other value opens the Evrodex login
        /// page.
        /// </summary>
        private async Task ValidateEvrodex(string _userName = "", string password = "")
        {
            try
            {
                EvrodexService evrodexService = new EvrodexService();

                EncryptionService encryptionService = App.Resolve<EncryptionService>();
                var _password = string.IsNullOrEmpty(password) ? await encryptionService.Decrypt(CurrentApplicationUser.CustomProperties.Password) : password;

                EvrodexParammeters parammeters = new EvrodexParammeters(string.IsNullOrEmpty(_userName) ? CurrentApplicationUser.Registration : _userName, _password);
                ResponseEvrodex result = await evrodexService.ValidateLogin(parammeters, false);

                if (result.Authenticated == 1)
                {
                    // The first successful login for a user without a registration refreshes the
                    // sign-in. It then copies the username and the password claim onto the user
                    // and saves both through ApplicationUserService, so later runs can find the
                    // credentials on the user.
                    if (string.IsNullOrEmpty(CurrentApplicationUser.Registration))
                    {
                        await AccountService.RefreshSignIn(true);

                        CurrentApplicationUser.Registration = _userName;
                        CurrentApplicationUser.CustomProperties.Password = ((User)AccountService.CurrentAccount.ServiceUser).Claims.Where(x => x.ClaimType != null && x.ClaimType == App.AppInfo.ExternalLoginInfo.NaylahPasswordClaimName).FirstOrDefault()?.ClaimValue;

                        await ApplicationUserService.Update(new UpdateApplicationUserCommand(CurrentApplicationUser.Id)
                        {
                            Registration = _userName,
                            CustomProperties = new ApplicationUserProperties { Password = CurrentApplicationUser.CustomProperties.Password }
                        });
                    }

                    // The service URL is static, so every later EvrodexService call uses this
                    // address.
                    EvrodexService.Url = result.Url;

                    //Definindo boolean de loginExterno autorizado
                    App.AppInfo.ExternalLoginInfo.AuthenticatedExternal = true;

                    // The menu returned by the service is given to the Evrodex login view model
                    // before the main page is opened.
                    var evrodexLoginVM = GetService<EvrodexLoginViewModel>();

                    evrodexLoginVM.ConfigureMenu(result.ListMenu);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationService.NavigateAsync(new MainMasterDetailPage(), null, true);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationService.NavigateAsync(new EvrodexLoginPage(), null, true);
                    });
                }
            }
            catch (Exception)
            {
                // Any failure, including an error in the user update, sends the user to the
                // Evrodex login page instead of showing a dialog.
                Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.NavigateAsync(new EvrodexLoginPage(), null, true);
                });
            }
        }

        /// <summary>
        /// Each of these commands is an expression-bodied property, so every read creates a new
        /// RelayCommand instance.
        /// </summary>
        public RelayCommand NavigateToApplicationDescriptionCommand => new RelayCommand(async () =>
        {
            await NavigationService.NavigateAsync(new CompanyDescriptionPage(), null, true);
        });

        public RelayCommand FindLocationCommand => new RelayCommand(async () =>
        {
            try
            {
                //Empresa não possui um endereco cadastrado
                if (string.IsNullOrEmpty(ApplicationService.CurrentApplication.CompanyInformation.Address.AddressLine1))
                {
                    await UserDialogService.AlertAsync("Empresa não possui um endereço cadastrado", "Sem Cadastro");
                    return;
                }
                var CompanyAddressLine1 = ApplicationService.CurrentApplication.CompanyInformation.Address.AddressLine1;
                var CompanyAddressCity = ApplicationService.CurrentApplication.CompanyInformation.Address.City;
                var CompanyAddressNumber = ApplicationService.CurrentApplication.CompanyInformation.Address.Number;
                LocationHelper.SearchAddress(CompanyAddressLine1 + ", " + CompanyAddressNumber + ", " + CompanyAddressCity);
            }
            catch (Exception e)
            {
                await Services.Dialog.DialogExceptionService.Show(e);
            }

        });

        public RelayCommand OpenHamburgerMenuCommand => new RelayCommand(() =>
        {
            (App.Current.MainPage as MasterDetailPage).IsPresented = true;
        });

        public RelayCommand SetAddressCommand => new RelayCommand(async () =>
        {
            await NavigationService.NavigateAsync(new AddressListPage(), null, true);
        });

        /// <summary>
        /// Changing segment is refused while the cart holds items. A non-empty ChoiceAppList limits
        /// the app picker to those ids, and an empty one opens the picker without a parameter.
        /// </summary>
        public RelayCommand SelectSegmentCommand => new RelayCommand(async () =>
        {
            if(ShoppingCartVM.CurrentFinancialRequestItemList.Count > 0)
            {
                await UserDialogService.AlertAsync("Não é possível mudar de segmento no momento, pois você possui um carrinho em aberto, finalize primeiro antes de continuar.", "Ops!");
                return;
            }
            //Mostra todos os disponiveis se não tiver definido no config, se não mostra somente o aplicativo atual e os definidos na configuração
            if(CompanyAppInfo.ChoiceAppList.Count > 0)
            {
                await NavigationService.NavigateAsync(new SelectAppListPage(), new SelectAppListParameter { ApplicationIds = CompanyAppInfo.ChoiceAppList }, false);
            }
            else
            {
                await NavigationService.NavigateAsync(new SelectAppListPage(), null, false);
            }

        });

        /// <summary>
        /// Takes a 1-based button number. For example, 3 selects BottomMenu3, which holds the
        /// structure with Index 2. Numbers outside 1 to 5 pass a new empty StructureConfiguration,
        /// and an empty slot passes null to the main view model's navigation.
        /// </summary>
        public RelayCommand<int> NavigateToBottomStructureCommand => new RelayCommand<int>(async (i) =>
        {
            StructureConfiguration structureConfiguration = new StructureConfiguration();
            switch (i)
            {
                case 1:
                    structureConfiguration = BottomMenu1;
                    break;
                case 2:
                    structureConfiguration = BottomMenu2;
                    break;
                case 3:
                    structureConfiguration = BottomMenu3;
                    break;
                case 4:
                    structureConfiguration = BottomMenu4;
                    break;
                case 5:
                    structureConfiguration = BottomMenu5;
                    break;
            }

            await GetService<MainMasterDetailViewModel>().NavigateToStructure(structureConfiguration);
        });

        /// <summary>
        /// Set raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool ShowNotificationIcon
        {
            get => _showNotificationIcon;
            set => Set(ref _showNotificationIcon, value);
        }

        /// <summary>
        /// True when at least one of the five slots is filled. It is refreshed only by the explicit
        /// notification in SetBottomMenu.
        /// </summary>
        public bool BottomMenuBarVisible => BottomMenu1 != null || BottomMenu2 != null || BottomMenu3 != null || BottomMenu4 != null || BottomMenu5 != null;

        public Address CurrentAddress
        {
            get => _currentAddress;
            set => Set(ref _currentAddress, value);
        }
        public Address ActualLocation
        {
            get => _actualLocation;
            set => Set(ref _actualLocation, value);
        }
        public ObservableCollection<Address> AddressList
        {
            get => _addressList;
            set => Set(ref _addressList, value);
        }

        public DashboardViewModelParameter CurrentParameter
        {
            get => _currentParameter;
            set => Set(ref _currentParameter, value);
        }

        /// <summary>
        /// The segment selector is shown only in multi-application builds.
        /// </summary>
        public bool SegmentIsVisible => App.AppInfo.IsMultipleApplication;


        /// <summary>
        /// True for every company app except Evrodex and SocialClub.
        /// </summary>
        public bool HasSearchToolbar => CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.SocialClub ? false : true;

        public ToolbarItem NotificationToolbar
        {
            get => _notificationToolbar;
            set => Set(ref _notificationToolbar, value);
        }

        public StructureConfiguration BottomMenu1
        {
            get => _bottomMenu1;
            set => Set(ref _bottomMenu1, value);
        }

        public StructureConfiguration BottomMenu2
        {
            get => _bottomMenu2;
            set => Set(ref _bottomMenu2, value);
        }

        public StructureConfiguration BottomMenu3
        {
            get => _bottomMenu3;
            set => Set(ref _bottomMenu3, value);
        }

        public StructureConfiguration BottomMenu4
        {
            get => _bottomMenu4;
            set => Set(ref _bottomMenu4, value);
        }

        public StructureConfiguration BottomMenu5
        {
            get => _bottomMenu5;
            set => Set(ref _bottomMenu5, value);
        }
    }

    /// <summary>
    /// Holds no data. OnNavigatedToAsync only needs a non-null instance of this type as the
    /// navigation parameter.
    /// </summary>
    public class DashboardViewModelParameter
    {
        public DashboardViewModelParameter()
        {

        }
    }
}
