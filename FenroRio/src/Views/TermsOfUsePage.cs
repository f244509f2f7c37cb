/*
 * Shows the terms of use in one of two ways, chosen by the IsWebSite flag. It is either a web view
 * loading UrlTerms or a scrolling frame with a title and the terms text. Both share one grid cell
 * with a loading view layered on top. A bottom row holds back and continue buttons that run the
 * view model's refuse and accept commands. The web view's navigation events switch the view
 * model's loading flag on and off around each page load.
 */
using FenroRio.Converters;
using FenroRio.Controls;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class TermsOfUsePage : ContentPageDataBase<TermsOfUseViewModel>
    {
        public override void OnCreate()
        {
            // The navigation bar is hidden, and on iOS a top padding is added at the end of this
            // method instead.
            NavigationPage.SetHasNavigationBar(this, false);

            var labelTermTitle = new CustomLabel(parameter: new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold,
                FontSize = CustomLabelFontSize.Large,
                HorizontalTextAlignment = TextAlignment.Center
            });

            labelTermTitle.SetBinding(Label.TextProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.TitleInTerms));
            // Visibility comes from the same TitleInTerms value through HasTextToVisibleConverter,
            // so no separate flag controls the title.
            labelTermTitle.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.TitleInTerms, converter: new HasTextToVisibleConverter()));

            var labelTerm = new CustomLabel(parameter: new CustomLabelParameter()
            {
                FontType = FontHelper.FontType.Light,
            });

            // The terms text goes through LineBreakModeLabelConverter before it is shown.
            labelTerm.SetBinding(Label.TextProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.Terms, converter: new LineBreakModeLabelConverter()));

            var animationView = new Lottie.Forms.AnimationView()
            {
                WidthRequest = 220,
                HeightRequest = 220,
                Loop = true,
                AutoPlay = true,
            };

            animationView.SetBinding(Lottie.Forms.AnimationView.AnimationProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.AnimationInTerms));
            animationView.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.AnimationInTerms, converter: new HasTextToVisibleConverter()));

            var stack = new StackLayout();
            stack.Children.Add(labelTermTitle);
            stack.Children.Add(labelTerm);
            
            // The frame gets a fixed header text and a helping-hands icon on the left, around the
            // title and terms stack.
            var frame = new CustomFrame(content: stack, headerText: "Regras de Uso", iconLeft: FontAwesomeSolid.HandsHelping);

            var scroll = new ScrollView
            {
                Content = frame
            };

            // The inverse converter on the same IsWebSite flag that the web view binds to directly
            // makes the scroll view and the web view alternate.
            scroll.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.IsWebSite, converter: new InverseBoolToVisibilityConverter()));

            // A margin of -5 cancels the grid's padding of 5, so the web page reaches the page
            // edges.
            var webTerms = new CustomWebView()
            {
                Margin = new Thickness(-5),
            };

            webTerms.SetBinding(WebView.SourceProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.UrlTerms));
            webTerms.SetBinding(IsVisibleProperty, CreateBinding(x => x.CurrentParameter.TermsOfUse.IsWebSite));

            // These two handlers bracket each load and drive the view model's loading state.
            webTerms.Navigating += WebTerms_Navigating;
            webTerms.Navigated += WebTerms_Navigated;

            var leftButton = new ButtonStackLayout
            {
                LabelButton = { Text = "Voltar" }
            };

            // Wrapping the call in a new Command means RefuseTermsCommand is looked up on each
            // tap, not when the page is built.
            leftButton.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() =>
                {
                    Vm.RefuseTermsCommand.Execute(null);
                })
            });

            var rigthButton = new ButtonStackLayout
            {
                LabelButton = { Text = "Continuar" }
            };

            // As with the back button, AcceptTermsCommand is resolved at tap time.
            rigthButton.Behaviors.Add(new TapViewBehavior()
            {
                Command = new Command(() =>
                {
                    Vm.AcceptTermsCommand.Execute(null);
                })
            });

            // Two equal Star columns split the width in half between the back and continue
            // buttons.
            var stackButton = new Grid()
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };

            stackButton.Children.Add(leftButton, 0, 0);
            stackButton.Children.Add(rigthButton, 1, 0);

            var grid = new Grid
            {
                Padding = 5,
                RowDefinitions =
                { 
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                }
            };
          
            // All three views share row 0. Later children are drawn above earlier ones, so the
            // loading view covers whichever content is visible.
            grid.Children.Add(webTerms, 0, 0);
            grid.Children.Add(scroll, 0, 0);
            grid.Children.Add(PageHelper.GenerateLoading(), 0, 0);
            grid.Children.Add(stackButton, 0, 1);

            Content = grid;

            // Replaces the hidden navigation bar's height on iOS with 30 units of top padding.
            if (Device.RuntimePlatform == "iOS")
            {
                Padding = new Thickness(0, 30, 0, 0);
            }
        }

        private void WebTerms_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Navigated is raised after a load finishes, and the flag is cleared whatever e.Result
            // reports.
            Vm.SetIsLoading(false);
        }

        private void WebTerms_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // The check means repeated Navigating events during one load call SetIsLoading(true)
            // only once.
            if (!Vm.IsLoading)
            {
                Vm.SetIsLoading(true);
            }
        }

        public TermsOfUsePage() : base(true)
        {

        }
    }
}
