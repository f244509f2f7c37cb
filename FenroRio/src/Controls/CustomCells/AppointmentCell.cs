/*
 * Builds a list cell that summarises an Appointment in four labelled rows: title, day, time and
 * status. Each row comes from PageHelper.GenerateLabelWithDescription, which receives an icon, a
 * fixed caption and a binding into the appointment. The rows are stacked inside an accent-coloured
 * rounded frame.
 */
using Naylah.Xamarin.Views.ListViewCellCustom;
using Xamarin.Forms;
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
    public class AppointmentCell : ViewCell
    {
        public AppointmentCell()
        {

            var lbLine1 = PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
            {
                BindingValue = Binding.Create<Appointment>(x => x.DataItem.Description.Title),
                Description = "Agendado: ",
                IconUnicode = Icon.FontAwesomeSolid.CaretRight
            });



            // The day row formats Start.LocalDateTime with DateTimeToDateConverter. The time row
            // uses the item's own HourPresentation text, so the two rows are formatted in
            // different places.
            var lbLine2 = PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
            {
                BindingValue = Binding.Create<Appointment>(x => x.Start.LocalDateTime, converter: new DateTimeToDateConverter()),
                Description = "Dia: ",
                IconUnicode = Icon.FontAwesomeSolid.CalendarCheck
            });

            var lbLine3 = PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
            {
                BindingValue = Binding.Create<Appointment>(x => x.HourPresentation),
                Description = "Horário: ",
                IconUnicode = Icon.FontAwesomeSolid.Clock
            });

            // Status is shown through AppointmentStatusConverter rather than as the bound value
            // itself.
            var lbLine4 = PageHelper.GenerateLabelWithDescription(new PageHelper.LabelWithDescriptionCommand
            {
                BindingValue = Binding.Create<Appointment>(x => x.Status, converter: new AppointmentStatusConverter()),
                Description = "Status: ",
                IconUnicode = Icon.FontAwesomeSolid.InfoCircle
            });

            var grid = new Grid();
            // The single Auto column sizes the grid's one cell to the stack's content width
            // instead of stretching it.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var stackRoot = new StackLayout
            {
                Children =
                {
                    lbLine1,
                    lbLine2,
                    lbLine3,
                    lbLine4,
                }
            };

            grid.Children.Add(stackRoot, 0, 0);

            // Vertical margins of 5 leave 10 units between adjacent cards, with no horizontal
            // inset.
            var viewRoot = new CustomFrameSimple
            {
                Content = grid,
                BackgroundColor = App.Current.StyleKit.AccentColor,
                CornerRadius = 10.0f,
                Margin = new Thickness(0, 5, 0, 5)
            };

            View = viewRoot;
        }
    }
}
