/*
 * Defines a swipeable sign-in flow. LandingCarouselPage is a CarouselPage that holds three pages
 * in a fixed order: landing, login and account creation. It takes a SignInViewModel from
 * App.Resolve as its binding context. LandingPage, the first of those pages, exposes its enter and
 * create-account buttons as public properties, and the carousel subscribes to them to jump to
 * index 1 or 2. Because those jumps use hard-coded indices, the order of Children.Add must match
 * them. The landing page's skip button clears the modal navigation history instead.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using FenroRio.Config;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FFImageLoading.Forms;

namespace FenroRio.Views
{

    public class LandingCarouselPage : CarouselPage, Naylah.Xamarin.Controls.Pages.IPageBase
    {
        /// <summary>
        /// Starts as false rather than null.
        /// </summary>
        public bool? HandleBack { get; set; } = false;

        /// <summary>
        /// Kept as fields so the constructor can wire the landing page's buttons and add all three
        /// pages.
        /// </summary>
        LandingPage landingPage;
        LoginPage loginPage;
        CreateAccountPage createaccountpage;

        public LandingCarouselPage()
        {

            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = App.Resolve<SignInViewModel>();

                BackgroundColor = App.Current.StyleKit.PrimaryColor;

                landingPage = new LandingPage();
                // These subscriptions read EnterButton and btncreateAccount right after
                // construction, so they are non-null only if LandingPage builds its content during
                // its own constructor.
                landingPage.EnterButton.Clicked += EnterButton_Clicked;
                landingPage.btncreateAccount.Clicked += BtncreateAccount_Clicked;

                loginPage = new LoginPage();
                createaccountpage = new CreateAccountPage();

                // The add order fixes the carousel indices: 0 is landing, 1 is login, 2 is create
                // account; both click handlers depend on this.
                Children.Add(landingPage);
                Children.Add(loginPage);
                Children.Add(createaccountpage);


            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private void BtncreateAccount_Clicked(object sender, EventArgs e)
        {
            // Shows the create-account page, which is index 2; ElementAtOrDefault would give null
            // if fewer than three pages had been added.
            CurrentPage = Children.ElementAtOrDefault(2);
        }

        /// <summary>
        /// A bindable boolean that defaults to false and binds one way by default; note that it is
        /// registered with ContentPage as its declaring type.
        /// </summary>
        public static BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(ContentPage), false, BindingMode.OneWay);
        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        /// <summary>
        /// Empty here; derived pages can override it to build content.
        /// </summary>
        public virtual void OnCreate()
        {
        }

        private void EnterButton_Clicked(object sender, EventArgs e)
        {
            // Shows the login page, which is index 1.
            CurrentPage = Children.ElementAtOrDefault(1);
        }
    }

    public class LandingPage : ContentPageDataBase<SignInViewModel>
    {
        public Button EnterButton { get; set; }
        public Button btncreateAccount { get; set; }

        public LandingPage() : base(true)
        {
        }

        /// <summary>
        /// Lays out a three-row grid: the logo takes the Star row, and the title and the button
        /// stack take the two Auto rows below it.
        /// </summary>
        public override void OnCreate()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = StyleKit.PrimaryColor;

            var grid = new Grid
            {
                BackgroundColor = StyleKit.PrimaryColor,
                Padding = 20,

                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };


            // StyleKit.Logo is shown while the bound image loads and whenever it fails, so the
            // local logo stays visible until the remote image arrives.
            var logo = new CachedImage
            {
                Margin = new Thickness(40),
                MinimumHeightRequest = 260,
                MinimumWidthRequest = 260,
                ErrorPlaceholder = StyleKit.Logo,
                LoadingPlaceholder = StyleKit.Logo,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            // Binds the logo to the square logo URI of the current application on SignInViewModel.
            logo.SetBinding(CachedImage.SourceProperty, Binding.Create<SignInViewModel>(x => x.CurrentApplication.Logo.SquareImageUri));

            grid.Children.Add(logo, 0, 0);

            var title = new Label
            {
                Margin = new Thickness(0,8),
                TextColor = StyleKit.TextColorOfPrimaryColor,
                FontSize = 35,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "MEUAPP",
            };

            // This binding to the application's name replaces the "MEUAPP" text set above once the
            // binding path resolves.
            title.SetBinding(Label.TextProperty, Binding.Create<SignInViewModel>(x => x.CurrentApplication.Name));

            grid.Children.Add(title, 0, 1);

            EnterButton = new Button
            {
                TextColor = StyleKit.TextColorOfAccentColor,
                BackgroundColor = StyleKit.AccentColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 20,
                HeightRequest = 60,
                Text = "Entrar"
            };

            // Only iOS gets the extra vertical margin around the enter button.
            if (Device.RuntimePlatform == Device.iOS)
            {
                EnterButton.Margin = new Thickness(0,8);
            }
            EnterButton.TextColor = StyleKit.TextColorOfAccentColor;

            var btnSkip = new Button
            {
                TextColor = StyleKit.TextColorOfPrimaryColor,
                BackgroundColor = StyleKit.PrimaryColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 16,
                HeightRequest = 50,
                Text = "Pular"
            };

            btnSkip.TextColor = StyleKit.TextColorOfPrimaryColor;
            btnSkip.Clicked += SkipSignInButton_Clicked;
            // The skip button and the "ou" label below share the CanSkipLogin binding, so they
            // appear and disappear together.
            btnSkip.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<SignInViewModel>(x => x.CanSkipLogin));

            // Spacing is zero, so any gaps between the buttons come from their own margins.
            var buttonsLayout = new StackLayout
            {
                Spacing = 0
                
            };

            var labelOr = new Label
            {
                Text = "ou",
                Margin = new Thickness(0,2),
                TextColor = StyleKit.TextColorOfPrimaryColor,
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            labelOr.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<SignInViewModel>(x => x.CanSkipLogin));


            btncreateAccount = new Button
            {
                Text = "Criar uma conta",
                TextColor = StyleKit.TextColorOfAccentColor,
                BackgroundColor = StyleKit.AccentColor,
                HeightRequest = 60,
                FontSize = 20,

            };

            // Stack order from top to bottom: Entrar, Criar uma conta, "ou", Pular.
            buttonsLayout.Children.Add(EnterButton);
            buttonsLayout.Children.Add(btncreateAccount);
            buttonsLayout.Children.Add(labelOr);
            buttonsLayout.Children.Add(btnSkip);


            grid.Children.Add(buttonsLayout, 0, 2);

            Content = grid;
        }

        private void SkipSignInButton_Clicked(object sender, EventArgs e)
        {
            // Skipping sign-in clears the modal navigation history with animation, rather than
            // moving to another carousel page.
            Vm.NavigationService.ModalClearHistory(animated: true);
        }
    }
}
