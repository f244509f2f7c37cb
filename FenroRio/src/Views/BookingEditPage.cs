/*
 * Builds a booking page entirely in code: a scrolling column holds an item/variation header, a
 * calendar and the chosen check-in/check-out times, and a fixed bottom area holds a reserve button
 * and a cart view. The calendar takes its date limits, blackout dates, markers, selection mode and
 * selection from the view model through bindings. When the user changes the selection, the page
 * builds a Booking from the chosen dates and the configuration's check-in hour and duration,
 * stores it as CurrentNewBook and asks the view model to recalculate the price. The period labels
 * are bound to that booking, and tapping the button runs the view model's SaveBookCommand.
 */
using System.Linq;

using Syncfusion.SfCalendar.XForms;

using Xamarin.Forms;

using FenroRio.Controls;
using FenroRio.Controls.Extras;
using FenroRio.Converters;
using FenroRio.Helpers;
using FenroRio.Helpers.ConditionalStyleHelper;
using FenroRio.ViewModels;
using FenroRio.Views.ContentViews;
using Naylah.Xamarin.Extensions;

namespace FenroRio.Views
{
    public class BookingEditPage : ContentPageDataBase<BookingEditViewModel>
    {
        public BookingEditPage() : base(true)
        {
        }

        /// <summary>
        /// Assembles the page from the four builder methods; the order of the Children.Add calls is
        /// the top-to-bottom order inside the scroll view.
        /// </summary>
        public override void OnCreate()
        {
            	Title = "Selecione uma data ou período p/ reservar";

            	var mainGrid = new Grid();
            	// Row 0 takes all space left over and row 1 sizes to the action area, so the
            	// button and cart stay pinned at the bottom while the rest scrolls.
            	mainGrid.RowDefinitions.Add(new RowDefinition{ Height = GridLength.Star });
            	mainGrid.RowDefinitions.Add(new RowDefinition{ Height = GridLength.Auto });
	
	            var optionStack = new StackLayout();

            	optionStack.Children.Add(TitleItemInfo());
            	optionStack.Children.Add(Calendar());
            	optionStack.Children.Add(Period());
            	
            	// Header, calendar and period labels scroll together inside row 0.
            	var scrollView = optionStack.ToScrollView();
            	mainGrid.Children.Add(scrollView,0,0);
            
            	mainGrid.Children.Add(ActionUser(),0,1);
            				
				// Hands the finished grid to SetContentLoader with the WhiteSimple loader type
				// instead of assigning Content here.
				this.SetContentLoader(mainGrid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

	    /// <summary>
	    /// Shows the item's wide image and title, plus the variation's image and title, each hidden
	    /// through HasTextToVisibleConverter when its bound text is empty.
	    /// </summary>
	    private Xamarin.Forms.View TitleItemInfo()
	    {
	        var imageAlbum = new CustomImage()
	        {
	            HeightRequest = 60,
	        };
	        imageAlbum.SetBinding(CustomImage.SourceProperty, CreateBinding((BookingEditViewModel vm) => vm.CurrentDataItemToBooking.MediaImageData.WideImageUri));
	        imageAlbum.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel vm) => vm.CurrentDataItemToBooking.MediaImageData.WideImageUri, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));

