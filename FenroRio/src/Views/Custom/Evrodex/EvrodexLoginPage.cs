/*
 * Builds a login screen that takes a numeric registration or CPF value and a password, and sends
 * them through the view model's login command. Both fields are two-way bound into the view model's
 * UserToLogin, so the command reads whatever the user has typed. When a field gains focus, its
 * border is switched on and the view model is told which field is active by name. The view model's
 * RegistrationTitleVisible and PasswordTitleVisible properties then decide which caption label
 * shows above its field. While IsLoading is true, a spinner and a "Validando" caption are shown
 * under the button.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels.Custom.Evrodex;
using Xamarin.Forms;

namespace FenroRio.Views.Custom.Evrodex
{
    public class EvrodexLoginPage : ContentPageDataBase<EvrodexLoginViewModel>
    {
        public EvrodexLoginPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The title is bound rather than set, so it follows the current application's name
            // through the view model.
            SetBinding(TitleProperty, CreateBinding(vm => vm.ApplicationService.CurrentApplication.Name));

            var registrationEntry = new CustomBorderEntry(NamedSize.Large, FontHelper.FontType.Light, "")
            {
                Placeholder = "Matrícula / CPF",
                Keyboard = Keyboard.Numeric,
                BackgroundColor = Color.White,
                BorderColor = StyleKit.PrimaryColor,
                BorderSize = 5
            };

            registrationEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.UserToLogin.Registration, BindingMode.TwoWay));
            // Focus and unfocus only toggle the border, so the BorderColor and BorderSize set
            // above take effect only while the field has focus.
            registrationEntry.Focused += Registration_Focused;
            registrationEntry.Unfocused += Registration_Unfocused;

            var registrationLabel = new Label()
            {
                Text = "Matrícula / CPF",
                FontSize = 18,
                TextColor = Color.Black,
                Margin = new Thickness(3, 0, 0, 0)
            };

            // The caption starts hidden or shown according to the view model flag, and changes
            // only when that flag changes.
            registrationLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.RegistrationTitleVisible));

            var registrationLayout = new StackLayout { Children = { registrationLabel, registrationEntry }, Spacing = 3 };

            var passwordEntry = new CustomBorderEntry(NamedSize.Large, FontHelper.FontType.Light, "")
            {
                Placeholder = "Senha",
                IsPassword = true,
                BackgroundColor = Color.White,
                BorderColor = StyleKit.PrimaryColor,
                BorderSize = 5
            };

            // The path goes two levels into UserToLogin, so the password lands in
            // CustomProperties.Password and not in a top-level field.
            passwordEntry.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.UserToLogin.CustomProperties.Password, BindingMode.TwoWay));
            passwordEntry.Focused += Password_Focused;
            passwordEntry.Unfocused += Password_Unfocused;

            var passwordLabel = new Label()
            {
                Text = "Senha",
                FontSize = 18,
                TextColor = Color.Black,
                Margin = new Thickness(3, 0, 0, 0)
            };

            passwordLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.PasswordTitleVisible));

            var passwordLayout = new StackLayout { Children = { passwordLabel, passwordEntry }, Spacing = 3 };

            var loginButton = new Button()
            {
                Text = "Acessar",
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Center,
                Command = Vm.LoginCommand,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                BackgroundColor = StyleKit.PrimaryColor,
                FontSize = 18
            };

            var loading = new ActivityIndicator { HeightRequest = 40, WidthRequest = 40, Color = StyleKit.PrimaryColor, BackgroundColor = Color.Transparent };
            loading.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsLoading));
            // Visibility is tied to the same flag as IsRunning, so the idle spinner is hidden and
            // takes no space.
            loading.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var loadingLabel = new Label() { Text = "Validando", HorizontalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Center };
            loadingLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsLoading));

            // The extra padding of 12 keeps the loading block apart from the button above it.
            var loadingLayout = new ContentView { Padding = new Thickness(12), Content = new StackLayout { Children = { loading, loadingLabel } } };

            var layout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                    {
                        registrationLayout,
                        passwordLayout,
                        loginButton,
                        loadingLayout
                    },
                Spacing = 10
            };


            // The inner stack is vertically centered, so the form sits in the middle of a padded,
            // light gray page.
            Content = new Grid
            {
                Padding = 15,
                BackgroundColor = Color.FromHex("e7e7e7"),
                Children = { layout }
            };

        }

        private void Registration_Unfocused(object sender, FocusEventArgs e)
        {
            // These handlers are only attached to the CustomBorderEntry fields created above, so
            // the cast gets an entry here.
            var entry = sender as CustomBorderEntry;
            entry.HasBorder = false;
        }

        private void Password_Unfocused(object sender, FocusEventArgs e)
        {
            var entry = sender as CustomBorderEntry;
            entry.HasBorder = false;
        }

        private void Password_Focused(object sender, FocusEventArgs e)
        {
            var entry = sender as CustomBorderEntry;
            entry.HasBorder = true;

            // The string "password" tells the view model which field is active; the registration
            // handler sends "registration".
            Vm.ChangeTitlesVisibility("password");
        }

        private void Registration_Focused(object sender, FocusEventArgs e)
        {
            var entry = sender as CustomBorderEntry;
            entry.HasBorder = true;
            Vm.ChangeTitlesVisibility("registration");
        }
    }
}
