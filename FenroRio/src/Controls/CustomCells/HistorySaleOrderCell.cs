/*
 * Renders one FinancialRequest as a framed list cell of caption and value rows for number, order
 * status, payment status and date. Every binding is typed against FinancialRequest, so the cell
 * expects that type as its BindingContext. A tap on the frame runs NavigateToDetail, which hands
 * the currently bound item to the list view model's NavigateToDetailCommand.
 */
using FFImageLoading.Forms;
using FenroRio.Converters;
using FenroRio.Core.Data.DataModels;
using FenroRio.Helpers;
using FenroRio.ViewModels;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class HistorySaleOrderCell : ViewCell
    {
        readonly FinancialRequestListViewModel vm;

        public HistorySaleOrderCell()
        {
            this.vm = new FinancialRequestListViewModel(null, null);

            var lblCustomerCaption = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.SemiBold,
                Text = "Cliente: ",
            });


            var lblCustomer = new CustomLabel();
            lblCustomer.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequest>(x =>
                x.Customer.FullName));

            var slLblCustomer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                   lblCustomerCaption,
                   lblCustomer
                }

            };

            slLblCustomer.SetBinding(CustomLabel.IsVisibleProperty, Binding.Create<FinancialRequest>(x =>
                x.Customer.FirstName, BindingMode.Default, new HasTextToVisibleConverter()));


            var lblStatus = new CustomLabel();
            // Text and colour are both taken from Status, each through its own converter, so the
            // label's wording and colour change together whenever Status changes.
            lblStatus.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequest>(x =>
                x.Status, BindingMode.Default, new SalesOrderStatusToStringConverter()));
            lblStatus.SetBinding(CustomLabel.TextColorProperty, Binding.Create<FinancialRequest>(x =>
                x.Status, BindingMode.Default, new SaleOrderStatusColorConverter()));

            var slLblStatus = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter
                    {
                         Text = "Status do Pedido: ",
                         FontType = FontHelper.FontType.SemiBold
                    }),
                    lblStatus,
                }

            };


            var lblFinancialPaidCaption = new CustomLabel(new CustomLabelParameter
            {
                Text = "Status do Pagamento: ",
                FontType = FontHelper.FontType.SemiBold
            });

            var lblFinancialPaid = new CustomLabel();
            // The wording comes from PresentationSimple, while the colour comes from the IsPaid
            // flag through BoolToColorConverter, so the two can be changed independently in the
            // FinancialRequest presentation object.
            lblFinancialPaid.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequest>(x =>
                x.FinancialStatusPresentation.PresentationSimple));
            lblFinancialPaid.SetBinding(CustomLabel.TextColorProperty, Binding.Create<FinancialRequest>(x =>
                x.FinancialStatusPresentation.IsPaid, BindingMode.Default, new BoolToColorConverter()));

            var slFinancial = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblFinancialPaidCaption,
                    lblFinancialPaid,

                }

            };

            var lblLetterAndTrackingCaption = new CustomLabel(new CustomLabelParameter
            {
                Text = "Número: ",
                FontType = FontHelper.FontType.SemiBold
            });

            var lblLetterAndTracking = new CustomLabel();
            // The nested path reads LetterAndNumberPresentation from the TrackingCode object, so
            // the label updates only when that inner object is replaced or raises its own change
            // notification.
            lblLetterAndTracking.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequest>(x =>
                x.TrackingCode.LetterAndNumberPresentation));

            var slLblLetterAndTracking = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblLetterAndTrackingCaption,
                    lblLetterAndTracking,
                }
            };


            var lblDateCreatedCaption = new CustomLabel(new CustomLabelParameter
            {
                Text = "Data: ",
                FontType = FontHelper.FontType.SemiBold
            });

            var lblDateCreated = new CustomLabel();
            lblDateCreated.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialRequest>(x =>
                x.DateCreatedPresentation));


            var slLblDateCreated = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    lblDateCreatedCaption,
                    lblDateCreated,
                }
            };

            // The row order here (number, order status, payment status, date) is the order the
            // user sees, top to bottom inside the frame.
            var content = new CustomFrameSimple
            {
                Content = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        slLblLetterAndTracking,
                        slLblStatus,
                        slFinancial,
                        slLblDateCreated
                    }
                }
            };

            // The command is a lambda, so the BindingContext is read when the tap happens rather
            // than at construction, which keeps it correct when a ListView recycles this cell for
            // another item.
            var behavior = new TapViewBehavior
            {
                Command = new Command(() => NavigateToDetail())
            };

            // The behavior is attached to the frame, not the outer StackLayout, so only taps
            // inside the framed content trigger navigation.
            content.Behaviors.Add(behavior);

            View = new StackLayout
            {
                Children =
                {
                    content,
                }
            };

        }

        /// <summary>
        /// Gets the list view model from App.Resolve at tap time and executes its
        /// NavigateToDetailCommand with the bound item. The hard cast throws InvalidCastException
        /// if the BindingContext is some other type; a null context passes null to the command.
        /// </summary>
        void NavigateToDetail()
        {
            var vmList = App.Resolve<FinancialRequestListViewModel>();
            var item = (FinancialRequest)BindingContext;
            vmList.NavigateToDetailCommand.Execute(item);
        }


    }
}
