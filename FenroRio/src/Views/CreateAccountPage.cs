/*
 * Shows the account sign-up web page in a full-screen web view and watches its navigation for the
 * redirect that ends the flow. Each navigation turns the view model's loading state on. A redirect
 * carrying a fragment opens the splash page and hands the URL to the view model for validation.
 */
using System;
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class CreateAccountPage : ContentPageDataBase<SignInViewModel>
    {
        public CreateAccountPage() : base(true)
        {
        }

        public WebView WvCreateAccount { get; set; }

        public override void OnCreate()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = StyleKit.PrimaryColor;
            WvCreateAccount = new WebView
            {
                BackgroundColor = StyleKit.PrimaryColor
            };
            WvCreateAccount.Navigating += WvLogin_Navigating;
            WvCreateAccount.Navigated += WvLogin_Navigated;
            // The page loads whatever CreateAccountUrl the view model exposes, and reloads when
            // that property changes.
            WvCreateAccount.SetBinding(WebView.SourceProperty, CreateBinding(vm => vm.CreateAccountUrl));
            WvCreateAccount.BackgroundColor = StyleKit.PrimaryColor;
            this.SetContentLoader(WvCreateAccount, FenroRioContentLoader.LoaderType.BackgroundDarkColorSimple);
        }

        private async void WvLogin_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Loading stays on while the redirect is being validated.
            if (!Vm.ValidatingResponse)
            {
                Vm.SetIsLoading(false);
            }
        }

        private async void WvLogin_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Vm.SetIsLoading(true);

            // Any URL that contains RedirectUri anywhere and also has a '#' is taken as the end of
            // sign-up, and the whole URL, fragment included, goes to ValidateResponseCommand.
            if (e.Url.Contains(Vm.RedirectUri) && e.Url.Contains("#"))
            {
                Vm.NavigationService.NavigateModalAsync(new SplashPage());
                Vm.ValidateResponseCommand.Execute(e.Url);
            }
        }
    }
}
