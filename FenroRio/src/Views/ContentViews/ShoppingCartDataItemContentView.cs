/*
 * Shows a tappable cart summary bar bound to the resolved ShoppingCartViewModel. The bar holds an
 * animated bag with the item count, a fixed caption, and the cart total formatted as currency. A
 * second layer in the same grid cell carries an updating message that covers the bar while
 * ShowMessageBlock is true. The whole view's visibility is bound to
 * CurrentFinancialRequestItemList through HasItemOnListToVisibleConverter. Tapping the bar runs
 * the view model's NavigateFinancialRequestDetail command.
 */
using FenroRio.Converters;
using FenroRio.Controls;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Lottie.Forms;
using Naylah.Xamarin.Controls.Customizations;
using Naylah.Xamarin.Helpers;
using Xamarin.Forms;

namespace FenroRio.Views.ContentViews
{
    public class ShoppingCartDataItemContentView : ContentView
    {
        /// <summary>
        /// Casts BindingContext on each read. It yields null until the constructor assigns the
        /// context, and it throws if a context of another type is set.
        /// </summary>
        public ShoppingCartViewModel Vm => (ShoppingCartViewModel)BindingContext;

        public ShoppingCartDataItemContentView(Thickness? padding = null)
        {
            // Must come before the grid initializer, which reads
            // Vm.NavigateFinancialRequestDetail. Reversing the order would dereference a null Vm.
            BindingContext = App.Resolve<ShoppingCartViewModel>();

            // The default padding is 10,15,10,30. The extra bottom padding combined with the -15
            // bottom margin makes the bar overlap whatever sits below it by 15 units.
            var frame = new Grid
            {
                Padding = padding ?? new Thickness(10,15,10,30),
                Margin = new Thickness(0, 0, 0, -15),
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                },
                Children =
                {
                    {
                        new StackLayout
                        {
                            // This is column 0 of three equal star columns, so each third of the
                            // width holds one item: count, caption, total.
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 10,
                            Children =
                            {
                                new AnimationView
                                {
                                    Animation = LottieFiles.ShoppingBag,
                                    Loop = true,
                                    AutoPlay = true,
                                    WidthRequest = 25,
                                    HeightRequest = 25
                                },
                                new CustomLabel(new CustomLabelParameter{ FontColor = CustomLabelColor.OnAccentColor, FontType = FontHelper.FontType.Bold })
                                .Assign(v => v.SetBinding(Label.TextProperty, Binding.Create<ShoppingCartViewModel>(x => x.ShoppingCart.TotalItems)))
                            }
                        }, 0,0
                    },{
                        new CustomLabel(new CustomLabelParameter{ FontType = FontHelper.FontType.Bold, FontColor = CustomLabelColor.OnAccentColor, Text = "VER PEDIDO", HorizontalTextAlignment = TextAlignment.Center, FontSize = CustomLabelFontSize.Small })
                        , 1,0
                    },{
                        new CustomLabel(new CustomLabelParameter{  FontType = FontHelper.FontType.Bold, FontColor = CustomLabelColor.OnAccentColor, HorizontalTextAlignment = TextAlignment.End })
                        .Assign(v => v.SetBinding(Label.TextProperty, Binding.Create<ShoppingCartViewModel>(x => x.ShoppingCart.TotalPrice, converter: new ValueFormatAsCurrencyConverter(), converterParameter: "C")))
                        , 2,0
                    }
                },
                Behaviors = 
                {
                    new TapViewBehavior{ Command = Vm.NavigateFinancialRequestDetail }
                }
            };

            Content = new Grid
            {
                Children =
                {
                    { frame },
                    {
                        new StackLayout
                        {
                            // Uses the same accent colour as the bar, so when this layer is
                            // visible in the shared cell it hides the bar's contents instead of
                            // blending with them.
                            BackgroundColor = App.Current.StyleKit.AccentColor,
                            Children =
                            {
                                new CustomLabel(new CustomLabelParameter{ Text = "Atualizando carrinho...", FontColor = CustomLabelColor.OnAccentColor, FontType = FontHelper.FontType.Bold,HorizontalTextAlignment = TextAlignment.Center }) { VerticalOptions = LayoutOptions.CenterAndExpand }
                            }
                        }.Assign(v => v.SetBinding(StackLayout.IsVisibleProperty, Binding.Create<ShoppingCartViewModel>(x => x.ShowMessageBlock)))
                    }
                }
            };
            

            // Bound last. The converter turns the item list into the boolean that shows or hides
            // the entire bar, overlay included.
            SetBinding(IsVisibleProperty, Binding.Create<ShoppingCartViewModel>(x => x.CurrentFinancialRequestItemList, converter: new HasItemOnListToVisibleConverter()));
        }
    }
}
