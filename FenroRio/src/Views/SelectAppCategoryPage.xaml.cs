/*
 * Builds a start screen split into two halves, each with a looping animation tinted by the current
 * application's primary color, a shadow overlay and a white title. OnCreate puts Segment in the
 * top row and QrCode in the bottom row of one grid. In each half, the animation's ClickedCommand
 * and the container's tap behavior both lead to the same view model command:
 * NavigateToAppListPageCommand on top and ScanQrCodeCommand below. Both builders read these
 * commands from Vm while constructing views, so the view model must be available before OnCreate
 * runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

using Lottie.Forms;
using Naylah.Xamarin.Extensions;

using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels;

namespace FenroRio.Views {
    /// <summary>
    /// Start choice screen split into two equal halves: segment selection on top and QR scanning
    /// below.
    /// </summary>
    public class SelectAppCategoryPage : ContentPageDataBase<SelectAppCategoryViewModel> {
        public SelectAppCategoryPage() : base(true) {
        }

        public override void OnCreate() {
            Title = "Fábrica App";

            // Two star rows share the height evenly, and zero row spacing lets the halves meet
            // without a gap.
            var grid = new Grid() {
                RowSpacing = 0,
                RowDefinitions = {
                    new RowDefinition() { Height = GridLength.Star },
                    new RowDefinition() { Height = GridLength.Star },
                },
            };
            // Grid.Children.Add takes column then row, so Segment lands in column 0, row 0, the
            // top half.
            grid.Children.Add(Segment(), 0, 0);
            // Row 1 is the lower star row, so the QR half takes the bottom half of the page.
            grid.Children.Add(QrCode(), 0, 1);
            Content = grid;
        }

        public View Segment() {
            // ClickedCommand covers taps on the animation itself, while the container's tap
            // behavior also executes the same command with a null parameter for taps on the shadow
            // or label.
            var lottiAnimationView =
                new AnimationView {
                    Animation = Helpers.LottieFiles.Phonological,
                    Loop = true,
                    AutoPlay = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ClickedCommand = Vm.NavigateToAppListPageCommand
                };
            // The background follows the current application's primary color and changes when that
            // binding path changes.
            lottiAnimationView.SetBinding(BackgroundColorProperty, CreateBinding((SelectAppCategoryViewModel x) => x.CurrentApplication.Style.ColorScheme.PrimaryColor));

            // The initializer runs after the constructor, so the image ends up with AspectFill
            // rather than the Fill passed in.
            var shadow = new CustomImage(Aspect.Fill) {
                Aspect = Aspect.AspectFill,
                Source = "shadowoverlaytop"
            };

            // Children stack in order, so the shadow image lies over the animation and the label
            // is drawn on top of both.
            var container = new Grid {
                Children =
                {
                    lottiAnimationView,
                    shadow,
                    new CustomLabel(new CustomLabelParameter(){ Text = "Selecionar por segmento", FontSize = CustomLabelFontSize.Title, FontType = FontHelper.FontType.SemiBold, HorizontalTextAlignment = TextAlignment.Center, FontColor = CustomLabelColor.White })
                    {
                        // The 15-unit margin keeps the centered title away from the edges of its
                        // half.
                        Margin= new Thickness(15)
                    }
                },
                Behaviors = { new TapViewBehavior() { Command = new Command(() => { Vm.NavigateToAppListPageCommand.Execute(null); }) } }
            };

            return container;
        }
        /// <summary>
        /// QrCode repeats the Segment structure but uses the QR scan animation, its own title and
        /// ScanQrCodeCommand.
        /// </summary>
        public View QrCode() {
            var lottiAnimationView =
                new AnimationView {
                    Animation = Helpers.LottieFiles.QrScan,
                    Loop = true,
                    AutoPlay = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    ClickedCommand = Vm.ScanQrCodeCommand
                };
            // The same binding path as in Segment gives both halves one shared background color.
            lottiAnimationView.SetBinding(BackgroundColorProperty, CreateBinding((SelectAppCategoryViewModel x) => x.CurrentApplication.Style.ColorScheme.PrimaryColor));

            var shadow = new CustomImage(Aspect.Fill) {
                Aspect = Aspect.AspectFill,
                Source = "shadowoverlaytop"
            };

            var container = new Grid {
                Children =
                {
                    lottiAnimationView,
                    shadow,
                    new CustomLabel(new CustomLabelParameter(){ Text = "QR Code - Inicie seu aplicativo", FontSize = CustomLabelFontSize.Title, FontType = FontHelper.FontType.SemiBold, HorizontalTextAlignment = TextAlignment.Center, FontColor = CustomLabelColor.White })
                    {
                        Margin= new Thickness(15)
                    }
                },
                Behaviors = { new TapViewBehavior() { Command = new Command(() => { Vm.ScanQrCodeCommand.Execute(null); }) } }
            };

            return container;
        }
    }
}
