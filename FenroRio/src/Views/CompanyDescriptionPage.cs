/*
 * Shows the company's profile, taken from the view model's CurrentApplication. A header holds the
 * logo, name, address and phone. Below it come a description and an institutional video in a web
 * view. Each toolbar item runs a view model command and is shown only while its related company
 * field has text. The videoWeb field is set in OnCreate and read by the back-button handler, so
 * OnCreate must run first. On Android, when the video is showing, the first back press unloads the
 * video in place and stays on the page, and only a later press navigates back.
 */
using FFImageLoading.Forms;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Extensions;
using FenroRio.Helpers;
using static FenroRio.Helpers.Icon;
using Naylah.Xamarin.Extensions;
using Plugin.Messaging;
using Syncfusion.XForms.Expander;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Página de descrição da empresa
    /// </summary>
    public class CompanyDescriptionPage : ContentPageDataBase<ViewModels.CompanyDescriptionViewModel>
    {
        /// <summary>
        /// Kept as a field so the back-button handler can check its visibility and replace its
        /// source.
        /// </summary>
        private WebView videoWeb;

        /// <summary>
        /// 
        /// </summary>
        public override void OnCreate()
        {
            this.Title = "Quem somos";

            // This item runs CallCommand and is visible only while the company phone number has
            // text.
            var localize = new BindableToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.Phone),
                Text = "Ligar"
            };
            localize.SetBinding(
                MenuItem.CommandProperty,
                CreateBinding(vm => vm.CallCommand, BindingMode.Default)
            );
            localize.SetBinding(
                BindableToolbarItem.IsVisibleProperty,
                CreateBinding(
                    x => x.CurrentApplication.CompanyInformation.Phone.PhoneNumber,
                    BindingMode.Default,
                    new HasTextToVisibleConverter()
                )
            );

            // This item runs FindLocationCommand and depends on the address's first line.
            var email = new BindableToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.MapPin),
                Text = "Localização"
            };
            email.SetBinding(
                MenuItem.CommandProperty,
                CreateBinding(vm => vm.FindLocationCommand, BindingMode.Default)
            );
            email.SetBinding(
                BindableToolbarItem.IsVisibleProperty,
                CreateBinding(
                    x => x.CurrentApplication.CompanyInformation.Address.AddressLine1,
                    BindingMode.Default,
                    new HasTextToVisibleConverter()
                )
            );

            // This item runs SendEmailCommand and depends on the company email.
            var phone = new BindableToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FontAwesomeSolid.At),
                Text = "Email"
            };
            phone.SetBinding(
                MenuItem.CommandProperty,
                CreateBinding(vm => vm.SendEmailCommand, BindingMode.Default)
            );
            phone.SetBinding(
                BindableToolbarItem.IsVisibleProperty,
                CreateBinding(
                    x => x.CurrentApplication.CompanyInformation.Email,
                    BindingMode.Default,
                    new HasTextToVisibleConverter()
                )
            );

            var whatsapp = new BindableToolbarItem
            {
                IconImageSource = new CustomFontImageSource(FontAwesomeBrands.Whatsapp, null, null, IconHelper.FontAwesomeType.brand),
                Text = "Whatsapp"
            };
            whatsapp.SetBinding(
                MenuItem.CommandProperty,
                CreateBinding(vm => vm.OpenWhatsappCommand, BindingMode.Default)
            );

            // The order of these calls sets the toolbar order: location, call, email.
            this.ToolbarItems.Add(email);

            this.ToolbarItems.Add(localize);
            this.ToolbarItems.Add(phone);



            var logo = new CustomImage(true)
            {
                HeightRequest = 90,
                WidthRequest = 90
            };
            logo.SetBinding(CachedImage.SourceProperty, CreateBinding(v => v.CurrentApplication.Logo.SquareImageUri, BindingMode.Default));

            var mainNameLabel = new CustomLabel(
                new CustomLabelParameter()
                {
                    FontColor = CustomLabelColor.OnPrimaryColor,
                    FontType = FontHelper.FontType.SemiBold
                }
            );
            mainNameLabel.SetBinding(
                CustomLabel.TextProperty, CreateBinding(o => o.CurrentApplication.Name, BindingMode.Default)
            );

            var addressLabel = new CustomLabel(
                new CustomLabelParameter()
                {
                    FontColor = CustomLabelColor.OnPrimaryColor
                }
            );
            addressLabel.SetBinding(
                CustomLabel.TextProperty, CreateBinding(o => o.CurrentApplication.CompanyInformation.Address.FullAddress, BindingMode.Default)
            );

            var phoneLabel = new Naylah.Xamarin.Controls.Labels.HyperLinkLabel();
            phoneLabel.SetBinding(
                Xamarin.Forms.Label.TextProperty,
                CreateBinding(o => o.CurrentApplication.CompanyInformation.Phone.PhoneNumber, BindingMode.Default)
            );

            var mainNameLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,

                Children =
                {
                    mainNameLabel,
                    addressLabel,
                    phoneLabel
                }
            };

            // The first column sizes itself to the 90×90 logo, and the second takes the remaining
            // width for the name, address and phone stack. The labels use OnPrimaryColor to
            // contrast with this PrimaryColor background.
            Grid customGrid = new Grid()
            {
                ColumnSpacing = 10,
                Padding = new Thickness(10),
                BackgroundColor = (App.Current as App).StyleKit.PrimaryColor,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Auto
                    },
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    }
                }
            };

            customGrid.Children.Add(logo, 0, 0);
            customGrid.Children.Add(mainNameLayout, 1, 0);


            var cardLabelDescription = new CustomLabel(
                new CustomLabelParameter()
                {
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    FontType = FontHelper.FontType.Light,

                }
            )
            {
                Margin = new Thickness(16, 0)
            };
            cardLabelDescription.SetBinding(
                CustomLabel.TextProperty, CreateBinding(o => o.CurrentApplication.CompanyInformation.Description, BindingMode.Default, new LineBreakModeLabelConverter())
            );

            videoWeb = new CustomWebView
            {
                HeightRequest = 300
            };
            // The video source comes from CompanyInstitutionalVideo through a converter. The
            // section's visibility is bound separately, to CompanyInformation.VideoUri.
            videoWeb.SetBinding(
                Xamarin.Forms.WebView.SourceProperty,
                CreateBinding(x => x.CompanyInstitutionalVideo, BindingMode.Default, new SystemValidUriExceptionConverter())
            );

            var layoutVideoWeb = new StackLayout()
            {
                Children =
                {
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "Vídeo institucional",
                        FontType = FontHelper.FontType.SemiBold
                    })
                    {
                        Margin = new Thickness(16, 0)
                    },

                    videoWeb
                }
            };
            layoutVideoWeb.SetBinding(IsVisibleProperty, CreateBinding(v => v.CurrentApplication.CompanyInformation.VideoUri, BindingMode.Default, new HasTextToVisibleConverter(false)));


            var layout = new StackLayout()
            {
                Children =
                {
                    customGrid,
                    cardLabelDescription,
                    layoutVideoWeb,
                }
            }.ToScrollView();

            this.SetContentLoader(layout, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        /// <inheritdoc />
        protected override bool OnBackButtonPressed()
        {
            // Both the web view and its parent section must be visible. The parent is the layout
            // whose visibility depends on the video URI, so this branch runs only while a video is
            // on screen.
            if (videoWeb.IsVisible && (videoWeb.Parent as VisualElement)?.IsVisible == true)
            {
                switch (Device.OS)
                {
                    case TargetPlatform.Android:
                        // On Android the web view is hidden and then given a new source, which
                        // unloads the playing video. Returning true keeps the page open. On the
                        // next press videoWeb.IsVisible is false, so the code skips this branch
                        // and navigates back.
                        videoWeb.IsVisible = false;
                        // Once the replacement page finishes loading, the handler clears the
                        // navigation history.
                        videoWeb.Navigated += VideoWeb_Navigated;

                        videoWeb.Source = "http://google.com.br";
                        return true;
                    default:
                        break;
                }
            }
            // When the video is hidden, or the platform is not Android, the view model navigates
            // back and true is returned so the system does not handle the press again. With no page
            // to go back to, the system handles the press.
            if (!Vm.NavigationService.CanGoBack)
                return false;
            Vm.NavigationService.GoBack(false);
            return true;
        }

        private void VideoWeb_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // Runs after the web view finishes the navigation started by the back-button handler.
            Vm.NavigationService.ClearHistory(false);
        }

        /// <summary>
        /// 
        /// </summary>
        public CompanyDescriptionPage() : base(true)
        {
        }
    }
}
