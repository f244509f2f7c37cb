/*
 * Shows the signed-in user's bookings in a list that loads more entries as the user scrolls. When
 * the item equal to Vm.LastItemOnList appears and the booking service reports a positive count,
 * LoadMoreBookingCommand runs. A footer label reading "Carregando..." is visible while the view
 * model's IsBusy is true.
 */
using FenroRio.ViewModels;
using Xamarin.Forms;
using Naylah.Xamarin.Extensions;
using FenroRio.Helpers;
using FenroRio.Controls;
using FenroRio.Entities;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using System;

namespace FenroRio.Views
{
    public class ApplicationUserBookingListPage : ContentPageDataBase<ApplicationUserBookingListViewModel>
    {
        public override void OnCreate()
        {
            Title = "Minhas Reservas";
            // The list scrolls by itself, so it is handed to the content loader without a scroll view.
            this.SetContentLoader(BookingList(), FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View BookingList()
        {
            var youAreOnLastItemOnList = new CustomLabel(new CustomLabelParameter
            {
                FontType = FontHelper.FontType.Regular,
                Text = "Carregando...",
                FontSize = CustomLabelFontSize.Medium,
                HorizontalTextAlignment = TextAlignment.Center
            });

            youAreOnLastItemOnList.SetBinding(IsVisibleProperty, CreateBinding(x => x.IsBusy));

            var customListView = new CustomListView
            {
                ItemTemplate = new DataTemplate(typeof(BookingCell)),
                Footer = youAreOnLastItemOnList
            };

            customListView.ItemAppearing += (sender, e) =>
            {
                // Through the null-conditionals, Count > 0 evaluates to false when Vm or
                // BookingListService is null, so no load is triggered in that case.
                if (e.Item.Equals(Vm.LastItemOnList) && Vm?.BookingListService?.Count > 0)
                    Vm.LoadMoreBookingCommand.Execute(null);
            };
            // Items come from BookingList, so entries added there by the load command appear below
            // the existing ones.
            customListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, CreateBinding(x => x.BookingList));

            return customListView;
        }

        public ApplicationUserBookingListPage() : base(true) { }
    }
}
