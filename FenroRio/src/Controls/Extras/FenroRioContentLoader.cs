/*
 * Builds a loading overlay for a page. The loader's IsLoading, an activity indicator and a message
 * label are all bound to an AppViewModelBase, and the chosen LoaderType changes only the colors
 * and whether a logo appears. The bindings resolve through the loader's BindingContext, so they
 * take effect only when it is an AppViewModelBase.
 */
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Controls.Pages;
using System.Linq.Expressions;
using Xamarin.Forms;
using Naylah.Xamarin.Converters;
using FenroRio.Mvvm;

namespace FenroRio.Controls.Extras
{
    public class FenroRioContentLoader : ContentLoader
    {
        /// <summary>
        /// Protected, so instances come only from GetFenroRioLoadContent, which sets up the
        /// bindings and loading content.
        /// </summary>
        protected FenroRioContentLoader(IPageBase page) : base(page)
        {
        }

        /// <summary>
        /// This is an explicit cast: reading the property throws InvalidCastException if
        /// BindingContext is of another type, and returns null if the context is null.
        /// </summary>
        public AppViewModelBase Vm => (AppViewModelBase)BindingContext;

        public static FenroRioContentLoader GetFenroRioLoadContent(IPageBase pageBase, LoaderType loadType = LoaderType.WhiteSimple)
        {
            var loader = new FenroRioContentLoader(pageBase);

            var content = new ContentView();

            // Ties the base loader's IsLoading to the view model, which decides when
            // LoadingContent is shown.
            loader.SetBinding(IsLoadingProperty, Binding.Create((AppViewModelBase vm) => vm.IsLoading));

            var labelLoading = new Label();
            labelLoading.SetBinding(Label.TextProperty, Binding.Create((AppViewModelBase vm) => vm.LoadingMessage));
            // The message label's visibility follows LoadingMessage through
            // StringToVisibilityConverter, independently of IsLoading.
            labelLoading.SetBinding(View.IsVisibleProperty, Binding.Create((AppViewModelBase vm) => vm.LoadingMessage, converter: new StringToVisibilityConverter()));
            labelLoading.HorizontalTextAlignment = TextAlignment.Center;

            var activityIndicator = new ActivityIndicator();
            // The indicator spins and is visible only while IsLoading is true.
            activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, Binding.Create((AppViewModelBase vm) => vm.IsLoading));
            activityIndicator.SetBinding(View.IsVisibleProperty, Binding.Create((AppViewModelBase vm) => vm.IsLoading));

            var layout = new StackLayout()
            {
                Spacing = 26d,
                Padding = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            layout.Children.Add(activityIndicator);
            layout.Children.Add(labelLoading);

            switch (loadType)
            {
                case LoaderType.PrimaryColorWithLogo:
                    var logo = new Image()
                    {
                        Aspect = Aspect.AspectFit,
                        HeightRequest = 150,
                        WidthRequest = 320,
                        Source = App.Current.StyleKit.Logo,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // Inserted at index 0 so the logo sits above the indicator and the message.
                    layout.Children.Insert(0, logo);
                    labelLoading.TextColor = Color.White;
                    activityIndicator.Color = Color.White;
                    layout.BackgroundColor = App.Current.StyleKit.PrimaryColor;
                    content.BackgroundColor = App.Current.StyleKit.PrimaryColor;
                    // Every branch sets HideNavigationBar to false, so no style hides the
                    // navigation bar.
                    loader.HideNavigationBar = false;
                    break;
                case LoaderType.BackgroundDarkColorSimple:
                    labelLoading.TextColor = App.Current.StyleKit.SecondaryTextColor;
                    activityIndicator.Color = App.Current.StyleKit.SecondaryTextColor;

                    layout.BackgroundColor = App.Current.StyleKit.BackgroundColorSystem;
                    content.BackgroundColor = App.Current.StyleKit.BackgroundColorSystem;
                    loader.HideNavigationBar = false;

                    break;
                // Handles WhiteSimple, the parameter's default, and any value not listed above.
                default:
                    labelLoading.TextColor = App.Current.StyleKit.PrimaryTextColor;
                    activityIndicator.Color = App.Current.StyleKit.PrimaryColor;
                    layout.BackgroundColor = App.Current.StyleKit.BackgroundPrimary;
                    content.BackgroundColor = App.Current.StyleKit.BackgroundPrimary;
                    loader.HideNavigationBar = false;
                    break;

            }
            // Set after the switch so it applies to every loader type.
            loader.HandlePageBack = true;
            content.Content = layout;
            // The loader shows this ContentView, which wraps the styled stack.
            loader.LoadingContent = content;
            return loader;
        }

        /// <summary>
        /// Selects the overlay's colors and whether the style's logo is shown.
        /// </summary>
        public enum LoaderType
        {
            PrimaryColorWithLogo,
            WhiteSimple,
            BackgroundDarkColorSimple
        }
    }
}
