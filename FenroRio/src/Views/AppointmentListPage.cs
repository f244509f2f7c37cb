/*
 * Shows the view model's appointments in a Syncfusion list whose cells are AppointmentCell
 * instances sized to their content, and opens the detail screen when an item is tapped. The page
 * title, the items and the selected item are all bound to the view model, with the selection bound
 * two-way.
 */
using Naylah.Xamarin.Extensions;
using Naylah.Xamarin.ViewModels;
using Syncfusion.ListView.XForms;
using FenroRio.ViewModels;
using FenroRio.Controls.Extras;
using Xamarin.Forms;
using FenroRio.Core.Resources.Views.Home;
using FenroRio.Helpers;
using FenroRio.Controls.CustomCells;
using System.Linq.Expressions;
using static FenroRio.Helpers.Icon;
using FenroRio.Controls;
using FenroRio.Services.Client;

namespace FenroRio.Views
{
    public class AppointmentListPage : ContentPageDataBase<AppointmentListViewModel>
    {
        public AppointmentListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            SetBinding(ContentPage.TitleProperty, CreateBinding((AppointmentListViewModel vm) => vm.PageTitle));

            SfListView appointmentListView = new SfListView()
            {
                ItemTemplate = new DataTemplate(typeof(AppointmentCell)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutoFitMode = AutoFitMode.DynamicHeight,
            };

            appointmentListView.SetBinding(
                SfListView.ItemsSourceProperty,
                CreateBinding((AppointmentListViewModel x) => x.AppointmentList));

            // TwoWay lets a selection made in the list write back to SelectedAppointment, which
            // the tap handler relies on.
            appointmentListView.SetBinding(
                SfListView.SelectedItemProperty,
                CreateBinding((AppointmentListViewModel x) => x.SelectedAppointment, BindingMode.TwoWay));

            appointmentListView.ItemTapped += (object s, Syncfusion.ListView.XForms.ItemTappedEventArgs e) => {
                // Setting SelectedItem before running the command pushes the tapped item into
                // SelectedAppointment through the two-way binding, so the navigation command sees
                // the appointment just tapped instead of depending on when the list updates its
                // own selection.
                appointmentListView.SelectedItem = e.ItemData;
                Vm.NavigateToDetailsCommand.Execute(null);
            };

            Content = new Grid
            {
                Padding = 10,
                Children = {
                    appointmentListView,
                }
            };
        }
        #region Behavior

        /// <summary>
        /// Runs the same navigation command with a null parameter but, unlike the ItemTapped
        /// handler, does not set the selected item first.
        /// </summary>
        void ats(object s, Syncfusion.ListView.XForms.ItemTappedEventArgs e) {
            Vm.NavigateToDetailsCommand.Execute(null);
        }

        #endregion
    }
}
