/*
 * Gives view models shared gatekeeping around user actions. Each Require* method takes the action
 * as a Func<Task> and either runs it at once or sends the user to a login, terms, account,
 * connectivity or confirmation-code page, handing the action over in the navigation parameter.
 * RequireTerms and RequireUserData nest their checks inside RequireAuthentication, so a signed-in
 * user is present before they read user data. The base class also re-raises CurrentApplication
 * when ApplicationService reports a new selected application. SolutionAvailable answers feature
 * questions by looking up solution identifiers through SubscriptionSolutionCachedService.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenroRio.Core.Data.DataModels;
using FenroRio.Database;
using FenroRio.Extensions;
using FenroRio.Helpers;
using FenroRio.Mvvm;
using FenroRio.Services.Application;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Views;

namespace FenroRio.ViewModels.Base
{
    public abstract class FenroRioViewModelBase : AppViewModelBase
    {
        /// <summary>
        /// Builds a new SolutionAvailable on every read. Nothing is stored here, so each flag read
        /// on it runs a fresh lookup.
        /// </summary>
        public SolutionAvailable CurrentSolutionsAvailable => GetCurrentSolutionsAvailable();

        /// <summary>
        /// Resolves ApplicationService from the container and subscribes to its selection event, so
        /// bindings on CurrentApplication refresh whenever the selected application changes.
        /// </summary>
        public FenroRioViewModelBase()
        {
            ApplicationService = App.Resolve<ApplicationService>();
            ApplicationService.SelectedApplicationChanged -= ApplicationService_SelectedApplicationChanged;
            ApplicationService.SelectedApplicationChanged += ApplicationService_SelectedApplicationChanged;
        }

        /// <summary>
        /// Returns null instead of throwing while ApplicationService is unset.
        /// </summary>
        public FenroRio.Core.Data.DataModels.Application CurrentApplication => ApplicationService?.CurrentApplication;

        protected ApplicationService ApplicationService { get; set; }

        private SolutionAvailable GetCurrentSolutionsAvailable()
        {
            return new SolutionAvailable();
        }

        /// <summary>
        /// Raises change notification for CurrentApplication only. Other properties derived from
        /// the application, such as CurrentSolutionsAvailable, are not re-raised here.
        /// </summary>
        public void RaiseApplicationChanged()
        {
            RaisePropertyChanged("CurrentApplication");
        }

        /// <summary>
        /// Runs task at once when a user is signed in. Otherwise it opens LandingCarouselPage
        /// modally and passes task as its parameter. Navigation is queued with
        /// BeginInvokeOnMainThread and not awaited, so this method returns before the page appears
        /// and does not run task itself in that branch.
        /// </summary>
        public async Task RequireAuthentication(Func<Task> task, bool canCanceled = true, bool showMessageAuthentication = true)
        {

            // An application that needs a user turns the prompt into a plain alert, so the user
            // cannot decline login.
            if (CurrentApplication.Customization.AppUserCustomization.NeedUser)
                canCanceled = false;

            if (CurrentApplicationUser == null)
            {
                // When either flag is false, the prompt is skipped and the login page opens
                // directly.
                if (showMessageAuthentication == false || ShowAuthenticationMessage == false)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        NavigationService.NavigateModalAsync(new LandingCarouselPage(), task);
                    });

                }
                else
                {
                string msgTitle = "É preciso fazer o login";
                string msgMessage = "Para acessar esta função, é preciso entrar com o seu email na próxima tela.";

                // With a cancellable prompt, choosing "Agora não" returns without navigating, and
                // task is dropped.
                if (canCanceled)
                {
                    bool okOrCancel = await UserDialogService.ConfirmAsync(msgMessage, msgTitle, "Ok", "Agora não");

                    if (!okOrCancel)
                        return;
                }
                else
                {
                    await UserDialogService.AlertAsync(msgMessage, msgTitle);
                }

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.NavigateModalAsync(new LandingCarouselPage(), task);
                });

                }
            }
            else
            {
                await task?.Invoke();
            }
        }

        public async Task RequireInternet(Func<Task> task)
        {
            if (!ConnectivityService.IsConnect())
            {
                await NavigationService.NavigateSetRootAsync(new LottiePage(true), new LottieParameter()
                {
                    LottieCallbackParameter = new LottieCallbackParameter()
                    {
                        CallBackType = CallBackType.Connectivity,
                        CurrentTask = task
                    },
                    Message = "Ops! Você não está conectado. \nPara continuar, conecte-se à internet.",
                    AnimationName = LottieFiles.LatterError
                });
            }
            else
            {
                await task?.Invoke();
            }

        }

        /// <summary>
        /// A null term, or a term whose HasTerms is false, lets task run without any login.
        /// Otherwise acceptance is checked only after authentication.
        /// </summary>
        public async Task RequireTerms(Func<Task> task, TermsOfUse term, string termReferencyId, TermsOfUseAccepted.TypeTerm referencyType)
        {
            if (term == null || !term.HasTerms)
            {
                await task?.Invoke();
                return;
            }

            await RequireAuthentication(async () =>
            {
                // Acceptance counts only when a record has the same ReferencyId and its day is on
                // or after the day of LastUpdate. Times are dropped, so a record from earlier on
                // the update day still counts. If no record qualifies, TermsOfUsePage opens with
                // task, and task is not run here.
                if (!CurrentApplicationUser.TermsOfUseAccepteds.Any(x => x.ReferencyId == termReferencyId && x.Date.Date >= term.LastUpdate.Date))
                {

                    await NavigationService.NavigateAsync(new TermsOfUsePage(), new TermsOfUseParameter()
                    {
                        CurrentTask = task,
                        ReferencyId = termReferencyId,
                        TermsOfUse = term,
                        ReferencyType = referencyType
                    });

                    return;
                }
                await task?.Invoke();
            });
        }

        /// <summary>
        /// Builds a list of missing fields, one line for each requested field that is empty. For
        /// example, with Name and Document requested, a filled FirstName and a DocumentIdentifier
        /// for which IsCPF is false, the message is "- CPF\n".
        /// </summary>
        public async Task RequireUserData(Func<Task> task, RequireUserDataParameter requireUserParameter)
        {
            await RequireAuthentication(async () =>
            {
                string message = "";

                        if (requireUserParameter.Name)
                        {
                            if (string.IsNullOrEmpty(CurrentApplicationUser?.FirstName))
                            {
                                message += "- Nome\n";
                            }
                        }

                        if (requireUserParameter.Phone)
                        {
                            // The phone counts as missing only when both Phone.PhoneNumber and the
                            // first entry of Phones lack a value.
                            if (string.IsNullOrEmpty(CurrentApplicationUser?.Phone?.PhoneNumber) && string.IsNullOrEmpty(CurrentApplicationUser?.Phones?.FirstOrDefault()?.PhonePresentation))
                            {
                                message += "- Fone\n";
                            }
                        }
                        if (requireUserParameter.Document)
                        {
                            if (string.IsNullOrEmpty(CurrentApplicationUser?.DocumentIdentifier) || !CurrentApplicationUser.DocumentIdentifier.IsCPF())
                            {
                                message += "- CPF\n";
                            }
                        }

                        if (requireUserParameter.BirthDay)
                        {
                            if (string.IsNullOrEmpty(CurrentApplicationUser?.BirthDatePresentation))
                            {
                                message += "- Data de nascimento\n";
                            }
                        }

                        if (requireUserParameter.BillingAddress)
                        {
                            // The billing address is incomplete when either AddressLine1 or
                            // PostalCode is empty.
                            if (string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress?.AddressLine1) || string.IsNullOrEmpty(CurrentApplicationUser?.BillingAddress?.PostalCode))
                            {
                                message += "- Endereço de Cobrança\n";
                            }
                        }

                // Any missing field shows an alert and then opens AccountPage. The page gets the
                // requested flags and the action to invoke after saving, and task is not run here.
                if (!string.IsNullOrEmpty(message))
                {
                    await UserDialogService.AlertAsync($"Para completar esta ação, é necessário preencher esses dados na próxima tela:\n\n{message}");

                    await NavigationService.NavigateAsync(new AccountPage(), new AccountViewModelParameter()
                    {
                        CurrentRequiredData = requireUserParameter,
                        InvokeThisActionAfterSave = task
                    });
                    return;
                   
                }
                await task.Invoke();



            });
        }

        /// <summary>
        /// Always navigates and never checks anything first. The confirmation page receives both
        /// the action and the target number.
        /// </summary>
        public async Task RequireConfirmationCode(Func<Task> task, string toNumber)
        {
            await NavigationService.NavigateAsync(new ConfirmationCodePage(), new ConfirmationCodeViewModelParameter()
            {
                CurrentTask = task,
                SendToNumber = toNumber
            });
        }

        private void ApplicationService_SelectedApplicationChanged(object sender, EventArgs e)
        {
            RaiseApplicationChanged();
        }

        /// <summary>
        /// Three specific CompanyApp values turn this off. RequireAuthentication then opens the
        /// login page without a prompt.
        /// </summary>
        public bool ShowAuthenticationMessage
        {
            get
            {
                var getApp = CompanyAppInfo.CompanyAppSelected;

                if (getApp == CompanyAppInfo.CompanyApp.Soldevo
                    || getApp == CompanyAppInfo.CompanyApp.One 
                    || getApp == CompanyAppInfo.CompanyApp.GalleTia)
                    return false;


                return true;
            }
        }

        /// <summary>
        /// True only when a current user exists and its Id is non-empty.
        /// </summary>
        public bool HasUser
        {
            get
            {
                return !string.IsNullOrEmpty(CurrentApplicationUser?.Id);
            }
        }
    }

    /// <summary>
    /// Each flag is true when HaveSolutionId reports the given identifier. The async lookup is run
    /// with Task.Run and waited on with .Result, so every read blocks the calling thread until it
    /// finishes.
    /// </summary>
    public class SolutionAvailable
    {
        public bool SalesOrderWhatsApp => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("654135A3-A56E-4126-ACCC-3CF66961358E")).Result;

        public bool SalesOrder => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("17C87E70-A730-4DDB-9A74-3CCB36322DA7")).Result;

        /// <summary>
        /// Short-circuits, so SalesOrder is not looked up when SalesOrderWhatsApp is already true.
        /// </summary>
        public bool AnySalesOrder => SalesOrderWhatsApp || SalesOrder;

        public bool Rating => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("F534A1F0-5AD6-4AC7-95FA-F883BD29602E")).Result;

        public bool Product => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("651F394F-F5D6-451F-BCBC-288390894627")).Result;

        public bool Service => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("BB47A0E1-B0B4-4138-8312-93161969E4A6")).Result;

        public bool Eat => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("6DCC9DCE-A9E0-45AA-8613-4D91BF48535A")).Result;

        public bool Event => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("4FCB6E12-2871-48ED-AD70-541D4973C6ED")).Result;

        public bool Pet =>  Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("C64FAD6D-2817-4C81-AF67-C765310131C0")).Result;

        public bool Book => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("B4E149EF-3E53-4DC4-BE24-71D6DCBC160C")).Result;

        public bool Company => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("4600D14A-0BF7-4BBC-84EE-A73145B7538E")).Result;

        public bool Inscription => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("DEAD9F06-CF4E-4D75-AEC7-EB89626C27E8")).Result;

        public bool Vehicle => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("46BA4D8C-55D9-4FA5-9EC0-2F19D601033F")).Result;

        public bool Booking => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("ED6E7A28-7FA7-4E2C-A117-1B6BFFE09D71")).Result;

        public bool Favorite => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("BA601296-B382-4B74-9A95-2E3C8BDB661B")).Result;
       
        public bool Leads => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("DA89398E-0C1F-4081-9597-76AAA76586D7")).Result;

        public bool LeadsWhatsApp => Task.Run(async () => await SubscriptionSolutionCachedService.HaveSolutionId("C1A9335A-83D9-48A3-A3A1-6165509271E7")).Result;

        /// <summary>
        /// Short-circuits the same way: LeadsWhatsApp is looked up only when Leads is false.
        /// </summary>
        public bool AnyLeads => Leads || LeadsWhatsApp;
    }
}
