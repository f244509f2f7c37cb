/*
 * Builds a page with a centred running activity indicator on the BackgroundPrimary colour, with no
 * navigation bar.
 */
using Naylah.Xamarin.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace FenroRio.Views {
    public class StartPage : ContentPageBase {
        /// <summary>
        /// Content is built in the constructor, unlike the OnCreate-based pages, so it exists as
        /// soon as the page is created.
        /// </summary>
        public StartPage() {
            this.BackgroundColor = App.Current.StyleKit.BackgroundPrimary;
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetModalPresentationStyle(Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            var stack = new StackLayout {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator {
                        Color = App.Current.StyleKit.PrimaryColor,
                        IsRunning = true
                    }
               }
            };
            Content = stack;
        }
    }
}
