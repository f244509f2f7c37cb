/*
 * Renders one VaccinationCard as a list cell: six icon-and-caption rows, each built by
 * PageHelper.GenerateLabelWithDescription from a LabelWithDescriptionCommand, are stacked
 * vertically and wrapped in a padded grid inside a rounded, shadowed frame. Every row binds to a
 * property of the cell's BindingContext, which the hosting list sets to a VaccinationCard. The two
 * date rows pass through DateTimeToDateConverter, and the two measure rows pass through
 * ExtraStringConverter.
 */
using Xamarin.Forms;
using FenroRio.Core.Data.DataModels;
using FenroRio.Converters;
using FenroRio.Helpers;


namespace FenroRio.Controls.CustomCells
{
    public class VaccinationCardCell : ViewCell
    {
        public VaccinationCardCell()
        {
            // Rows appear on the card in this order: creation date, vaccine, dose, responsible,
            // weight and return date, separated by a spacing of 8, each at the small named font
            // size. Dose and AnimalWeight are the only rows with a converter parameter, handing
            // the unit strings mL and kg to ExtraStringConverter.
            StackLayout stackLayout = new StackLayout
            {
                Spacing = 8,
                Children =
                {
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Data:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.CreatedAt,converter: new DateTimeToDateConverter()),
                        IconUnicode = "\uf133",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Vacina:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.VaccineName),
                        IconUnicode = "\uf48e",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Dose:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.Dose,converter: new ExtraStringConverter(),converterParameter:"mL"),
                        IconUnicode = "\uf492",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Responsável:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.Responsible),
                        IconUnicode = "\uf0f0",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Peso:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.AnimalWeight,converter: new ExtraStringConverter(),converterParameter:"kg"),
                        IconUnicode = "\uf1b0",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    }),
                    PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
                    {
                        Description  = "Retorno:",
                        BindingValue = Binding.Create<VaccinationCard>(o => o.NextDate,converter: new DateTimeToDateConverter()),
                        IconUnicode = "\uf274",
                        DefaultFontSize = FontHelper.GetSize(NamedSize.Small)
                    })
                }
            };

            // The grid adds 5 units of padding between the frame edge and the rows.
            var grid = new Grid() { Padding = 5, Children = { stackLayout } };
            // The frame draws the card with the StyleKit AccentColor as background, corner radius
            // 10 and a shadow; Thickness(0, 5) gives no side margin but 5 above and below, so
            // adjacent cells in a list do not touch.
            var frame = new CustomFrameSimple() { Content = grid, HasShadow = true, Margin = new Thickness(0, 5), BackgroundColor = App.Current.StyleKit.AccentColor, CornerRadius =10 };

            // The tree is built once and assigned here; later binding changes update the existing
            // labels rather than rebuilding the view.
            this.View = frame;
           
        }
    }
}
