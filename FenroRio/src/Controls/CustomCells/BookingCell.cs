/*
 * Builds a tappable card cell for a Booking. The top row pairs the booked item's wide image with
 * its title and price. Below it come the creation text, the period, the final booking price and
 * the financial tracking code when one is present. Tapping the card opens a BookingDetailPage with
 * the bound booking, passed in a BookingDetailParameter through the NavigationService of an
 * ApplicationUserBookingListViewModel from App.Resolve.
 */
using Naylah.Xamarin.Views.ListViewCellCustom;
using Xamarin.Forms;
using System;
using FFImageLoading.Forms;
using Naylah.Xamarin.Converters;
using FenroRio.Helpers;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels;
using FenroRio.Views;
using FenroRio.Converters;
using System.IO;
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.Views.Xaml;

namespace FenroRio.Controls.CustomCells
{
    public class BookingCell : ViewCell
    {
        public BookingCell()
        {
            // Several labels below share this one parameter object so they get the same secondary
            // font colour.
            var defaultFontColor = new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            };

            var lbPeriodPresentation = new CustomLabel(defaultFontColor);
            lbPeriodPresentation.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.PeriodPresentation));

            // The height is fixed at 60, and the Auto column below lets the image take its own
            // width.
            var imageMediaImageDataWideImageUri = new CustomImage(true) { HeightRequest = 60 };
            imageMediaImageDataWideImageUri.SetBinding(CachedImage.SourceProperty, Binding.Create<Booking>(o => o.DataItem.MediaImageData.WideImageUri));

            var lbTitleFormated = new CustomLabel(new CustomLabelParameter
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                FontType = FontHelper.FontType.SemiBold
            });
            lbTitleFormated.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.DataItem.Description.Title));

            var lbPricePresentationFrom = new CustomLabel();
            lbPricePresentationFrom.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o =>
            o.DataItem.PricePresentation));

            var gridTop = new Grid();
            gridTop.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridTop.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridTop.Children.Add(imageMediaImageDataWideImageUri, 0, 0);
            gridTop.Children.Add(new StackLayout { Children = { lbTitleFormated, lbPricePresentationFrom } }, 1, 0);


            var lbPriceLabel = new CustomLabel(new CustomLabelParameter
            {
                Text = "🏷 Valor da Reserva: ",
                FontColor = CustomLabelColor.Secondary
            });

            // The final price sets its own colour and semi-bold weight instead of using the shared
            // parameter, so it stands out from the secondary-coloured text.
            var lbPriceTotalFinalPricePresentation = new CustomLabel(new CustomLabelParameter
            {
                FontColorXamarin = Color.FromHex("#27ae60"),
                FontType = FontHelper.FontType.SemiBold
            });
            lbPriceTotalFinalPricePresentation.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.Price.FinalPricePresentation));

            var lbStatusFormated = new CustomLabel(defaultFontColor);
            lbStatusFormated.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.CreatedAtPresentation));

            var lbStatus = new CustomLabel(defaultFontColor);
            lbStatus.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.Status));


            var lbFinancialRequest = new CustomLabel(defaultFontColor);
            lbFinancialRequest.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.FinancialRequest.TrackingCode.LetterAndNumberPresentation));

            // Visibility is bound to the same tracking code text through
            // HasTextToVisibleConverter, the pattern the other cells use for optional images.
            lbFinancialRequest.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<Booking>(o => o.FinancialRequest.TrackingCode.LetterAndNumberPresentation, converter: new HasTextToVisibleConverter()));

            var lbFinancialStatusPresentation = new CustomLabel(defaultFontColor);
            lbFinancialStatusPresentation.SetBinding(CustomLabel.TextProperty, Binding.Create<Booking>(o => o.FinancialRequest.FinancialStatusPresentation.Presentation));

            var stackRoot = new CustomFrameSimple();
            // The order of this stack is the order on screen: top row, creation text, period,
            // price row and tracking code.
            stackRoot.Content = new StackLayout
            {
                Children =
                    {
                        gridTop,
                        lbStatusFormated,
                        lbPeriodPresentation,
                        new StackLayout {Orientation = StackOrientation.Horizontal, Children =
                            {
                                lbPriceLabel,
                                lbPriceTotalFinalPricePresentation
                            } },
                        lbFinancialRequest
                    }
            };

            stackRoot.Behaviors.Add(new TapViewBehavior
            {
                Command = new Command(async () =>
                {
                    // BindingContext is read when the card is tapped, so the page opened is for
                    // the booking this cell currently shows. A context that is not a Booking makes
                    // the cast throw.
                    var item = (Booking)BindingContext;


                    // Each tap creates a new BookingDetailPage, and the booking reaches it only
                    // through the parameter object.
                    await App.Resolve<ApplicationUserBookingListViewModel>()
                    .NavigationService.NavigateAsync(new BookingDetailPage(), new BookingDetailParameter
                    {
                        Booking = item
                    }, false);
                })
            });

            View = stackRoot;
        }
    }
}
