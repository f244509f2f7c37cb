/*
 * Lets the user pick a variation of the selected item and add it to the cart or to a booking. A
 * three-row grid holds a tappable list of grid options that fills the free height, then an
 * auto-sized block of quantity, cart and booking controls, and a ShoppingCartDataItemContentView
 * at the bottom. List taps and button taps are turned into view model commands. Control captions
 * and visibility come from bindings to view model properties, so the view model decides which
 * controls appear.
 */
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using Xamarin.Forms;
using Humanizer;
using static FenroRio.Helpers.FontHelper;
using FenroRio.Converters;
using FenroRio.Views.ContentViews;

namespace FenroRio.Views
{
    public class VariationChoosePage : ContentPageDataBase<VariationChooseViewModel>
    {
        public VariationChoosePage() : base(true)
        {
        }

        public override void OnCreate()
        {
            // The title is bound rather than set, and it takes the description title of the item
            // selected in CurrentParameter.
            this.SetBinding(TitleProperty,
                CreateBinding(vm => vm.CurrentParameter.SelectedDataItem.Description.Title));

            // Row 0 takes all the remaining height for the list, while rows 1 and 2 size to their
            // content, which keeps the controls and the content view at the bottom.
            Grid grid = new Grid();

            //0
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Star
            });

            //1
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            //2
            grid.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            grid.Children.Add(MiddleView(), 0, 0);

            grid.Children.Add(CartView(), 0, 1);

            grid.Children.Add(new ShoppingCartDataItemContentView(), 0, 2);

            this.Content = grid;
        }

        private View MiddleView()
        {
            // With selection turned off, rows never stay highlighted, but taps still raise
            // ItemTapped.
            var listView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(VariationGridCell)),
                SelectionMode = ListViewSelectionMode.None
            };

            listView.SetBinding(ListView.ItemsSourceProperty,
                CreateBinding(x => x.VariationGridList));

            listView.ItemTapped += ((s, i) => 
            {
                // The as-cast yields null for an item of another type, and the command then
                // receives that null.
                var item = i.Item as VariationGridList;

                Vm.SelectGridOptionCommand.Execute(item);
            });

            return listView;
        }

        private View CartView()
        {
            // This banner is visible only while AlreadyAddToCart is true. Tapping it resolves
            // ShoppingCartViewModel through Vm.GetService and runs its
            // NavigateFinancialRequestDetail command.
            StackLayout content = new StackLayout
            {
                Padding = new Thickness(0, 15),
                BackgroundColor = App.Current.StyleKit.AccentColor,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                        FontSize = CustomLabelFontSize.Small,
                        FontType = FontType.Bold,
                        FontColor = CustomLabelColor.OnAccentColor,
                        Text = "ESTE ITEM JÁ ESTÁ NO CARRINHO, VER AGORA",
                        HorizontalTextAlignment = TextAlignment.Center
                    })
                }
            };

            content.SetBinding(IsVisibleProperty, CreateBinding(x => x.AlreadyAddToCart));

            content.Behaviors.Add(new TapViewBehavior { Command = new Xamarin.Forms.Command(() => Vm.GetService<ShoppingCartViewModel>().NavigateFinancialRequestDetail.Execute(null)) });

            // The plus and minus icons share QuantitySalesOrderChangeCommand and differ only in
            // their string parameter, "+" or "-".
            var increaseIconImage = new CustomImageIcon("\uF055", IconColor.Accent, NamedSize.Large)
            {
                Behaviors =
                {
                    new TapViewBehavior { Command = Vm.QuantitySalesOrderChangeCommand, CommandParameter = "+"}
                }
            };

            // The label shows "0" until the binding to SalesQuantiy supplies the current quantity.
            var quantity = new CustomLabel(new CustomLabelParameter
            {
                Text = "0",
                FontColor = CustomLabelColor.Accent,
                FontSize = CustomLabelFontSize.Title,
                FontType = FontType.SemiBold
            });

            quantity.SetBinding(Label.TextProperty,
                CreateBinding(x => x.SalesQuantiy, BindingMode.TwoWay));

            var decreaseIconImage = new CustomImageIcon("\uF056", IconColor.Accent, NamedSize.Large);

            decreaseIconImage.Behaviors.Add(new TapViewBehavior { Command = Vm.QuantitySalesOrderChangeCommand, CommandParameter = "-" });

            // The minus icon's visibility comes from SalesQuantiy passed through
            // MoreThenANumberToBoolConverter with 1 as the parameter.
            decreaseIconImage.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.SalesQuantiy, converter: new MoreThenANumberToBoolConverter(), converterParameter: 1));

            StackLayout horizontalTapiconHorizontal = new StackLayout
            {
                Spacing = 20,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children =
                {
                    decreaseIconImage,
                    quantity,
                    increaseIconImage
                }
            };

            // The quantity row and the add-to-cart button both bind to AddVariationToCartVisible,
            // so they appear and disappear together.
            horizontalTapiconHorizontal.SetBinding(IsVisibleProperty,
                CreateBinding(x => x.AddVariationToCartVisible));

            var addToCartButton = new ButtonStackLayout();

            // The button's caption is the bound TotalPriceItemByQuantity value rather than fixed
            // text.
            addToCartButton.LabelButton
                 .SetBinding(Label.TextProperty, CreateBinding(x => x.TotalPriceItemByQuantity));

            addToCartButton.Behaviors.Add(new TapViewBehavior { Command = Vm.AddToCartCommand});

            addToCartButton.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.AddVariationToCartVisible));

            var addToBookingButton = new ButtonStackLayout();

            addToBookingButton.LabelButton.SetBinding(Label.TextProperty, 
                CreateBinding(x => x.BookingButtonText));

            // Booking has its own caption and visibility flag, separate from the cart controls
            // above.
            addToBookingButton.Behaviors.Add(new TapViewBehavior { Command = Vm.RedirectAddToBookingCommand });

            addToBookingButton.SetBinding(IsVisibleProperty, CreateBinding(vm => vm.CreateBookingVisible));

            // The display order is the quantity row, the add-to-cart button, the already-in-cart
            // banner and then the booking button.
            StackLayout layout = new StackLayout
            {
                Children =
                {
                    horizontalTapiconHorizontal,
                    addToCartButton,
                    content,
                    addToBookingButton
                }
            };

            return layout;
        }
    }
}
