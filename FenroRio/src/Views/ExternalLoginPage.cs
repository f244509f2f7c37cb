/*
 * Builds a Xamarin.Forms login form in code, with username and password entries, title labels, a
 * sign-in button and a loading indicator, all bound to ExternalLoginViewModel. The entries write
 * their text two-way into LoginCommand's Username and Password. Placeholders, title text and the
 * username keyboard type come from ExternalLoginParameters. Focus handlers toggle an entry's
 * border and report the active entry to the view model through ChangeTitlesVisibility, which
 * drives the bound title visibility flags. Return in the username entry moves focus to the
 * password entry, while return in the password entry or tapping the button runs SignInCommand.
 */
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.Models;
using FenroRio.ViewModels;
using Xamarin.Forms;
using static FenroRio.Helpers.FontHelper;

namespace FenroRio.Views{
    public class ExternalLoginPage : ContentPageDataBase<ExternalLoginViewModel>
    {
        public override void OnCreate()
        {
            #region TitleBinding

            // The page title tracks the current application's name through the view model's
            // ApplicationService.
            this.SetBinding(TitleProperty, CreateBinding(vm => vm.ApplicationService.CurrentApplication.Name));
            #endregion

            // Keyboard.Numeric is only the starting value, because the KeyboardType binding below
            // overrides it once the binding context supplies ExternalLoginParameters.
            var userBox = new CustomBorderEntry(NamedSize.Large, FontType.Light)
            {
                Keyboard = Keyboard.Numeric,
                BackgroundColor = Color.White,
                BorderColor = StyleKit.PrimaryColor,
                BorderSize = 5
            };

            userBox.SetBinding(InputView.KeyboardProperty, CreateBinding(vm => vm.ExternalLoginParameters.KeyboardType));

            #region css

            // TwoWay makes typed text flow back into LoginCommand.Username instead of only
            // displaying it.
            userBox.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.LoginCommand.Username, BindingMode.TwoWay));
            userBox.SetBinding(Entry.PlaceholderProperty, CreateBinding(vm => vm.ExternalLoginParameters.UsernameDescription));
            // The focus handlers below set HasBorder on and off, so the border appears only while
            // this entry has focus.
            userBox.Focused += Registration_Focused;
            userBox.Unfocused += Registration_Unfocused;

            // The label repeats the placeholder text. Its visibility comes from
            // UsernameTitleVisible, which the view model changes when either entry gains focus.
            var userBoxTitle = new Label { FontSize = 18, TextColor = Color.Black, Margin = new Thickness(3, 0, 0, 0) };
            userBoxTitle.SetBinding(IsVisibleProperty, CreateBinding(x => x.UsernameTitleVisible));
            userBoxTitle.SetBinding(Label.TextProperty, CreateBinding(x => x.ExternalLoginParameters.UsernameDescription));

            var registrationStackLayout = new StackLayout { Spacing = 3, Children = { userBoxTitle, userBox } };
            #endregion

            var password = new CustomBorderEntry(NamedSize.Large, FontType.Light)
            {
                IsPassword = true,
                BackgroundColor = Color.White,
                BorderColor = StyleKit.PrimaryColor,
                BorderSize = 5
            };
               #region css

            password.SetBinding(Entry.TextProperty, CreateBinding(vm => vm.LoginCommand.Password, BindingMode.TwoWay));
            password.SetBinding(Entry.PlaceholderProperty, CreateBinding(vm => vm.ExternalLoginParameters.PasswordDescription));
            password.Focused += Password_Focused;
            password.Unfocused += Password_Unfocused;
            

            // Return on the password entry calls Execute directly with a null parameter. The
            // button below instead goes through its Command binding, which Xamarin.Forms also uses
            // for CanExecute.
            password.Completed += (s, e) =>
            {
                Vm.SignInCommand.Execute(null);
            };

            var passwordTitle = new Label { FontSize = 18, TextColor = Color.Black, Margin = new Thickness(3, 0, 0, 0) };
            passwordTitle.SetBinding(IsVisibleProperty, CreateBinding(x => x.PasswordTitleVisible));
            passwordTitle.SetBinding(Label.TextProperty, CreateBinding(x => x.ExternalLoginParameters.PasswordDescription));

            var passwordStacklayout = new StackLayout { Spacing = 3, Children = { passwordTitle, password } };
            #endregion

            // Vm is read directly here and in the handlers, so the view model must already exist
            // when OnCreate runs.
            var button = new Button
            {
                Text = "Acessar",
                WidthRequest = 200,
                HorizontalOptions = LayoutOptions.Center,
                Command = Vm.SignInCommand,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor,
                BackgroundColor = StyleKit.PrimaryColor,
                FontSize = 18
            };
            
            // This is wired after the password entry exists because the handler captures it to
            // move focus there.
            userBox.Completed += (s, e) =>
            {
                password.Focus();
            };
            #region css

            var activityIndicator = new ActivityIndicator
            {
                HeightRequest = 40,
                WidthRequest = 40,
                Color = StyleKit.PrimaryColor,
                BackgroundColor = Color.Transparent,

            };
            // Running state and visibility both follow IsLoading, so the spinner is hidden rather
            // than left idle when nothing is loading.
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, CreateBinding(x => x.IsLoading));
            activityIndicator.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var waitingLabel = new Label()
            {
                Text = "Validando",
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            waitingLabel.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsLoading));

            var waitingContent = new ContentView()
            {
                Padding = new Thickness(12),
                Content = new StackLayout
                {
                    Children =
                    {
                        activityIndicator,
                        waitingLabel
                    }
                }
            };
            #endregion
            // All four groups stack in order and the stack is vertically centred inside the grid.
            var splashScreenStackLayout = new StackLayout
            {
                Spacing = 10,
           
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                  registrationStackLayout,
                  passwordStacklayout,
                  button,
                  waitingContent,
                }
            };
            
            #region css

            // A Grid with a single child lets the stack fill the padded page area.
            var outerLayout = new Grid
            {
                BackgroundColor = Color.FromHex("e7e7e7"),
                Padding = 15,
            };

            outerLayout.Children.Add(splashScreenStackLayout);

            Content = outerLayout;
            #endregion
        }

        private void Username_Completed(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// The casts in these handlers rely on them being attached only to the CustomBorderEntry
        /// instances built in OnCreate.
        /// </summary>
        private void Registration_Unfocused(object sender, FocusEventArgs e)
        {
            ((CustomBorderEntry)sender).HasBorder = false;
        }

        private void Password_Unfocused(object sender, FocusEventArgs e)
        {
            ((CustomBorderEntry)sender).HasBorder = false;
        }

        private void Password_Focused(object sender, FocusEventArgs e)
        {
            ((CustomBorderEntry)sender).HasBorder = true;
            // Tells the view model the password entry is now active so it can update
            // PasswordTitleVisible and UsernameTitleVisible.
            Vm.ChangeTitlesVisibility(ExternalLoginParameters.ExternalLoginEntryType.password);

        }

        private void Registration_Focused(object sender, FocusEventArgs e)
        {
            ((CustomBorderEntry)sender).HasBorder = true;
            // Same as the password handler, but marks the username entry as the active one.
            Vm.ChangeTitlesVisibility(ExternalLoginParameters.ExternalLoginEntryType.username);
        }

        public ExternalLoginPage() : base(true) { }
    }
}
