/*
 * Builds a read-only detail screen for one appointment. It shows six caption-and-value rows bound
 * to members of the view model's SelectedAppointment, stacked vertically inside a titled frame
 * with a calendar-check icon. That frame sits in a padded grid that becomes the page content. The
 * page keeps no state of its own, and every value shown comes from the view model through
 * bindings. Date and time fields pass through converters, so the single Start value feeds both the
 * date row and the start-time row.
 */
using FenroRio.Core.Resources.Views.Home;
using FenroRio.Controls;
using Xamarin.Forms;
using Naylah.Xamarin.ViewModels;
using FenroRio.ViewModels;
using FenroRio.Helpers;
using FenroRio.Converters;
using System.Linq.Expressions;
using Naylah.Xamarin.Extensions;
using static FenroRio.Helpers.Icon;
using FenroRio.Controls.Extras;
using static FenroRio.Helpers.PageHelper;

namespace FenroRio.Views
{
    public class AppointmentDetailPage : ContentPageDataBase<AppointmentDetailViewModel>
    {
        public AppointmentDetailPage() : base(true)
        {
        }

        /// <summary>
        /// Constructs the whole view tree in one pass and assigns it to Content. The title is a
        /// fixed string rather than a binding, so it does not change with the selected appointment.
        /// </summary>
        public override void OnCreate()
        {
            this.Title = "Detalhes";

            // Each row is produced by GenerateLabelWithDescription from a
            // LabelWithDescriptionCommand that pairs a fixed caption with a binding, all in black.
            // Rows appear in the order listed, so reordering the entries reorders the screen.
            // Start.LocalDateTime is bound twice, once through DateTimeToDateConverter and once
            // through DatetimeToHourConverter, while End only gets the hour form.
            var somevVerticalBtnGroup = new StackLayout()
            {
                Children = {
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Agendado: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.DataItem.Description.Title),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Data: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.Start.LocalDateTime,converter: new DateTimeToDateConverter()),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Início: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.Start.LocalDateTime, converter: new DatetimeToHourConverter()),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Fim: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.End.LocalDateTime, converter: new DatetimeToHourConverter()),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Status: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.Status, converter: new AppointmentStatusConverter()),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                    GenerateLabelWithDescription(new LabelWithDescriptionCommand()
                    {
                        Description = "Observação: ",
                        BindingValue = CreateBinding((AppointmentDetailViewModel x) => x.SelectedAppointment.Observation),
                        DescriptionColor = Color.Black,
                        IconColor = Color.Black,
                        ValueColor = Color.Black
                    }),
                }
            };

            // The frame adds the section heading and left icon around the row stack.
            var control = new CustomFrame(
                somevVerticalBtnGroup,
                "Detalhes do Agendamento",
                iconLeft: FontAwesomeSolid.CalendarCheck);

            // The 10-unit padding on the grid keeps the frame away from the page edges on every
            // side.
            this.Content = new Grid
            {
                Padding = 10,
                Children = {
                    control
                }
            };
        }
    }
}
