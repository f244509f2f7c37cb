/*
 * Shows web content for the dashboard, driven by a DashboardExtendedViewModel resolved from the
 * app container. The browser's Source is bound two-way to WebViewSource. Each Navigated event
 * sends the new URL to the view model's ChangeWebViewTitle, and the title label displays
 * WebViewTitle. A top bar holding a back glyph and that title sits above the browser, and its
 * visibility is bound to IsInitialWebViewPage.
 */
using Xamarin.Forms;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Converters;
using FenroRio.ViewModels.Dashboard;
using FenroRio.Services.Custom;

namespace FenroRio.Views.Dashboard
{
    public class DashboardWebViewContentView : ContentView
    {
     
        /// <summary>
        /// Casts the current BindingContext on every access, so it throws InvalidCastException if
        /// BindingContext is later replaced by another type.
        /// </summary>
        public DashboardExtendedViewModel Vm => (DashboardExtendedViewModel)BindingContext;
        public DashboardWebViewContentView()
        {
            // BindingContext is assigned before OnCreate, so Vm already works for the back command
            // and the navigation handler that OnCreate wires up.
            BindingContext = App.Resolve<DashboardExtendedViewModel>();
            OnCreate();
        }

      
        public void OnCreate()
        {
            // Only on iOS is 30 units of top padding added; other platforms get none.
            if (Device.RuntimePlatform == "iOS")
            {
                Padding = new Thickness(0, 30, 0, 0);
            }

            var browser = new CustomWebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // TwoWay lets navigation inside the browser write its source back to WebViewSource,
            // not just the view model drive the browser.
            browser.SetBinding(WebView.SourceProperty,
                Binding.Create<DashboardExtendedViewModel>(x => x.WebViewSource, BindingMode.TwoWay));

            browser.Navigated += Browser_Navigated;



            // Column 0 is Auto, sized to the back glyph. Column 1 takes the default star width, so
            // the title gets all remaining width.
            var topBarGrid = new Grid()
            {
                BackgroundColor = App.Current.StyleKit.BackgroundColorAppBar,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition()
                }
            };

            topBarGrid.SetBinding(View.IsVisibleProperty, Binding.Create<DashboardExtendedViewModel>(x => x.IsInitialWebViewPage, converter: new InverseBoolToVisibilityConverter()));

            var labelBack = new Label
            {
                FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
                FontSize = 20,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "\uf060",
                Margin = new Thickness(20),
            };

            labelBack.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(() =>
                {
                    // For the two apps tested here, back ignores browser history: it reloads the
                    // dashboard item's URL through the view model and calls
                    // ChangeTopBarVisibility. For every other app it steps back in history, and
                    // the CanGoBack check makes a tap on the first page do nothing.
                    if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.Evrodex || CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.BrireNix)
                    {
                        Vm.SetWebViewSource(EvrodexService.DashboardItem.Url);
                        Vm.ChangeTopBarVisibility();
                    }

                    else
                    {
                        if (browser.CanGoBack)
                            browser.GoBack();
                    }

                })
            });



            var labelTitle = new Label
            {
                FontSize = 20,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 20, 0, 20),
                FontAttributes = FontAttributes.Bold
            };

            labelTitle.SetBinding(Label.TextProperty, Binding.Create<DashboardExtendedViewModel>(x => x.WebViewTitle));


            topBarGrid.Children.Add(labelBack, left: 0, top: 0);
            topBarGrid.Children.Add(labelTitle, left: 1, top: 0);

            // Row 0 sizes itself to the top bar, and row 1 is star-sized so the browser fills the
            // remaining height.
            var rootVerStack = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Star }
                }
            };

            rootVerStack.Children.Add(topBarGrid, 0, 0);
            rootVerStack.Children.Add(browser, 0, 1);

            Content = rootVerStack;

        }

        private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Reads the URL from the browser's current source after each completed navigation, so
            // the title follows every page change.
            var urlWebViewSource = (sender as CustomWebView).Source as UrlWebViewSource;

            Vm.ChangeWebViewTitle(urlWebViewSource.Url);
        }





    }
}
