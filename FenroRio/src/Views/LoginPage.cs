/*
 * Hosts the sign-in web flow: a full-screen web view loads the view model's authorize address, and
 * its navigation events drive the view model's loading state and catch the redirect back to the
 * app.
 */
using FenroRio.Controls.Extras;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using System;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class LoginPage : ContentPageDataBase<SignInViewModel>
    {
        public WebView WvLogin { get; set; }

        public async override void OnCreate()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = StyleKit.PrimaryColor;

            WvLogin = new WebView();
            WvLogin.Navigating += WvLogin_Navigating;
            WvLogin.Navigated += WvLogin_Navigated;
            WvLogin.SetBinding(WebView.SourceProperty, CreateBinding(vm => vm.AuthorizeUri));
            WvLogin.BackgroundColor = StyleKit.PrimaryColor;

            this.SetContentLoader(WvLogin, Controls.Extras.FenroRioContentLoader.LoaderType.BackgroundDarkColorSimple);
        }

        private async void WvLogin_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigating always sets loading to true, so this keeps the loader on while a response
            // is being validated and clears it only for ordinary page loads.
            if (Vm.ValidatingResponse == false)
            {
                Vm.SetIsLoading(false);
            }
        }
        private async void WvLogin_Navigating(object sender, WebNavigatingEventArgs e)
        {
            Vm.SetIsLoading(true);
            // Only an address that has the redirect address and a fragment marker counts as a
            // response. The splash page is pushed modally before validation, and the whole URL,
            // fragment included, goes to the command.
            if (e.Url.Contains(Vm.RedirectUri) && e.Url.Contains("#"))
            {
                await Vm.NavigationService.NavigateModalAsync(new SplashPage());

                Vm.ValidateResponseCommand.Execute(e.Url);
            }
        }
        public LoginPage() : base(true)
        {
        }
    }
}
