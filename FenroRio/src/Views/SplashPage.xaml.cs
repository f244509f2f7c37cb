using FenroRio.Controls;
using FenroRio.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace FenroRio.Views {
    public class SplashPage : Naylah.Xamarin.Controls.Pages.ContentPageBase {
        public override void OnCreate() {
            this.BackgroundColor = Xamarin.Forms.Color.Transparent;
            // Builds a loading page: a running activity indicator above a "Carregando..." label,
            // on a transparent background.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetModalPresentationStyle(Xamarin.Forms.PlatformConfiguration.iOSSpecific.UIModalPresentationStyle.FormSheet);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // HandleBack is set to null here, after the navigation bar is hidden.
            HandleBack = null;

            var stack = new StackLayout {
                Padding = 25,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    new ActivityIndicator {
                        Color = App.Current.StyleKit.TextColorOfPrimaryColor,
                        IsRunning = true
                    },
                    new CustomLabel(new CustomLabelParameter(){ HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlign = TextAlignment.Center, FontType = FontHelper.FontType.SemiBold, FontColor = CustomLabelColor.White, Text="Carregando..." }),
               }
            };
            Content = stack;
        }
    }
}
