/*
 * Builds a booking detail screen as a scrollable column of five titled frames covering the item,
 * dates, price, payment status and order. Each frame is built by its own helper and bound to
 * CurrentBooking or CurrentFinancialRequest on the view model. OnCreate calls the helpers once,
 * stacks their frames and hands the result to SetContentLoader. The labels and image only display
 * bound values. The order frame is the only one that reacts to input: a tap behavior runs a view
 * model command, and its visibility is bound to the financial request's Id.
 */
using FFImageLoading;
using FFImageLoading.Forms;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.ViewModels;
using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using static FenroRio.Helpers.FontHelper;
using static FenroRio.Helpers.Icon;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Views
{
    public class BookingDetailPage : ContentPageDataBase<BookingDetailViewModel>
    {
        public BookingDetailPage() : base(true)
        {
        }

        /// <summary>
        /// The title is fixed, and the five sections are stacked with zero spacing in the order
        /// item, dates, price, payment status, order. That differs from the order in which the
        /// helper methods are declared.
        /// </summary>
        public override void OnCreate()
        {
            // Page settings
            this.Title = "Detalhes da Reserva";

            // Components
            var stackLayout = new StackLayout()
            {
                Spacing = 0,
                Children =
                {
                    ItemDetail(),
                    DateDetail(),
                    PriceDetail(),
                    StatusDetail(),
                    OrderDetail()
                }
            };

            // The stack is wrapped in a scroll view so all five frames stay reachable on short
            // screens. That scroll view, not the stack, is what SetContentLoader receives along
            // with the WhiteSimple loader type.
            var scrool = stackLayout.ToScrollView();
            this.SetContentLoader(scrool, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        View ItemDetail()
        {
            var grid = new Grid();
            // Two columns: the Auto column takes the image's width and the Star column gives the
            // rest to the title and price. Tail truncation keeps a long title within that
            // remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Auto
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition
            {
                Width = GridLength.Star
            });

            var productImage = new CustomImage()
            {
                HeightRequest = 60
            };

            // The image height is fixed at 60, and its source follows the item's wide image URI.
            productImage.SetBinding(CachedImage.SourceProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.DataItem.MediaImageData.WideImageUri));

            var productTitle = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontType = FontHelper.FontType.SemiBold
            });
            productTitle.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.DataItem.Description.Title));

            var productValue = new CustomLabel(new CustomLabelParameter()
            {
            });
            productValue.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.DataItem.PricePresentation));

            // The image goes in column 0 and the title-over-price stack in column 1, both in row
            // 0.
            grid.Children.Add(productImage, 0, 0);
            grid.Children.Add(new StackLayout
            {
                Children = {
                    productTitle,
                    productValue,
                }
            }, 1, 0);


            var someVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    grid
                }
            };

            var control = new CustomFrame(
                someVerticalBtnGroup,
                "Detalhes do Item",
                iconLeft: FontAwesomeSolid.Gift);

            return control;
        }

        View DateDetail()
        {
            var newDetail = new CustomLabel(null);
            newDetail.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.PeriodPresentation));

            var lastUpdateDetail = new CustomLabel(null);
            lastUpdateDetail.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.CreatedAtPresentation));

            // The creation-time label is added above the period label even though the period label
            // is built first.
            var someVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    lastUpdateDetail,
                    newDetail,
                }
            };

            var control = new CustomFrame(
                someVerticalBtnGroup,
                "Detalhes da Reserva",
                iconLeft: FontAwesomeSolid.Calendar);

            return control;
        }

        View StatusDetail()
        {
            var statusDetail = new CustomLabel(null);
            // Unlike most sections, this one reads from CurrentFinancialRequest rather than
            // CurrentBooking, showing the nested Presentation text of its financial status.
            statusDetail.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentFinancialRequest.FinancialStatusPresentation.Presentation));

            var someVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    statusDetail
                }
            };

            var control = new CustomFrame(
                someVerticalBtnGroup,
                "Status do Pagamento",
                iconLeft: FontAwesomeSolid.InfoCircle);

            return control;
            
        }

        View OrderDetail()
        {
            var orderDetail = new CustomLabel(null)
            {
            };
            orderDetail.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentFinancialRequest.TrackingCodeAndTotal));

            var someVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    orderDetail,
                    new CustomLabel(new CustomLabelParameter()
                    {
                        Text = "( Toque para visualizar )",
                        FontSize = CustomLabelFontSize.Small,
                        FontType = FontHelper.FontType.SemiBold
                    })

                }
            };

            var control = new CustomFrame(
                someVerticalBtnGroup,
                "Pedido",
                iconLeft: FontAwesomeSolid.Bookmark);

            // Tapping anywhere on the frame runs the navigation command, which the small hint
            // label invites. The command object is read from Vm only once, here, so replacing that
            // property on the view model later would not reach this behavior.
            control.Behaviors.Add(new TapViewBehavior()
            {
                Command = Vm.NavigateToFinancialRequestDetailCommand
            });

            // Visibility is derived from CurrentFinancialRequest.Id through
            // HasTextToVisibleConverter, so showing the order section depends on the value of that
            // Id rather than on the booking.
            control.SetBinding(IsVisibleProperty, CreateBinding((BookingDetailViewModel x) => x.CurrentFinancialRequest.Id, converter: new HasTextToVisibleConverter()));

            return control;
        }

        View PriceDetail()
        {
            // The final price is shown in green, semi-bold and medium size, beside a static
            // caption in a horizontal row.
            var priceDetai = new CustomLabel(new CustomLabelParameter()
            {
                FontColorXamarin = Color.FromHex("#27ae60"),
                FontType = FontHelper.FontType.SemiBold,
                FontSize = CustomLabelFontSize.Medium
            });
            priceDetai.SetBinding(Label.TextProperty, CreateBinding((BookingDetailViewModel o) => o.CurrentBooking.Price.FinalPricePresentation));

            var someVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children = 
                        {
                            new CustomLabel(new CustomLabelParameter
                            {
                                Text = "🏷 Valor da Reserva: ",
                                FontSize = CustomLabelFontSize.Medium
                            }),
                            priceDetai
                        }
                    }
                }
            };

            var control = new CustomFrame(
                someVerticalBtnGroup,
                "Preço",
                iconLeft: FontAwesomeSolid.Tags);

            return control;
        }
    }
}
