/*
 * Decides the first screen after the app shell opens, and turns a menu entry's structure
 * configuration into a page change. LoadData runs each time the shell is navigated to. It shows a
 * loading dialog, may send the user to the introduction, and otherwise passes through the internet
 * check and optional sign-in before calling RedirectFirstLoad. RedirectFirstLoad uses the
 * IsFirstExecution flag so that app-selection and notification routing happen only once; later
 * visits go to the dashboard. NavigateToStructure gates every menu target behind RequireTerms and
 * maps its page type to a page and parameter, sending most changes to the main thread.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FenroRio.Core.Data.DataModels;
using FenroRio.Core.Data.Enums;
using FenroRio.Helpers;
using FenroRio.Views;
using FenroRio.Services;
using FenroRio.Services.Dialog;
using FenroRio.Services.Notification;
using FenroRio.ViewModels;
using FenroRio.ViewModels.Base;
using FenroRio.ViewModels.Navigation;
using Naylah.Xamarin.Services.NavigationService;
using NavigationMode = Naylah.Xamarin.Services.NavigationService.NavigationMode;
using Xamarin.Forms;
using FenroRio.Services.NativeApiAccess;
using GalaSoft.MvvmLight.Command;
using Xamarin.Essentials;

namespace FenroRio.Common.AppShell
{

    public class MainMasterDetailViewModel : FenroRioViewModelBase
    {
        /// <summary>
        /// Starts true and is cleared by the first RedirectFirstLoad call. The shell view model
        /// lives across navigations, so this flag keeps the one-time routing from running again.
        /// </summary>
        public bool IsFirstExecution { get; set; } = true;

        #region ViewModel lifecycle

        public MainMasterDetailViewModel()
        {
        }

        /// <summary>
        /// Runs on every navigation to the shell, whatever the mode or parameter, so LoadData and
        /// its IsFirstExecution guard run again each time.
        /// </summary>
        public override async Task OnNavigatedToAsync(object parameter, NavigationMode mode)
        {
            await LoadData();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Keeps one loading dialog up for the whole startup chain, and the finally block hides it
        /// on every path: early return, success or exception. Any exception thrown in these steps
        /// is shown through DialogExceptionService instead of escaping.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                UserDialogService.ShowLoading("Iniciando...");


                // Push registration is started here only on iOS. Non-iOS devices skip this call in
                // this method.
                if (App.DeviceInfo.IsiOS)
                {
                    App.Resolve<IPushService>().Register();
                }

                // While the introduction flag is false, the introduction replaces the navigation
                // root and the method returns. Internet, authentication and first-load routing are
                // skipped until a later LoadData call finds the flag set.
                if(!PreferenceService.IntroductionView)
                {
                    // This notice appears only for the ZendaNia company app on non-iOS devices,
                    // and only while the introduction is still pending.
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.ZendaNia && !App.DeviceInfo.IsiOS)
                    {
                        // Awaited, so the introduction navigation waits until the user dismisses
                        // this alert.
                        await UserDialogService.AlertAsync("O ZendaNia está em fase de cadastro de parceiros (e eles estão bem empolgados), sendo assim é possível que não encontre o item desejado, mas não fique desapontado, garantimos que em breve você terá tudo aquilo que precisa bem perto de você. :)", "Precisamos te dizer uma coisa", "Entendido");
                    }


                    await NavigationService.NavigateSetRootAsync(new IntroductionPage(), null, false);
                    return;
                }

                // The redirect runs inside RequireInternet, nested in RequireAuthentication only
                // when the app customization sets NeedUser. Apps that need no user reach
                // RedirectFirstLoad without the authentication wrapper.
                await RequireInternet(async () =>
                {
                    if (CurrentApplication.Customization.AppUserCustomization.NeedUser)
                        await RequireAuthentication(async () =>
                        {
                            await RedirectFirstLoad();
                        });
                    else
                    {
                        await RedirectFirstLoad();
                    }

                });
            }
            catch (Exception ex)
            {

                await DialogExceptionService.Show(ex);

            }
            finally
            {
                UserDialogService.HideLoading();
            }
        }

        /// <summary>
        /// Only the first call takes a routing decision. The flag is cleared before the one-second
        /// delay, so a second call during that wait already takes the else branch to the dashboard.
        /// Later calls always open the dashboard menu entry.
        /// </summary>
        public async Task RedirectFirstLoad()
        {
            if (this.IsFirstExecution)
            {
                this.IsFirstExecution = false;

                await Task.Delay(1000);

                // A multi-application build never reaches the notification or dashboard branches
                // on first load; it always leads to an app-selection page.
                if (App.AppInfo.IsMultipleApplication)
                {
                    // With preset application ids, those ids go to a modal selection page. With an
                    // empty list, the category chooser becomes the navigation root.
                    if (CompanyAppInfo.ChoiceAppList.Count > 0)
                    {
                        await this.NavigationService.NavigateModalAsync(new SelectAppListPage(), new SelectAppListParameter() { ApplicationIds = CompanyAppInfo.ChoiceAppList }, false);

                    }
                    else
                    {
                       await this.NavigationService.NavigateSetRootAsync(new SelectAppCategoryPage());
                    }
                }
                else if (App.AppInfo.OpenNotificationPage)
                {
                    IsFirstExecution = false;
                    // Reset before navigating, so the notification page is opened for one launch
                    // only and not again on later startups.
                    App.AppInfo.OpenNotificationPage = false;

                    // The notifications view model is resolved before the dashboard navigation.
                    // Its detail command runs once the dashboard navigation call has returned.
                    var notificationVM = this.GetService<NotificationsViewModel>();
                    await NavigateToSelectedMenuItem(MenuListData.Dashboard);
                    notificationVM.NavigateToNotificationDetailCommand.Execute(null);



                }
                else
                {
                    await NavigateToSelectedMenuItem(MenuListData.Dashboard);
                }
            }
            else
            {
                await NavigateToSelectedMenuItem(MenuListData.Dashboard);
            }

        }

        /// <summary>
        /// A null entry is a no-op. Otherwise only its Structure is used, so menu items and other
        /// callers share one routing path.
        /// </summary>
        public async Task NavigateToSelectedMenuItem(NavMenuItem navMenuItem)
        {
            // Don't switch page if invalid
            if (navMenuItem == null)
            {
                return;
            }

            await NavigateToStructure(navMenuItem.Structure);
        }

        /// <summary>
        /// Every target passes through RequireTerms with the structure's terms text, its id and the
        /// Menu term type. A null structure does nothing. Exceptions raised while this call is
        /// awaited go to the same exception dialog LoadData uses.
        /// </summary>
        public async Task NavigateToStructure(StructureConfiguration structure)
        {
            if (structure == null)
                return;

            try
            {  
                await RequireTerms(async () =>
                {
                    switch (structure.Target.TargetInfo.Page)
                    {

                        case PageNameType.Dashboard:
                            // Most cases queue the navigation with BeginInvokeOnMainThread and
                            // drop the returned task. The switch therefore finishes before the
                            // page change does, and errors from that later navigation do not reach
                            // this catch block.
                            Device.BeginInvokeOnMainThread(() => this.NavigationService.NavigateSetRootAsync(new DashboardPage()));
                            break;
                        case PageNameType.About:
                            Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new AboutPage()));
                            break;

                        case PageNameType.SelectCategory:
                            Device.BeginInvokeOnMainThread(() => NavigationService.NavigateSetRootAsync(new SelectAppCategoryPage()));
                            break;
                        // Config and UserPreference share one case and open the same user
                        // preference page.
                        case PageNameType.Config:
                        case PageNameType.UserPreference:
                            Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new ApplicationUserPreferencePage())); 
                            

                            break;
                        case PageNameType.Account: //Because Account is Invented, return to navigate to UserPage
                            await RequireAuthentication(async () =>
                                    {
                                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new ApplicationUserPage(),structure.Target.Parameter));
                                    });

                            break;
                        case PageNameType.ApplicationDescription:
                            Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new CompanyDescriptionPage(),structure.Target.Parameter));
                            break;
                        // The parameter must be an absolute URI string. new Uri throws on null or
                        // relative text before any navigation is queued. The structure title
                        // becomes the page title.
                        case PageNameType.WebView:
                            WebViewParameters webParameter = new WebViewParameters
                            {
                                Link = new Uri(structure.Target.Parameter),
                                PageTitle = structure.Title
                            };
                            Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new WebViewPage(), webParameter));
                            break;
                        case PageNameType.DataItemListBy:
                            // The TryParse result is ignored. If the parameter does not name a
                            // DataItemType member (parsing is case-sensitive), dtType keeps the
                            // enum's default value. The listing filter then compares against that
                            // default member's name.
                            System.Enum.TryParse(structure.Target.Parameter, out DataItemEnums.DataItemType dtType);
                            // Captured as a string so the listing filter compares each item's Type
                            // text against the enum member name, for example "Person", and keeps
                            // only visible items.
                            string typeString = dtType.ToString();


                            // Only Listing, ListingByCurrentApplicationUser and Edit are handled.
                            // Any other navigation type leaves this case without navigating.
                            switch (structure.Target.TargetInfo.NavigationType)
                            {
                                case NavigationType.Listing:


                                    DataItemListParameter listParameter = new DataItemListParameter
                                    {
                                        EntityFilter = y=> y.Type == typeString && y.Visible == true,
                                        PageTitle = structure.Title
                                    };

                                    Device.BeginInvokeOnMainThread(() => this.NavigationService.NavigateAsync(new DataItemsListPage(),listParameter));
                                    break;

                                // Unlike the plain listing, this path goes through
                                // RequireAuthentication and passes the parsed enum value itself
                                // instead of a filter.
                                case NavigationType.ListingByCurrentApplicationUser:

                                   
                               
                       
                                    await RequireAuthentication(async () =>
                                    {
                                        DataItemListByCurrentApplicationUserParameter dtParameter = new DataItemListByCurrentApplicationUserParameter
                                        {
                                            DataItemType = dtType,
                                            PageTitle = structure.Title
                                        };
                                        Device.BeginInvokeOnMainThread(() => this.NavigationService.NavigateAsync(new DataItemListByCurrentApplicationUserPage(), dtParameter));
                                    });
                                    break;

                                // The edit page is only built through RequireAuthentication and
                                // starts with an empty RequireAParent object and no current item.
                                case NavigationType.Edit:
                                    await RequireAuthentication(async () =>
                                    {

                                        DataItemEditParameter dtEditParameter = new DataItemEditParameter
                                        {
                                            RequireAParent = new DataItemEditParameterRequireAParent(),
                                            CurrentDataItem = null
                                        };


                                        // Person is the only type that gets a current item, built
                                        // from the signed-in user and the application's data store
                                        // id. Every other type leaves CurrentDataItem null.
                                        if (dtType == DataItemEnums.DataItemType.Person)
                                        {
                                            dtEditParameter.CurrentDataItem = DataItem.ConvertAppUserToPerson(CurrentApplicationUser,CurrentApplication.DataStoreId);
                                        }

                                        // Because of that null check, an Edit target for any type
                                        // other than Person does nothing.
                                        if (dtEditParameter.CurrentDataItem != null)
                                            Device.BeginInvokeOnMainThread(() => this.NavigationService.NavigateAsync(new DataItemEditPage(), dtEditParameter));

                                    });
                                    break;
                            }
                            break;
                        case PageNameType.WhatsApp:
                            // Execute starts the command's async body and does not wait for it, so
                            // this case ends before the chat link is opened.
                            OpenWhatsAppCommand.Execute(null);
                            break;
                        case PageNameType.Logout:
                            // Sign-out is requested through the user view model's command, passed
                            // through RequireAuthentication first.
                            await RequireAuthentication(async () =>
                                    {
                                        this.GetService<ApplicationUserViewModel>().SignOutCommand.Execute(null);
                                    });
                            break;
                        case PageNameType.Appointment:

                            await RequireAuthentication(async () =>
                                    {
                                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new AppointmentListPage(), new TargetPageParameter { PageTitle = structure.Title,Parameter=structure.Target.Parameter }));

                                    });
                            break;
                        case PageNameType.FinancialRequest:

                            await RequireAuthentication(async () =>
                                    {
                                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FinancialRequestListPage(), structure.Target.Parameter));

                                    });
                            break;
                        case PageNameType.Notification:

                            await RequireAuthentication(async () =>
                                    {
                                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new NotificationsPage(), structure.Target.Parameter));

                                    });
                            break;
                        case PageNameType.Invited:

                            await RequireAuthentication(async () =>
                                    {
                                        // With a non-empty full name the text becomes " por " plus
                                        // the name. A missing user or empty name yields a single
                                        // space, so the sentence below still joins without the
                                        // name.
                                        string userName = !string.IsNullOrEmpty(CurrentApplicationUser?.FullName) ? " por " + CurrentApplicationUser.FullName : " ";

                                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new InvitedPage(), new InvitedViewModelParameter
                                        {
                                            Title = "Olá, Somos a equipe " + App.AppInfo.Info.AppName + ", você foi selecionado " + userName + " para participar do lançamento do nosso aplicativo, que é totalmente gratuito.",
                                            Message = "Faça o cadastro de seus serviços, produtos ou cardápios e aumente suas oportunidades de vendas. Veja o vídeo e baixe o aplicativo na Google play ou Apple Store."
                                        }));

                                    });
                            break;
                        case PageNameType.TermsOfUse:

                            // Unlike the other cases, this navigation is awaited directly, without
                            // a main-thread dispatch, and passes false as the third argument.
                            await NavigationService.NavigateAsync(new TagListPage(),structure.Target.Parameter, false);

                            break;
                        case PageNameType.Custom:

                            // Custom targets go to a second dispatcher that first checks the
                            // parameter prefix against the selected company app.
                            await NavigateToCustomPage(structure);

                            break;

                    }
                },structure.TermsOfUse,structure.Id,TermsOfUseAccepted.TypeTerm.Menu);
               
            }
            catch (Exception ex)
            {
                await DialogExceptionService.Show(ex);

            }

        }


        /// <summary>
        /// Rejects the target with a toast unless its parameter starts with the selected company
        /// app's name. Accepted parameters are matched case-insensitively against fixed keys. Each
        /// key leads to its page through RequireAuthentication, and an unknown key shows an
        /// invalid-page toast.
        /// </summary>
        private async Task NavigateToCustomPage(StructureConfiguration structure)
        {
            if(!ValidateCustomPagePermission(structure.Target.Parameter))
            {
                UserDialogService.Toast("O App não possui permissão para acessar está página");
                return;
            }

            // Lowercased so the case labels match however the configured parameter is capitalized.
            // The permission check above already lowercases both sides in the same way.
            switch (structure.Target.Parameter.ToLower())
            {
                case "soldevolaudo":
                    await RequireAuthentication(async () =>
                    {
                    // This page is the only custom page opened without the structure title as its
                    // parameter.
                    Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoMedicalReportListPage()));
        });
                    break;
                case "soldevomotoboy":
                    await RequireAuthentication(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoCollectListPage(), structure.Title));

                    });
                    break;
                case "soldevolistapet":
                    await RequireAuthentication(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoPetListPage(), structure.Title));

                    });
                    break;
                case "soldevopesquisa":
                    await RequireAuthentication(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoSatisfactionSurveyPage(), structure.Title));

                    });
                    break;
                case "soldevocadastroclinica":
                    await RequireAuthentication(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoEditClinicPage(), structure.Title));

                    });
                    break;
                case "soldevocadastroresponsavel":
                    await RequireAuthentication(async () =>
                    {
                        Device.BeginInvokeOnMainThread(() => NavigationService.NavigateAsync(new FenroRio.Views.Custom.Soldevo.SoldevoEditResponsiblePage(), structure.Title));

                    });
                    break;

                default:

                    UserDialogService.Toast("Página inválida");
                    break;
            }
        }

        /// <summary>
        /// Compares lowercased text. For example, if the selected enum member were named Acme,
        /// "AcmeReport" passes and "OtherReport" fails. The check is prefix-only, so every custom
        /// key must begin with the enum member's name.
        /// </summary>
        private bool ValidateCustomPagePermission(string target)
        {
            return target.ToLower().StartsWith(CompanyAppInfo.CompanyAppSelected.ToString().ToLower());
        }

        #endregion

        /// <summary>
        /// The expression-bodied property builds a new RelayCommand on each read. The false
        /// argument is the MvvmLight keepTargetAlive flag.
        /// </summary>
        public RelayCommand OpenWhatsAppCommand => new RelayCommand(async() =>
        {
            // Presence is tested on PhoneNumber, but the number actually sent is FullPhone.
            if (!string.IsNullOrEmpty(ApplicationService.CurrentApplication.CompanyInformation.WhatsappBusiness.PhoneNumber))
            {
                string appName = "ZENROFEN";
                var acc = AccountService.CurrentAccount;

                string phone = ApplicationService.CurrentApplication.CompanyInformation.WhatsappBusiness.FullPhone;
                // A signed-in account adds the user's first name to the greeting. Without an
                // account, a generic greeting naming the app is sent instead.
                string mensagem = acc != null ?  $"Olá, sou o usuário {acc.User.FirstName} do App {appName}": $"Olá, sou usuário do app {appName}";

                await UriHelper.SendWhatsApp(phone,mensagem);
            }
            else
            {
                // With no registered number, only an alert is shown and no chat link is opened.
                await UserDialogService.AlertAsync("A empresa não possui um número cadastrado", "Número não cadastrado", null);
            }
        }, false);
    }
}
