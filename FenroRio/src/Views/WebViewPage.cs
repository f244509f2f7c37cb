/*
 * Hosts a web view whose source, title and navigation-bar visibility all come from the view
 * model's Parameters object. WebViewSourceConverter turns that object into either a link or raw
 * HTML. The page flags loading when each navigation starts and hands completion to
 * CheckNavigatedCommand.
 */
using System;
using Xamarin.Forms;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using FenroRio.Controls;
using FenroRio.Controls.Extras;

namespace FenroRio.Views
{
    public class WebViewPage : ContentPageDataBase<WebViewViewModel>
    {

        public override void OnCreate()
        {
            // For the TalraVia app the navigation bar is always hidden, whatever HasNavigationBar
            // the parameters carry.
            if (CompanyAppInfo.CompanyAppSelected == CompanyAppInfo.CompanyApp.TalraVia)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                SetBinding(NavigationPage.HasNavigationBarProperty, CreateBinding(x => x.Parameters.HasNavigationBar));
            }

            SetBinding(TitleProperty, CreateBinding(vm => vm.Parameters.PageTitle));
        
            var webView = new CustomWebView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,            
            };
            // The whole Parameters object is bound, so each time Parameters changes, the converter
            // chooses the source again from PageType.
            webView.SetBinding(WebView.SourceProperty, CreateBinding(vm => vm.Parameters, converter: new WebViewSourceConverter()));
            webView.Navigating += async (sender, e) =>
            {
                // Loading is switched on here, and nothing in this page switches it off again.
                Vm.SetIsLoading(true);
            };
            webView.Navigated += (sender, e) =>
            {
                // CheckNavigatedCommand runs with a null parameter after every completed
                // navigation.
                Vm.CheckNavigatedCommand.Execute(null);
            };

            this.SetContentLoader(webView, Controls.Extras.FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        public WebViewPage() : base(true)
        {
            
        }

    }


    public class WebViewSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            var parameters = (WebViewParameters)value;
            if (parameters != null)
            {
                // Only Uri selects Link. Every other PageType falls through to CodeHtml, so for
                // example a Parameters with PageType Uri yields its Link string as the source.
                switch (parameters.PageType)
                {
                    case WebViewSourceType.Uri:
                        return parameters.Link;
                    default:
                        return parameters.CodeHtml;
                }
            }

            // A null Parameters gives the web view a null source.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, global::System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
