/*
 * Builds a read-only list cell that shows one FinancialInvoice as a framed vertical stack of
 * caption/value rows. Each row is a horizontal StackLayout that pairs a fixed semi-bold caption
 * with a value label bound to one property of the cell's BindingContext. The row's IsVisible is
 * bound to that same property through HasTextToVisibleConverter. Four of the rows read a dotted
 * path under ExternalModel, so their content depends on that nested object graph. All bindings are
 * set once in the constructor, and each item reaches the cell later through BindingContext, when
 * every binding is evaluated against it.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using FenroRio.Controls;
using FenroRio.ViewModels;
using FenroRio.Core.Data.DataModels;
using FenroRio.ViewModels.EntryForm;
using System.Linq.Expressions;
using System.ComponentModel;
using FenroRio.Services;
using FenroRio.Core.Globalization;
using FenroRio.Models.EntryForm.Triggers.Parameters;
using Naylah.Kernel.Commons;
using Naylah.Kernel.Services;
using FenroRio.Services.IServices;
using FenroRio.Helpers;
using Naylah.Xamarin.Controls.Labels;
using FenroRio.Converters;
using static FenroRio.Helpers.FontHelper;
using FontType = FenroRio.Helpers.FontHelper.FontType;
using Syncfusion.Licensing;
using Lottie.Forms;

namespace FenroRio.Controls.CustomCells
{
    public class FinancialInvoiceCell : ViewCell
    {
        public FinancialInvoiceCell()
        {
            // Value label built with default parameters; its text comes only from the binding
            // below, so it stays empty until the cell receives a BindingContext.
            var labelInstallmentNumber = new CustomLabel(new CustomLabelParameter());
            labelInstallmentNumber.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.InstallmentNumber));

            var stackInstallmentNumber = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Número da Parcela: ", FontType = FontType.SemiBold }),
                    labelInstallmentNumber
                }
            };

            // The whole row, caption included, is bound to the same source property as its value
            // label, so caption and value are shown or hidden together according to the
            // converter's result instead of leaving a bare caption on screen.
            stackInstallmentNumber.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.InstallmentNumber, converter: new HasTextToVisibleConverter()));

            var labelDescription = new CustomLabel(new CustomLabelParameter());
            labelDescription.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.Description));

            var stackDescription= new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Descrição: ", FontType = FontType.SemiBold }),
                    labelDescription
                }
            };

            stackDescription.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.Description, converter: new HasTextToVisibleConverter()));

            var labelInteractionsByExternalModel = new CustomLabel(new CustomLabelParameter());
            labelInteractionsByExternalModel.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.InteractionsByExternalModel));

            var stackInteractionsByExternalModel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Interações: ", FontType = FontType.SemiBold }),
                    labelInteractionsByExternalModel
                }
            };

            stackInteractionsByExternalModel.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.InteractionsByExternalModel, converter: new HasTextToVisibleConverter()));

            var labelDueDate = new CustomLabel(new CustomLabelParameter());
            // The binding resolves the full dotted path through ExternalModel against the current
            // BindingContext, and it is evaluated again whenever the cell is given a new item.
            labelDueDate.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.DueDate));

            var stackDueDate = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Data de Vencimento: ", FontType = FontType.SemiBold }),
                    labelDueDate
                }
            };

            stackDueDate.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.DueDate, converter: new HasTextToVisibleConverter()));

            var labelInvoiceTotal = new CustomLabel(new CustomLabelParameter());
            // No formatting converter is applied, so the total appears as the text the binding
            // produces from the raw value.
            labelInvoiceTotal.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.Total));

            var stackInvoiceTotal = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Total: ", FontType = FontType.SemiBold }),
                    labelInvoiceTotal
                }
            };

            stackInvoiceTotal.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.Total, converter: new HasTextToVisibleConverter()));

            // A HyperLinkLabel is used for the invoice link. TailTruncation keeps a long URL on
            // one line and ends it with an ellipsis, so the row does not wrap.
            var labelInvoiceSecureUrl = new HyperLinkLabel { LineBreakMode = LineBreakMode.TailTruncation };
            labelInvoiceSecureUrl.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.SecureUrl));

            var stackInvoiceSecureUrl = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Fatura: ", FontType = FontType.SemiBold }),
                    labelInvoiceSecureUrl
                }
            };

            stackInvoiceSecureUrl.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.SecureUrl, converter: new HasTextToVisibleConverter()));

            var labelInvoiceDueDate = new CustomLabel(new CustomLabelParameter());
            // Bound to Status, not to a date. The row that holds it carries the status caption set
            // below.
            labelInvoiceDueDate.SetBinding(CustomLabel.TextProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.Status));

            var stackInvoiceDueDate = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new CustomLabel(new CustomLabelParameter { Text = "Status: ", FontType = FontType.SemiBold }),
                    labelInvoiceDueDate
                }
            };

            stackInvoiceDueDate.SetBinding(VisualElement.IsVisibleProperty, Binding.Create<FinancialInvoice>(o => o.ExternalModel.Iugu.Invoice.Status, converter: new HasTextToVisibleConverter()));


            // Rows are added in this fixed top-to-bottom order. Rows whose IsVisible is false take
            // no space in the StackLayout, so the visible ones close up.
            var stack = new StackLayout();
            stack.Children.Add(stackInstallmentNumber);
            stack.Children.Add(stackDescription);
            stack.Children.Add(stackInteractionsByExternalModel);
            stack.Children.Add(stackDueDate);
            stack.Children.Add(stackInvoiceTotal);
            stack.Children.Add(stackInvoiceSecureUrl);
            stack.Children.Add(stackInvoiceDueDate);

            // The stack is wrapped in a CustomFrameSimple that becomes the cell's only View, so
            // each invoice is drawn as its own framed card.
            this.View = new CustomFrameSimple { Content = stack };
        }
    }
}