	        var titleAlbum = new CustomLabel(new CustomLabelParameter {VerticalTextAlign = TextAlignment.Center});
	        titleAlbum.SetBinding(Label.TextProperty, CreateBinding((BookingEditViewModel x) => x.CurrentDataItemToBooking.Description.Title));
	        titleAlbum.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel x) => x.CurrentDataItemToBooking.Description.Title, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));

	        var imageVariation = new CustomImage()
	        {
	            HeightRequest = 60,
	        };
	        imageVariation.SetBinding(CustomImage.SourceProperty, CreateBinding((BookingEditViewModel vm) => vm.CurrentVariationToBooking.DataItem.MediaImageData.WideImageUri));
	        imageVariation.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel vm) => vm.CurrentVariationToBooking.DataItem.MediaImageData.WideImageUri, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));

	        var titleVariation = new CustomLabel(new CustomLabelParameter {VerticalTextAlign = TextAlignment.Center});
	        titleVariation.SetBinding(Label.TextProperty, CreateBinding((BookingEditViewModel x) => x.CurrentVariationToBooking.TitleWithDataItemPresentation));
	        titleVariation.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel x) => x.CurrentVariationToBooking.TitleWithDataItemPresentation, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));

	        var mainGrid = new Grid{ Padding = new Thickness(10, 10, 10, 0) };
	        // Auto column fits the 60-high image and the star column gives the title the remaining
	        // width.
	        mainGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Auto });
	        mainGrid.ColumnDefinitions.Add(new ColumnDefinition{ Width = GridLength.Star });

	        mainGrid.Children.Add(imageAlbum, 0, 0);
	        mainGrid.Children.Add(titleAlbum, 1, 0);

	        // The variation pair goes into the same row 0 cells as the album pair, so which one
	        // shows depends on the visibility bindings; if both are visible, the later children
	        // are drawn above the earlier ones.
	        mainGrid.Children.Add(imageVariation, 0, 0);
	        mainGrid.Children.Add(titleVariation, 1, 0);


	        return mainGrid;
	    }


        private View Calendar()
        {

            // Past dates are disabled and every month-view colour is taken once from the app's
            // StyleKit when the calendar is built.
            var Calendar = new SfCalendar
            {
                EnableDatesInPast = false,

                MonthViewSettings = new MonthViewSettings
                {
                    BlackoutColor = App.Current.StyleKit.AccentColor,
                    DateSelectionColor = App.Current.StyleKit.AccentColor,
                    SelectedDayTextColor = App.Current.StyleKit.TextColorOfAccentColor,
                    CurrentMonthBackgroundColor = App.Current.StyleKit.BackgroundSecondary,
                    CurrentMonthTextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport,
                    PreviousMonthBackgroundColor = App.Current.StyleKit.BackgroundSecondary,
                    HeaderBackgroundColor = App.Current.StyleKit.BackgroundSecondary,
                    HeaderTextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport,
                    DayHeaderBackgroundColor = App.Current.StyleKit.BackgroundSecondary,
                    DayHeaderTextColor = App.Current.StyleKit.PrimaryTextColorWithDarkSupport,
                    PreviousMonthTextColor = App.Current.StyleKit.SecondaryTextColorWithDarkSupport
                }

            };


            Calendar.SetBinding(SfCalendar.BlackoutDatesProperty, CreateBinding((BookingEditViewModel x) => x.CurrentBlackoutDates));
            // Min and max come from the booking configuration's first and last start dates, so
            // only days in that window can be picked.
            Calendar.SetBinding(SfCalendar.MinDateProperty, CreateBinding((BookingEditViewModel x) => x.CurrentBookingConfiguration.FirstDateToStart));
            Calendar.SetBinding(SfCalendar.MaxDateProperty, CreateBinding((BookingEditViewModel x) => x.CurrentBookingConfiguration.LastDateToStart));
            Calendar.SetBinding(SfCalendar.SelectedDatesProperty, CreateBinding((BookingEditViewModel x) => x.CurrentSelectionRange));
            Calendar.SetBinding(SfCalendar.SelectedDateProperty, CreateBinding((BookingEditViewModel x) => x.SelectedDate));
            Calendar.SetBinding(SfCalendar.DataSourceProperty, CreateBinding((BookingEditViewModel x) => x.CurrentBooks));
            // Selection mode is driven by the view model, and the SelectionChanged handler below
            // branches on it.
            Calendar.SetBinding(SfCalendar.SelectionModeProperty, CreateBinding((BookingEditViewModel x) => x.CurrentSelectionMode));

            // Rebuilds CurrentNewBook from scratch on every selection change instead of editing
            // the previous booking.
            Calendar.SelectionChanged += (sender, e) =>
            {
                var booking = new Core.Data.DataModels.Booking();

                // Single selection: check-in is the chosen day at midnight plus HourSelected
                // hours, and check-out is that time plus the configured duration; e.g. the 10th,
                // hour 14 and 1320 minutes give 14:00 on the 10th and 12:00 on the 11th.
                if (Calendar.SelectionMode == Syncfusion.SfCalendar.XForms.SelectionMode.SingleSelection)
                {
                    booking.CheckInDate = Calendar.SelectedDate.Value.Date.AddHours(this.Vm.CurrentBookingConfiguration.HourToCheckIn.HourSelected);

                    booking.CheckOutDate = Calendar.SelectedDate.Value.Date.AddHours(this.Vm.CurrentBookingConfiguration.HourToCheckIn.HourSelected).AddMinutes(this.Vm.CurrentBookingConfiguration.DurationInMinutesToCheckOut);
                }
                else
                {
                    // Other modes start from the first selected date, and check-out defaults to
                    // check-in plus the duration, which covers a one-day selection.
                    booking = new Core.Data.DataModels.Booking();
                    booking.CheckInDate = Calendar.SelectedDates.FirstOrDefault().Date.AddHours(this.Vm.CurrentBookingConfiguration.HourToCheckIn.HourSelected);
                    booking.CheckOutDate = booking.CheckInDate.AddMinutes(this.Vm.CurrentBookingConfiguration.DurationInMinutesToCheckOut);


                    // With two or more dates, check-out moves to the last date at the check-in
                    // hour plus the duration; e.g. dates 10 to 12, hour 14, 120 minutes give
                    // check-in 14:00 on the 10th and check-out 16:00 on the 12th. First and last
                    // follow the order of the calendar's SelectedDates list.
                    if (Calendar.SelectedDates.Count > 1)
                        booking.CheckOutDate = Calendar.SelectedDates.LastOrDefault().Date.AddHours(this.Vm.CurrentBookingConfiguration.HourToCheckIn.HourSelected).AddMinutes(this.Vm.CurrentBookingConfiguration.DurationInMinutesToCheckOut);
                }


                // The new booking is assigned before CalculePrice runs, and the period labels
                // bound to CurrentNewBook pick up its presentation strings.
                this.Vm.CurrentNewBook = booking;
                this.Vm.CalculePrice();
            };



            // The calendar is returned wrapped in its own StackLayout.
            var stack = new StackLayout();
            stack.Children.Add(Calendar);

            return stack;
        }

        /// <summary>
        /// Two equal columns: check-in text aligned to the start of the left one, check-out text
        /// aligned to the end of the right one.
        /// </summary>
        private View Period()
        {

            var grid = new Grid
            {
                Padding = new Thickness(10, 5),
                ColumnDefinitions = {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };


            var inLabel = new CustomLabel(new CustomLabelParameter {FontType = FontHelper.FontType.Light, FontSize = CustomLabelFontSize.Medium});
            inLabel.SetBinding(Label.TextProperty, CreateBinding((BookingEditViewModel x) => x.CurrentNewBook.CheckInDatePresentation));


            var outLabel = new CustomLabel(new CustomLabelParameter {FontType = FontHelper.FontType.Light, FontSize = CustomLabelFontSize.Medium});
            outLabel.SetBinding(Label.TextProperty, CreateBinding((BookingEditViewModel x) => x.CurrentNewBook.CheckOutDatePresentation));


            var inlayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Children =
                {
                    inLabel, new CustomLabel(new CustomLabelParameter{Text = "Check-in",FontType = FontHelper.FontType.Bold, FontSize = CustomLabelFontSize.Micro})
                }
            };

            // The whole check-in block, caption included, is hidden until CheckInDatePresentation
            // has text.
            inlayout.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel x) => Vm.CurrentNewBook.CheckInDatePresentation, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));


            grid.Children.Add(inlayout, 0, 0);


            var outlayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Children =
                {
                    outLabel, new CustomLabel(new CustomLabelParameter{Text = "Check-out",FontType = FontHelper.FontType.Bold, FontSize = CustomLabelFontSize.Micro})
                }
            };

            // Same rule for the check-out block, keyed on CheckOutDatePresentation.
            outlayout.SetBinding(IsVisibleProperty, CreateBinding((BookingEditViewModel x) => Vm.CurrentNewBook.CheckOutDatePresentation, Xamarin.Forms.BindingMode.Default, new HasTextToVisibleConverter(), null));

            grid.Children.Add(outlayout, 1, 0);

            return grid;

        }


        /// <summary>
        /// Builds the fixed bottom area: the reserve button with the shopping-cart content view
        /// under it.
        /// </summary>
        private View ActionUser()
        {

            // "Reservar" is only the initial text; the ButtonText binding set just below replaces
            // it once a value arrives.
            var labelButton =
                new ButtonStackLayout(null, null)
                {
                    LabelButton =
                    {
                        Text = "Reservar"
                    },

                };

            labelButton.LabelButton.SetBinding(Label.TextProperty, CreateBinding((BookingEditViewModel x) => x.ButtonText));

            // The command object is read from Vm once, when the page is built, and is not bound,
            // so Vm must already hold it when OnCreate runs.
            labelButton.Behaviors.Add(new TapViewBehavior
            {
                Command = Vm.SaveBookCommand,
            });

            var stackReturn = new StackLayout();
            stackReturn.Children.Add(labelButton);
            stackReturn.Children.Add(new ShoppingCartDataItemContentView());

            return stackReturn;
        }
    }
}
