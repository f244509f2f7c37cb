/*
 * Builds a read-only card for one MedicalReportListPresentation. PageHelper turns each of five
 * caption, binding and icon sets into a row, and the rows are stacked in a padded grid. That grid
 * is wrapped in a rounded, shadowed frame in the style kit's accent colour, and the frame becomes
 * the cell's View.
 */
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.Services.Custom.Soldevo.Models;
using Xamarin.Forms;

namespace FenroRio.Controls.CustomCells.Custom.Soldevo
{
    public class ResponseMedicalReportCell : ViewCell
    {
        public ResponseMedicalReportCell()
        {
            var statusIcon = new Label
            {
                FontFamily = IconHelper.GetFontName(IconHelper.FontAwesomeType.solid),
                FontSize = FontHelper.GetSize(NamedSize.Large),
                Text = IconHelper.ConvertToUnicode("f15c"),
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 15, 0),
                TextColor = App.Current.StyleKit.TextColorOfAccentColor
            };


            var data = new Label
            {
                FontSize = FontHelper.GetSize(NamedSize.Micro),
                VerticalTextAlignment = TextAlignment.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = App.Current.StyleKit.TextColorOfAccentColor

            };

            data.SetBinding(Label.TextProperty, Binding.Create<MedicalReportListPresentation>(o => o.MedicalReportDate, converter: new DateTimeToDateConverter { }));

            Grid.SetRowSpan(statusIcon, 2);

            // Rows appear in this order: protocol, date, patient, tutor, status. Each binding is
            // relative to the cell's BindingContext, which must be a
            // MedicalReportListPresentation. Pet.Name and Responsible.Name are nested paths, so a
            // null Pet or Responsible leaves that row's value empty. The date row formats
            // MedicalReportDate through DateTimeToDateConverter, and every row uses the Small
            // named font size.
            var generalStack = new StackLayout
            {
                Spacing = 8,
                Children =
                {
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand { Description = "Protocolo:" , BindingValue = Binding.Create<MedicalReportListPresentation>(o => o.Protocol), IconUnicode="\uf15c" , DefaultFontSize = FontHelper.GetSize(NamedSize.Small)}),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand { Description = "Data:" , BindingValue = Binding.Create<MedicalReportListPresentation>(o => o.MedicalReportDate, converter: new DateTimeToDateConverter {}), IconUnicode="\uf274", DefaultFontSize = FontHelper.GetSize(NamedSize.Small)}),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand { Description = "Paciente:" , BindingValue = Binding.Create<MedicalReportListPresentation>(o => o.Pet.Name),  IconUnicode="\uf6d3", DefaultFontSize = FontHelper.GetSize(NamedSize.Small)}),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand { Description = "Tutor:" , BindingValue = Binding.Create<MedicalReportListPresentation>(o => o.Responsible.Name),IconUnicode="\uf007" , DefaultFontSize = FontHelper.GetSize(NamedSize.Small)}),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand { Description = "Status:" , BindingValue = Binding.Create<MedicalReportListPresentation>(o => o.Status),IconUnicode="\uf05a" , DefaultFontSize = FontHelper.GetSize(NamedSize.Small)}),
                }
            };


            // Padding of 5 keeps the rows off the frame's rounded edge.
            var gridGeneralInfo = new Grid
            {
                Padding = 5,
                Children =
                {
                    generalStack
                }
            };

            // The 5-unit top and bottom margin spaces consecutive cards in a list, and
            // CornerRadius 10 rounds the accent background.
            var frame = new Frame
            {
                Content = gridGeneralInfo,
                HasShadow = true,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                CornerRadius = 10,
                Margin = new Thickness(0, 5, 0, 5),
            };

            View = frame;

        }
    }
}
