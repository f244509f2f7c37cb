/*
 * Shows the tracking details of one financial request in a two-row grid. The top row holds a
 * framed block with the request number, the document number and a payment-info caption, and the
 * bottom row holds the request's invoice list. The request-number and document-number rows bind
 * both their text and their visibility to the same presentation strings, and visibility passes
 * through HasTextToVisibleConverter. Pulling the list down calls the view model's
 * OnNavigatedToAsync again with the current request and Refresh mode. The refresh spinner is tied
 * to the view model's IsRefreshing flag.
 */
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Controls.CustomCells;
using FenroRio.Converters;

namespace FenroRio.Views
{
    public class FinancialRequestTrackPage : ContentPageDataBase<FinancialRequestTrackViewModel>
    {
        public FinancialRequestTrackPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            this.Title = "Acompanhamento do Pedido";

            var grid = new Grid();
            // Row 0 sizes to the details frame. Row 1 takes all the remaining height, so the
            // invoice list scrolls inside what the frame leaves free.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            //Content
            grid.Children.Add(Body(), 0, 0);
            grid.Children.Add(FinancialInvoiceList(), 0, 1);

            Content = grid;
        }

        View Body()
		{
            var numberRequest = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // The nested path goes through CurrentFinancialRequest and TrackingCode. If either of
            // these is null, the binding resolves to no value instead of throwing.
            numberRequest.SetBinding(Label.TextProperty, CreateBinding(
                x => x.CurrentFinancialRequest.TrackingCode.LetterAndNumberPresentation));

            var requestLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            requestLayout.Children.Add(new CustomLabel(new CustomLabelParameter { Text = "Número do Pedido: " }));
            requestLayout.Children.Add(numberRequest);

            // The whole row binds to the same text as its value label, so the caption "Número do
            // Pedido: " and the number are shown or hidden together.
            requestLayout.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(
               x => x.CurrentFinancialRequest.TrackingCode.LetterAndNumberPresentation, BindingMode.Default, new HasTextToVisibleConverter()));

            var numberDocument = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });
            // The document number comes from CurrentFinancialDocument, which is a separate source
            // from the request bound above.
            numberDocument.SetBinding(Label.TextProperty, CreateBinding(
                x => x.CurrentFinancialDocument.DocumentNumber.NumberAndSeriePresentation));

            var documentLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            documentLayout.Children.Add(new CustomLabel(new CustomLabelParameter { Text = "Número do Documento: " }));
            documentLayout.Children.Add(numberDocument);

            documentLayout.SetBinding(VisualElement.IsVisibleProperty, CreateBinding(
               x => x.CurrentFinancialDocument.DocumentNumber.NumberAndSeriePresentation, BindingMode.Default, new HasTextToVisibleConverter()));

            //Informações de Pagamento
            var paymentInfo = new CustomLabel(new CustomLabelParameter
            {
                FontColor = CustomLabelColor.Secondary
            });

            var paymentInfoLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            paymentInfoLayout.Children.Add(new CustomLabel(new CustomLabelParameter { Text = "Informação de Pagamento: " }));
            paymentInfoLayout.Children.Add(paymentInfo);

            // The three rows stack vertically in the order request, document, payment info.
            var requestDetailLayout = new StackLayout();
            requestDetailLayout.Children.Add(requestLayout);
            requestDetailLayout.Children.Add(documentLayout);
            requestDetailLayout.Children.Add(paymentInfoLayout);

            return new CustomFrame(requestDetailLayout, "Informações do Documento", true, "", false, null, null);
        }

		View FinancialInvoiceList()
		{
            // Rows are reused as they scroll, can differ in height and cannot be selected. The
            // "Faturas:" header scrolls with the rows.
            var listInvoices = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                ItemTemplate = new DataTemplate(typeof(FinancialInvoiceCell)),
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                Header = new CustomLabel(new CustomLabelParameter { Text = "Faturas:" }),
                IsPullToRefreshEnabled = true,
            };
            // Pulling down loads the invoices again; the refresh spinner follows IsRefreshing, which
            // the view model resets when loading ends.
            listInvoices.RefreshCommand = new Command(async () => await Vm.OnNavigatedToAsync(Vm.CurrentFinancialRequest, Naylah.Xamarin.Services.NavigationService.NavigationMode.Refresh));
            // The list shows whatever CurrentFinancialInvoiceList holds, so a refreshed list
            // replaces the rows once the view model updates that property.
            listInvoices.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.CurrentFinancialInvoiceList));
            // ListView's IsRefreshing binds two-way by default, so a pull sets IsRefreshing to
            // true in the view model, and setting it back to false hides the spinner.
            listInvoices.SetBinding(ListView.IsRefreshingProperty, CreateBinding(x => x.IsRefreshing));
            listInvoices.AsNoSelectable();

            // The padding adds 10 units on the left and right and none on the top and bottom.
            return new StackLayout {
                Padding = new Thickness(10,0),
                Children =
                {
                     listInvoices
                }
            };
        }
    }
}
